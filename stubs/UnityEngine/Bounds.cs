// Stand-in for UnityEngine.Bounds (engine; written from the game's calls).
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// An axis-aligned box given by its center and extents.
    /// </summary>
    public struct Bounds
    {
        private Vector3 m_Center;
        private Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.m_Center = center;
            this.m_Extents = size * 0.5f;
        }

        public Vector3 center { get { return this.m_Center; } set { this.m_Center = value; } }
        public Vector3 extents { get { return this.m_Extents; } set { this.m_Extents = value; } }
        public Vector3 size { get { return this.m_Extents * 2f; } set { this.m_Extents = value * 0.5f; } }
        public Vector3 min { get { return this.m_Center - this.m_Extents; } }
        public Vector3 max { get { return this.m_Center + this.m_Extents; } }

        public bool Contains(Vector3 point)
        {
            Vector3 lo = this.min;
            Vector3 hi = this.max;
            return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
        }

        public Vector3 ClosestPoint(Vector3 point)
        {
            return Vector3.Min(Vector3.Max(point, this.min), this.max);
        }

        public float SqrDistance(Vector3 point)
        {
            return (this.ClosestPoint(point) - point).sqrMagnitude;
        }

        public bool IntersectRay(Ray ray, out float distance)
        {
            // Slab test; a ray that starts inside gives distance 0.
            float tMin = 0f;
            float tMax = float.PositiveInfinity;
            Vector3 lo = this.min;
            Vector3 hi = this.max;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i];
                float d = ray.direction[i];
                if (Mathf.Abs(d) < 1E-12f)
                {
                    if (o < lo[i] || o > hi[i])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o) / d;
                float t2 = (hi[i] - o) / d;
                tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
                tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
                if (tMin > tMax)
                {
                    distance = 0f;
                    return false;
                }
            }
            distance = tMin;
            return true;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Center: {0}, Extents: {1}", this.m_Center, this.m_Extents);
        }
    }
}
