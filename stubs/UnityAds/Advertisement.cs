// Stand-in for Unity Ads 1.x (UnityEngine.Advertisements): a rewarded video that is ready once
// initialized and is always watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;

        public static bool isSupported { get { return true; } }

        public static bool allowPrecache { get; set; }

        public static bool isInitialized { get { return initialized; } }

        public static void Initialize(string appId, bool testMode)
        {
            initialized = true;
            Debug.Log("[UnityAds] initialized " + appId);
        }

        /// <summary>
        /// Ready for any zone once initialized, with no ad loaded.
        /// </summary>
        public static bool isReady(string zoneId)
        {
            return initialized;
        }

        /// <summary>
        /// Always Finished, at once; real ads may end Skipped or Failed.
        /// </summary>
        public static void Show(string zoneId, ShowOptions options)
        {
            Debug.Log("[UnityAds] video shown in " + zoneId + ": Finished");
            if (options != null && options.resultCallback != null)
                options.resultCallback(ShowResult.Finished);
        }
    }
}
