// Stand-in for Unity's UnityEngine.Application, RuntimePlatform, NetworkReachability, Handheld and its movie enums (engine not available here): paths from the environment, a quit flag for the host, movies and links printed.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        // Stand-in only: the environment variable naming the folder behind persistentDataPath.
        public const string DataDirVariable = "GAME_DATA_DIR";

        // Read on every call, so a test may point it at a fresh folder; the folder is created.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable(DataDirVariable);
                if (string.IsNullOrWhiteSpace(dir)) dir = Path.Combine(AppContext.BaseDirectory, "Data");
                dir = Path.GetFullPath(dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string dataPath => AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);

        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isMobilePlatform => true;
        public static bool isPlaying => true;
        public static string version => "1";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        // Stand-in only: set by Quit; the host ends the run when it sees it.
        public static bool QuitRequested { get; set; }

        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        public static void Quit() => QuitRequested = true;
    }

    public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }

    public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

    public static class Handheld
    {
        // Prints the movie and returns at once, as if it had played.
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode,
            FullScreenMovieScalingMode scalingMode = FullScreenMovieScalingMode.AspectFit)
        {
            Console.WriteLine("PlayFullScreenMovie: " + path);
            return true;
        }
    }
}
