using UnityEngine;

/// <summary>
/// The player's village against a village run by the enemy AI player (its behaviour tree is
/// AI_BEHAVIOUR_NAME). The villages stand on opposite corners; destroying the enemy village fire
/// wins. There are no night raids and no creep camps.
/// </summary>
public class GameModeVillageVsVillageAI : GameModeObject
{
    // Same corners as PlayerContextManager's team positions.
    private const float VILLAGE_BASE_OFFSET = 27.0f;
    private const string AI_BEHAVIOUR_NAME = "BehaviourTrees/AIPlayerVillageVsVillage";

    public GameModeVillageVsVillageAI() : base(global::GameMode.VillageVsVillageAI) { }

    public override bool HasMultipleVillages() { return true; }

    public override bool ShouldUseAIManager() { return true; }

    public override string GetAIBehaviourName() { return AI_BEHAVIOUR_NAME; }

    public override bool ShouldSpawnEnemiesAtNight() { return false; }

    public override bool ShouldSpawnMob() { return false; }

    /// <summary>
    /// The units of both villages follow their own hero.
    /// </summary>
    public override bool ShouldSetDefaultStance(TeamID teamId) { return true; }

    public override Vector3 GetVillageBasePos(TeamID teamId)
    {
        float offset = teamId == TeamID.Enemy ? -VILLAGE_BASE_OFFSET : VILLAGE_BASE_OFFSET;
        return new Vector3(offset, 0.0f, offset);
    }

    /// <summary>
    /// The camera starts over the player's village.
    /// </summary>
    public override Vector3 GetCameraInitialPosition()
    {
        return GetVillageBasePos(TeamID.Friendly);
    }

    /// <summary>
    /// Both villages get the start buildings and two villagers at their own base.
    /// </summary>
    public override void HandleNewGameStarted()
    {
        CreateVillage(TeamID.Friendly);
        CreateVillage(TeamID.Enemy);
    }

    private void CreateVillage(TeamID teamId)
    {
        Context.Me.PlayerContextManager.GetPlayer(teamId).BuildingManager.CreateGameStartBuildings();

        Vector3 basePos = GetVillageBasePos(teamId);
        Context.Me.SpawnManager.SpawnCharacter("charVillager", Utils.RandomizePosition(basePos, 3.0f), teamId);
        Context.Me.SpawnManager.SpawnCharacter("charVillager", Utils.RandomizePosition(basePos, 3.0f), teamId);
    }

    public override void HandleEntityDeath(Entity entity)
    {
        if (EntityUtils.IsBuildingType(entity, BuildingType.TownCenter, TeamID.Enemy))
        {
            EndGame(true);
        }
        else
        {
            base.HandleEntityDeath(entity);
        }
    }
}
