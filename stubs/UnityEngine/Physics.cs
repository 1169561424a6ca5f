// Stand-in for UnityEngine.Physics (engine; written from the game's calls).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Ray and sphere queries against the enabled colliders on active objects, each taken as its
    /// world bounds box. Hits come nearest first; a ray does not hit a box it starts inside.
    /// </summary>
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = -1;

        public static bool queriesHitTriggers = true;

        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<RaycastHit> hits = RaycastSorted(ray, maxDistance, layerMask, queryTriggerInteraction);
            int count = Mathf.Min(hits.Count, results.Length);
            hits.CopyTo(0, results, 0, count);
            return count;
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            int count = 0;
            foreach (Collider collider in Candidates(layerMask, queryTriggerInteraction))
            {
                if (count < results.Length && collider.bounds.SqrDistance(position) <= radius * radius)
                {
                    results[count++] = collider;
                }
            }
            return count;
        }

        private static List<RaycastHit> RaycastSorted(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider collider in Candidates(layerMask, queryTriggerInteraction))
            {
                Bounds box = collider.bounds;
                float distance;
                if (!box.Contains(ray.origin) && box.IntersectRay(ray, out distance) && distance <= maxDistance)
                {
                    RaycastHit hit = new RaycastHit();
                    hit.point = ray.GetPoint(distance);
                    hit.distance = distance;
                    hit.normal = FaceNormal(box, ray, hit.point);
                    hit.collider = collider;
                    hits.Add(hit);
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        private static Vector3 FaceNormal(Bounds box, Ray ray, Vector3 point)
        {
            // The entry face on each axis is the one the ray heads into; the nearest to the point wins.
            Vector3 normal = Vector3.up;
            float best = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float d = ray.direction[i];
                float gap = Mathf.Abs(point[i] - (d > 0f ? box.min[i] : box.max[i]));
                if (d != 0f && gap < best)
                {
                    best = gap;
                    normal = Vector3.zero;
                    normal[i] = d > 0f ? -1f : 1f;
                }
            }
            return normal;
        }

        private static List<Collider> Candidates(int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            // Scene objects only (loaded prefabs are not in the scene), active, with the collider on.
            bool hitTriggers = queryTriggerInteraction == QueryTriggerInteraction.Collide
                || (queryTriggerInteraction == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            return new List<Collider>(Object.FindObjectsOfType<Collider>()).FindAll(c => c.enabled
                && (layerMask & (1 << c.gameObject.layer)) != 0 && (hitTriggers || !c.isTrigger));
        }
    }
}
