// Stand-in for Prime31's MoPub plugin for Android (Prime31 library): there is no ad to show, so creating a banner
// ends in onAdFailedEvent, as with no fill; the other calls are written to the debug log.
using System;
using UnityEngine;

public enum MoPubAdPlacement
{
    BottomCenter
}

public static class MoPubAndroid
{
    public static void createBanner(string adUnitId, MoPubAdPlacement position)
    {
        Debug.Log("MoPub: createBanner " + adUnitId + " " + position);
        ServiceManager.Post<MoPubAndroidManager>(() => MoPubAndroidManager.RaiseAdFailed(string.Empty));
    }

    public static void destroyBanner()
    {
        Debug.Log("MoPub: destroyBanner");
    }

    public static void hideBanner(bool shouldHide)
    {
        Debug.Log("MoPub: hideBanner " + shouldHide);
    }

    public static void setBannerKeywords(string keywords)
    {
        Debug.Log("MoPub: setBannerKeywords " + keywords);
    }

    public static void reportApplicationOpen()
    {
        Debug.Log("MoPub: reportApplicationOpen");
    }
}

public class MoPubAndroidManager : ServiceManager
{
    // With no ad to show, only the failure event is ever raised.
#pragma warning disable 0067
    public static event Action<string> onAdLoadedEvent;
    public static event Action<string> onAdFailedEvent;
    public static event Action<string> onAdClickedEvent;
    public static event Action<string> onAdExpandedEvent;
    public static event Action<string> onAdCollapsedEvent;
#pragma warning restore 0067

    internal static void RaiseAdFailed(string message)
    {
        if (onAdFailedEvent != null) onAdFailedEvent(message);
    }
}
