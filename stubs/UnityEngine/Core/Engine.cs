// Part of the UnityEngine stand-in (engine not available here): the world's bookkeeping that
// Unity keeps natively: scene objects, the lifecycle calls, destruction and delayed invokes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Engine
    {
        public static readonly List<GameObject> sceneObjects = new List<GameObject>(); // creation order
        /// <summary>
        /// Start and the update messages are sent in the order of this list, which is creation
        /// order, and no script execution order is applied. Unity does not define the order between
        /// scripts unless a script execution order is set.
        /// </summary>
        public static readonly List<Behaviour> behaviours = new List<Behaviour>();     // scene ones, creation order
        static readonly List<Behaviour> s_deferred = new List<Behaviour>();
        static readonly List<(Object obj, double due)> s_destroyQueue = new List<(Object, double)>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();

        public static int sceneBuildDepth;  // > 0: Awake/OnEnable wait until the scene builder returns
        public static int prefabBuildDepth; // > 0: new objects are prefab assets, outside the scene

        class InvokeEntry { public MonoBehaviour owner; public string method; public double due; public float repeat; }

        // ---- registration ----

        public static void Register(GameObject go)
        {
            go.isAsset = prefabBuildDepth > 0;
            if (!go.isAsset) sceneObjects.Add(go);
        }

        public static void Attach(GameObject go, Component c)
        {
            c.m_gameObject = go;
            go.components.Add(c);
            if (c is Behaviour b && !go.isAsset) behaviours.Add(b);
        }

        public static IEnumerable<GameObject> LiveSceneObjects()
        {
            foreach (GameObject go in sceneObjects.ToArray()) if (!go.destroyed) yield return go;
        }

        /// <summary>Components (or the GameObjects) of a type on active scene objects.</summary>
        public static IEnumerable<Object> FindInScene(Type type)
        {
            foreach (GameObject go in LiveSceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- lifecycle ----

        /// <summary>Awake (once) and OnEnable as due for a behaviour whose object or flag just became active.</summary>
        public static void Activate(Behaviour b)
        {
            if (b.destroyed || b.gameObject.isAsset) return;
            if (sceneBuildDepth > 0)
            {
                if (!b.pendingActivation) { b.pendingActivation = true; s_deferred.Add(b); }
                return;
            }
            if (!b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Messages.Send(b, "Awake");
                if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            }
            if (b.enabled && !b.enabledNotified)
            {
                b.enabledNotified = true;
                Messages.Send(b, "OnEnable");
            }
        }

        public static void Deactivate(Behaviour b)
        {
            if (!b.enabledNotified) return;
            b.enabledNotified = false;
            Messages.Send(b, "OnDisable");
        }

        /// <summary>The object's activeInHierarchy flipped: walk the subtree that follows it.</summary>
        public static void ActivationChanged(GameObject go, bool nowActive)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is not Behaviour b) continue;
                if (nowActive) Activate(b);
                else
                {
                    Deactivate(b);
                    if (b is MonoBehaviour mb) mb.StopAllCoroutines(); // Unity stops them on deactivation
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf && !child.destroyed) ActivationChanged(child.gameObject, nowActive);
        }

        /// <summary>End of a scene build: Awake + OnEnable for everything created, in creation order.</summary>
        public static void FlushDeferred()
        {
            for (int i = 0; i < s_deferred.Count; i++)
            {
                s_deferred[i].pendingActivation = false;
                Activate(s_deferred[i]);
            }
            s_deferred.Clear();
        }

        // Start for behaviours enabled since the last frame, then one message to every active one.
        public static void StartPass()
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (!b.destroyed && b.enabledNotified && !b.started)
                {
                    b.started = true;
                    Messages.Send(b, "Start");
                }
        }

        /// <summary>
        /// Called once each for FixedUpdate, Update and LateUpdate in every EngineHost.Step, so
        /// FixedUpdate runs exactly once a frame here. Unity runs it on its own fixed timestep,
        /// which can be zero or several times in one frame.
        /// </summary>
        public static void UpdatePass(string message)
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (!b.destroyed && b.enabledNotified && b.started) Messages.Send(b, message);
        }

        /// <summary>Sends to every behaviour on an active scene object (enabled or not).</summary>
        public static void SendToAll(string message, object arg)
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (!b.destroyed && b.gameObject.activeInHierarchy) Messages.Send(b, message, arg);
        }

        // ---- destruction ----

        public static void QueueDestroy(Object obj, float delay) => s_destroyQueue.Add((obj, Time.s_time + Math.Max(0f, delay)));

        public static void DestroyDue()
        {
            var due = s_destroyQueue.FindAll(e => e.due <= Time.s_time + 1e-6);
            s_destroyQueue.RemoveAll(e => e.due <= Time.s_time + 1e-6);
            foreach (var e in due) DestroyNow(e.obj);
        }

        public static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            switch (obj)
            {
                case GameObject go: DestroyGameObject(go); break;
                case Transform t: Debug.LogError("Destroying the transform component of '" + t.name + "' is not allowed."); break;
                case Component c:
                    if (c is Behaviour b) { Deactivate(b); if (b.awoken) Messages.Send(b, "OnDestroy"); }
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                    break;
                default:
                    if (obj is ScriptableObject) { Messages.Send(obj, "OnDisable"); Messages.Send(obj, "OnDestroy"); }
                    obj.destroyed = true;
                    break;
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void DestroyGameObject(GameObject root)
        {
            var all = new List<GameObject>();
            void Collect(GameObject go) { all.Add(go); foreach (Transform c in go.transform.children) Collect(c.gameObject); }
            Collect(root);
            foreach (GameObject go in all)
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour b) Deactivate(b);
            foreach (GameObject go in all)
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour b && b.awoken && !b.destroyed) Messages.Send(b, "OnDestroy");
            foreach (GameObject go in all)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            root.transform.parent?.children.Remove(root.transform);
            sceneObjects.RemoveAll(g => g.destroyed);
        }

        /// <summary>Drops every object without lifecycle calls (EngineHost.Reset).</summary>
        public static void Clear()
        {
            foreach (GameObject go in sceneObjects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            sceneObjects.Clear();
            behaviours.Clear();
            s_deferred.Clear();
            s_destroyQueue.Clear();
            s_invokes.Clear();
            sceneBuildDepth = prefabBuildDepth = 0;
        }

        // ---- Invoke / InvokeRepeating ----

        public static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat) =>
            s_invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.s_time + delay, repeat = repeat });

        public static void CancelInvokes(MonoBehaviour owner, string method) =>
            s_invokes.RemoveAll(e => ReferenceEquals(e.owner, owner) && (method == null || e.method == method));

        public static bool IsInvoking(MonoBehaviour owner, string method) =>
            s_invokes.Exists(e => ReferenceEquals(e.owner, owner) && (method == null || e.method == method));

        public static void RunInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (!s_invokes.Contains(e) || e.due > Time.s_time + 1e-6) continue;
                if (e.owner.destroyed) { s_invokes.Remove(e); continue; }
                if (e.repeat > 0f) e.due += e.repeat; else s_invokes.Remove(e);
                if (!Messages.Send(e.owner, e.method))
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
            }
        }
    }
}
