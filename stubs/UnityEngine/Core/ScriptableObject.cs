// Stand-in for Unity's UnityEngine.ScriptableObject (engine not available here): a data object
// outside the scene, created by type or by class name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        static readonly Dictionary<string, Type> s_typesByName = new Dictionary<string, Type>();

        public static ScriptableObject CreateInstance(string className)
        {
            Type t = FindType(className);
            if (t == null)
            {
                Debug.LogError("Instance of " + className + " couldn't be created because there is no script with that name.");
                return null;
            }
            return CreateInstance(t);
        }

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Messages.Send(so, "Awake");
            Messages.Send(so, "OnEnable");
            return so;
        }

        /// <summary>A concrete ScriptableObject class with this name (or full name) in any loaded assembly.</summary>
        internal static Type FindType(string className)
        {
            if (s_typesByName.TryGetValue(className, out Type found)) return found;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                    if (t != null && (t.Name == className || t.FullName == className)
                        && typeof(ScriptableObject).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters)
                    {
                        s_typesByName[className] = t;
                        return t;
                    }
            }
            return null;
        }
    }
}
