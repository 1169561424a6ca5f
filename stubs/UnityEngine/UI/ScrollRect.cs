// Stand-in for UnityEngine.UI.ScrollRect (engine; written from the game's calls).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>A scroll view; holds its normalized scroll position.</summary>
    public class ScrollRect : UIBehaviour
    {
        private float m_Horizontal;
        private float m_Vertical;

        public float horizontalNormalizedPosition
        {
            get { return this.m_Horizontal; }
            set { this.m_Horizontal = value; }
        }

        public float verticalNormalizedPosition
        {
            get { return this.m_Vertical; }
            set { this.m_Vertical = value; }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(this.m_Horizontal, this.m_Vertical); }
            set
            {
                this.m_Horizontal = value.x;
                this.m_Vertical = value.y;
            }
        }
    }
}
