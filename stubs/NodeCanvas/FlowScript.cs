// Stand-in for FlowCanvas FlowScript, FlowScriptController and Flow (written from the game's calls).
using NodeCanvas.Framework;
using UnityEngine;

namespace FlowCanvas
{
    /// <summary>A flow script asset: its nodes get OnGraphStarted/OnGraphStoped as the graph starts and stops.</summary>
    public class FlowScript : Graph
    {
        internal string source;

        // A copy gets its own nodes and links, read again from the same text.
        internal override Object CloneForInstantiate()
        {
            return GraphLoader.ReadFlow(source);
        }
    }

    /// <summary>Runs a FlowScript: started when it starts or is enabled again, stopped when disabled.</summary>
    public class FlowScriptController : GraphOwner<FlowScript>
    {
    }

    /// <summary>The signal passed along flow ports.</summary>
    public struct Flow
    {
        public float ticks;

        public Flow(float ticks)
        {
            this.ticks = ticks;
        }
    }
}
