// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network here. A video is ready and is
// watched to the end unless a test's own call sets StandInReady or StandInResult.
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
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool StandInReady = true;
        public static ShowResult StandInResult = ShowResult.Finished;

        public static bool IsReady(string placementId) => StandInReady;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Host.Print("Ad: Unity Ads " + placementId + " " + StandInResult);
            showOptions.resultCallback?.Invoke(StandInResult);
        }
    }
}
