// Stand-in for UnityEngine.Behaviour (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>
    /// A component that can be enabled. Enabling or disabling it while its object is active sends
    /// OnEnable/OnDisable; only enabled behaviours on active objects get the frame messages.
    /// </summary>
    public class Behaviour : Component
    {
        private bool m_Enabled = true;
        internal bool awoken;
        internal bool started;
        internal bool live;

        public bool enabled
        {
            get { return this.m_Enabled; }
            set
            {
                if (this.m_Enabled != value)
                {
                    this.m_Enabled = value;
                    EngineScene.Refresh(this);
                }
            }
        }

        internal void SetEnabledSilently(bool value)
        {
            this.m_Enabled = value;
        }
    }
}
