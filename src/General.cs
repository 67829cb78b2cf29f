/*
 * Holds fixed settings for the fan-page like reward: the page address and the number of coins
 * granted.
 */
using UnityEngine;
using P31RestKit;

public class General : MonoBehaviour 
{
	// Like Facebook Fan Page Cofig.
	
	public static string FacebookFanPageURL
	{
		get{ return "https://www.facebook.com/ExampleFanPage"; }	
	}
	
	public static int LikeFacebookFanPageCoinReward
	{
		get{ return 10000;}	
	}
}
