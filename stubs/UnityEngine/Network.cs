// Stand-in for Unity's network bridges (Unity engine): iPhoneSettings.internetReachability answers from whether
// this machine has a network interface up; WWW loads nothing (there is no network here), so its texture is null.
using System;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public enum iPhoneNetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class iPhoneSettings
    {
        public static iPhoneNetworkReachability internetReachability
        {
            get
            {
                return NetworkInterface.GetIsNetworkAvailable()
                    ? iPhoneNetworkReachability.ReachableViaLocalAreaNetwork
                    : iPhoneNetworkReachability.NotReachable;
            }
        }
    }

    public class WWW : IDisposable
    {
        public WWW(string url)
        {
        }

        /// <summary>Null: nothing was downloaded.</summary>
        public Texture2D texture
        {
            get { return null; }
        }

        public void Dispose()
        {
        }
    }
}
