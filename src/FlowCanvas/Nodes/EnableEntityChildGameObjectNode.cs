/*
 * Runs when triggered: finds a named child GameObject under the input entity's GameObject, sets it
 * active or inactive from the Enable/Disable input, then continues the flow.
 */
namespace FlowCanvas.Nodes
{
    using UnityEngine;
    using ParadoxNotion.Design;

    [Name("Enable Entity Child Gameobject")]
    [Category("Custom/Actions")]
    public class EnableEntityChildGameObjectNode : FlowControlNode
    {
        FlowOutput fOut;
        ValueInput<Entity> entity;
        ValueInput<string> goName;
        ValueInput<bool> shouldEnable;

        protected override void RegisterPorts()
        {
            AddFlowInput("In", Process);
            entity = this.AddValueInput<Entity>("Entity");
            goName = this.AddValueInput<string>("Gameobject Name");
            shouldEnable = this.AddValueInput<bool>("Enable/Disable");

            fOut = AddFlowOutput("Out");
        }

        void Process(Flow f)
        {
            // A null port or null entity skips the lookup, and a name that finds nothing changes
            // nothing. Out still fires in every case.
            if (entity != null && entity.value != null)
            {
                GameObject go = Utils.FindGameObject(entity.value.GO, goName.value);
                if (go != null)
                {
                    go.SetActive(shouldEnable.value);
                }
            }
            fOut.Call(f);
        }
    }
}
