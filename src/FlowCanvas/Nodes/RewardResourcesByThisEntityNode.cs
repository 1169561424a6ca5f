/*
 * Grants the main player the resources of a cost id together with the graph's entity, without
 * checking who attacked it, then fires Rewarded.
 */
using UnityEngine;
using ParadoxNotion.Design;
using FlowCanvas;

namespace FlowCanvas.Nodes
{
    [Name("Reward Resource Cost by this Entity")]
    [Category("Custom/Actions")]
    [Description("Rewards resources based on given CMS cost Id")]
    [ContextDefinedInputs(typeof(string))]
    public class RewardResourcesByThisEntityNode : FlowControlNode
    {
        ValueInput<string> rewardCost;
        FlowOutput outFlow;

        protected override void RegisterPorts()
        {
            rewardCost = this.AddValueInput<string>("RewardCostId");
            outFlow = AddFlowOutput("Rewarded");
            AddFlowInput("In", GiveReward);
        }

        void GiveReward(Flow f)
        {
            if (rewardCost != null && !string.IsNullOrEmpty(rewardCost.value))
            {
                Entity entity = graphBlackboard.GetEntity();
                // Only an entity with a HealthComponent triggers the reward. A missing or empty
                // id, or no HealthComponent, skips it, but Rewarded still fires.
                if (entity.Has<HealthComponent>())
                {
                    Context.Me.PlayerContextManager.GetMainPlayer().ResourceManager.RewardResources(rewardCost.value, entity);
                }
            }
            outFlow.Call(f);
        }

    }
}
