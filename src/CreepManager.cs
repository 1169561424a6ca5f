/*
 * Runs neutral creep camps. Spawn points are collected from the creep spawn root and its two gang
 * objects, and each point holds its current entity and a respawn countdown. When the game mode
 * allows spawning, DoUpdate waits an initial 3 seconds, then ticks the point timers and spawns at
 * most one mob per call. It also sends team leaders toward a fight position at random intervals
 * and heals camp mobs once per second. A death clears the owning point and rerolls its timer. Save
 * and Load walk the points in list order, so a load only matches up if the list is built in the
 * same order.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreepManager : ManagerBase, ISaveable
{
    private const string PIRATE_GANG = "PirateGang";
    private const string BARBARIAN_GANG = "BarbarianGang";

    /// <summary>
    /// These timers count down in seconds.
    /// </summary>
    private float initialSpawnTimer;
    private float teamFightTimer;
    private float healTimer;

    private GameObject pirateGangGO;
    private GameObject barbarianGangGO;

    private List<MobPointBehavior> mobPoints;
    /// <summary>
    /// The dictionary is keyed by the team id cast to int and holds the leader point spawned most
    /// recently for each team.
    /// </summary>
    private Dictionary<int, MobPointBehavior> teamLeaderDictionary;

    public CreepManager()
    {
    }

    public override void RegisterEvents()
    {
        Context.Me.EventManager.RegisterObserver(EventId.GameStarted, new EventObserver(OnEvent));
        Context.Me.EventManager.RegisterObserver(EventId.EntityDied, new EventObserver(OnEvent));
        Context.Me.EventManager.RegisterObserver(EventId.GameOver, new EventObserver(OnEvent));
    }

    public override void OnEvent(EventId eventid, GameEvent args)
    {
        switch (eventid)
        {
            case EventId.GameStarted:
                // The gang roots are moved to the game mode's bases, and the points under them
                // move with them because spawning uses each point's own position.
                SetGangPositions();
                break;
            case EventId.GameOver:
                break;
            case EventId.EntityDied: {
                    if (args.Entity != null)
                    {
                        ResetDeadCreepSite(args.Entity);
                    }
                    break;
                }
        }
    }

    private void SetGangPositions()
    {
        pirateGangGO.transform.position = Context.Me.GameplayManager.GameModeObject.GetPirateBasePos();
        barbarianGangGO.transform.position = Context.Me.GameplayManager.GameModeObject.GetBarbarianBasePos();
    }

    /// <summary>
    /// The first call builds the point list. Later calls keep the same points and only clear their
    /// entity references and reroll their timers, without despawning the entities.
    /// </summary>
    public override void Initialize()
    {
        initialSpawnTimer = 3.0f;
        teamFightTimer = GetFightTime();
        healTimer = 1.0f;

        if (teamLeaderDictionary == null)
            teamLeaderDictionary = new Dictionary<int, MobPointBehavior>();
        else
            teamLeaderDictionary.Clear();

        if (mobPoints == null)
        {
            mobPoints = new List<MobPointBehavior>();
            var creepSpawnRoot = Context.Me.LevelManager.CreepSpawnRoot;

            pirateGangGO = Utils.FindGameObject(creepSpawnRoot, PIRATE_GANG);
            barbarianGangGO = Utils.FindGameObject(creepSpawnRoot, BARBARIAN_GANG);

            GetMobPoints(creepSpawnRoot);
            GetMobPoints(pirateGangGO);
            GetMobPoints(barbarianGangGO);
        }
        else
        {
            for (int i = 0; i < mobPoints.Count; i++)
            {
                var mob = mobPoints[i];
                mob.Entity = null;
                mob.respawnTimer = GetRespawnTime(mob);
            }
        }
    }

    /// <summary>
    /// Only direct children are scanned, and children without a MobPointBehavior are skipped.
    /// </summary>
    private void GetMobPoints(GameObject rootGO)
    {
        for (int i = 0; i < rootGO.transform.childCount; i++)
        {
            var child = rootGO.transform.GetChild(i);
            if (child != null)
            {
                var mob = child.GetComponent<MobPointBehavior>();
                if (mob != null)
                {
                    mobPoints.Add(mob);
                    mob.Entity = null;
                    mob.respawnTimer = GetRespawnTime(mob);
                }
            }
        }
    }

    public override void DoUpdate(float dt)
    {
        if (!Context.Me.GameplayManager.GameModeObject.ShouldSpawnMob())
            return;

        if (initialSpawnTimer > 0.0f)
            initialSpawnTimer -= dt;

        // The fight timer is rearmed with a new random time before each fight, so fights keep
        // repeating.
        if (teamFightTimer > 0.0f)
        {
            teamFightTimer -= dt;
            if (teamFightTimer <= 0.0f)
            {
                teamFightTimer = GetFightTime();
                StartTeamFight();
            }
        }

        if (initialSpawnTimer <= 0.0f)
        {
            CheckEmptySitesAndSpawnMobs(dt);
        }

        if (healTimer > 0.0f)
        {
            healTimer -= dt;
            if (healTimer <= 0.0f)
            {
                // Heal runs once per second with the per-second amount, so one call equals one
                // second of healing.
                HealMobs(dt);
                healTimer = 1.0f;
            }
        }
    }

    /// <summary>
    /// When creep fights are enabled, each leader that has an entity not on the friendly neutral
    /// team is sent to a randomized position around the mode's fight point.
    /// </summary>
    private void StartTeamFight()
    {
        if (!DebugEngine.Instance.creepFightEnabled)
        {
            return;
        }

        var leaderPosToFight = Context.Me.GameplayManager.GameModeObject.GetGangFightPos();
        foreach (var mobLeader in teamLeaderDictionary.Values)
        {
            if (mobLeader != null && mobLeader.Entity != null && mobLeader.Entity.TeamId != TeamID.FriendlyNeutral)
            {
                EntityUtils.SetManualDestination(mobLeader.Entity, Utils.RandomizePosition(leaderPosToFight, 2));
            }
        }
    }

    private void HealMobs(float dt)
    {
        for (int i = 0; i < mobPoints.Count; i++)
        {
            var mob = mobPoints[i];
            if (mob != null && mob.Entity != null && mob.amountToHealPerSec > 0.0f)
            {
                var entity = mob.Entity;
                if (EntityUtils.IsValid(entity))
                {
                    var healthComponent = entity.Get<HealthComponent>();
                    // Healing is skipped for entities already at full health.
                    if (healthComponent.CurHealth < healthComponent.MaxHealth)
                        healthComponent.Heal(mob.amountToHealPerSec);
                }
            }
        }
    }

    /// <summary>
    /// The random range is scaled by the point's multiplier, and a multiplier of zero or less
    /// counts as 1. Example: with min 10, max 20 and multiplier 1.5, the time falls between 15 and
    /// 30.
    /// </summary>
    private float GetRespawnTime(MobPointBehavior mob)
    {
        return Random.Range(DebugEngine.Instance.creepRespawnTimeMin, DebugEngine.Instance.creepRespawnTimeMax) * (mob.respawnTimeMultiplier > 0.0f ? mob.respawnTimeMultiplier : 1.0f);
    }

    private float GetFightTime()
    {
        return Random.Range(DebugEngine.Instance.creepsFightTimeMin, DebugEngine.Instance.creepsFightTimeMax);
    }

    /// <summary>
    /// Only the first point holding the entity is reset; an entity that belongs to no point changes
    /// nothing.
    /// </summary>
    private void ResetDeadCreepSite(Entity entity)
    {
        for (int i = 0; i < mobPoints.Count; i++)
        {
            var mob = mobPoints[i];
            if (mob.Entity == entity)
            {
                mob.Entity = null;
                mob.respawnTimer = GetRespawnTime(mob);
                break;
            }
        }
    }

    /// <summary>
    /// Every point's timer ticks, including timers of occupied points. Only the first empty point
    /// whose timer has run out is handled in each call.
    /// </summary>
    private void CheckEmptySitesAndSpawnMobs(float dt)
    {
        for (int i = 0; i < mobPoints.Count; i++)
        {
            var mob = mobPoints[i];
            if (mob.respawnTimer > 0.0f)
                mob.respawnTimer -= dt;
        }

        for (int i = 0; i < mobPoints.Count; i++)
        {
            var mob = mobPoints[i];
            if (mob.Entity == null && mob.respawnTimer <= 0.0f)
            {
                SpawnMob(mob);
                break;
            }
        }
    }

    private void SpawnMob(MobPointBehavior mob)
    {
        // A premium point spawns only in the unlocked version; otherwise the point stays empty.
        if (!mob.isPremium || (mob.isPremium && DebugEngine.Instance.IsUnlockedVersion()))
        {
            var entity = mob.isBuilding ? Context.Me.SpawnManager.SpawnBuilding(mob.EntityTypeId, mob.transform.position, 0.0f, false, mob.TeamId) : Context.Me.SpawnManager.SpawnCharacter(mob.EntityTypeId, mob.transform.position, mob.TeamId);
            mob.Entity = entity;
            CheckRelationships(mob);
        }
    }

    /// <summary>
    /// A leader replaces any earlier leader for its team. A follower gets the FollowTeamLeader
    /// stance, but only if its entity has a StanceComponent.
    /// </summary>
    private void CheckRelationships(MobPointBehavior mob)
    {
        int teamId = (int)mob.TeamId;

        if (mob.isLeader)
        {
            if (teamLeaderDictionary.ContainsKey(teamId))
                teamLeaderDictionary[teamId] = mob;
            else
                teamLeaderDictionary.Add(teamId, mob);
        }
        else
        {
            if (mob.shouldFollowLeader)
            {
                var entity = mob.Entity;
                if (entity.Has<StanceComponent>())
                {
                    var stanceComponent = entity.Get<StanceComponent>();
                    stanceComponent.SetStance(StanceType.FollowTeamLeader);
                }
            }
        }
    }

    /// <summary>
    /// Returns null when no leader is recorded, or when the leader's entity is valid but now on a
    /// different team. An invalid entity skips the team check and is returned as stored.
    /// </summary>
    public Entity GetTeamLeader(TeamID teamId)
    {
        var teamIdAsInt = (int)teamId;

        MobPointBehavior behavior = null;
        if (teamLeaderDictionary.ContainsKey(teamIdAsInt))
        {
            behavior = teamLeaderDictionary[teamIdAsInt];
            if (behavior != null && EntityUtils.IsValid(behavior.Entity) && behavior.Entity.TeamId != teamId)
                behavior = null;
        }

        if (behavior != null)
            return behavior.Entity;

        return null;
    }

    /// <summary>
    /// Fields are written in the order Load reads them: type id, team as int, current health,
    /// position and the building flag.
    /// </summary>
    private void SaveEntity(ES2Writer writer, Entity entity)
    {
        writer.Write(entity.TypeId);
        writer.Write((int)entity.TeamId);
        writer.Write(entity.Get<HealthComponent>().CurHealth);
        writer.Write(entity.Position);
        writer.Write(EntityUtils.IsBuilding(entity));
    }

    /// <summary>
    /// Records are read in point order. A stored count larger than the point list leaves the extra
    /// records unread, and points whose flag is false keep their current state.
    /// </summary>
    public void Load(ES2Reader reader)
    {
        int count = reader.Read<int>();

        for (int i = 0; i < mobPoints.Count && i < count; i++)
        {
            var mob = mobPoints[i];
            var isValid = reader.Read<bool>();
            if (isValid)
            {
                var entityTypeId = reader.Read<string>();
                var teamId = (TeamID)reader.Read<int>();
                var curHealth = reader.Read<float>();
                var position = reader.Read<Vector3>();
                var isBuilding = reader.Read<bool>();

                var entity = isBuilding ? Context.Me.SpawnManager.SpawnBuilding(entityTypeId, position, 0.0f, false, teamId) : Context.Me.SpawnManager.SpawnCharacter(entityTypeId, position, teamId);
                entity.Get<HealthComponent>().SetCurHealth(curHealth);

                mob.Entity = entity;
                mob.isBuilding = isBuilding;
                // Save writes the respawn timer after the entity fields, so it is read here last.
                mob.respawnTimer = reader.Read<float>();

                CheckRelationships(mob);
            }
        }
    }

    public void Save(ES2Writer writer)
    {
        // The count comes first, then for each point a validity flag and, only for valid points,
        // its entity fields and timer.
        writer.Write(mobPoints.Count);

        for (int i = 0; i < mobPoints.Count; i++)
        {
            var mob = mobPoints[i];
            var isValid = EntityUtils.IsValid(mob.Entity);

            writer.Write(isValid);

            if (isValid)
            {
                SaveEntity(writer, mob.Entity);
                writer.Write(mob.respawnTimer);
            }
        }
    }
}
