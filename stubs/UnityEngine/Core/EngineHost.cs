// The UnityEngine stand-in's own host API (Unity has no such class; the engine is not available
// here): what the console Player and the tests use to register scenes and prefabs, load a scene
// and run simulated frames.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Simulated length of one frame in seconds (Time.unscaledDeltaTime).</summary>
        public static float FrameTime = 1f / 30f;

        /// <summary>Silences Debug.Log / LogWarning (errors still go to stderr).</summary>
        public static bool Quiet;

        /// <summary>Folder Resources.Load reads tables from: &lt;ResourcesRoot&gt;/&lt;path&gt;.json.</summary>
        public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Invoked every frame after Update and the coroutines, before LateUpdate (physics stand-ins hook in here).</summary>
        public static event Action PhysicsStep;

        /// <summary>Invoked by Reset so other stand-ins can clear their static state.</summary>
        public static event Action OnReset;

        public static string ActiveScene => SceneManager.s_active;

        /// <summary>Every live scene object (DontDestroyOnLoad ones too; prefab assets not), in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects => new List<GameObject>(Engine.LiveSceneObjects());

        /// <summary>A scene: the builder creates its objects; their Awake/OnEnable run after it returns.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!SceneManager.s_names.Contains(name)) SceneManager.s_names.Add(name);
            SceneManager.s_builders[name] = build;
        }

        /// <summary>A prefab for Resources.Load(path): built once, outside the scene, on first load.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build) => Resources.s_builders[path] = build;

        /// <summary>Loads a scene right now (to start, or in tests).</summary>
        public static void LoadScene(string name) => SceneManager.LoadNow(name);

        /// <summary>
        /// One frame: Start (new ones), FixedUpdate, WaitForFixedUpdate coroutines, Update, coroutines,
        /// Invokes, PhysicsStep, LateUpdate, end-of-frame coroutines, due Destroys, a requested
        /// scene load; then time advances by FrameTime (scaled by timeScale for Time.time).
        /// </summary>
        public static void Step()
        {
            Engine.StartPass();
            Engine.UpdatePass("FixedUpdate");
            Coroutine.Resume(fixedUpdate: true);
            Engine.UpdatePass("Update");
            Coroutine.Resume();
            Engine.RunInvokes();
            try { PhysicsStep?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            Engine.UpdatePass("LateUpdate");
            Coroutine.Resume(endOfFrame: true);
            Engine.DestroyDue();
            SceneManager.ProcessPending();
            Time.Advance();
        }

        /// <summary>Steps until this much simulated (unscaled) time has passed.</summary>
        public static void Run(float seconds)
        {
            double end = Time.s_unscaledTime + seconds - 1e-6;
            while (Time.s_unscaledTime < end) Step();
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Step();
        }

        /// <summary>OnApplicationQuit to every behaviour on an active object, then everything is destroyed (OnDisable, OnDestroy).</summary>
        public static void Quit()
        {
            Engine.SendToAll("OnApplicationQuit", null);
            foreach (GameObject go in Engine.sceneObjects.ToArray())
                if (!go.destroyed && go.transform.parent == null) Engine.DestroyNow(go);
        }

        /// <summary>OnApplicationPause(paused) to every behaviour on an active object.</summary>
        public static void Pause(bool paused) => Engine.SendToAll("OnApplicationPause", paused);

        /// <summary>
        /// Drops every object without lifecycle calls, the pending loads, the prefab and resource
        /// caches, and sets time and frameCount to 0. Registered scenes and prefabs stay.
        /// </summary>
        public static void Reset()
        {
            Engine.Clear();
            Coroutine.Clear();
            Resources.ClearCache();
            SceneManager.Reset();
            Time.Reset();
            OnReset?.Invoke();
        }
    }
}
