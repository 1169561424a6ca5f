/*
 * Plays a sound on the graph entity by sending a PlaySFX event through the shared event manager,
 * carrying the entity's AudioSource and the given SFX id.
 */
using UnityEngine;
using ParadoxNotion.Design;
using FlowCanvas;

namespace FlowCanvas.Nodes
{
    [Name("Play SFX on Entity")]
    [Category("Custom/Actions")]
    [Description("Plays SFX on Entity")]
    public class PlaySFXOnEntity : FlowControlNode
    {
        ValueInput<string> sfxId;

        protected override void RegisterPorts()
        {
            sfxId = this.AddValueInput<string>("SFX Id");
            AddFlowInput("In", PlaySFX);
        }

        void PlaySFX(Flow f)
        {
            // A null port or empty id sends nothing. The node has no flow output, so the flow ends
            // here in every case.
            if (sfxId != null && !string.IsNullOrEmpty(sfxId.value))
            {
                Entity entity = graphBlackboard.GetEntity();
                Context.Me.EventManager.SendEvent(EventId.PlaySFX, entity.AudioSource, sfxId.value);
            }
        }
    }
}
