// Stand-in for UnityEngine.Vector4 (engine; only named as a generic argument in the game).
namespace UnityEngine
{
    /// <summary>
    /// A 4D vector; the game only names the type.
    /// </summary>
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }
}
