// Stand-in for UnityEngine.RaycastHit (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>
    /// One raycast hit: where, how far, the face normal and the collider.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point { get; set; }

        public Vector3 normal { get; set; }

        public float distance { get; set; }

        public Collider collider { get; internal set; }

        public Transform transform
        {
            get { return this.collider != null ? this.collider.transform : null; }
        }
    }
}
