// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad is shown; Show reports Finished to the callback at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId)
        {
            isInitialized = true;
            Debug.Log("Advertisement: initialized (no ads are shown here)");
        }

        public static bool IsReady() { return true; }

        public static void Show(ShowOptions options)
        {
            Debug.Log("Advertisement: an ad would show now; reporting Finished");
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
