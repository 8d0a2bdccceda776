// Stand-in for Unity's UnityEngine.Resources (engine not available here): tables are read from
// <EngineHost.ResourcesRoot>/<path>.json into their ScriptableObject, prefabs come from the
// builders registered with EngineHost.RegisterPrefab, and art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
        internal static readonly Dictionary<string, Func<GameObject>> s_builders = new Dictionary<string, Func<GameObject>>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            type ??= typeof(Object);
            string key = path + "|" + type.FullName;
            if (s_cache.TryGetValue(key, out Object cached) && cached != null) return cached;
            Object result = LoadUncached(path, type);
            if (result != null) s_cache[key] = result;
            return result;
        }

        /// <summary>
        /// Gives at most the one asset at exactly this path, while Unity's LoadAll returns every
        /// asset of the type under a folder path.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            T one = Load<T>(path);
            return one != null ? new[] { one } : new T[0];
        }

        /// <summary>
        /// Finishes at once and unloads nothing here, while Unity frees unreferenced assets in the
        /// background.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Finish();
            return op;
        }

        internal static void ClearCache()
        {
            s_cache.Clear();
            s_prefabs.Clear();
        }

        static Object LoadUncached(string path, Type type)
        {
            string assetName = path.Substring(path.LastIndexOf('/') + 1);

            // tables: a ScriptableObject filled from json
            Type table = typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(ScriptableObject)
                ? type : (type == typeof(Object) || type == typeof(ScriptableObject)) ? ScriptableObject.FindType(assetName) : null;
            if (table != null && (type != typeof(Object) || File.Exists(JsonPath(path))))
                return LoadTable(path, table, assetName);

            // prefabs from Player's builders
            if (s_builders.ContainsKey(path))
            {
                GameObject asset = Prefab(path);
                if (asset == null) return null;
                if (type.IsInstanceOfType(asset)) return asset;
                return typeof(Component).IsAssignableFrom(type) ? asset.GetComponent(type) : null;
            }

            // art and models: blank placeholders
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                // A path with nothing behind it still yields a new blank object here, cached per
                // path and type, while Unity's Resources.Load returns null for a missing asset.
                GameObject blank = AsAsset(() => new GameObject(assetName));
                if (!typeof(Component).IsAssignableFrom(type)) return blank;
                return type == typeof(Transform) ? blank.transform : blank.AddComponent(type);
            }
            if (type.IsAbstract) return null;
            var art = (Object)Activator.CreateInstance(type, true);
            art.name = assetName;
            return art;
        }

        static string JsonPath(string path) => Path.Combine(EngineHost.ResourcesRoot, path + ".json");

        static Object LoadTable(string path, Type table, string assetName)
        {
            string file = JsonPath(path);
            if (!File.Exists(file)) return null;
            ScriptableObject so = ScriptableObject.CreateInstance(table);
            try { JsonConvert.PopulateObject(File.ReadAllText(file), so); }
            catch (Exception e)
            {
                Debug.LogError("Resources.Load: cannot read " + file + ": " + e.Message);
                return null;
            }
            so.name = assetName;
            return so;
        }

        /// <summary>The prefab asset built once by its registered builder (outside the scene, no lifecycle).</summary>
        static GameObject Prefab(string path)
        {
            if (s_prefabs.TryGetValue(path, out GameObject asset) && asset != null) return asset;
            asset = AsAsset(s_builders[path]);
            if (asset == null) Debug.LogError("Resources.Load: the builder for prefab '" + path + "' returned null");
            else s_prefabs[path] = asset;
            return asset;
        }

        static GameObject AsAsset(Func<GameObject> build)
        {
            Engine.prefabBuildDepth++;
            try { return build(); }
            catch (Exception e) { Debug.LogException(e); return null; }
            finally { Engine.prefabBuildDepth--; }
        }
    }
}
