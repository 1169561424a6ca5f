/// <summary>
/// One choice of a utility-AI brain. AIBrainManager scores every action of a queued brain with
/// Evaluate and hands the best one to the brain, which runs it with Execute; an action then rests
/// for its cooldown before it can be chosen again.
/// </summary>
public class AIActionBase : GameComponentBase
{
    protected float cooldownTime;
    private float cooldownTimer;

    public bool IsInCooldown
    {
        get { return cooldownTimer > 0.0f; }
    }

    /// <summary>
    /// score is how strongly the action wants to run; weight is above zero only when it can run at
    /// all. The base action never qualifies.
    /// </summary>
    public virtual void Evaluate(out float score, out float weight)
    {
        score = 0.0f;
        weight = 0.0f;
    }

    public virtual void Execute()
    {
        cooldownTimer = cooldownTime;
    }

    public override void DoUpdate(float dt)
    {
        if (cooldownTimer > 0.0f)
        {
            cooldownTimer -= dt;
        }
    }
}
