using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base rule set for a match. Every hook has a default here, and subclasses override only the rules
/// where their mode differs.
/// </summary>
public class GameModeObject : GameComponentBase, ISaveable
{
    public GameModeObject(GameMode gameMode)
    {
        GameMode = gameMode;
    }

    public GameMode GameMode { get; private set; }

    public virtual void HandleEntityInitialization(Entity entity)
    {
        // A friendly mage house appearing clears enemies within 8 units of the friendly village
        // base, which defaults to the origin.
        if (entity != null && EntityUtils.IsBuildingType(entity, BuildingType.MageHouse, TeamID.Friendly))
        {
            KillEnemiesInRadius(GetVillageBasePos(TeamID.Friendly), 8f);
        }
    }

    /// <summary>
    /// Handle an entity died.
    /// </summary>
    public virtual void HandleEntityDeath(Entity entity)
    {
        if (EntityUtils.IsBuildingType(entity, BuildingType.TownCenter, TeamID.Friendly))
        {
            Context.Me.EventManager.SendEvent(EventId.BuildingTownCenterDestroyed, entity);
            // Losing the town center ends the match as a loss. If revival is allowed, this only
            // raises RevivableGameEnded and the match keeps going.
            EndGame(false);
        }
        else if (EntityUtils.IsBuildingType(entity, BuildingType.SpawnPoint, TeamID.Enemy))
        {
            Context.Me.EventManager.SendEvent(EventId.BuildingEnemySpawnPointDestroyed, entity);
        }
    }

    /// <summary>
    /// Called when the process of reviving a game begins.
    /// </summary>
    public virtual void ReviveGame()
    {
        // Reviving relies on a new village fire, and enemies are cleared around wherever that fire
        // was placed.
        var fire = Context.Me.PlayerContextManager.GetMainPlayer().BuildingManager.CreateVillageFire();
        Vector3 pos = fire.Position;

        KillEnemiesInRadius(pos, 20f);
    }

    private void KillEnemiesInRadius(Vector3 pos, float radius)
    {
        List<EntityTeam> enemyTeams = Context.Me.TeamManager.GetEnemyTeams(TeamID.Friendly);
        for (int i = 0; i < enemyTeams.Count; i++)
        {
            EntityTeam entityTeam = enemyTeams[i];
            for (int j = 0; j < entityTeam.EntityList.Count; j++)
            {
                Entity entity = entityTeam.EntityList[j];
                // The radius is squared before the check, so 20 units is passed as 400. This
                // implies a squared-distance comparison.
                if (EntityUtils.IsValid(entity) && EntityUtils.IsPositionTooClose(entity, pos, radius * radius))
                {
                    // Killing goes through the health component, so the usual death handling still
                    // runs for every enemy removed.
                    entity.Get<HealthComponent>().Die();
                }
            }
        }
    }

    /// <summary>
    /// True if a game can revive (watching ads) after game over in this game mode.
    /// </summary>
    public virtual bool CanReviveFailedGame()
    {
        // By default, revival depends only on the debug flag. Modes that must never revive
        // override this to return false.
        return DebugEngine.Instance.canReviveFailedGames;
    }

    /// <summary>
    /// True if a game is winnable in game.
    /// </summary>
    public virtual bool IsWinnableGameMode()
    {
        return true;
    }

    /// <summary>
    /// End game marking game won or not.
    /// </summary>
    /// <param name="won">True if the player won the match.</param>
    protected void EndGame(bool won)
    {
        // A win always ends the match. A loss ends it only when revival is not possible.
        if (!won && CanReviveFailedGame())
        {
            Context.Me.EventManager.SendEvent(EventId.RevivableGameEnded);
        }
        else
        {
            Context.Me.GameplayManager.EndGame(won);
        }
    }

    /// <summary>
    /// Execute occasional actions at the start of every game day.
    /// </summary>
    public virtual void HandleDayStarted() { }

    /// <summary>
    /// Execute occasional actions at the start of every game night.
    /// </summary>
    public virtual void HandleNightStarted() { }

    /// <summary>
    /// Execute occasional actions at the game over handle.
    /// </summary>
    public virtual void HandleGameOver() { }

    /// <summary>
    /// Returns true if the game mode should have finite days.
    /// </summary>
    public virtual bool HasFiniteDaysLeft() { return false; }

    //<summary>
    // Returns true if the ship must be displayed.
    //</summary>
    public virtual bool ShouldDisplayShip() { return false; }

    /// <summary>
    /// True if the game should increase difficulty every certain amount of time.
    /// </summary>
    public virtual bool ShouldIncreaseDifficulty() { return true; }

    /// <summary>
    /// True if the game should spawn enemies.
    /// </summary>
    public virtual bool ShouldSpawnEnemiesAtNight() { return true; }

    /// <summary>
    /// Set initial conditions for a new game.
    /// </summary>
    public virtual void HandleNewGameStarted()
    {
        TeamID teamId = TeamID.Friendly;

        Context.Me.PlayerContextManager.GetPlayer(teamId).BuildingManager.CreateGameStartBuildings();

        // The two starting villagers are placed at independent random points within 3 units of the
        // origin on X and Z, with Y fixed at 0.
        Vector3 randomPos = new Vector3(UnityEngine.Random.Range(-3.0f, 3.0f), 0f, UnityEngine.Random.Range(-3.0f, 3.0f));
        Context.Me.SpawnManager.SpawnCharacter("charVillager", randomPos, teamId);

        randomPos = new Vector3(Random.Range(-3.0f, 3.0f), 0f, Random.Range(-3.0f, 3.0f));
        Context.Me.SpawnManager.SpawnCharacter("charVillager", randomPos, teamId);
    }

    /// <summary>
    /// Set if there should be displayed construction sites.
    /// </summary>
    public virtual bool ShouldShowBuildingSites() { return true; }

    /// <summary>
    /// True if the game mode has limited resources.
    /// </summary>
    public virtual bool HasLimitedResources() { return true; }

    /// <summary>
    /// True if the game mode should spawn monsters.
    /// </summary>
    public virtual bool ShouldSpawnMob() { return true; }

    /// <summary>
    /// True if the game mode has limited populations space and
    /// player should build house to produce more character.
    /// </summary>
    public virtual bool HasLimitedPopulationSpace() { return true; }

    /// <summary>
    /// True if the UI should show score.
    /// </summary>
    public virtual bool ShouldShowScore() { return false; }

    public virtual bool ShouldShowGoal() { return false; }
    public virtual string GetGoalText() { return string.Empty; }

    /// <summary>
    /// True if the UI should show days survives.
    /// </summary>
    public virtual bool ShouldShowDays() { return true; }

    /// <summary>
    /// True if the game mode has several players villages.
    /// </summary>
    public virtual bool HasMultipleVillages() { return false; }

    /// <summary>
    /// True if the game should use the AI Manager.
    /// </summary>
    public virtual bool ShouldUseAIManager() { return false; }

    /// <summary>
    /// AI Behaviour name.
    /// </summary>
    public virtual string GetAIBehaviourName() { return null; }

    public virtual bool ShouldSetDefaultStance(TeamID teamId)
    {
        // By default, only the friendly team gets the default stance.
        return teamId == TeamID.Friendly;
    }

    /// <summary>
    /// Starting amounts come from the debug settings. Any resource type that is not listed here
    /// starts at 0.
    /// </summary>
    public virtual int GetResourceInitial(ResourceType resourceType)
    {
        int amount = 0;

        switch (resourceType)
        {
            case ResourceType.Food:
                amount = DebugEngine.Instance.resourceFood;
                break;
            case ResourceType.Wood:
                amount = DebugEngine.Instance.resourceWood;
                break;
            case ResourceType.Stone:
                // The Stone amount is read from the field named resourceGold.
                amount = DebugEngine.Instance.resourceGold;
                break;
        }

        return amount;
    }

    public virtual bool CanTrainVillagers() { return true; }

    /// <summary>
    /// True if this level is playing with more than one enemy at a time.
    /// </summary>
    public virtual bool IsGameModeClassicGameplay() { return true; }

    /// <summary>
    /// True if all units are unlocked by default.
    /// </summary>
    public virtual bool AreAllUnitsUnlockedByDefault() { return false; }

    /// <summary>
    /// Return the initial position for the corresponding team
    /// </summary>
    public virtual Vector3 GetVillageBasePos(TeamID teamId)
    {
        return Vector3.zero;
    }

    /// <summary>
    /// Get camera initial position.
    /// </summary>
    public virtual Vector3 GetCameraInitialPosition()
    {
        return Vector3.zero;
    }

    /// <summary>
    /// Get camera initial rotation.
    /// </summary>
    public virtual Vector3 GetCameraInitialRotation()
    {
        return new Vector3(40, -135, 0);
    }

    /// <summary>
    /// Get camera initial zoom.
    /// </summary>
    public virtual float GetCameraInitialZoom()
    {
        return 18.0f;
    }

    /// <summary>
    /// True if should show the default level video
    /// </summary>
    public virtual bool ShouldShowDefaultLevel()
    {
        return true;
    }

    /// <summary>
    /// Get the next enemy id to be enqueue.
    /// </summary>
    /// <param name="chanceForBoss">Chance of getting a boss enemy.</param>
    /// <param name="shouldSpawnBoss">Should prioritize boss enemies or only return simple enemies.</param>
    public virtual string GetNextEnemyId(float chanceForBoss, bool shouldSpawnBoss)
    {
        // With no boss, an archer is rolled at 20%, otherwise a plain enemy.
        string enemyId = UnityEngine.Random.value < 0.2f ? "charEnemyArcher" : "charEnemy";
        if (shouldSpawnBoss)
        {
            // Each line makes a fresh roll and can replace the earlier result, so later bosses
            // take priority. For example, with chanceForBoss 0.6, the wizard roll succeeds at 60%
            // (boss otherwise), the queen and witch rolls at 30% each, and the dragon roll at 20%.
            enemyId = UnityEngine.Random.value < chanceForBoss ? "charEnemyWizard" : "charEnemyBoss";
            enemyId = UnityEngine.Random.value < chanceForBoss / 2 ? "charEnemyPlayerQueen" : enemyId;
            enemyId = UnityEngine.Random.value < chanceForBoss / 2 ? "charEnemyWitch" : enemyId;
            enemyId = UnityEngine.Random.value < chanceForBoss / 3 ? "charEnemyDragonUnka" : enemyId;
        }

        return enemyId;
    }

    public virtual Vector3 GetPirateBasePos()
    {
        // The fixed enemy base points are mirrored across X at -60 on Z, and the gang fight point
        // sits between them at Z -45.
        return new Vector3(60.0f, 0.0f, -60.0f);
    }

    public virtual Vector3 GetBarbarianBasePos()
    {
        return new Vector3(-60.0f, 0.0f, -60.0f);
    }

    public virtual Vector3 GetGangFightPos()
    {
        return new Vector3(0.0f, 0.0f, -45.0f);
    }

    /// <summary>
    /// Enable multiple enemies.
    /// </summary>
    public virtual void SetMultipleEnemies(bool hasMultipleEnemies) { }

    /// <summary>
    /// By default, only the Enemy team counts as being in play.
    /// </summary>
    public virtual bool IsEnemyTeamInPlay(TeamID teamId) { return teamId == TeamID.Enemy; }

    /// <summary>
    /// This mode keeps no state of its own, so there is nothing to load or save. Subclasses that
    /// add state must handle both methods.
    /// </summary>
    public virtual void Load(ES2Reader reader) { }

    public virtual void Save(ES2Writer writer) { }
}
