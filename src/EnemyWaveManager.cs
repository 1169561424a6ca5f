using UnityEngine;

/// <summary>
/// Sends the night raids: at each night start, when the mode raids at night, it spawns
/// WaveNumEnemies enemies one by one at a spawn point outside the friendly village, and each wave
/// makes the next one stronger. It also counts down to the next wave during the day. The wave in
/// progress and the stat increases are saved with the match.
/// </summary>
public class EnemyWaveManager : ManagerBase, ISaveable
{
    // How far from the friendly village base the raiders appear.
    private const float SPAWN_DISTANCE = 40.0f;
    private const float MIN_TIME_BETWEEN_SPAWNS = 0.1f;
    private const float MAX_TIME_BETWEEN_SPAWNS = 0.5f;

    private int enemiesLeftToSpawn;
    private float spawnTimer;
    private Vector3 spawnPoint;
    private int lastNextWaveSecs;
    private bool isPaused;

    // What this manager has added to DebugEngine's enemy increases in the current match.
    private float healthIncrease;
    private float attackIncrease;

    public EnemyWaveManager()
    {
    }

    /// <summary>
    /// The night wave grows with the day number by enemyNumIncrementPerDay and is capped by
    /// maxEnemies (their Hard variants on Hard); day 1 always has at least one raider.
    /// </summary>
    public int WaveNumEnemies
    {
        get
        {
            bool isHard = Context.Me.GameplayManager.IsDifficultyHard();
            float numPerDay = isHard ? DebugEngine.Instance.enemyNumIncrementPerDayHard : DebugEngine.Instance.enemyNumIncrementPerDay;
            int maxEnemies = isHard ? DebugEngine.Instance.maxEnemiesHard : DebugEngine.Instance.maxEnemies;
            return Mathf.Min(maxEnemies, Mathf.Max(1, Mathf.RoundToInt(Context.Me.GameplayManager.Days * numPerDay)));
        }
    }

    public override void Initialize()
    {
        enemiesLeftToSpawn = 0;
        spawnTimer = 0.0f;
        lastNextWaveSecs = -1;
        isPaused = false;
        // The mode, and with it the village base, is only known at GameStarted.
        spawnPoint = Vector3.zero;
        SetIncreases(0.0f, 0.0f);
    }

    public override void RegisterEvents()
    {
        ObserveEvent(EventId.GameStarted);
        ObserveEvent(EventId.NightStarted);
        ObserveEvent(EventId.GamePaused);
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        switch (eventId)
        {
            case EventId.GameStarted:
                isPaused = false;
                lastNextWaveSecs = -1;
                // A loaded game keeps the wave and increases read by Load.
                if (!args.BoolValue)
                {
                    enemiesLeftToSpawn = 0;
                    spawnPoint = GetRandomSpawnPoint();
                    SetIncreases(0.0f, 0.0f);
                }
                break;
            case EventId.NightStarted:
                if (Context.Me.GameplayManager.HasGameStarted() && DebugEngine.Instance.spawnEnemies && Context.Me.GameplayManager.GameModeObject.ShouldSpawnEnemiesAtNight())
                {
                    enemiesLeftToSpawn = WaveNumEnemies;
                    spawnTimer = 0.0f;
                    spawnPoint = GetRandomSpawnPoint();
                }
                break;
            case EventId.GamePaused:
                isPaused = args.BoolValue;
                break;
        }
    }

    public override void DoUpdate(float dt)
    {
        if (isPaused || !Context.Me.GameplayManager.HasGameStarted())
        {
            return;
        }

        SendNextWaveSeconds();

        if (enemiesLeftToSpawn <= 0)
        {
            return;
        }

        spawnTimer -= dt;
        if (spawnTimer <= 0.0f)
        {
            spawnTimer = Random.Range(MIN_TIME_BETWEEN_SPAWNS, MAX_TIME_BETWEEN_SPAWNS);
            SpawnEnemy();
            enemiesLeftToSpawn--;

            // Once the whole wave is out, the enemies of the next one are made stronger, in
            // Infinite mode or in every mode when the remote setting asks for it.
            GameModeObject gameModeObject = Context.Me.GameplayManager.GameModeObject;
            if (enemiesLeftToSpawn == 0 && gameModeObject.ShouldIncreaseDifficulty() &&
                (gameModeObject.GameMode == GameMode.Infinite || DebugEngine.Instance.incrementEnemyDifficultyInAllModes))
            {
                IncreaseEnemyHealthAndAttack();
            }
        }
    }

    /// <summary>
    /// Whole seconds until the next night, sent whenever they change during the day of a mode that
    /// raids at night.
    /// </summary>
    private void SendNextWaveSeconds()
    {
        if (!Context.Me.DayNightManager.IsDay || !Context.Me.GameplayManager.GameModeObject.ShouldSpawnEnemiesAtNight())
        {
            return;
        }

        int nextWaveSecs = Mathf.CeilToInt(Context.Me.DayNightManager.GetSecondsLeftInCurrentPeriod());
        if (nextWaveSecs != lastNextWaveSecs)
        {
            lastNextWaveSecs = nextWaveSecs;
            Context.Me.EventManager.SendEvent(EventId.NextWaveSecondsChanged, nextWaveSecs);
        }
    }

    private void SpawnEnemy()
    {
        // Same boss odds as the quick survival waves, by day: bosses can come from day 4 on.
        int days = Context.Me.GameplayManager.Days;
        float chanceForBoss = (1 + days) / 30.0f;
        bool shouldSpawnBoss = Random.value < chanceForBoss && days > 3;
        string enemyId = Context.Me.GameplayManager.GameModeObject.GetNextEnemyId(chanceForBoss, shouldSpawnBoss);
        Context.Me.SpawnManager.SpawnCharacter(enemyId, Utils.RandomizePosition(spawnPoint, 1.0f), TeamID.Enemy);
    }

    /// <summary>
    /// Adds the per-wave health and attack increase (the Hard values on Hard) to the enemy stats
    /// that EntityCharacterFactory applies to every enemy spawned from now on.
    /// </summary>
    public void IncreaseEnemyHealthAndAttack()
    {
        bool isHard = Context.Me.GameplayManager.IsDifficultyHard();
        float healthStep = isHard ? DebugEngine.Instance.enemyHealthIncreaseInInfiniteModeHard : DebugEngine.Instance.enemyHealthIncreaseInInfiniteMode;
        float attackStep = isHard ? DebugEngine.Instance.enemyAttackIncreaseInInfiniteModeHard : DebugEngine.Instance.enemyAttackIncreaseInInfiniteMode;
        SetIncreases(healthIncrease + healthStep, attackIncrease + attackStep);
    }

    /// <summary>
    /// Only the difference to what was added before goes into DebugEngine, so its own base values
    /// stay and a new match starts from them.
    /// </summary>
    private void SetIncreases(float health, float attack)
    {
        DebugEngine.Instance.enemyHealthIncrease += health - healthIncrease;
        DebugEngine.Instance.enemyAttackIncrease += attack - attackIncrease;
        healthIncrease = health;
        attackIncrease = attack;
    }

    public Vector3 GetSpawnPoint()
    {
        return spawnPoint;
    }

    private Vector3 GetRandomSpawnPoint()
    {
        float angle = Random.Range(0.0f, 2.0f * Mathf.PI);
        Vector3 basePos = Context.Me.GameplayManager.GameModeObject.GetVillageBasePos(TeamID.Friendly);
        return basePos + new Vector3(Mathf.Cos(angle), 0.0f, Mathf.Sin(angle)) * SPAWN_DISTANCE;
    }

    /// <summary>
    /// The read order must match Save: enemies left, spawn timer, spawn point, health and attack
    /// increases.
    /// </summary>
    public void Load(ES2Reader reader)
    {
        enemiesLeftToSpawn = reader.Read<int>();
        spawnTimer = reader.Read<float>();
        spawnPoint = reader.Read<Vector3>();
        float health = reader.Read<float>();
        float attack = reader.Read<float>();
        SetIncreases(health, attack);
    }

    public void Save(ES2Writer writer)
    {
        writer.Write(enemiesLeftToSpawn);
        writer.Write(spawnTimer);
        writer.Write(spawnPoint);
        writer.Write(healthIncrease);
        writer.Write(attackIncrease);
    }
}
