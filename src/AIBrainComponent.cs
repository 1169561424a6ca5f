using System.Collections.Generic;

/// <summary>
/// The utility-AI brain of a character: its actions are the components added to it. While the AI
/// is enabled it queues itself on the AIBrainManager every THINK_INTERVAL seconds and runs the
/// action the manager finds best.
/// </summary>
public class AIBrainComponent : EntityComponentBase, IAIBrainComponent
{
    private const float THINK_INTERVAL = 0.5f;

    private float thinkTimer;

    private bool isAIEnabled;

    public override void Initialize()
    {
        base.Initialize();
        isAIEnabled = true;
        thinkTimer = 0.0f;
    }

    public void EnableAI(bool enable)
    {
        isAIEnabled = enable;
        thinkTimer = 0.0f;
    }

    public override void DoUpdate(float dt)
    {
        // The base update ticks the actions' cooldowns.
        base.DoUpdate(dt);

        if (!isAIEnabled)
        {
            return;
        }

        thinkTimer -= dt;
        if (thinkTimer <= 0.0f)
        {
            thinkTimer = THINK_INTERVAL;
            Context.Me.AIBrainManager.QueueBrain(this);
        }
    }

    public void OnActionFound(AIActionBase action)
    {
        // A brain switched off while it waited in the queue does not act.
        if (isAIEnabled)
        {
            action.Execute();
        }
    }

    /// <summary>
    /// The actions are the components added to this brain, in add order.
    /// </summary>
    public List<GameComponentBase> GetComponents()
    {
        return children;
    }
}
