/*
 * Kills the current target of the graph's own entity at once, after setting its cleanup time from
 * the input. The target's position and rotation are recorded just before it dies so later nodes
 * can read them from the two value outputs.
 */
namespace FlowCanvas.Nodes
{
    using UnityEngine;
    using ParadoxNotion.Design;

    [Name("Kills target immediately")]
    [Category("Custom/Actions")]
    public class KillTargetImmediately : FlowControlNode
    {
        FlowOutput fOut;
        ValueInput<float> cleanupTime;
        /// <summary>
        /// Holds the last killed target's pose. When no valid target is found, the previous values
        /// stay, which are all zeros before any kill.
        /// </summary>
        Vector3 pos;
        Quaternion rot;

        protected override void RegisterPorts()
        {
            AddFlowInput("In", Process);
            cleanupTime = this.AddValueInput<float>("Cleanup Time");
            this.AddValueOutput<Vector3>("Target position", GetPos);
            this.AddValueOutput<Quaternion>("Target rotation", GetRot);
            fOut = AddFlowOutput("Out");
        }

        private Quaternion GetRot()
        {
            return rot;
        }

        Vector3 GetPos()
        {
            return pos;
        }

        void Process(Flow f)
        {
            Entity entity = graphBlackboard.GetEntity();
            // Both TargetComponent.IsTargetValid and EntityUtils.IsValid must pass before anything
            // is recorded or killed.
            if (entity.Get<TargetComponent>().IsTargetValid())
            {
                Entity target = entity.Get<TargetComponent>().Target;
                if (EntityUtils.IsValid(target))
                {
                    pos = target.Position;
                    rot = target.Rotation;
                    target.CleanupTime = cleanupTime.value;
                    target.Get<HealthComponent>().Die();
                }
            }
            fOut.Call(f);
        }
    }
}
