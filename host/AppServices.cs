// The start (host): the ad and analytics managers (AdManager, FlurryManager) as the first scene's file held them.
// Both keep themselves across scene loads (DontDestroyOnLoad in their Start) and have no guard against a second
// copy, so they sit in the scene that is loaded once when the game opens: AdManager reports the app open and
// sets AdManager.Instance, which the Menu reads in its own Start; FlurryManager opens the analytics session.
using UnityEngine;

namespace Host
{
    public static class AppServices
    {
        public static void Build()
        {
            Builder.Child<AdManager>("AdManager", null);
            Builder.Child<FlurryManager>("FlurryManager", null);
        }
    }
}
