// Stand-in for Unity Ads (UnityEngine.Advertisements, not rebuilt), written for this project from its
// callers in UICtrl.cs: no ad is ever ready here.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed = 0,
        Skipped = 1,
        Finished = 2,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { internal get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady()
        {
            return false;
        }

        // With no ad ready the show fails, on the next frame.
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Engine.NextFrame(() =>
            {
                if (showOptions != null && showOptions.resultCallback != null)
                {
                    showOptions.resultCallback(ShowResult.Failed);
                }
            });
        }
    }
}
