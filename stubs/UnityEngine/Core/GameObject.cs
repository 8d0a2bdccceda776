// Stand-in for Unity's UnityEngine.GameObject (engine not available here): a named, tagged node
// holding components, always with a Transform; activation drives the lifecycle.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;             // built as a prefab / resource: not in the scene
        internal bool dontDestroyOnLoad;   // set on roots by DontDestroyOnLoad
        bool m_activeSelf = true;

        /// <summary>
        /// Any string is accepted here, while Unity's tag setter rejects a tag that is not defined
        /// in the tag manager.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// A plain int here that takes any value, while Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.Register(this);
            transform = new Transform();
            Engine.Attach(this, transform);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;

        public Scene scene => dontDestroyOnLoad || transform.root.gameObject.dontDestroyOnLoad
            ? new Scene("DontDestroyOnLoad", -1) : SceneManager.GetActiveScene();

        // ---- activation ----

        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            if (was != activeInHierarchy) Engine.ActivationChanged(this, !was);
        }

        internal void SetActiveSilently(bool value) => m_activeSelf = value;

        public bool CompareTag(string tag) => this.tag == tag;

        // ---- components ----

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (needed != null && GetComponent(needed) == null) AddComponent(needed);
            // DisallowMultipleComponent is not checked here, so a second copy of such a component
            // is still added, while Unity refuses it.
            var c = (Component)Activator.CreateInstance(type, true);
            Engine.Attach(this, c);
            if (c is Behaviour b) Engine.Activate(b);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }
        public T[] GetComponents<T>() => Collect<T>(false, false, true);
        public Component[] GetComponents(Type type) => Collect<Component>(false, false, true, type);

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = Collect<T>(true, includeInactive, false);
            return all.Length > 0 ? all[0] : default;
        }
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            Component[] all = Collect<Component>(true, includeInactive, false, type);
            return all.Length > 0 ? all[0] : null;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Collect<T>(true, includeInactive, true);

        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent(type) is Component c) return c;
            return null;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        // Components of this object (and, with children, its descendants depth first), optionally
        // only on active objects; stops at the first match unless all is set.
        T[] Collect<T>(bool children, bool includeInactive, bool all, Type type = null)
        {
            type ??= typeof(T);
            var found = new List<T>();
            void Visit(GameObject go)
            {
                if (!includeInactive && children && !go.activeInHierarchy) return;
                foreach (Component c in go.components)
                {
                    if (c.destroyed || !type.IsInstanceOfType(c)) continue;
                    found.Add((T)(object)c);
                    if (!all) return;
                }
                if (children)
                    foreach (Transform child in go.transform.children.ToArray())
                    {
                        if (!all && found.Count > 0) return;
                        Visit(child.gameObject);
                    }
            }
            Visit(this);
            return found.ToArray();
        }

        // ---- messages ----

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Messages.SendToObject(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object value) => BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            void Visit(GameObject go)
            {
                if (!go.activeInHierarchy) return;
                received |= Messages.SendToObject(go, methodName, value);
                foreach (Transform child in go.transform.children.ToArray()) Visit(child.gameObject);
            }
            Visit(this);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        // ---- finding scene objects ----

        /// <summary>Active scene object by name, or by path "a/b/c" (a leading '/' anchors at a root).</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            bool anchored = name.StartsWith("/");
            foreach (GameObject go in Engine.LiveSceneObjects())
            {
                if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
                Transform t = go.transform;
                int i = path.Length - 2;
                for (; i >= 0; i--)
                {
                    t = t.parent;
                    if (t == null || t.name != path[i]) break;
                }
                if (i < 0 && (!anchored || t.parent == null)) return go;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// A tag that was never defined just finds nothing here, while Unity throws for it; the
        /// same holds for FindGameObjectsWithTag below.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.LiveSceneObjects())
                if (go.activeInHierarchy && go.tag == tag) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in Engine.LiveSceneObjects())
                if (go.activeInHierarchy && go.tag == tag) list.Add(go);
            return list.ToArray();
        }
    }
}
