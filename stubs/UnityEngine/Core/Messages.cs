// Part of the UnityEngine stand-in (engine not available here): Unity's messages (Awake, Update,
// SendMessage targets, ...) found by name through reflection, any visibility, anywhere in the
// type hierarchy; the most derived declaration wins. Lookups are cached per type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> s_cache = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Instance method with this name taking at most one parameter, or null.</summary>
        public static MethodInfo Find(Type type, string name)
        {
            if (s_cache.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
                    {
                        // prefer the parameterless overload at the same level
                        if (found == null || m.GetParameters().Length == 0) found = m;
                    }
            s_cache[(type, name)] = found;
            return found;
        }

        /// <summary>Calls m on target, passing arg when it takes a parameter; unwraps reflection's exception.</summary>
        public static object Invoke(object target, MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// Sends a message to one object: true if it had the method. Exceptions are logged, as Unity
        /// does, and do not stop the caller. An IEnumerator result (e.g. "IEnumerator Start") runs as a coroutine.
        /// </summary>
        public static bool Send(Object target, string name, object arg = null)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return false;
            try
            {
                object result = Invoke(target, m, arg);
                if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }

        /// <summary>SendMessage: every Behaviour on the object that has the method (disabled ones too).</summary>
        public static bool SendToObject(GameObject go, string name, object arg)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour && !c.destroyed) received |= Send(c, name, arg);
            return received;
        }
    }
}
