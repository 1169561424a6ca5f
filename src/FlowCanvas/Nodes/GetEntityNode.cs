/*
 * Outputs the entity bound to this graph's blackboard, fetched again each time a connected node
 * reads the Entity port. There are no flow ports.
 */
namespace FlowCanvas.Nodes
{
    using UnityEngine;
    using ParadoxNotion.Design;

    [Name("Get Entity")]
    [Category("Custom/Actions")]
    public class GetEntityNode : FlowControlNode
    {
        protected override void RegisterPorts()
        {
            this.AddValueOutput<Entity>("Entity", GetEntity);
        }

        Entity GetEntity()
        {
            return graphBlackboard.GetEntity();
        }
    }
}
