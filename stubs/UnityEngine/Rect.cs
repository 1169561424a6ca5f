// Stand-in for UnityEngine.Rect (engine; only named as a generic argument in the game).
namespace UnityEngine
{
    /// <summary>
    /// A 2D rectangle; the game only names the type.
    /// </summary>
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}
