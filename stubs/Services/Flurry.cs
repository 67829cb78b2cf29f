// Stand-in for Prime31's Flurry plugin for Android (Prime31 library): analytics calls are written to the debug
// log; there is no ad to show, so fetching or displaying an ad space ends in spaceDidFailToReceiveAdEvent.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum FlurryAdPlacement
{
    FullScreen,
    BannerBottom
}

public static class FlurryAndroid
{
    /// <summary>
    /// The key and both ad flags are ignored here, so no Flurry session is opened and no ads are
    /// set up.
    /// </summary>
    public static void onStartSession(string apiKey, bool initializeAds, bool enableTestAds)
    {
        Debug.Log("Flurry: session started");
    }

    public static void onEndSession()
    {
        Debug.Log("Flurry: session ended");
    }

    public static void fetchAdsForSpace(string adSpace, FlurryAdPlacement adSize)
    {
        Debug.Log("Flurry: fetchAdsForSpace " + adSpace + " " + adSize);
        ServiceManager.Post<FlurryAndroidManager>(() => FlurryAndroidManager.RaiseSpaceDidFailToReceiveAd(adSpace));
    }

    /// <summary>
    /// The timeout is ignored, and the failure event is posted even when no fetch for this space
    /// came first.
    /// </summary>
    public static void displayAd(string adSpace, FlurryAdPlacement adSize, long timeout)
    {
        Debug.Log("Flurry: displayAd " + adSpace + " " + adSize);
        ServiceManager.Post<FlurryAndroidManager>(() => FlurryAndroidManager.RaiseSpaceDidFailToReceiveAd(adSpace));
    }

    public static void removeAd(string adSpace)
    {
        Debug.Log("Flurry: removeAd " + adSpace);
    }

    public static void logEvent(string eventName)
    {
        Debug.Log("Flurry: logEvent " + eventName);
    }

    public static void logEvent(string eventName, bool isTimed)
    {
        Debug.Log("Flurry: logEvent " + eventName + (isTimed ? " (timed)" : ""));
    }

    public static void logEvent(string eventName, Dictionary<string, string> parameters)
    {
        Debug.Log("Flurry: logEvent " + eventName + " " + Format(parameters));
    }

    public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
    {
        Debug.Log("Flurry: logEvent " + eventName + " " + Format(parameters) + (isTimed ? " (timed)" : ""));
    }

    public static void endTimedEvent(string eventName)
    {
        Debug.Log("Flurry: endTimedEvent " + eventName);
    }

    public static void endTimedEvent(string eventName, Dictionary<string, string> parameters)
    {
        Debug.Log("Flurry: endTimedEvent " + eventName + " " + Format(parameters));
    }

    public static void onPageView()
    {
        Debug.Log("Flurry: onPageView");
    }

    public static void onError(string errorId, string message, string errorClass)
    {
        Debug.Log("Flurry: onError " + errorId + " " + message + " " + errorClass);
    }

    private static string Format(Dictionary<string, string> parameters)
    {
        if (parameters == null) return "{}";
        List<string> pairs = new List<string>();
        foreach (KeyValuePair<string, string> p in parameters) pairs.Add(p.Key + "=" + p.Value);
        return "{" + string.Join(", ", pairs) + "}";
    }
}

public class FlurryAndroidManager : ServiceManager
{
    // With no ad to show, only the failure event is ever raised.
#pragma warning disable 0067
    public static event Action<string> adAvailableForSpaceEvent;
    public static event Action<string> adNotAvailableForSpaceEvent;
    public static event Action<string> onAdClosedEvent;
    public static event Action<string> onApplicationExitEvent;
    public static event Action<string> onRenderFailedEvent;
    public static event Action<string> spaceDidFailToReceiveAdEvent;
    public static event Action<string> spaceDidReceiveAdEvent;
    public static event Action<string> onAdClickedEvent;
    public static event Action<string> onAdOpenedEvent;
    public static event Action<string> onVideoCompletedEvent;
#pragma warning restore 0067

    internal static void RaiseSpaceDidFailToReceiveAd(string adSpace)
    {
        if (spaceDidFailToReceiveAdEvent != null) spaceDidFailToReceiveAdEvent(adSpace);
    }
}
