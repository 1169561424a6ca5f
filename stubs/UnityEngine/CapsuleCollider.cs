// Stand-in for UnityEngine.CapsuleCollider (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>
    /// A capsule collider: center, radius, height and axis direction (0 X, 1 Y, 2 Z).
    /// </summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        public int direction { get; set; } = 1;

        public override Bounds bounds
        {
            get { return this.WorldBox(this.center, CapsuleExtents(this.radius, this.height, this.direction)); }
        }
    }
}
