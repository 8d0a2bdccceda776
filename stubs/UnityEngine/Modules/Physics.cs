// Stand-in for Unity's UnityEngine.Physics, RaycastHit and QueryTriggerInteraction (engine not available here): rays and box sweeps against collider bounds, and the layer collision matrix of the trigger messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        /// <summary>
        /// Always the collider's own transform in this stub, whereas Unity gives the transform of
        /// the attached Rigidbody when there is one.
        /// </summary>
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static bool queriesHitTriggers = true;

        // Per layer, the layers it does not collide with; all collide until the host says otherwise.
        private static readonly int[] s_ignored = new int[32];

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { s_ignored[layer1] |= 1 << layer2; s_ignored[layer2] |= 1 << layer1; }
            else { s_ignored[layer1] &= ~(1 << layer2); s_ignored[layer2] &= ~(1 << layer1); }
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => (s_ignored[layer1] & (1 << layer2)) != 0;

        internal static void ResetLayerCollisions() => Array.Clear(s_ignored);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
            Raycast(origin, direction, out _, maxDistance, layerMask, queryTriggerInteraction);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
            Nearest(Sweep(origin, Vector3.zero, direction, maxDistance, layerMask, queryTriggerInteraction, false), out hitInfo);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);

        // Colliders the box already overlaps at the start are not reported, as in Unity. Orientation is ignored.
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation,
            float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
            Nearest(Sweep(center, halfExtents, direction, maxDistance, layerMask, queryTriggerInteraction, false), out hitInfo);

        // Colliders overlapping at the start are reported with distance 0 and point zero, as in Unity.
        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation,
            float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
            Sweep(center, halfExtents, direction, maxDistance, layerMask, queryTriggerInteraction, true).ToArray();

        private static bool Nearest(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = default;
            if (hits.Count == 0) return false;
            hitInfo = hits[0];
            foreach (RaycastHit h in hits) if (h.distance < hitInfo.distance) hitInfo = h;
            return true;
        }

        // Moves a box (a point when halfExtents is zero) from origin along direction and lists the colliders it meets.
        private static List<RaycastHit> Sweep(Vector3 origin, Vector3 halfExtents, Vector3 direction, float maxDistance, int layerMask,
            QueryTriggerInteraction triggers, bool reportStartOverlaps)
        {
            var hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude == 0f || maxDistance < 0f) return hits;
            bool hitTriggers = triggers == QueryTriggerInteraction.Collide || (triggers == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            Vector3 grow = new Vector3(Math.Abs(halfExtents.x), Math.Abs(halfExtents.y), Math.Abs(halfExtents.z));

            foreach (Collider c in PhysicsWorld.LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.isTrigger && !hitTriggers) continue;
                Bounds b = c.bounds;
                Bounds grown = b;
                grown.extents = b.extents + grow;
                if (grown.Contains(origin))
                {
                    if (reportStartOverlaps)
                        hits.Add(new RaycastHit { collider = c, point = Vector3.zero, normal = -dir, distance = 0f });
                    continue;
                }
                if (!grown.IntersectRay(new Ray(origin, dir), out float dist) || dist > maxDistance) continue;
                Vector3 p = origin + dir * dist;
                Vector3 lo = b.min, hi = b.max;
                p = new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z));
                // The normal is always the reversed sweep direction in this stub, whereas Unity
                // reports the surface normal of the collider at the hit point.
                hits.Add(new RaycastHit { collider = c, point = p, normal = -dir, distance = dist });
            }
            return hits;
        }
    }
}
