// Stand-in for NodeCanvas.BehaviourTrees BehaviourTree and BehaviourTreeOwner (written from the game's calls).
using NodeCanvas.Framework;

namespace NodeCanvas.BehaviourTrees
{
    /// <summary>A behaviour tree asset; repeat restarts it each time it finishes. Its nodes are not ticked yet.</summary>
    public class BehaviourTree : Graph
    {
        public bool repeat = true;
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
