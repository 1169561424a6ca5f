/*
 * Assembles one team's per-player managers on a given object. Create binds the object, then adds
 * and sets up the player, building, resource and population managers in that order, each given the
 * team id. An AI player manager is added only when the context manager says the team is not the
 * main player's, so AIPlayerManager stays null for the main player.
 */
using UnityEngine;

public class PlayerContext : GameComponentBase
{
    public PlayerContext() { }

    #region PROPS

    public TeamID TeamId { get; private set; }

    public PlayerManager PlayerManager { get; private set; }

    public BuildingManager BuildingManager { get; private set; }

    public AIPlayerManager AIPlayerManager { get; private set; }

    public ResourceManager ResourceManager { get; private set; }

    public PopulationManager PopulationManager { get; private set; }

    #endregion PROPS



    public void Create(TeamID teamId, GameObject go, PlayerContextManager contextManager)
    {
        SetGO(go);

        TeamId = teamId;

        // player manager
        PlayerManager = Add<PlayerManager>();
        PlayerManager.Setup(TeamId, this);

        // building manager
        BuildingManager = Add<BuildingManager>();
        BuildingManager.Setup(TeamId);


        // resource manager
        ResourceManager = Add<ResourceManager>();
        ResourceManager.Setup(TeamId, this);

        // population manager
        PopulationManager = Add<PopulationManager>();
        PopulationManager.Setup(TeamId, this);

        // AI Manager
        if (!(contextManager.IsMainPlayerTeam(TeamId)))
        {
            AIPlayerManager = Add<AIPlayerManager>();
            // The enabled flag repeats the outer test, so inside this branch it is always true.
            AIPlayerManager.Setup(TeamId, this, !(contextManager.IsMainPlayerTeam(TeamId)));
        }

    }

}
