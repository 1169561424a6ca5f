/*
 * Gives a team other than the main player's an AI driven by a NodeCanvas behaviour tree. Setup
 * builds a child object under the player's object that carries a BehaviourTreeOwner and a
 * Blackboard. The Blackboard holds the PlayerContext, so tree nodes can read it under
 * Constants.VAR_PLAYER_CONTEXT. No tree is loaded at setup. When GameStarted arrives and the game
 * mode asks for AI, a tree asset named by the mode is loaded from Resources, cloned and started.
 * Setup must therefore run before that event.
 */
using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;
using UnityEngine;

public class AIPlayerManager : ManagerBase
{
    public AIPlayerManager() : base()
    {
    }

    #region PROPS

    public TeamID TeamId { get; private set; }

    public PlayerContext PlayerContext { get; private set; }

    public BehaviourTreeOwner BehaviourTreeOwner { get; private set; }

    public GameObject BehaviourTreeGO { get; private set; }

    public bool IsEnabled { get; private set; }

    #endregion PROPS


    public void Setup(TeamID teamId, PlayerContext playerContext, bool isEnabled)
    {
        TeamId = teamId;
        PlayerContext = playerContext;
        IsEnabled = isEnabled;

        // Create a game object to hold the components
        GameObject components = new GameObject("AIManagerComponents");
        // Parenting under the player's object places these components in that player's hierarchy.
        components.transform.SetParent(playerContext.GO.transform);
        
        // Create tree
        BehaviourTreeOwner = components.AddComponent<BehaviourTreeOwner>();

        // Create blackboard
        Blackboard blackboard = components.AddComponent<Blackboard>();
        // The variable is declared with the PlayerContext type first and then given this player's
        // context as its value.
        blackboard.AddVariable(Constants.VAR_PLAYER_CONTEXT, typeof(PlayerContext));
        blackboard.SetValue(Constants.VAR_PLAYER_CONTEXT, PlayerContext);

        // Link together
        BehaviourTreeOwner.blackboard = blackboard;
        // Clears any tree already on the owner, so the tree loaded at GameStarted is the only one.
        if (BehaviourTreeOwner.behaviour != null)
        {
            GameObject.Destroy(BehaviourTreeOwner.behaviour);
        }

        BehaviourTreeOwner.repeat = true;

        BehaviourTreeGO = components;
    }

    public override void Destroy()
    {
        // Only the cloned tree is destroyed; the components object created in Setup remains.
        if (BehaviourTreeOwner.behaviour != null)
            GameObject.Destroy(BehaviourTreeOwner.behaviour);
    }

    #region EVENTS

    public override void RegisterEvents()
    {
        ObserveEvent(EventId.GameStarted);
    }

    //----------------------

    public override void OnEvent(EventId eventId, GameEvent args)
    {
        switch (eventId)
        {
            case EventId.GameStarted:
                if (Context.Me.GameplayManager.GameModeObject.ShouldUseAIManager())
                {
                    string behaviourName = Context.Me.GameplayManager.GameModeObject.GetAIBehaviourName();

                    // Fail if we don't have a valid behaviour name
                    if (!string.IsNullOrEmpty(behaviourName))
                    {
                        // Instantiate makes a separate copy of the loaded asset, so several AI
                        // teams can run trees of the same name independently.
                        BehaviourTreeOwner.behaviour = GameObject.Instantiate(UnityEngine.Resources.Load<BehaviourTree>(behaviourName));
                        // With repeat on, the tree restarts after it finishes instead of running
                        // once.
                        BehaviourTreeOwner.repeat = true;
                        BehaviourTreeOwner.StartBehaviour();
                    }                    
                }
                break;

            default:
                break;
        }
    }

    #endregion EVENTS

    /// <summary>
    /// Has no per-frame work here; the tree runs through its owner component.
    /// </summary>
    public override void DoUpdate(float dt)
    {
        
    }

}
