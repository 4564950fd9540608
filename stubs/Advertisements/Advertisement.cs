// Stand-in for UnityEngine.Advertisements (Unity Ads): a rewarded video is ready unless a test says not, and showing it reports NextResult at once.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        // For tests: what the next shown video reports.
        public static ShowResult NextResult = ShowResult.Finished;
        // For tests: whether a rewarded video is ready.
        public static bool Ready = true;

        public static bool IsReady(string placementId)
        {
            return Ready && placementId == "rewardedVideo";
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback(NextResult);
        }
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}
