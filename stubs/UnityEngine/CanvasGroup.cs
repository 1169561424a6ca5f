// Stand-in for UnityEngine.CanvasGroup (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>Fade and input settings of a UI subtree; stored only.</summary>
    public sealed class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;
        private bool m_Interactable = true;

        public float alpha
        {
            get { return this.m_Alpha; }
            set { this.m_Alpha = value; }
        }

        public bool interactable
        {
            get { return this.m_Interactable; }
            set { this.m_Interactable = value; }
        }
    }
}
