/*
 * Grants the main player the resources of a cost id when the graph's entity was last hit by a
 * valid attacker on the Friendly or FriendlyNeutral team, then fires Rewarded.
 */
using UnityEngine;
using ParadoxNotion.Design;
using FlowCanvas;

namespace FlowCanvas.Nodes
{
    [Name("Reward Resource Cost")]
    [Category("Custom/Actions")]
    [Description("Rewards resources based on given CMS cost Id")]
    [ContextDefinedInputs(typeof(string))]
    public class RewardResourceCostNode : FlowControlNode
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
            // Rewarded fires even when nothing is granted. This covers an empty id, an entity
            // without a HealthComponent, an invalid last attacker, or an attacker from any other
            // team.
            if (rewardCost != null && !string.IsNullOrEmpty(rewardCost.value))
            {

                Entity lastAttacker = null;
                Entity entity = graphBlackboard.GetEntity();
                if (entity.Has<HealthComponent>())
                {
                    lastAttacker = entity.Get<HealthComponent>().LastAttacker;
                    if (EntityUtils.IsValid(lastAttacker))
                    {
                        if (lastAttacker.TeamId == TeamID.Friendly || lastAttacker.TeamId == TeamID.FriendlyNeutral)
                        {
                            // The reward goes to the main player, not to the attacker; the graph
                            // entity is passed along with the cost id.
                            Context.Me.PlayerContextManager.GetMainPlayer().ResourceManager.RewardResources(rewardCost.value, entity);
                        }
                    }
                }

            }
            outFlow.Call(f);
        }

    }
}
