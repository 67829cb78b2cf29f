/*
 * Returns true when iPhoneSettings reports reachability over carrier data or a local-area network,
 * and false for any other reachability value.
 */
using UnityEngine;

public class InternetTesting
{
	public static bool CheckNetwork(){
		if (iPhoneSettings.internetReachability == iPhoneNetworkReachability.ReachableViaCarrierDataNetwork) {
			return true;
		} else if (iPhoneSettings.internetReachability == iPhoneNetworkReachability.ReachableViaLocalAreaNetwork) {
			return true;
		}
		return false;
	}
}
