/*
 * Supplies the TeamID of the entity bound to the graph blackboard as a value output, evaluated
 * whenever a connected node pulls it. There are no flow ports.
 */
namespace FlowCanvas.Nodes
{
    using UnityEngine;
    using ParadoxNotion.Design;

    [Name("Get Entity Team")]
    [Category("Custom/Actions")]
    public class GetEntityTeamNode : FlowControlNode
    {
        protected override void RegisterPorts()
        {
            this.AddValueOutput<TeamID>("Team", GetEntityTeam);
        }

        TeamID GetEntityTeam()
        {
            Entity entity = graphBlackboard.GetEntity();
            return entity.TeamId;
        }
    }
}
