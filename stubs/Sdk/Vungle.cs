// Stand-in for the Vungle ad SDK (not rebuilt), written for this project from its callers in UICtrl.cs:
// playAd shows the ad on the next frame; whether it is watched to the end is a setting tests may change.
using System;

public class AdFinishedEventArgs : EventArgs
{
    internal AdFinishedEventArgs(bool isCompletedView)
    {
        IsCompletedView = isCompletedView;
    }

    public bool IsCompletedView { get; private set; }
}

public static class Vungle
{
    // Whether the next ads are watched to the end (a full view by default).
    internal static bool CompletedView = true;

    public static event Action<bool> adPlayableEvent;
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

    internal static void Reset()
    {
        CompletedView = true;
        adPlayableEvent = null;
        onAdFinishedEvent = null;
    }

    public static void init(string androidAppId, string iosAppId, string winAppId = "")
    {
    }

    public static void playAd(bool incentivized = false, string user = "", int orientation = 6)
    {
        UnityEngine.Engine.NextFrame(() =>
        {
            if (adPlayableEvent != null)
            {
                adPlayableEvent(true);
            }
            if (onAdFinishedEvent != null)
            {
                onAdFinishedEvent(new AdFinishedEventArgs(CompletedView));
            }
        });
    }
}
