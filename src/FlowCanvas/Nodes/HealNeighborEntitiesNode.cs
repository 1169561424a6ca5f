/*
 * Heals each valid member of the graph entity's team that lies within Distance of that entity,
 * then continues the flow. The entity itself qualifies if its team list holds it, because its own
 * distance is 0.
 */
namespace FlowCanvas.Nodes
{
    using UnityEngine;
    using ParadoxNotion.Design;

    [Name("Heal Neighbor Entities")]
    [Category("Custom/Actions")]
    public class HealNeighborEntitiesNode : FlowControlNode
    {
        FlowOutput fOut;
        ValueInput<float> distance;
        ValueInput<float> healAmount;

        protected override void RegisterPorts()
        {
            AddFlowInput("In", Process);
            distance = this.AddValueInput<float>("Distance");
            healAmount = this.AddValueInput<float>("Heal Amount");
            fOut = AddFlowOutput("Out");
        }

        void Process(Flow f)
        {
            Entity entity = graphBlackboard.GetEntity();
            // An invalid graph entity heals nobody, but Out still fires.
            if (!EntityUtils.IsValid(entity))
            {
                fOut.Call(f);
                return;
            }

            EntityTeam team = Context.Me.TeamManager.GetTeam(entity.TeamId);

            var neighbors = team.EntityList;
            for(int i = 0; i < neighbors.Count; i++)
            {
                Entity item = neighbors[i];
                if (!EntityUtils.IsValid(item))
                    continue;
                // The range check is inclusive: a member exactly at Distance is healed.
                if (!(Vector3.Distance(entity.Position, item.Position) <= distance.value))
                    continue;
                // A Heal Amount of zero or less means a full heal. For example, -1 on a member
                // with MaxHealth 80 heals 80.
                float amountToHeal = healAmount.value <= 0f ? item.Get<HealthComponent>().MaxHealth : healAmount.value;
                HealthComponent itemHealth = item.Get<HealthComponent>();
                // Members already at full health, within a 0.001 tolerance, are skipped.
                if (Utils.IsEqual(itemHealth.CurHealth, itemHealth.MaxHealth, 0.001f))
                    continue;
                itemHealth.Heal(amountToHeal);
            }
            fOut.Call(f);
        }
    }
}
