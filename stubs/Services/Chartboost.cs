// Stand-in for the Chartboost plugin (Chartboost library, old CBBinding/CBManager API): there is no ad to show,
// so caching or showing an interstitial ends in didFailToLoadInterstitialEvent (no ad found), as with no fill;
// the other calls are written to the debug log.
using System;
using UnityEngine;

namespace Chartboost
{
    public static class CBBinding
    {
        public static void init(string appId, string appSignature)
        {
            Debug.Log("Chartboost: init " + appId);
        }

        public static void destroy()
        {
            Debug.Log("Chartboost: destroy");
        }

        public static void pause(bool paused)
        {
            Debug.Log("Chartboost: pause " + paused);
        }

        public static void cacheInterstitial(string location)
        {
            Debug.Log("Chartboost: cacheInterstitial " + location);
            ServiceManager.Post<CBManager>(() => CBManager.RaiseFailToLoadInterstitial(location));
        }

        public static void showInterstitial(string location)
        {
            Debug.Log("Chartboost: showInterstitial " + location);
            ServiceManager.Post<CBManager>(() => CBManager.RaiseFailToLoadInterstitial(location));
        }
    }

    public class CBManager : ServiceManager
    {
        public enum CBImpressionError
        {
            NoAdFound
        }

        // With no ad to show, only the failure event is ever raised.
#pragma warning disable 0067
        public static event Action<string, CBImpressionError> didFailToLoadInterstitialEvent;
        public static event Action<string> didDismissInterstitialEvent;
        public static event Action<string> didCloseInterstitialEvent;
        public static event Action<string> didClickInterstitialEvent;
        public static event Action<string> didCacheInterstitialEvent;
        public static event Action<string> didShowInterstitialEvent;
        public static event Action<CBImpressionError> didFailToLoadMoreAppsEvent;
        public static event Action didDismissMoreAppsEvent;
        public static event Action didCloseMoreAppsEvent;
        public static event Action didClickMoreAppsEvent;
        public static event Action didCacheMoreAppsEvent;
        public static event Action didShowMoreAppsEvent;
#pragma warning restore 0067

        internal static void RaiseFailToLoadInterstitial(string location)
        {
            if (didFailToLoadInterstitialEvent != null) didFailToLoadInterstitialEvent(location, CBImpressionError.NoAdFound);
        }
    }
}
