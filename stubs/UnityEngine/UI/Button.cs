// Stand-in for UnityEngine.UI.Button (engine; written from the game's calls).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>A button; the player's `click` invokes onClick.</summary>
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return this.m_OnClick; }
            set { this.m_OnClick = value; }
        }
    }
}
