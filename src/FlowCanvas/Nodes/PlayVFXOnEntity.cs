/*
 * Spawns a visual effect by id at the graph entity's position with identity rotation through
 * Utils.PlayVFX, passing null as the last argument.
 */
using UnityEngine;
using ParadoxNotion.Design;
using FlowCanvas;

namespace FlowCanvas.Nodes
{
    [Name("Play VFX on Entity")]
    [Category("Custom/Actions")]
    [Description("Plays VFX on Entity")]
    public class PlayVFXOnEntity : FlowControlNode
    {
        ValueInput<string> vfxId;

        protected override void RegisterPorts()
        {
            vfxId = this.AddValueInput<string>("VFX Id");
            AddFlowInput("In", PlayVFX);
        }

        void PlayVFX(Flow f)
        {
            // A null port or empty id plays nothing. With no Out port, the flow ends at this node
            // either way.
            if (vfxId != null && !string.IsNullOrEmpty(vfxId.value))
            {
                Entity entity = graphBlackboard.GetEntity();

                Utils.PlayVFX(vfxId.value, entity.Position, Quaternion.identity, null);
            }
        }
    }
}
