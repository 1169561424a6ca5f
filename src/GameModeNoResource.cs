/// <summary>
/// Mode with unlimited resources that cannot be won.
/// </summary>
public class GameModeNoResource : GameModeObject
{
    public GameModeNoResource() : base(GameMode.NoResource) { }

    public override bool HasLimitedResources()
    {
        return false;
    }

    public override bool IsWinnableGameMode()
    {
        return false;
    }
}
