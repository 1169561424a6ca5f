// Stand-in for UnityEngine.UI.Image (engine; written from the game's calls).
namespace UnityEngine.UI
{
    /// <summary>An image; holds its sprite and fill amount (kept in 0..1).</summary>
    public class Image : MaskableGraphic
    {
        private Sprite m_Sprite;
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return this.m_Sprite; }
            set { this.m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return this.m_FillAmount; }
            set { this.m_FillAmount = Mathf.Clamp01(value); }
        }
    }
}
