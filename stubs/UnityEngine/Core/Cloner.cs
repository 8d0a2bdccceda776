// Part of the UnityEngine stand-in (engine not available here): Object.Instantiate. Deep-clones a
// GameObject hierarchy the way Unity's serializer would: new component instances (field
// initializers run), then serialized fields copied, references into the source hierarchy
// remapped onto the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags DeclaredFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int MaxDepth = 7; // Unity's serialization depth limit for nested plain classes

        public static Object Instantiate(Object original, Transform parent, bool worldSpace, (Vector3 pos, Quaternion rot)? at)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null."); // as Unity
            GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot == null)
            {
                // a plain asset (ScriptableObject, texture, ...): a copy of its serialized fields
                Object copy = original.CloneShallow();
                var single = new Dictionary<Object, Object> { [original] = copy };
                if (original is ScriptableObject) CopyFields(original, copy, single);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            GameObject root = CloneObject(sourceRoot, map);
            root.name = sourceRoot.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, map);

            Transform rt = root.transform, st = sourceRoot.transform;
            if (parent != null && !worldSpace)
            {
                rt.SetParent(parent, false); // keeps the original's local values under the new parent
            }
            else
            {
                rt.position = st.position;
                rt.rotation = st.rotation;
                if (parent != null) rt.SetParent(parent, true);
            }
            if (at.HasValue) { rt.position = at.Value.pos; rt.rotation = at.Value.rot; }

            // Awake / OnEnable for the clone, parents first (deferred during a scene build; none for assets)
            if (root.activeInHierarchy) Engine.ActivationChanged(root, true);
            return original is Component c ? map[c] : root;
        }

        // The GameObject, its Transform's local values and fresh components, recursively.
        static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, hideFlags = src.hideFlags };
            go.SetActiveSilently(src.activeSelf);
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)copy).SetEnabledSilently(b.enabled);
                Engine.Attach(go, copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                if (child.destroyed) continue;
                GameObject cc = CloneObject(child.gameObject, map);
                cc.transform.AttachTo(go.transform);
            }
            return go;
        }

        /// <summary>
        /// Copies the fields Unity would serialize: for scripts (MonoBehaviour, ScriptableObject) public
        /// and [SerializeField] ones; for built-in stand-ins every field of their own. Fields of the
        /// core engine classes are not copied.
        /// </summary>
        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            bool script = src is MonoBehaviour || src is ScriptableObject;
            for (Type t = src.GetType(); !IsCoreType(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(DeclaredFields))
                {
                    if (f.IsInitOnly || NotSerialized(f) || !IsSerializable(f.FieldType, 0)) continue;
                    if (script && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    f.SetValue(dst, Convert(f.GetValue(src), f.FieldType, map, 0));
                }
        }

        static bool NotSerialized(FieldInfo f) => f.IsDefined(typeof(NonSerializedAttribute), false);

        static bool IsCoreType(Type t) => t == null || t == typeof(MonoBehaviour) || t == typeof(Behaviour) ||
            t == typeof(Component) || t == typeof(ScriptableObject) || t == typeof(Object) || t == typeof(object);

        static bool IsSerializable(Type t, int depth)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (depth > MaxDepth) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), depth + 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0], depth + 1);
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        // A value as the clone should hold it: engine objects remapped, containers and plain
        // [Serializable] objects copied.
        static object Convert(object value, Type declared, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string: return value;
                case Array array:
                    Type et = array.GetType().GetElementType();
                    Array newArray = Array.CreateInstance(et, array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(Convert(array.GetValue(i), et, map, depth + 1), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    Type it = value.GetType().GetGenericArguments()[0];
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(Convert(item, it, map, depth + 1));
                    return newList;
            }
            Type vt = value.GetType();
            if (vt.IsValueType || depth > MaxDepth || !vt.IsDefined(typeof(SerializableAttribute), false)) return value;
            if (vt.GetConstructor(DeclaredFields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) == null) return value;
            object copy = Activator.CreateInstance(vt, true);
            for (Type t = vt; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(DeclaredFields))
                    if (!f.IsInitOnly && !NotSerialized(f) && IsSerializable(f.FieldType, depth + 1)
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        f.SetValue(copy, Convert(f.GetValue(value), f.FieldType, map, depth + 1));
            return copy;
        }
    }
}
