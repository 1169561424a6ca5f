// Stand-in for UnityEngine.BoxCollider (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>
    /// A box collider given by its local center and size.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get { return this.WorldBox(this.center, this.size * 0.5f); }
        }
    }
}
