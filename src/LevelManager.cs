/*
 * Switches the scene between the main-menu level and the game level, and toggles parts of the game
 * level. Initialize caches the scene roots and child objects and leaves only the menu root active.
 * On GameStarted it swaps the roots and shows or hides the default-level pieces as the game mode
 * decides. Each GameViewToggled shows mountains and sky only in first-person view. It also owns
 * the map and mesh generators and destroys them in Destroy.
 */
using UnityEngine;
using UnityEngine.AI;

public class LevelManager : ManagerBase
{
    public GameObject LevelRootGo { get; private set; }
    public GameObject MainMenuLevelRootGo { get; private set; }
    public GameObject Mountains { get; private set; }
    public GameObject Sky { get; private set; }
    public GameObject CreepSpawnRoot { get; private set; }
    public PlayerBase EnemyBase { get; private set; }
    public MapGenerator MapGenerator { get; private set; }
    public MeshGenerator MeshGenerator { get; private set; }

    /// <summary>
    /// Each field is filled only while null, so a repeated call keeps the references it already
    /// has. The three child lookups search under LevelRootGo, so that root must be set first.
    /// </summary>
    public override void Initialize()
    {
        if (LevelRootGo == null)
        {
            LevelRootGo = SceneObjectContainer.Instance.LevelRoot;
        }

        if (MainMenuLevelRootGo == null)
        {
            MainMenuLevelRootGo = SceneObjectContainer.Instance.MainMenuLevelRoot;
        }

        if (Mountains == null)
            Mountains = Utils.FindGameObject(LevelRootGo, "Mountains");
        if (Sky == null)
            Sky = Utils.FindGameObject(LevelRootGo, "Sky");
        if (CreepSpawnRoot == null)
            CreepSpawnRoot = Utils.FindGameObject(LevelRootGo, "CreepSpawnRoot");

        // This is the starting state until GameStarted: the game level is hidden and the menu
        // level is shown.
        LevelRootGo.SetActive(false);
        MainMenuLevelRootGo.SetActive(true);

        if (MapGenerator == null)
        {
            MapGenerator = new MapGenerator();
        }

        if (MeshGenerator == null)
        {
            MeshGenerator = new MeshGenerator();
        }
    }

    public override void RegisterEvents()
    {
        base.RegisterEvents();

        Context.Me.EventManager.RegisterObserver(EventId.GameViewToggled, OnEvent);
        Context.Me.EventManager.RegisterObserver(EventId.GameStarted, OnEvent);
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        switch (eventId)
        {
            case EventId.GameStarted:
                MainMenuLevelRootGo.SetActive(false);
                LevelRootGo.SetActive(true);
                // The game mode decides whether the built-in level is used, with its navmesh
                // surface, colliders, creeps, environment, ship and ground.
                bool shouldShowDefaultLevel = Context.Me.GameplayManager.GameModeObject.ShouldShowDefaultLevel();
                ShowDefaultLevelElements(shouldShowDefaultLevel);
                break;
            case EventId.GameViewToggled:
                // Any view other than first person hides both.
                bool shouldShowSky = args.GameViewType == GameViewType.FirstPersonView;
                Mountains.SetActive(shouldShowSky);
                Sky.SetActive(shouldShowSky);
                break;
        }
    }

    /// <summary>
    /// Sets the NavMeshSurface component and the default-level objects to the same state together.
    /// </summary>
    private void ShowDefaultLevelElements(bool show)
    {
        SceneObjectContainer.Instance.LevelRoot.GetComponent<NavMeshSurface>().enabled = show;
        SceneObjectContainer.Instance.DefaultLevelColliders.SetActive(show);
        SceneObjectContainer.Instance.DefaultLevelCreepRoot.SetActive(show);
        SceneObjectContainer.Instance.DefaultLevelEnvironment.SetActive(show);
        SceneObjectContainer.Instance.DefaultLevelFinalShip.SetActive(show);
        SceneObjectContainer.Instance.DefaultLevelGround.SetActive(show);
    }

    private PlayerBase GetBase(string baseId)
    {
        PlayerBase playerBase = new PlayerBase();
        playerBase.BasePoint = Utils.FindGameObject(LevelRootGo, baseId);
        playerBase.SpawnPoint = Utils.FindGameObject(playerBase.BasePoint, "SpawnPoint");
        return playerBase;
    }

    public override void Destroy()
    {
        if (MapGenerator != null)
        {
            MapGenerator.Destroy();
        }

        if (MeshGenerator != null)
        {
            MeshGenerator.Destroy();
        }
    }
}
