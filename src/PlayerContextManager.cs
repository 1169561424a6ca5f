/*
 * Creates and owns one PlayerContext per team, friendly and enemy, each on its own child
 * GameObject. Every lifecycle call it receives (Initialize, RegisterEvents, OnEvent, the update
 * hooks and Destroy) is passed on to each context in creation order, friendly first. Contexts are
 * looked up by team through a dictionary keyed on the team's int value. Load and Save have empty
 * bodies.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerContextManager : ManagerBase, ISaveable
{
    private List<PlayerContext> playerContextList;
    private Dictionary<int, PlayerContext> playerContextDict;
    private HashSet<int> teamsAdded;
    /// <summary>
    /// The collections are built and the contexts created here, when the manager joins its
    /// container, so they exist before Initialize or RegisterEvents iterates over them.
    /// </summary>
    public override void OnAddedToContainer(GameObject parentGO)
    {
        base.OnAddedToContainer(parentGO);
        playerContextList = new List<PlayerContext>();
        playerContextDict = new Dictionary<int, PlayerContext>();
        teamsAdded = new HashSet<int>();
        CreatePlayerContexts();
    }

    public override void Initialize()
    {
        for (int i = 0; i < playerContextList.Count; i++)
        {
            playerContextList[i].Initialize();
        }
    }

    public override void RegisterEvents()
    {
        for (int i = 0; i < playerContextList.Count; i++)
        {
            playerContextList[i].RegisterEvents();
        }
    }

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        for (int i = 0; i < playerContextList.Count; i++)
        {
            playerContextList[i].OnEvent(eventId, args);
        }
    }

    public override void DoUpdate(float dt)
    {
        for (int i = 0; i < playerContextList.Count; i++)
        {
            playerContextList[i].DoUpdate(dt);
        }
    }

    public override void DoFixedUpdate(float dt)
    {
        for (int i = 0; i < playerContextList.Count; i++)
        {
            playerContextList[i].DoFixedUpdate(dt);
        }
    }

    public override void DoLateUpdate(float dt)
    {
        for (int i = 0; i < playerContextList.Count; i++)
        {
            playerContextList[i].DoLateUpdate(dt);
        }
    }

    public override void DoAlwaysOnUpdate(float dt)
    {
        for (int i = 0; i < playerContextList.Count; i++)
        {
            playerContextList[i].DoAlwaysOnUpdate(dt);
        }
    }

    public override void Destroy()
    {
        for (int i = 0; i < playerContextList.Count; i++)
        {
            playerContextList[i].Destroy();
        }
    }

    private void CreatePlayerContexts()
    {
        // Friendly gets (27, 0, 27) and enemy gets (-27, 0, -27), mirrored through the origin.
        float mapSpawnPos = 27f;
        AddPlayerContext(TeamID.Friendly, new Vector3(mapSpawnPos, 0f, mapSpawnPos));
        AddPlayerContext(TeamID.Enemy, new Vector3(-mapSpawnPos, 0f, -mapSpawnPos));
    }

    /// <summary>
    /// Parents the new GameObject to this manager's object and registers the context in all three
    /// collections. Dictionary.Add throws if the same team is added twice.
    /// </summary>
    private void AddPlayerContext(TeamID teamId, Vector3 basePos)
    {
        GameObject playerGO = new GameObject(string.Format("Player-{0}", teamId));
        playerGO.transform.SetParent(this.gameObject.transform);
        PlayerContext playerContext = playerGO.AddComponent<PlayerContext>();
        playerContext.Create(teamId, playerGO, this);
        playerContextDict.Add((int)teamId, playerContext);
        playerContextList.Add(playerContext);
        teamsAdded.Add((int)teamId);
    }

    public bool HasTeam(TeamID teamId)
    {
        return teamsAdded.Contains((int)teamId);
    }

    /// <summary>
    /// Only the friendly team counts as the main player, whether or not it was added.
    /// </summary>
    public bool IsMainPlayerTeam(TeamID teamId)
    {
        return teamId == TeamID.Friendly;
    }

    public PlayerContext GetMainPlayer()
    {
        return playerContextDict[(int)TeamID.Friendly];
    }

    /// <summary>
    /// Indexing throws KeyNotFoundException for a team that was never added, so HasTeam can be
    /// checked first.
    /// </summary>
    public PlayerContext GetPlayer(TeamID teamId)
    {
        return playerContextDict[(int)teamId];
    }

    public void Load(ES2Reader reader)
    {
    }

    public void Save(ES2Writer writer)
    {
    }
}
