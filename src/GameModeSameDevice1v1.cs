/*
 * Configures a same-device match with multiple villages that cannot be won or revived and spawns
 * neither night enemies nor mobs. A new game creates only the village fire and places it at the
 * world origin.
 */
using UnityEngine;

public class GameModeSameDevice1v1 : GameModeObject
{
    public GameModeSameDevice1v1() : base(global::GameMode.SameDevice1v1) { }

    public override bool IsGameModeClassicGameplay() { return false; }

    public override bool ShouldSpawnEnemiesAtNight() { return false; }

    public override bool CanReviveFailedGame() { return false; }

    public override bool ShouldShowBuildingSites() { return false; }

    public override bool ShouldSpawnMob() { return false; }

    public override bool ShouldShowDays() { return false; }

    public override bool HasMultipleVillages() { return true; }

    public override bool IsWinnableGameMode() { return false; }

    public override void HandleNewGameStarted()
    {
        Entity villageFire = Context.Me.PlayerContextManager.GetMainPlayer().BuildingManager.CreateVillageFire();
        // Moves the fire to the origin wherever the building manager created it.
        villageFire.transform.position = Vector3.zero;
    }

    public override float GetCameraInitialZoom()
    {
        return 18.0f;
    }
}
