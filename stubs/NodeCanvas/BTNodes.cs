// Stand-in for the NodeCanvas.BehaviourTrees built-in nodes a tree needs: Sequencer, Selector, Repeater, and the
// action and condition leaves (written from the trees the game's tasks imply).
using System.Collections.Generic;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.BehaviourTrees
{
    /// <summary>A tree node: Execute ticks it once and answers its status; Reset readies it to start over.</summary>
    public abstract class BTNode : Node
    {
        public readonly List<BTNode> children = new List<BTNode>();

        public abstract Status Execute(Component agent, IBlackboard blackboard);

        public virtual void Reset()
        {
            foreach (BTNode child in children)
            {
                child.Reset();
            }
        }
    }

    /// <summary>Runs its children in order from the running one, until one ends with the status that ends the
    /// composite; that status is its result, the other one when every child ends otherwise.</summary>
    public abstract class Composite : BTNode
    {
        private int current;

        protected abstract Status EndsOn { get; }

        public override Status Execute(Component agent, IBlackboard blackboard)
        {
            for (; current < children.Count; current++)
            {
                Status status = children[current].Execute(agent, blackboard);
                if (status == Status.Running)
                {
                    return status;
                }
                if (status == EndsOn)
                {
                    Reset();
                    return status;
                }
            }
            Reset();
            return EndsOn == Status.Failure ? Status.Success : Status.Failure;
        }

        public override void Reset()
        {
            current = 0;
            base.Reset();
        }
    }

    /// <summary>Fails at the first failing child, succeeds when all succeed.</summary>
    public class Sequencer : Composite
    {
        protected override Status EndsOn { get { return Status.Failure; } }
    }

    /// <summary>Succeeds at the first succeeding child, fails when all fail.</summary>
    public class Selector : Composite
    {
        protected override Status EndsOn { get { return Status.Success; } }
    }

    /// <summary>Ticks its child once a frame, restarting it each time it ends, until it ends with repeatUntilStatus
    /// (Running meanwhile).</summary>
    public class Repeater : BTNode
    {
        public Status repeatUntilStatus = Status.Success;

        public override Status Execute(Component agent, IBlackboard blackboard)
        {
            Status status = children[0].Execute(agent, blackboard);
            if (status == Status.Running)
            {
                return status;
            }
            children[0].Reset();
            return status == repeatUntilStatus ? status : Status.Running;
        }
    }

    /// <summary>A leaf running an ActionTask; a reset ends a running action as a failure.</summary>
    public class ActionNode : BTNode
    {
        public ActionTask action;

        public override Status Execute(Component agent, IBlackboard blackboard)
        {
            return action.ExecuteAction(agent, blackboard);
        }

        public override void Reset()
        {
            action.EndAction(false);
        }
    }

    /// <summary>A leaf checking a ConditionTask: Success when true, else Failure.</summary>
    public class ConditionNode : BTNode
    {
        public ConditionTask condition;

        public override Status Execute(Component agent, IBlackboard blackboard)
        {
            return condition.CheckCondition(agent, blackboard) ? Status.Success : Status.Failure;
        }
    }
}
