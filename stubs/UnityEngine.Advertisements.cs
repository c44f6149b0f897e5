// Stand-in for the Unity Ads service (UnityEngine.Advertisements). Ads are ready once initialised,
// and a shown video reports that it was watched to the end. Each call prints one line.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool initialized;

        public static bool isSupported { get { return true; } }

        public static void Initialize(string gameId)
        {
            initialized = true;
            Debug.Log("Unity Ads initialised: " + gameId);
        }

        public static bool IsReady(string placementId) { return initialized; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Unity Ads shown: " + placementId);
            showOptions.resultCallback?.Invoke(ShowResult.Finished);
        }

        internal static void Clear() { initialized = false; }
    }
}
