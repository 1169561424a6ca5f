using UnityEngine;

/// <summary>
/// Destroy all the enemy towers (maxNumEnemyTowersTowerRushMode of them, set in a ring around the
/// village at the start) to win, while enemies raid the village at night. The towers summon their
/// own units through their scripts. No creep camps.
/// </summary>
public class GameModeTowerRush : GameModeObject
{
    private const string ENEMY_TOWER_ID = "bldEnemyTowerTowerRush";
    // Distance of the tower ring from the friendly village base.
    private const float TOWER_RING_RADIUS = 45.0f;

    public GameModeTowerRush() : base(global::GameMode.TowerRush) { }

    public override bool ShouldSpawnMob() { return false; }

    public override bool ShouldShowGoal() { return true; }

    public override string GetGoalText() { return "destroy the enemy towers"; }

    public override void HandleNewGameStarted()
    {
        base.HandleNewGameStarted();

        Vector3 basePos = GetVillageBasePos(TeamID.Friendly);
        int numTowers = DebugEngine.Instance.maxNumEnemyTowersTowerRushMode;
        for (int i = 0; i < numTowers; i++)
        {
            float angle = i * 2.0f * Mathf.PI / numTowers;
            Vector3 pos = basePos + new Vector3(Mathf.Cos(angle), 0.0f, Mathf.Sin(angle)) * TOWER_RING_RADIUS;
            Context.Me.SpawnManager.SpawnBuilding(ENEMY_TOWER_ID, pos, TeamID.Enemy);
        }

        SendGoalStatus(null);
    }

    public override void HandleEntityDeath(Entity entity)
    {
        base.HandleEntityDeath(entity);

        if (entity != null && entity.TypeId == ENEMY_TOWER_ID && entity.TeamId == TeamID.Enemy)
        {
            // The dying tower may still count as alive while its death is handled, so it is left
            // out of the count.
            if (SendGoalStatus(entity) == 0)
            {
                EndGame(true);
            }
        }
    }

    /// <summary>
    /// Counts the standing enemy towers, except ignoredTower, and shows how many are left.
    /// </summary>
    private int SendGoalStatus(Entity ignoredTower)
    {
        int towersLeft = 0;
        var entityList = Context.Me.TeamManager.GetTeam(TeamID.Enemy).EntityList;
        for (int i = 0; i < entityList.Count; i++)
        {
            Entity entity = entityList[i];
            if (EntityUtils.IsValidAndAlive(entity) && entity != ignoredTower && entity.TypeId == ENEMY_TOWER_ID)
            {
                towersLeft++;
            }
        }

        Context.Me.EventManager.SendEvent(EventId.GoalStatusUpdated, string.Format("towers left: {0}", towersLeft));
        return towersLeft;
    }
}
