// Stand-in for UnityEngine.Collider (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>
    /// Base of the colliders; Physics takes each shape as the world axis-aligned box around it (bounds).
    /// </summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        public virtual Bounds bounds
        {
            get { return new Bounds(this.transform.position, Vector3.zero); }
        }

        /// <summary>
        /// The world box of a local box (center, half size) under this transform: scaled by
        /// lossyScale, turned by rotation and wrapped in an axis-aligned box, as Unity reports it.
        /// </summary>
        internal Bounds WorldBox(Vector3 localCenter, Vector3 localExtents)
        {
            Transform t = this.transform;
            Vector3 scale = t.lossyScale;
            Quaternion rotation = t.rotation;
            Vector3 e = Vector3.Scale(localExtents, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
            Vector3 ax = rotation * new Vector3(e.x, 0f, 0f);
            Vector3 ay = rotation * new Vector3(0f, e.y, 0f);
            Vector3 az = rotation * new Vector3(0f, 0f, e.z);
            Vector3 extents = new Vector3(
                Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
                Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            return new Bounds(t.position + rotation * Vector3.Scale(localCenter, scale), extents * 2f);
        }

        /// <summary>
        /// The local half size of a capsule along direction 0 (X), 1 (Y) or 2 (Z).
        /// </summary>
        internal static Vector3 CapsuleExtents(float radius, float height, int direction)
        {
            Vector3 extents = new Vector3(radius, radius, radius);
            extents[direction] = Mathf.Max(radius, height * 0.5f);
            return extents;
        }
    }
}
