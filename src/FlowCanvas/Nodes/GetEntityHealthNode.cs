/*
 * Gives the current health, maximum health and their ratio for the blackboard's entity as value
 * outputs. Each output re-reads the HealthComponent whenever a connected node pulls it. The flow
 * input only passes control on to Out.
 */
namespace FlowCanvas.Nodes
{
    using UnityEngine;
    using ParadoxNotion.Design;

    [Name("Get Entity Health")]
    [Category("Custom/Actions")]
    public class GetEntityHealthNode : FlowControlNode
    {
        FlowOutput fOut;

        protected override void RegisterPorts()
        {
            AddFlowInput("In", Process);
            this.AddValueOutput<float>("Cur Health", GetCurHealth);
            this.AddValueOutput<float>("Max Health", GetMaxHealth);
            this.AddValueOutput<float>("Health Percent", GetHealthPercent);
            fOut = AddFlowOutput("Out");
        }

        float GetHealthPercent()
        {
            Entity entity = graphBlackboard.GetEntity();
            HealthComponent hc = EntityUtils.GetHealthComponent(entity);

            float curHealth = hc.CurHealth;
            // MaxHealth is clamped to at least 1 to avoid dividing by zero. Current 50 of max 200
            // gives 0.25, but current 30 of max 0 gives 30, not a fraction.
            float maxHealth = Mathf.Max(hc.MaxHealth, 1f);

            return curHealth / maxHealth;
        }

        float GetMaxHealth()
        {
            Entity entity = graphBlackboard.GetEntity();
            HealthComponent hc = EntityUtils.GetHealthComponent(entity);

            return hc.MaxHealth;
        }
        float GetCurHealth()
        {
            Entity entity = graphBlackboard.GetEntity();
            HealthComponent hc = EntityUtils.GetHealthComponent(entity);

            return hc.CurHealth;
        }
        void Process(Flow f)
        {
            fOut.Call(f);
        }
    }
}
