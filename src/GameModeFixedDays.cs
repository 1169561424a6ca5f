/// <summary>
/// Wins the game at the start of any day once the day count reaches the debug engine's target.
/// </summary>
public class GameModeFixedDays : GameModeObject
{
    public GameModeFixedDays() : base(GameMode.FixedDays) { }

	public override void HandleDayStarted()
	{
		if (Context.Me.GameplayManager.Days >= DebugEngine.Instance.GetDaysLeftToWin())
		{
			EndGame(true);
		}
	}

	public override bool HasFiniteDaysLeft()
	{
		return true;
	}
}
