// Stand-in for UnityEngine.UI.Toggle (engine; written from the game's calls).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// An on/off switch. Setting isOn to a new value fires onValueChanged; a toggle turned on in a
    /// group turns the group's other toggles off, and the last one on stays on unless the group
    /// allows switching off.
    /// </summary>
    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        private ToggleGroup m_Group;
        private bool m_IsOn;

        public ToggleGroup group
        {
            get { return this.m_Group; }
            set
            {
                if (this.m_Group != null)
                {
                    this.m_Group.UnregisterToggle(this);
                }
                this.m_Group = value;
                if (this.m_Group != null && this.IsActive())
                {
                    this.m_Group.RegisterToggle(this);
                }
            }
        }

        public bool isOn
        {
            get { return this.m_IsOn; }
            set
            {
                if (this.m_IsOn == value)
                {
                    return;
                }
                this.m_IsOn = value;
                if (this.m_Group != null && this.m_Group.IsActive() && this.IsActive())
                {
                    if (this.m_IsOn || (!this.m_Group.AnyTogglesOn() && !this.m_Group.allowSwitchOff))
                    {
                        this.m_IsOn = true;
                        this.m_Group.NotifyToggleOn(this);
                    }
                }
                this.onValueChanged.Invoke(this.m_IsOn);
            }
        }

        internal bool IsActive()
        {
            return this.enabled && this.gameObject.activeInHierarchy;
        }

        private void OnEnable()
        {
            if (this.m_Group != null)
            {
                this.m_Group.RegisterToggle(this);
            }
        }

        private void OnDisable()
        {
            if (this.m_Group != null)
            {
                this.m_Group.UnregisterToggle(this);
            }
        }
    }
}
