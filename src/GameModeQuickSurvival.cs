/*
 * Configures a game mode with no night enemies, mobs, building sites, population limit, villager
 * training or win condition, which shows score instead of days and unlocks all units. Per-frame
 * updates and game over are not handled here but sent out as events. A new game places only the
 * village fire, and starting resources come from separate quick-survival fields on DebugEngine.
 */
using UnityEngine;
public class GameModeQuickSurvival : GameModeObject
{
    public GameModeQuickSurvival() : base(global::GameMode.QuickSurvival) { }

    /// <summary>
    /// Forwards each frame's delta time as a float event.
    /// </summary>
    public override void DoUpdate(float dt)
    {
        Context.Me.EventManager.SendEventFloat(EventId.QuickSurvivalDoUpdate, dt);
    }

    public override void HandleGameOver()
    {
        Context.Me.EventManager.SendEvent(EventId.QuickSurvivalGameOver);
    }

    public override bool ShouldSpawnMob() { return false; }

    /// <summary>
    /// Does not call the base setup, so no start buildings or villagers are spawned.
    /// </summary>
    public override void HandleNewGameStarted()
    {
        // Nothing to create, just create the village fire
        Context.Me.PlayerContextManager.GetMainPlayer().BuildingManager.CreateVillageFire();
    }

    public override bool ShouldSpawnEnemiesAtNight() { return false; }

    public override bool ShouldShowBuildingSites() { return false; }

    public override bool HasLimitedPopulationSpace() { return false; }

    public override bool ShouldShowScore() { return true; }

    public override bool ShouldShowDays() { return false; }

    public override bool IsWinnableGameMode() { return false; }

    public override bool IsGameModeClassicGameplay() { return false; }

    /// <summary>
    /// Resource types outside the switch fall through and start at zero.
    /// </summary>
    public override int GetResourceInitial(ResourceType resourceType)
    {
        int amount = 0;

        switch (resourceType)
        {
            case ResourceType.Food:
                amount = DebugEngine.Instance.resourceFoodQuickSurvival;
                break;
            case ResourceType.Wood:
                amount = DebugEngine.Instance.resourceWoodQuickSurvival;
                break;
            case ResourceType.Stone:
                amount = DebugEngine.Instance.resourceGoldQuickSurvival;
                break;
        }

        return amount;
    }

    public override bool CanTrainVillagers() { return false; }

    public override bool AreAllUnitsUnlockedByDefault() { return true; }
}
