// Part of the UnityEngine stand-in (engine not available here): the per-frame physics step (EngineHost.PhysicsStep, after Update) sending trigger messages for collider bounds that start, keep or stop overlapping; in 3D, as in Unity, only where one of the pair has a Rigidbody and their layers collide.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class PhysicsWorld
    {
        // Unordered pair of colliders compared by reference.
        private readonly struct Pair<T> : IEquatable<Pair<T>> where T : class
        {
            public readonly T a, b;
            public Pair(T a, T b) { this.a = a; this.b = b; }
            public bool Equals(Pair<T> o) =>
                (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            public override bool Equals(object o) => o is Pair<T> p && Equals(p);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
        }

#pragma warning disable CA2255 // the stand-in joins the frame loop as soon as the assembly loads
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void Hook()
        {
            EngineHost.PhysicsStep += Step;
            EngineHost.OnReset += () => { s_touching3D.Clear(); s_touching2D.Clear(); Input.Clear(); Physics.ResetLayerCollisions(); };
        }

        private static HashSet<Pair<Collider>> s_touching3D = new HashSet<Pair<Collider>>();
        private static HashSet<Pair<Collider2D>> s_touching2D = new HashSet<Pair<Collider2D>>();

        internal static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>()) if (c.IsLive) list.Add(c);
            return list;
        }

        private static List<Collider2D> LiveColliders2D()
        {
            var list = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>()) if (c.IsLive) list.Add(c);
            return list;
        }

        // One frame of the simulation.
        public static void Step()
        {
            var live = LiveColliders();
            var box = live.ConvertAll(c => c.bounds);
            var body = live.ConvertAll(c => c.attachedRigidbody != null);
            var now = new HashSet<Pair<Collider>>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if ((live[i].isTrigger || live[j].isTrigger) && (body[i] || body[j]) && !Physics.GetIgnoreLayerCollision(live[i].gameObject.layer, live[j].gameObject.layer)
                        && box[i].Intersects(box[j]) && !SameBody(live[i].transform, live[j].transform))
                        now.Add(new Pair<Collider>(live[i], live[j]));
            s_touching3D = Dispatch(s_touching3D, now, "OnTriggerEnter", "OnTriggerStay", "OnTriggerExit");

            var live2 = LiveColliders2D();
            var box2 = live2.ConvertAll(c => c.bounds);
            var now2 = new HashSet<Pair<Collider2D>>();
            for (int i = 0; i < live2.Count; i++)
                for (int j = i + 1; j < live2.Count; j++)
                    if ((live2[i].isTrigger || live2[j].isTrigger) && Overlap2D(box2[i], box2[j]) && !SameBody(live2[i].transform, live2[j].transform))
                        now2.Add(new Pair<Collider2D>(live2[i], live2[j]));
            // As Physics2D.callbacksOnDisable (on by default): a 2D collider switched off or deactivated still hears its exit.
            s_touching2D = Dispatch(s_touching2D, now2, "OnTriggerEnter2D", "OnTriggerStay2D", "OnTriggerExit2D", true);
        }

        // Colliders on one object or on an object and its own parent or child count as one body and do not trigger each other.
        private static bool SameBody(Transform a, Transform b) => a == b || a.IsChildOf(b) || b.IsChildOf(a);

        private static bool Overlap2D(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y;
        }

        private static HashSet<Pair<T>> Dispatch<T>(HashSet<Pair<T>> before, HashSet<Pair<T>> now, string enter, string stay, string exit, bool exitWhenOff = false)
            where T : Component
        {
            foreach (Pair<T> p in now)
                Send(p, before.Contains(p) ? stay : enter);
            foreach (Pair<T> p in before)
                if (!now.Contains(p)) Send(p, exit, exitWhenOff);
            return now;
        }

        // Each side hears about the other, while its object is still there and active (or, for a 2D exit, even when off).
        private static void Send<T>(Pair<T> p, string message, bool evenOff = false) where T : Component
        {
            if (p.a != null && (evenOff || p.a.gameObject.activeInHierarchy)) p.a.gameObject.SendMessage(message, p.b, SendMessageOptions.DontRequireReceiver);
            if (p.b != null && (evenOff || p.b.gameObject.activeInHierarchy)) p.b.gameObject.SendMessage(message, p.a, SendMessageOptions.DontRequireReceiver);
        }
    }
}
