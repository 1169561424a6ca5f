// Stand-in for NodeCanvas.BehaviourTrees BehaviourTree and BehaviourTreeOwner (written from the game's calls).
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.BehaviourTrees
{
    /// <summary>A behaviour tree asset: while running, its root node is ticked once a frame; when the root ends,
    /// the tree is reset and ticked again next frame if repeat is set, else it stops.</summary>
    public class BehaviourTree : Graph
    {
        public bool repeat = true;
        public BTNode primeNode;
        internal string source;

        protected override void OnGraphUpdate()
        {
            if (primeNode == null)
            {
                return;
            }
            Status status = primeNode.Execute(agent, blackboard);
            if (status != Status.Running)
            {
                primeNode.Reset();
                if (!repeat)
                {
                    Stop();
                }
            }
        }

        protected override void OnGraphStoped()
        {
            if (primeNode != null)
            {
                primeNode.Reset();
            }
        }

        // A copy gets its own nodes and tasks, read again from the same text.
        internal override Object CloneForInstantiate()
        {
            BehaviourTree copy = GraphLoader.ReadTree(source);
            copy.repeat = repeat;
            return copy;
        }
    }

    /// <summary>Runs a BehaviourTree; repeat is handed to the tree when it starts.</summary>
    public class BehaviourTreeOwner : GraphOwner<BehaviourTree>
    {
        public bool repeat = true;

        public override void StartBehaviour()
        {
            if (behaviour != null)
            {
                behaviour.repeat = repeat;
            }
            base.StartBehaviour();
        }
    }
}
