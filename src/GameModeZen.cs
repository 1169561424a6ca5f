/*
 * Keeps the base mode's defaults but turns off night enemy spawns and winning.
 */
using UnityEngine;
public class GameModeZen : GameModeObject
{
    public GameModeZen() : base(global::GameMode.Zen) { }

    public override bool IsWinnableGameMode() { return false; }
    public override bool ShouldSpawnEnemiesAtNight() { return false; }
}
