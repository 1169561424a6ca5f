// Stand-in for UnityEngine.UI.ToggleGroup (engine; written from the game's calls).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Keeps at most one of its active toggles on. Toggles register while enabled; the queries
    /// only count toggles whose group is this one, so a list shared by a copy stays harmless.
    /// </summary>
    public class ToggleGroup : UIBehaviour
    {
        private List<Toggle> m_Toggles = new List<Toggle>();
        private bool m_AllowSwitchOff;

        public bool allowSwitchOff
        {
            get { return this.m_AllowSwitchOff; }
            set { this.m_AllowSwitchOff = value; }
        }

        internal void RegisterToggle(Toggle toggle)
        {
            if (!this.m_Toggles.Contains(toggle))
            {
                this.m_Toggles.Add(toggle);
            }
        }

        internal void UnregisterToggle(Toggle toggle)
        {
            this.m_Toggles.Remove(toggle);
        }

        internal bool IsActive()
        {
            return this.enabled && this.gameObject.activeInHierarchy;
        }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in this.Members())
            {
                if (other != toggle)
                {
                    other.isOn = false;
                }
            }
        }

        public bool AnyTogglesOn()
        {
            foreach (Toggle toggle in this.Members())
            {
                if (toggle.isOn)
                {
                    return true;
                }
            }
            return false;
        }

        public IEnumerable<Toggle> ActiveToggles()
        {
            List<Toggle> result = new List<Toggle>();
            foreach (Toggle toggle in this.Members())
            {
                if (toggle.isOn)
                {
                    result.Add(toggle);
                }
            }
            return result;
        }

        private List<Toggle> Members()
        {
            return this.m_Toggles.FindAll(t => t != null && t.group == this);
        }
    }
}
