// Stand-in for UnityEngine.RectTransform (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>
    /// The transform of a UI object. Elements are taken as anchored at their parent's centre with a
    /// centred pivot, so anchoredPosition is the x and y of localPosition; sizeDelta is stored.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        private Vector2 m_SizeDelta;

        public Vector2 anchoredPosition
        {
            get
            {
                Vector3 p = this.localPosition;
                return new Vector2(p.x, p.y);
            }
            set
            {
                this.localPosition = new Vector3(value.x, value.y, this.localPosition.z);
            }
        }

        public Vector2 sizeDelta
        {
            get { return this.m_SizeDelta; }
            set { this.m_SizeDelta = value; }
        }
    }
}
