// Stand-in for Unity Ads (UnityEngine.Advertisements, legacy static API): ads are ready once initialised and every shown ad finishes.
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

        public static void Initialize(string gameId) { initialized = true; }

        public static bool IsReady(string placementId) => initialized;

        // The ad "plays" at once and reports Finished.
        public static void Show(string placementId, ShowOptions showOptions)
        {
            EngineHost.Log?.Invoke("ShowAd " + placementId);
            showOptions?.resultCallback?.Invoke(initialized ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
