// Stand-in for Unity Ads (UnityEngine.Advertisements), not the ad service: no ad is fetched or
// shown. A placement is ready once the service is initialized, and a shown ad reports that it was
// watched to the end.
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
        static bool initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return initialized;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Ad shown: " + placementId);
            if (options.resultCallback != null)
                options.resultCallback(ShowResult.Finished);
        }
    }
}
