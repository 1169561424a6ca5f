// Stand-in for UnityEngine.CharacterController (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>
    /// A character capsule that Move() shifts directly.
    /// </summary>
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public float height { get; set; } = 2f;

        public float radius { get; set; } = 0.5f;

        public float stepOffset { get; set; } = 0.3f;

        public override Bounds bounds
        {
            get { return this.WorldBox(this.center, CapsuleExtents(this.radius, this.height, 1)); }
        }

        public CollisionFlags Move(Vector3 motion)
        {
            this.transform.position += motion;
            return CollisionFlags.None;
        }
    }
}
