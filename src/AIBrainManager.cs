/*
 * Spreads AI decision-making across frames. Components enqueue themselves through QueueBrain. Each
 * DoUpdate dequeues up to five of them, scores each one's action components, and hands the
 * highest-scoring action back through OnActionFound. A queue keeps first-in order, and a parallel
 * set rejects a component that is already waiting, so a brain that asks twice before it is
 * processed is evaluated once. Initialize must run before QueueBrain or DoUpdate, because it
 * creates both collections.
 */
using System.Collections.Generic;

public class AIBrainManager : ManagerBase
{
    private Queue<IAIBrainComponent> brainQueue;
    private HashSet<IAIBrainComponent> brainHash;

    /// <summary>
    /// Caps the work done per frame; with eight brains queued, one frame handles five and the next
    /// frame handles the remaining three.
    /// </summary>
    private const int NUM_BRAINS_PER_FRAME = 5;

    public AIBrainManager() : base()
    {
    }

    public override void Initialize()
    {
        brainQueue = new Queue<IAIBrainComponent>();
        brainHash = new HashSet<IAIBrainComponent>();
    }

    //----------------------

    public override void DoUpdate(float dt)
    {
        for (int i = 0; i < NUM_BRAINS_PER_FRAME; ++i)
        {
            if (!(TryProcessNextBrain()))
            {
                break;
            }
        }
    }

    //----------------------

    public void QueueBrain(IAIBrainComponent brainComponent)
    {
        // A brain that is already waiting is not added again; once it has been dequeued, it can be
        // queued anew.
        if (brainHash.Contains(brainComponent))
        {
            return;
        }

        brainQueue.Enqueue(brainComponent);
        brainHash.Add(brainComponent);
    }

    //----------------------

    private bool TryProcessNextBrain()
    {
        if (brainQueue.Count <= 0)
        {
            return false;
        }

        IAIBrainComponent brainComponent = brainQueue.Dequeue();
        // Removing it from the set at dequeue time lets the brain queue itself again, even from
        // inside OnActionFound.
        brainHash.Remove(brainComponent);

        AIActionBase bestAction = null;

        // Because the best score starts at zero and the test is strictly greater-than, an action
        // must score above 0 to be picked. If every action scores 0 or less, no action is found.
        float strongestScore = 0f;
        float weight = 0f;
        float score = 0f;

        List<GameComponentBase> actions = brainComponent.GetComponents();

        for (int i = 0; i < actions.Count; ++i)
        {
            AIActionBase actionBase = actions[i] as AIActionBase;

            if (actionBase.IsInCooldown)
            {
                continue;
            }

            actionBase.Evaluate(out score, out weight);

            // Weight only decides whether an action is eligible; it is never combined with the
            // score. Ties keep the earlier action, so scores 3, 5, 5 pick the second.
            if (score > strongestScore && weight > 0)
            {
                strongestScore = score;
                bestAction = actionBase;
            }
        }

        if (bestAction != null)
        {
            brainComponent.OnActionFound(bestAction);
        }

        // Returns true even when no action was found, so DoUpdate stops early only when the queue
        // is empty.
        return true;
    }

    //----------------------

    public override void Destroy()
    {
        brainQueue.Clear();
        brainHash.Clear();
    }

    //----------------------

}
