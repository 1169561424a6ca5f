// Stand-in for UnityEngine.UI.Selectable (engine; written from the game's calls).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Base of Button and Toggle; interactable decides whether the player may press it.</summary>
    public class Selectable : UIBehaviour
    {
        private bool m_Interactable = true;

        public bool interactable
        {
            get { return this.m_Interactable; }
            set { this.m_Interactable = value; }
        }
    }
}
