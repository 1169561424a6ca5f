// Stand-in for UnityEngine.SphereCollider (engine; written for prefab views and tests).
namespace UnityEngine
{
    /// <summary>
    /// A sphere collider given by its local center and radius (scaled by the largest scale axis).
    /// </summary>
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public float radius { get; set; } = 0.5f;

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = this.transform.lossyScale;
                float r = this.radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
                return new Bounds(this.transform.position + this.transform.rotation * Vector3.Scale(this.center, scale), new Vector3(r, r, r) * 2f);
            }
        }
    }
}
