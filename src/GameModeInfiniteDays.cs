/// <summary>
/// Endless mode that cannot be won. At game over it records a new best day count in memory and
/// through ES2, then submits the days to a leaderboard chosen by difficulty, adding ".free" for the
/// free version. Any exception in that submission block is logged rather than rethrown.
/// </summary>
public class GameModeInfiniteDays : GameModeObject
{
    public GameModeInfiniteDays() : base(GameMode.Infinite) { }

    public override bool IsWinnableGameMode()
    {
        return false;
    }

	public override void HandleGameOver()
	{
		if (Context.Me.GameplayManager.Days > DebugEngine.Instance.InfiniteModeDaysSurvived)
		{
			DebugEngine.Instance.InfiniteModeDaysSurvived = Context.Me.GameplayManager.Days;
			ES2.Save(Context.Me.GameplayManager.Days, Utils.GetPrefTag("pref_max_days_infinite_mode"));
		}

		try
		{
			string leaderboardId = Context.Me.GameplayManager.IsDifficultyHard() ?
				Constants.LEADERBOARD_INFINITE_DAYS_HARD_ID : Constants.LEADERBOARD_INFINITE_DAYS_ID;

			if (DebugEngine.Instance.IsFreeVersion)
			{
				leaderboardId += ".free";
			}

			Engine.Instance.ManageriOS.SubmitScoreToLeaderboard(Context.Me.GameplayManager.Days, leaderboardId);
		}
		catch (System.Exception e)
		{
			UnityEngine.Debug.LogErrorFormat(e.Message);
		}
	}
}
