/*
 * Runs one play session: it holds the chosen game mode, difficulty, view type, session state and
 * day count, and turns UI and world events into game starts, exits, spawns, worker assignments and
 * view changes. Mode-specific rules live in a GameModeObject component, which SetGameMode creates
 * on the same GameObject. Day, night, entity and game-over events are forwarded to that component.
 * StartGame resumes a save when Load reports one and otherwise starts the mode fresh. Save and
 * Load write and read the mode, difficulty, days and five groups of characters in one fixed order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using Random = UnityEngine.Random;

public class GameplayManager : ManagerBase, ISaveable
{
    /// <summary>
    /// Created by SetGameMode, and Initialize already creates a FixedDays one, so a mode component
    /// exists from Initialize until Destroy clears it.
    /// </summary>
    public GameModeObject GameModeObject { get; private set; }

    /// <summary>
    /// Counted up by each DayStarted while the game is active and restored by Load; it feeds the
    /// day-based analytics events and the saved state.
    /// </summary>
    public int Days { get; private set; }

    /// <summary>
    /// Holds the result of StartGame's call to SaveGameManager.Load; when true, the new-game
    /// analytics and HandleNewGameStarted are skipped.
    /// </summary>
    public bool IsSavedGame { get; set; }

    private GameDifficulty gameDifficulty;
    private GameMode gameMode;
    private GameViewType gameViewType;
    private GameState gameState;
    /// <summary>
    /// Set when a charWarrior spawn from the unit button succeeds; it is saved and loaded so the
    /// end-of-game analytics know whether a warrior was ever spawned in this run.
    /// </summary>
    private bool hasWarriorSpawned;

    public override void Initialize()
    {
        this.gameDifficulty = GameDifficulty.Normal;
        // Going through SetGameMode rather than assigning the field also creates a FixedDays
        // GameModeObject, so DoUpdate and the event handlers have one before any game starts.
        this.SetGameMode(GameMode.FixedDays);
        this.gameViewType = GameViewType.TopDownView;
        this.gameState = GameState.MainMenu;
        this.IsSavedGame = false;
        this.Days = 0;
        this.hasWarriorSpawned = false;

        SFXEngine.Instance.PlayMusic(true);

        // Editor-only shortcut: it picks the charPlayer character, switches to Adventure and fires
        // the same event as the new-game button, so play begins without the start menu.
        if (DebugEngine.Instance.skipStartMenu && Application.isEditor)
        {
            Context.Me.PlayerContextManager.GetMainPlayer().PlayerManager.SetPlayerId("charPlayer");
            SetGameMode(GameMode.Adventure);
            Context.Me.EventManager.SendEvent(EventId.UIStartNewGameClicked);
        }
    }

    public override void DoUpdate(float dt)
    {
        // Null after Destroy; the check keeps updates from reaching a removed mode.
        if (this.GameModeObject != null)
        {
            GameModeObject.DoUpdate(dt);
        }
    }

    public override void RegisterEvents()
    {
        // These observers point straight at OnEvent while the later ones use ObserveEvent; both
        // kinds end up in the same switch below.
        Context.Me.EventManager.RegisterObserver(EventId.UIStartNewGameClicked, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.UIResumeGameClicked, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.UIViewToggleButtonClicked, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.WorkerVillagerNeeded, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.WarriorNeeded, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.EntityInitialized, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.EntityDied, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.AllEnemySpawnPointsDestroyed, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.VillagerButtonClicked, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.UnitButtonClicked, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.BuildingButtonClicked, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.DayStarted, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.NightStarted, OnEvent);

        ObserveEvent(EventId.UIResetClicked);
        ObserveEvent(EventId.UIGameExitClicked);
        ObserveEvent(EventId.UIPauseHomeButtonClicked);
        ObserveEvent(EventId.SaveGameLoadWorkerNeeded);
        ObserveEvent(EventId.SelectedEntitySet);
        ObserveEvent(EventId.ButtonUnityInputCancelPressed);
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        switch (eventId)
        {
            case EventId.UIResumeGameClicked:
                StartGame();
                break;

            case EventId.UIStartNewGameClicked:
                // The save is deleted before StartGame calls SaveGameManager.Load, so a new game
                // starts from the mode's fresh state instead of resuming the old one.
                Context.Me.SaveGameManager.DeleteSaveFile();
                StartGame();
                break;

            // Leaving from the pause menu saves the game for a later resume, while reset and exit
            // below delete the save instead.
            case EventId.UIPauseHomeButtonClicked:
                ExitToHome(true);
                break;

            case EventId.UIResetClicked:
            case EventId.UIGameExitClicked:
                ExitToHome(false);
                break;

            case EventId.UIViewToggleButtonClicked:
                ToggleGameView(false);
                break;

            case EventId.ButtonUnityInputCancelPressed:

                // If the player is in gameplay and wants to exit the gameplay we check if the player is in first-person-view first
                // and if so change to top-down-view. After that another button press would exit the gameplay

                if (Context.Me.IsGameplayActive() && IsThirdPersonView())
                {
                    ToggleGameView(true);
                }
                else
                {
                    Context.Me.EventManager.SendEvent(EventId.UIPausePopupToggled);
                }

                break;

            // Clearing the selection (a null entity) while in the first-person state drops back to
            // top-down, because that view is only entered with a unit selected.
            case EventId.SelectedEntitySet:
                if (args.Entity == null && IsThirdPersonView())
                {
                    ToggleGameView(true);
                }
                break;

            case EventId.SaveGameLoadWorkerNeeded:
                if (args.Entity != null)
                {
                    // The building arrives in Entity and the unit UID in StringValue; the worker
                    // is spawned at its team's base and handed to OnWorkerNeeded directly, which
                    // skips the idle-villager search.
                    string unitUID = args.StringValue;
                    Entity newWorker = Context.Me.SpawnManager.SpawnCharacter(unitUID, Context.Me.PlayerContextManager.GetPlayer(args.Entity.TeamId).BuildingManager.BasePos, args.Entity.TeamId);
                    OnWorkerNeeded(args.Entity, newWorker);
                }
                break;

            case EventId.WorkerVillagerNeeded:
                // Like the day, night, button and entity cases below, this returns when the game
                // is not active, so such events from menus or after game over are ignored.
                if (!Context.Me.IsGameActive)
                {
                    return;
                }
                OnWorkerNeeded(args.Entity);
                break;

            case EventId.WarriorNeeded:
                break;

            case EventId.DayStarted:
                {
                    if (!Context.Me.IsGameActive)
                    {
                        return;
                    }

                    // Example: a loaded game with Days at 4 becomes 5 here, and 5 goes out in
                    // DaysSurvivedChanged and in both analytics events.
                    this.Days++;
                    Context.Me.EventManager.SendEvent(EventId.DaysSurvivedChanged, this.Days);

                    Analytics.CustomEvent("dayStarted-" + Days);

                    {
                        Dictionary<string, object> data = new Dictionary<string, object>();
                        data.Add("dayNumber", Days);
                        Analytics.CustomEvent("dayStarted", data);
                    }

                    GameModeObject.HandleDayStarted();

                    break;
                }
            case EventId.NightStarted:
                {
                    if (!Context.Me.IsGameActive)
                    {
                        return;
                    }

                    GameModeObject.HandleNightStarted();

                    break;
                }
            case EventId.AllEnemySpawnPointsDestroyed:
                break;

            case EventId.VillagerButtonClicked:
                if (!Context.Me.IsGameActive)
                {
                    return;
                }
                // Random.value lies between 0 and 1, so each villager variant is picked about half
                // the time.
                string villagerUID = Random.value > 0.5f
                    ? "charVillager"
                    : "charVillagerFemale";
                SpawnEntity(villagerUID, Context.Me.GameplayManager.GameModeObject.GetVillageBasePos(TeamID.Friendly), TeamID.Friendly);
                break;

            case EventId.UnitButtonClicked:
                if (!Context.Me.IsGameActive)
                {
                    return;
                }

                {
                    // SpawnEntity returns null when population or resources refuse the spawn,
                    // which is why the warrior flag also checks IsValid.
                    Entity unit = SpawnEntity(args.StringValue, Context.Me.GameplayManager.GameModeObject.GetVillageBasePos(TeamID.Friendly), TeamID.Friendly);

                    if (args.StringValue == "charWarrior" && EntityUtils.IsValid(unit))
                    {
                        this.hasWarriorSpawned = true;
                    }
                    break;
                }

            case EventId.BuildingButtonClicked:

                if (!Context.Me.IsGameActive)
                {
                    return;
                }
                // Only selects a site; nothing is built here.
                Context.Me.PlayerContextManager.GetMainPlayer().BuildingManager.SelectClosestVisibleEmptySite();
                break;

            case EventId.EntityInitialized:
                {
                    if (!Context.Me.IsGameActive)
                    {
                        return;
                    }

                    GameModeObject.HandleEntityInitialization(args.Entity);

                    break;
                }

            case EventId.EntityDied:
                if (!Context.Me.IsGameActive)
                {
                    return;
                }
                GameModeObject.HandleEntityDeath(args.Entity);
                break;
        }
    }

    public bool IsTopDownView()
    {
        return this.gameViewType == GameViewType.TopDownView;
    }
    /// <summary>
    /// True for the FirstPersonView state; the cancel and selection handlers use it to decide
    /// whether to drop back to top-down.
    /// </summary>
    public bool IsThirdPersonView()
    {
        return this.gameViewType == GameViewType.FirstPersonView;
    }

    /// <summary>
    /// A reset forces top-down whatever the current view, while a non-reset call flips between the
    /// two views. Either way GameViewToggled is sent with the resulting view, and InputManager uses
    /// it to switch its active input component.
    /// </summary>
    private void ToggleGameView(bool reset)
    {
        if (reset)
        {
            this.gameViewType = GameViewType.TopDownView;
        }
        else
        {
            if (this.gameViewType == GameViewType.TopDownView && !EntityUtils.IsValid(Context.Me.SelectionManager.SelectedEntity))
            {
                // Do not switch to first person view if no unit is selected.
                return;
            }


            this.gameViewType = this.gameViewType == GameViewType.TopDownView
            ? GameViewType.FirstPersonView
            : GameViewType.TopDownView;
        }

        // Also reached on a reset when the view was already top-down, so StartGame always
        // announces the view.
        Analytics.CustomEvent("gameViewToggled");
        if (Utils.IsNonMobilePlatform())
        {
        }
        Context.Me.EventManager.SendEvent(EventId.GameViewToggled, this.gameViewType);
    }

    private void OnWarriorNeeded(Entity argsEntity)
    {
    }

    /// <summary>
    /// Spawns only when the team has population space and can afford the unit's cost, then charges
    /// that cost; skipCostChecks bypasses both checks and the charge. Returns the new entity, or
    /// null when the spawn is refused.
    /// </summary>
    private Entity SpawnEntity(string uid, Vector3 pos, TeamID teamId, bool skipCostChecks = false)
    {
        Entity unit = null;
        // showNotif: true is passed to HasSpace, so a full population shows its notice.
        if (Context.Me.PlayerContextManager.GetPlayer(teamId).PopulationManager.HasSpace(showNotif: true) || skipCostChecks)
        {
            EntityVO unitEntityVO = BaseVO.GetVO<EntityVO>(uid);

            if (Context.Me.PlayerContextManager.GetPlayer(teamId).ResourceManager.IsCostAffordable(unitEntityVO.CostId) || skipCostChecks)
            {
                unit = Context.Me.SpawnManager.SpawnCharacter(uid, pos, teamId);
                if (!skipCostChecks)
                {
                    Context.Me.PlayerContextManager.GetPlayer(teamId).ResourceManager.TryConsumingCost(unitEntityVO.CostId, unit);
                }
            }
        }

        return unit;
    }

    /// <summary>
    /// Only acts on a resource-site building that has a BuildingResourceComponent and no worker
    /// yet; other buildings are left alone. Without a supplied worker, the first idle villager of
    /// the building's team is used, and if none is found the building stays empty.
    /// </summary>
    private void OnWorkerNeeded(Entity workerBuilding, Entity worker = null)
    {
        if (workerBuilding != null && workerBuilding.Has<BuildingResourceComponent>() && !workerBuilding.Get<BuildingResourceComponent>().HasWorker())
        {
            BuildingResourceComponent buildingResourceComponent = workerBuilding.Get<BuildingResourceComponent>();

            if (buildingResourceComponent.IsResourceSiteBuilding())
            {
                if (worker == null)
                {
                    worker = TryFindingIdleVillager(workerBuilding.TeamId);
                }

                if (worker != null)
                {
                    buildingResourceComponent.SetWorker(worker);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first living team member whose resource type is Nothing (idle), or null. The list order
    /// decides which villager is chosen.
    /// </summary>
    private Entity TryFindingIdleVillager(TeamID teamId)
    {
        Entity villager = null;

        List<Entity> entityList = Context.Me.TeamManager.GetTeam(teamId).EntityList;
        for (int i = 0; i < entityList.Count; i++)
        {
            Entity entity = entityList[i];
            if (!EntityUtils.IsValidAndAlive(entity))
            {
                continue;
            }
            if (!entity.Has<CharacterResourceComponent>())
            {
                continue;
            }
            if (entity.Get<CharacterResourceComponent>().ResourceType != ResourceType.Nothing)
            {
                continue;
            }

            villager = entity;
            break;
        }

        return villager;
    }

    private void StartGame()
    {
        DebugEngine.Instance.ShouldPlayAppIntro = false;

        // The ad is shown when the debug flag forces it or when the all-time stat says at least
        // one game was started before.
        if (DebugEngine.Instance.showAdsBeforeFirstGame || Context.Me.StatsManager.GetAllTimeStat(StatsManager.STAT_GAMES_STARTED) >= 1)
        {
            // Show ad only if started a game before
            DebugEngine.Instance.ShowAd(true);
        }

        // Load's result decides whether this is a resumed game. From here on IsSavedGame gates the
        // new-game analytics and HandleNewGameStarted.
        this.IsSavedGame = Context.Me.SaveGameManager.Load();

        if (!this.IsSavedGame)
        {
            Analytics.CustomEvent($"newGameDifficulty-{this.gameDifficulty}");
            Analytics.CustomEvent($"newGameMode-{this.gameMode}");

            if (Context.Me.PlayerContextManager.GetMainPlayer().PlayerManager.PlayerId != null)
            {
                Analytics.CustomEvent($"newGameCharacterId-{Context.Me.PlayerContextManager.GetMainPlayer().PlayerManager.PlayerId}");
            }
        }

        this.gameState = GameState.GameStarted;
        // GameStarted carries IsSavedGame so that listeners can tell a resume from a fresh start.
        Context.Me.EventManager.SendEvent(EventId.GameStarted, IsSavedGame);

        {
            Analytics.CustomEvent("gameStarted", new Dictionary<string, object>
            {
                { "numAllTimeGamesStarted", Context.Me.StatsManager.GetAllTimeStat(StatsManager.STAT_GAMES_STARTED) },
                { "numAllTimeGamesEnded", Context.Me.StatsManager.GetAllTimeStat(StatsManager.STAT_GAMES_ENDED) },
                { "numCurrentSessionGamesStarted", Context.Me.StatsManager.GetCurrentStat(StatsManager.STAT_GAMES_STARTED) },
                { "numCurrentSessionGamesEnded", Context.Me.StatsManager.GetCurrentStat(StatsManager.STAT_GAMES_ENDED) },
            });
        }

        SFXEngine.Instance.PlayMusic(false);

        // The reset also sends GameViewToggled, so every game begins in top-down view with the
        // matching input component active.
        ToggleGameView(true);

        // Open info popup for the first few games
        if (Context.Me.StatsManager.GetAllTimeStat(StatsManager.STAT_GAMES_STARTED) < 3 && GameModeObject.IsGameModeClassicGameplay())
        {
            // Sent while the all-time started count is 0, 1 or 2, and only for modes that report
            // classic gameplay.
            Context.Me.EventManager.SendEvent(EventId.UIInfoClicked);
        }

        // Only fresh games get HandleNewGameStarted; a loaded game keeps the state that Load
        // restored.
        if (!this.IsSavedGame)
        {
            GameModeObject.HandleNewGameStarted();
        }
    }

    /// <summary>
    /// Marks the session ended, which HasGameEnded and InputManager's Escape handling read. It then
    /// logs analytics with the day reached and whether a warrior was ever spawned. Finally it lets
    /// the mode react before broadcasting GameOver with the winner flag.
    /// </summary>
    public void EndGame(bool friendlyTeamWon)
    {
        this.gameState = GameState.GameEnded;

        Analytics.CustomEvent("gameEndedOnDay-" + Days);

        if (!hasWarriorSpawned)
        {
            Analytics.CustomEvent("gameEndedWithoutSpawningWarriorOnDay-" + Days);
        }

        Analytics.CustomEvent("gameEnded", new Dictionary<string, object>
        {
            { "victory", friendlyTeamWon },
            { "daysSurvived", this.Days},
            { "gameMode", this.gameMode.ToString() },
            { "gameDifficulty", this.gameDifficulty.ToString() }
        });

        GameModeObject.HandleGameOver();
        Context.Me.EventManager.SendEvent(EventId.GameOver, friendlyTeamWon);
    }

    /// <summary>
    /// With save true a save file is kept for a later resume; with false it is deleted, so there is
    /// nothing to resume.
    /// </summary>
    private void ExitToHome(bool save)
    {
        if (save)
        {
            Context.Me.SaveGameManager.Save();
        }
        else
        {
            Context.Me.SaveGameManager.DeleteSaveFile();
        }

        DebugEngine.Instance.ShowAd(isGameStart: false);

        Context.Me.EventManager.SendEvent(EventId.ExitToHomeRequested);
    }

    public void SetGameDifficulty(GameDifficulty difficulty)
    {
        this.gameDifficulty = difficulty;
    }

    /// <summary>
    /// Calls the mode's own Destroy before Unity removes the component, then clears the reference
    /// so DoUpdate stops forwarding to it.
    /// </summary>
    public override void Destroy()
    {
        if (this.GameModeObject != null)
        {
            this.GameModeObject.Destroy();
            UnityEngine.Object.Destroy(this.GameModeObject);
            this.GameModeObject = null;
        }
    }

    public string GetGameModeString()
    {
        return this.gameMode.ToString();
    }

    /// <summary>
    /// Replaces any current mode component with a new one for the given mode, added to this
    /// manager's GO, then calls its Create and sends GameModeSet. A mode missing from the switch
    /// throws, so Create and GameModeSet are skipped for it. Called by Initialize, the editor
    /// shortcut and Load.
    /// </summary>
    public void SetGameMode(GameMode gameMode)
    {
        this.gameMode = gameMode;

        if (this.GameModeObject != null)
        {
            this.GameModeObject.Destroy();
            UnityEngine.Object.Destroy(this.GameModeObject);
        }

        GameModeObject gameModeObject = null;

        switch (gameMode)
        {
            case GameMode.BattleFormation:
                {
                    gameModeObject = this.GO.AddComponent<GameModeBattleFormation>();
                }
                break;

            case GameMode.BuildShip:
                {
                    gameModeObject = this.GO.AddComponent<GameModeBuildShip>();
                }
                break;

            case GameMode.FixedDays:
                {
                    gameModeObject = this.GO.AddComponent<GameModeFixedDays>();
                }
                break;

            case GameMode.Infinite:
                {
                    gameModeObject = this.GO.AddComponent<GameModeInfiniteDays>();
                }
                break;

            case GameMode.NoResource:
                {
                    gameModeObject = this.GO.AddComponent<GameModeNoResource>();
                }
                break;

            case GameMode.QuickSurvival:
                gameModeObject = this.GO.AddComponent<GameModeQuickSurvival>();
                break;

            case GameMode.Campaign:
                gameModeObject = this.GO.AddComponent<GameModeCampaign>();
                break;

            case GameMode.Adventure:
                gameModeObject = this.GO.AddComponent<GameModeAdventure>();
                break;

            case GameMode.VillageVsVillageAI:
                gameModeObject = this.GO.AddComponent<GameModeVillageVsVillageAI>();
                break;

            case GameMode.SameDevice1v1:
                gameModeObject = this.GO.AddComponent<GameModeSameDevice1v1>();
                break;

            case GameMode.Zen:
                gameModeObject = this.GO.AddComponent<GameModeZen>();
                break;

            case GameMode.TowerRush:
                gameModeObject = this.GO.AddComponent<GameModeTowerRush>();
                break;

            default:
                throw new Exception($"Error: Couldn't find game mode: {gameMode}");
        }

        this.GameModeObject = gameModeObject;

        if (this.GameModeObject != null)
        {
            GameModeObject.Create();
        }
        else
        {
            Debug.LogErrorFormat(
                "GameModeObject is null! GameMode: {0}",
                gameMode);
        }

        Context.Me.EventManager.SendEvent(EventId.GameModeSet);
    }

    public bool IsDifficultyHard()
    {
        return this.gameDifficulty == GameDifficulty.Hard;
    }

    public bool HasGameEnded()
    {
        return this.gameState == GameState.GameEnded;
    }

    public bool HasGameStarted()
    {
        return this.gameState == GameState.GameStarted;
    }

    public bool IsGameInMainMenu()
    {
        return this.gameState == GameState.MainMenu;
    }

    #region Save & Load

    /// <summary>
    /// Counts valid, living entities that match the predicate, using the same filter as
    /// IterateThroughEntityList, so the count written before each group equals the number of
    /// entities saved after it.
    /// </summary>
    private int GetCharacterCount(List<Entity> entityList, Func<Entity, bool> predicate)
    {
        int count = 0;

        for (int i = 0; i < entityList.Count; i++)
        {
            Entity entity = entityList[i];
            if (!EntityUtils.IsValidAndAlive(entity))
            {
                continue;
            }

            if (predicate(entity))
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Passes each valid, living entity that matches the predicate to processFunction, keeping list
    /// order.
    /// </summary>
    private void IterateThroughEntityList(List<Entity> entityList, Func<Entity, bool> predicate, Action<ES2Writer, Entity> processFunction, ES2Writer writer)
    {
        for (int i = 0; i < entityList.Count; i++)
        {
            Entity entity = entityList[i];
            if (!EntityUtils.IsValidAndAlive(entity))
            {
                continue;
            }

            if (predicate(entity))
            {
                processFunction(writer, entity);
            }
        }
    }

    /// <summary>
    /// Reads fields in exactly the order Save writes them: mode (whose object then reads its own
    /// data), difficulty, days, warrior flag, then five count-prefixed character groups. Changing
    /// one method without the other shifts every later read.
    /// </summary>
    public void Load(ES2Reader reader)
    {
        int savedGameMode = reader.Read<int>();
        // SetGameMode must run before GameModeObject.Load, so that the object reading the mode
        // data belongs to the saved mode.
        this.SetGameMode((GameMode)savedGameMode);
        this.GameModeObject.Load(reader);

        int savedGameDifficulty = reader.Read<int>();
        this.gameDifficulty = (GameDifficulty)savedGameDifficulty;

        this.Days = reader.Read<int>();
        this.hasWarriorSpawned = reader.Read<bool>();

        // Every group is spawned the same way through SpawnCharacter, so the five separate counts
        // matter only for matching the layout Save writes.
        int friendlyPlayersCount = reader.Read<int>();
        LoadCharacterEntities(friendlyPlayersCount, reader);
        int enemyPlayersCount = reader.Read<int>();
        LoadCharacterEntities(enemyPlayersCount, reader);

        int idleVillagersCount = reader.Read<int>();
        LoadCharacterEntities(idleVillagersCount, reader);

        int friendlyWarriorsCount = reader.Read<int>();
        LoadCharacterEntities(friendlyWarriorsCount, reader);
        int enemyWarriorsCount = reader.Read<int>();
        LoadCharacterEntities(enemyWarriorsCount, reader);
    }

    /// <summary>
    /// Calls EntityUtils.LoadEntity count times with SpawnCharacter as the spawn function; a count
    /// of zero reads nothing.
    /// </summary>
    private void LoadCharacterEntities(int count, ES2Reader reader)
    {
        for (int i = 0; i < count; i++)
        {
            EntityUtils.LoadEntity(reader, Context.Me.SpawnManager.SpawnCharacter);
        }
    }

    /// <summary>
    /// Players come from both teams, idle villagers only from the friendly team, and warriors from
    /// both; each group is written as its count followed by its entities.
    /// </summary>
    public void Save(ES2Writer writer)
    {
        List<Entity> friendlyEntityList = Context.Me.TeamManager.GetTeam(TeamID.Friendly).EntityList;
        List<Entity> enemyEntityList = Context.Me.TeamManager.GetTeam(TeamID.Enemy).EntityList;

        {
            // The mode and difficulty are stored as ints and cast back on load, so reordering
            // those enum values changes what existing saves load as.
            writer.Write((int)this.gameMode);
            GameModeObject.Save(writer);

            writer.Write((int)this.gameDifficulty);

            writer.Write(this.Days);
            writer.Write(this.hasWarriorSpawned);

            writer.Write(GetCharacterCount(friendlyEntityList, EntityUtils.IsPlayer));
            IterateThroughEntityList(friendlyEntityList, EntityUtils.IsPlayer, EntityUtils.SaveEntity, writer);

            writer.Write(GetCharacterCount(enemyEntityList, EntityUtils.IsPlayer));
            IterateThroughEntityList(enemyEntityList, EntityUtils.IsPlayer, EntityUtils.SaveEntity, writer);

            writer.Write(GetCharacterCount(friendlyEntityList, EntityUtils.IsIdleVillager));
            IterateThroughEntityList(friendlyEntityList, EntityUtils.IsIdleVillager, EntityUtils.SaveEntity, writer);

            writer.Write(GetCharacterCount(friendlyEntityList, EntityUtils.IsWarrior));
            IterateThroughEntityList(friendlyEntityList, EntityUtils.IsWarrior, EntityUtils.SaveEntity, writer);

            writer.Write(GetCharacterCount(enemyEntityList, EntityUtils.IsWarrior));
            IterateThroughEntityList(enemyEntityList, EntityUtils.IsWarrior, EntityUtils.SaveEntity, writer);
        }
    }

    #endregion
}
