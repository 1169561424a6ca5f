// Stand-in for the NodeCanvas built-in action task Wait (written from the enemy village's tree).
using NodeCanvas.Framework;

namespace NodeCanvas.Tasks.Actions
{
    /// <summary>Runs until waitTime seconds have passed since it started, then succeeds.</summary>
    public class Wait : ActionTask
    {
        public BBParameter<float> waitTime;

        protected override void OnUpdate()
        {
            if (elapsedTime >= waitTime.value)
            {
                EndAction(true);
            }
        }
    }
}
