// Stand-in for Unity's UnityEngine.SceneManagement (engine not available here): scenes are the
// builders registered with EngineHost.RegisterScene; a load happens at the end of the frame,
// destroying every scene object not kept by DontDestroyOnLoad, then building the new scene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
        public bool isLoaded => IsValid();
        public bool IsValid() => !string.IsNullOrEmpty(name);
    }

    public static class SceneManager
    {
        internal static readonly List<string> s_names = new List<string>();      // build order
        internal static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        static readonly Queue<(string name, AsyncOperation op)> s_pending = new Queue<(string, AsyncOperation)>();
        internal static string s_active = "";

        /// <summary>Called after a scene is built and its objects are awake.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene(s_active, s_names.IndexOf(s_active));

        public static void LoadScene(string sceneName) => Queue(sceneName, null);
        public static void LoadScene(int sceneBuildIndex) => Queue(NameOf(sceneBuildIndex), null);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            return Queue(sceneName, op) ? op : null;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(NameOf(sceneBuildIndex));

        static string NameOf(int index) => index >= 0 && index < s_names.Count ? s_names[index] : "#" + index;

        static bool Queue(string name, AsyncOperation op)
        {
            if (!s_builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return false;
            }
            s_pending.Enqueue((name, op));
            return true;
        }

        /// <summary>End of frame: at most one requested load (an async one waits for allowSceneActivation).</summary>
        internal static void ProcessPending()
        {
            if (s_pending.Count == 0) return;
            (string name, AsyncOperation op) = s_pending.Peek();
            if (op != null && !op.allowSceneActivation) { op.progress = 0.9f; return; }
            s_pending.Dequeue();
            LoadNow(name);
            op?.Finish();
        }

        /// <summary>Replaces the scene right away: destroys the old objects (with OnDisable/OnDestroy) and builds the new.</summary>
        internal static void LoadNow(string name)
        {
            if (!s_builders.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in Engine.sceneObjects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad) Engine.DestroyNow(go);
            s_active = name;
            Time.s_levelLoadTime = Time.s_time;
            Engine.sceneBuildDepth++;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { Engine.sceneBuildDepth--; }
            if (Engine.sceneBuildDepth == 0) Engine.FlushDeferred();
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            s_pending.Clear();
            s_active = "";
        }
    }
}
