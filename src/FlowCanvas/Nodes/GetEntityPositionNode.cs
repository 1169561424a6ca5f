/*
 * Supplies the position of the graph's own blackboard entity as a Vector3 value output, read again
 * on every query. There are no flow ports.
 */
namespace FlowCanvas.Nodes
{
    using UnityEngine;
    using ParadoxNotion.Design;

    [Name("Get Entity Position")]
    [Category("Custom/Actions")]
    public class GetEntityPositionNode : FlowControlNode
    {
        protected override void RegisterPorts()
        {
            this.AddValueOutput<Vector3>("Position", GetEntityPosition);
        }

        Vector3 GetEntityPosition()
        {
            Entity entity = graphBlackboard.GetEntity();
            return entity.Position;
        }
    }
}
