/*
 * Kills the entity on the input by calling Die on its HealthComponent, but only when the input
 * holds a valid entity. Out fires either way.
 */
namespace FlowCanvas.Nodes
{
    using UnityEngine;
    using ParadoxNotion.Design;

    [Name("Kill Entity")]
    [Category("Custom/Actions")]
    public class KillEntityNode : FlowControlNode
    {
        FlowOutput fOut;
        ValueInput<Entity> entity;

        protected override void RegisterPorts()
        {
            AddFlowInput("In", Process);
            entity = this.AddValueInput<Entity>("Entity");
            fOut = AddFlowOutput("Out");
        }

        void Process(Flow f)
        {
            // The port and its value are null-checked first, so an unconnected input falls
            // straight through to Out.
            if (entity != null && entity.value != null)
            {
                if (EntityUtils.IsValid(entity.value))
                {
                    entity.value.Get<HealthComponent>().Die();
                }
            }
            fOut.Call(f);
        }
    }
}
