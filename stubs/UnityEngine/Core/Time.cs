// Stand-in for Unity's UnityEngine.Time (engine not available here): simulated time; every frame
// of EngineHost.Step lasts EngineHost.FrameTime seconds, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time, s_unscaledTime, s_levelLoadTime;
        internal static int s_frameCount;

        public static float time => (float)s_time;
        public static float unscaledTime => (float)s_unscaledTime;
        /// <summary>
        /// Simulated time, not wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => (float)s_unscaledTime;
        public static float timeSinceLevelLoad => (float)(s_time - s_levelLoadTime);
        public static int frameCount => s_frameCount;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime => EngineHost.FrameTime * timeScale;
        public static float unscaledDeltaTime => EngineHost.FrameTime;
        /// <summary>
        /// Equals deltaTime here; Unity smooths it over frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance()
        {
            s_frameCount++;
            s_time += deltaTime;
            s_unscaledTime += EngineHost.FrameTime;
        }

        internal static void Reset()
        {
            s_time = s_unscaledTime = s_levelLoadTime = 0;
            s_frameCount = 0;
            timeScale = 1f;
        }
    }
}
