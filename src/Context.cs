using UnityEngine;

/// <summary>
/// The game's root container, reached through Context.Me. It creates every manager on the engine's
/// GameObject and drives them. Going back to the main menu tears the managers down and sets them
/// up again in place, so the session (all-time stats, app intro flag) carries over.
/// </summary>
public class Context : GameComponentBase
{
    public static Context Me { get; private set; }

    #region PROPS

    public EventManager EventManager { get; private set; }
    public CookieManager CookieManager { get; private set; }
    public TimerManager TimerManager { get; private set; }
    public AssetManager AssetManager { get; private set; }
    public PoolManager PoolManager { get; private set; }
    public TeamManager TeamManager { get; private set; }
    public StatsManager StatsManager { get; private set; }
    public SaveGameManager SaveGameManager { get; private set; }
    public LevelManager LevelManager { get; private set; }
    public SpawnManager SpawnManager { get; private set; }
    public SelectionManager SelectionManager { get; private set; }
    public ResearchManager ResearchManager { get; private set; }
    public PlayerContextManager PlayerContextManager { get; private set; }
    public GameplayManager GameplayManager { get; private set; }
    public DayNightManager DayNightManager { get; private set; }
    public EnemyWaveManager EnemyWaveManager { get; private set; }
    public CreepManager CreepManager { get; private set; }
    public FinalShipManager FinalShipManager { get; private set; }
    public FXManager FXManager { get; private set; }
    public TutorialManager TutorialManager { get; private set; }
    public GameModeQuickSurvivalManager GameModeQuickSurvivalManager { get; private set; }
    public AIBrainManager AIBrainManager { get; private set; }
    public InputManager InputManager { get; private set; }
    public CameraManager CameraManager { get; private set; }
    public UIManager UIManager { get; private set; }

    /// <summary>
    /// A match is running (started and not yet over).
    /// </summary>
    public bool IsGameActive
    {
        get { return GameplayManager.HasGameStarted(); }
    }

    #endregion PROPS

    private bool isPaused;
    private bool isRestartRequested;

    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public void Create(Engine engine)
    {
        Me = this;
        SetGO(engine.gameObject);

        // EventManager comes first since every other manager reaches it while being set up.
        EventManager = Add<EventManager>();
        CookieManager = Add<CookieManager>();
        TimerManager = Add<TimerManager>();
        AssetManager = Add<AssetManager>();
        PoolManager = Add<PoolManager>();
        TeamManager = Add<TeamManager>();
        StatsManager = Add<StatsManager>();
        SaveGameManager = Add<SaveGameManager>();
        // LevelManager before CreepManager (CreepSpawnRoot); AssetManager before the player
        // contexts (resource item prefabs); the player contexts and FXManager (music setting)
        // before GameplayManager.
        LevelManager = Add<LevelManager>();
        SpawnManager = Add<SpawnManager>();
        SelectionManager = Add<SelectionManager>();
        ResearchManager = Add<ResearchManager>();
        PlayerContextManager = Add<PlayerContextManager>();
        FXManager = Add<FXManager>();
        GameplayManager = Add<GameplayManager>();
        DayNightManager = Add<DayNightManager>();
        EnemyWaveManager = Add<EnemyWaveManager>();
        CreepManager = Add<CreepManager>();
        FinalShipManager = Add<FinalShipManager>();
        TutorialManager = Add<TutorialManager>();
        GameModeQuickSurvivalManager = Add<GameModeQuickSurvivalManager>();
        AIBrainManager = Add<AIBrainManager>();
        Add<AchievementsManager>();
        Add<PauseManager>();
        Add<TriggerZoneManager>();
        InputManager = Add<InputManager>();
        CameraManager = Add<CameraManager>();
        // Last, so the screens can read every manager when they initialize.
        UIManager = Add<UIManager>();

        StatsManager.LoadAllTimeStats();
        SetUp();
    }

    private void SetUp()
    {
        isPaused = false;
        isRestartRequested = false;
        Time.timeScale = 1f;

        EventManager.SetObserverRegistrationWarning(true);
        Initialize();
        EventManager.SetObserverRegistrationWarning(false);
        RegisterEvents();

        EventManager.SendEvent(EventId.AllManagersInitialized);
    }

    public override void RegisterEvents()
    {
        base.RegisterEvents();

        ObserveEvent(EventId.GamePaused);
        ObserveEvent(EventId.ExitToHomeRequested);
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        switch (eventId)
        {
            case EventId.GamePaused:
                isPaused = args.BoolValue;
                // Popup fades ignore the time scale, so they still play while paused.
                Time.timeScale = isPaused ? 0f : 1f;
                break;

            case EventId.ExitToHomeRequested:
                // Done on the next frame, outside this event's dispatch.
                isRestartRequested = true;
                break;
        }
    }

    public override void DoAlwaysOnUpdate(float dt)
    {
        base.DoAlwaysOnUpdate(dt);

        if (isRestartRequested)
        {
            Destroy();
            SetUp();
        }
    }

    /// <summary>
    /// A match is running and not paused.
    /// </summary>
    public bool IsGameplayActive()
    {
        return IsGameActive && !isPaused;
    }

    public void OnGameFocusChanged(bool hasFocus)
    {
        EventManager.SendEvent(EventId.GameFocusChanged, hasFocus);
    }

    public void OnGamePause(bool isPaused)
    {
        if (isPaused)
        {
            SaveState();
        }
    }

    public void OnGameQuit()
    {
        SaveState();
    }

    /// <summary>
    /// Keeps stats and preferences, and the running match so it can be continued.
    /// </summary>
    private void SaveState()
    {
        StatsManager.SaveAllTimeStats();

        for (int i = 0; i < children.Count; i++)
        {
            if (children[i] is IPrefsSaveable)
            {
                (children[i] as IPrefsSaveable).SavePrefs();
            }
        }

        if (IsGameActive)
        {
            SaveGameManager.Save();
        }
    }
}
