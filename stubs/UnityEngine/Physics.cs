// Stand-in for the Unity engine's physics queries: box colliders and the ray, line and box casts
// the game makes, computed from the colliders' places (each collider as the axis-aligned world box
// around its eight corners; the game turns objects only by quarter turns about z).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal void WorldBox(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                Vector3 p = transform.TransformPoint(center + Vector3.Scale(size, corner));
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public float distance;
    }

    public static class Physics
    {
        const int DefaultMask = ~(1 << 2);

        /// <summary>
        /// Every collider that a box of the given half size, moved from origin along direction,
        /// touches within maxDistance. distance is how far it moved before touching; a collider
        /// that holds the start is 0 for a box and not hit for a ray (zero half size).
        /// </summary>
        static List<RaycastHit> Sweep(Vector3 origin, Vector3 direction, Vector3 half, float maxDistance, int mask)
        {
            bool isRay = half.x == 0 && half.y == 0 && half.z == 0;
            var hits = new List<RaycastHit>();
            foreach (BoxCollider c in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!c.enabled || (mask & (1 << c.gameObject.layer)) == 0) continue;
                c.WorldBox(out Vector3 min, out Vector3 max);
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int a = 0; a < 3; a++)
                {
                    float lo = min[a] - half[a], hi = max[a] + half[a];
                    if (Math.Abs(direction[a]) < 1e-6f)
                    {
                        if (origin[a] < lo || origin[a] > hi) exit = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (lo - origin[a]) / direction[a], t2 = (hi - origin[a]) / direction[a];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (exit < enter || exit < 0 || enter > maxDistance || (isRay && enter < 0)) continue;
                hits.Add(new RaycastHit { transform = c.transform, distance = Math.Max(0, enter) });
            }
            return hits.OrderBy(h => h.distance).ToList();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) =>
            Sweep(origin, direction.normalized, Vector3.zero, maxDistance, DefaultMask).ToArray();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = Sweep(origin, direction.normalized, Vector3.zero, maxDistance, layerMask);
            hit = hits.FirstOrDefault();
            return hits.Count > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit) =>
            Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity, DefaultMask);

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask) =>
            Raycast(start, end - start, out hit, (end - start).magnitude, layerMask);

        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance)
        {
            // The oriented box's own axis-aligned half size.
            var half = Vector3.zero;
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = orientation * new Vector3((i & 1) == 0 ? -halfExtents.x : halfExtents.x, (i & 2) == 0 ? -halfExtents.y : halfExtents.y, (i & 4) == 0 ? -halfExtents.z : halfExtents.z);
                half = new Vector3(Math.Max(half.x, p.x), Math.Max(half.y, p.y), Math.Max(half.z, p.z));
            }
            return Sweep(center, direction.normalized, half, maxDistance, DefaultMask).ToArray();
        }
    }
}
