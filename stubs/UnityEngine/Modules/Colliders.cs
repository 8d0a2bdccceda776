// Stand-in for Unity's UnityEngine.Rigidbody, Collider, BoxCollider, SphereCollider, CapsuleCollider, Collider2D and BoxCollider2D (engine not available here): shapes reduced to world-space axis-aligned bounds; a Rigidbody only marks a moving body for the trigger rules.
using System;

namespace UnityEngine
{
    // A body the physics moves; colliders on its object or below it belong to it.
    public class Rigidbody : Component
    {
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        // World-space box around the collider: the local box moved, scaled and turned by the transform.
        public virtual Bounds bounds => WorldBounds(transform, LocalCenter, LocalExtents);

        protected abstract Vector3 LocalCenter { get; }
        protected abstract Vector3 LocalExtents { get; }

        internal bool IsLive => this != null && enabled && gameObject.activeInHierarchy;

        internal static Bounds WorldBounds(Transform t, Vector3 localCenter, Vector3 localExtents)
        {
            Vector3 s = t.lossyScale;
            Quaternion r = t.rotation;
            Vector3 e = new Vector3(Math.Abs(localExtents.x * s.x), Math.Abs(localExtents.y * s.y), Math.Abs(localExtents.z * s.z));
            Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
            Vector3 world = new Vector3(
                Math.Abs(ax.x) * e.x + Math.Abs(ay.x) * e.y + Math.Abs(az.x) * e.z,
                Math.Abs(ax.y) * e.x + Math.Abs(ay.y) * e.y + Math.Abs(az.y) * e.z,
                Math.Abs(ax.z) * e.x + Math.Abs(ay.z) * e.y + Math.Abs(az.z) * e.z);
            Bounds b = new Bounds(t.position + r * Vector3.Scale(localCenter, s), Vector3.zero);
            b.extents = world;
            return b;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        protected override Vector3 LocalCenter => center;
        protected override Vector3 LocalExtents => size * 0.5f;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        protected override Vector3 LocalCenter => center;
        protected override Vector3 LocalExtents => new Vector3(radius, radius, radius);

        // A sphere's box does not grow as it turns: the radius times the largest axis of the scale, as in Unity.
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = 2f * radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
                return new Bounds(transform.position + transform.rotation * Vector3.Scale(center, s), new Vector3(r, r, r));
            }
        }
    }

    // Upright (Y axis) capsule.
    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        protected override Vector3 LocalCenter => center;
        protected override Vector3 LocalExtents => new Vector3(radius, Math.Max(height * 0.5f, radius), radius);
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Bounds bounds => Collider.WorldBounds(transform, LocalOffset, LocalExtents);

        protected abstract Vector2 LocalOffset { get; }
        protected abstract Vector2 LocalExtents { get; }

        internal bool IsLive => this != null && enabled && gameObject.activeInHierarchy;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset = Vector2.zero;
        public Vector2 size = Vector2.one;
        protected override Vector2 LocalOffset => offset;
        protected override Vector2 LocalExtents => size * 0.5f;
    }
}
