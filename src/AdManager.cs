/*
 * Plays a bottom-centre banner through MoPubAndroid and interstitials through
 * Chartboost.CBBinding. Separate requested, ready and shown flags for each ad kind stop repeated
 * calls from sending duplicate requests. Callers set ShouldShowBanner or ShouldShowInterstitial,
 * and each setter either shows an ad that is ready or starts a load. The SDK event handlers
 * attached in OnEnable then update the flags and finish the show when the ad arrives. The country
 * from Java's default Locale chooses between the "CN" banner unit and Chartboost credentials and
 * the regular ones.
 */
using UnityEngine;
using System.Collections;

public class AdManager : MonoBehaviour
{
	private static AdManager _inst;

	public static AdManager Instance
	{
		get { return _inst; }
	}

	/// <summary>
	/// Reads the country through JNI and returns "Error" if any Java call throws; "Error" matches
	/// no country check, so the non-"CN" IDs are used.
	/// </summary>
	public static string GetCountry()
	{
		try
		{
			AndroidJavaClass localeClass = new AndroidJavaClass("java.util.Locale");
			AndroidJavaObject defaultLocale = localeClass.CallStatic<AndroidJavaObject>("getDefault", new object[] { });
			string country = defaultLocale.Call<string>("getCountry", new object[] { });
			return country;
		}
		catch (System.Exception)
		{
			return "Error";
		}
	}

	public bool autoReloadBanner = false;

	/// <summary>
	/// The setter acts at once: true shows a ready banner or requests one through ShowBanner, and
	/// false hides a visible banner. onAdLoadedEvent also reads this flag, so a banner that loads
	/// later is shown or hidden to match.
	/// </summary>
	public bool ShouldShowBanner
	{
		get
		{
			return shouldShowBanner;
		}
		set
		{
			OnSceneDebug.Log("AdManager.ShouldShowBanner = " + value);
			shouldShowBanner = value;

			if (shouldShowBanner)
			{
				if (this.bannerShowed == false)
				{
					this.ShowBanner();
				}
			}
			else
			{
				if (this.bannerShowed)
				{
					this.HideBanner();
				}
			}
		}
	}

	/// <summary>
	/// The setter shows the ad only when it is cached and not already on screen. If it is not
	/// cached, the setter starts caching even when setting false, and didCacheInterstitialEvent
	/// shows it on arrival while the flag is still true.
	/// </summary>
	public bool ShouldShowInterstitial
	{
		get
		{
			return shouldShowInterstitial;
		}
		set
		{
			shouldShowInterstitial = value;

			if (shouldShowInterstitial && interstitialShowed == false && interstitialReady == true)
			{
				ShowInterstitialAd();
			}
			else if (interstitialReady == false)
			{
				LoadInterstitialAd();
			}
		}
	}

	private bool shouldShowBanner = false;
	private bool shouldShowInterstitial = false;

	/// <summary>
	/// Ready means the SDK reported a loaded ad, Showed means it is on screen, and the Requested
	/// flags below block new load calls while a request is outstanding.
	/// </summary>
	private bool bannerReady = false;
	private bool interstitialReady = false;

	private bool interstitialShowed = false;
	private bool bannerShowed = false;

	private bool bannerRequested = false;

	private bool interstitialRequested = false;

	private GameDelegate.StringDelegate playVideoCallback;

	//in seconds
	public float bannerReloadInterval = 10.0f;

	private string _mopubBannerAdUnitId = "YOUR_MOPUB_BANNER_AD_UNIT_ID"; 
	private string _mopubInterstitialAdUnitId = "YOUR_MOPUB_INTERSTITIAL_AD_UNIT_ID";

	private string _mopubBannerAdUnitIdCN = "YOUR_MOPUB_BANNER_AD_UNIT_ID_CN"; 

	private string _chartboostAppID = "YOUR_CHARTBOOST_APP_ID";
	private string _chartboostSignature = "YOUR_CHARTBOOST_APP_SIGNATURE";

	private string _chartboostAppIDCN = "YOUR_CHARTBOOST_APP_ID";
	private string _chartboostSignatureCN = "YOUR_CHARTBOOST_APP_SIGNATURE";

	private string _vungleAndroidAppID = "YOUR_VUNGLE_ANDROID_APP_ID";
	private string _vungleIOSAppID = "YOUR_VUNGLE_IOS_APP_ID";

	/// <summary>
	/// Id of the loading popup opened when an interstitial shows; -1 means none, and only positive
	/// ids are ever closed.
	/// </summary>
	private int loadingPopupId = -1;
	void Start()
	{
		// Only the first instance becomes Instance, but every instance still reports the app open
		// and keeps itself across scene loads.
		if (_inst == null)
		{
			_inst = this;
		}
		OnSceneDebug.Log ("adManager.Start()");
		ReportApplicationOpen();

		if (autoReloadBanner)
		{
			StartCoroutine (WaitToReloadBanner (bannerReloadInterval));
		}
		DontDestroyOnLoad (gameObject);
	}

	/// <summary>
	/// Each pass requests a banner only when none is visible, and ReloadBannerAd first destroys a
	/// loaded but hidden banner. The first pass runs at once and later passes follow every
	/// bannerReloadInterval seconds (10 by default). The loop ends when autoReloadBanner is false
	/// at the check after a wait.
	/// </summary>
	IEnumerator WaitToReloadBanner(float bannerReloadInterval)
	{
		OnSceneDebug.Log ("adManager.WaitToReloadBanner()");
		while (autoReloadBanner)
		{
			if (bannerShowed == false)
			{
				ReloadBannerAd();
			}
			
			yield return new WaitForSeconds(bannerReloadInterval);
		}
	}

	/// <summary>
	/// Runs on every enable, so each enable after a disable attaches the handlers again and
	/// initializes Chartboost again with the country-specific credentials.
	/// </summary>
	void OnEnable()
	{
		OnSceneDebug.Log ("AdManager Enabled");

		MoPubAndroidManager.onAdLoadedEvent += onAdLoadedEvent;
		MoPubAndroidManager.onAdFailedEvent += onAdFailedEvent;
		MoPubAndroidManager.onAdClickedEvent += onAdClickedEvent;
		MoPubAndroidManager.onAdExpandedEvent += onAdExpandedEvent;
		MoPubAndroidManager.onAdCollapsedEvent += onAdCollapsedEvent;


		// listen to all impression-related events

		Chartboost.CBManager.didFailToLoadInterstitialEvent += didFailToLoadInterstitialEvent;
		Chartboost.CBManager.didDismissInterstitialEvent += didDismissInterstitialEvent;
		Chartboost.CBManager.didCloseInterstitialEvent += didCloseInterstitialEvent;
		Chartboost.CBManager.didClickInterstitialEvent += didClickInterstitialEvent;
		Chartboost.CBManager.didCacheInterstitialEvent += didCacheInterstitialEvent;
		Chartboost.CBManager.didShowInterstitialEvent += didShowInterstitialEvent;
		Chartboost.CBManager.didFailToLoadMoreAppsEvent += didFailToLoadMoreAppsEvent;
		Chartboost.CBManager.didDismissMoreAppsEvent += didDismissMoreAppsEvent;
		Chartboost.CBManager.didCloseMoreAppsEvent += didCloseMoreAppsEvent;
		Chartboost.CBManager.didClickMoreAppsEvent += didClickMoreAppsEvent;
		Chartboost.CBManager.didCacheMoreAppsEvent += didCacheMoreAppsEvent;
		Chartboost.CBManager.didShowMoreAppsEvent += didShowMoreAppsEvent;



		if (GetCountry() == "CN")
		{
			Chartboost.CBBinding.init(_chartboostAppIDCN, _chartboostSignatureCN);
		}
		else
		{
			Chartboost.CBBinding.init(_chartboostAppID, _chartboostSignature);
		}

	}

	void OnDisable()
	{
		// While a level is loading, the handlers stay attached and Chartboost is not destroyed.
		if (Application.isLoadingLevel == true)
		{
			return;
		}

		OnSceneDebug.Log ("AdManager.OnDisable()");

		MoPubAndroidManager.onAdLoadedEvent -= onAdLoadedEvent;
		MoPubAndroidManager.onAdFailedEvent -= onAdFailedEvent;
		MoPubAndroidManager.onAdClickedEvent -= onAdClickedEvent;
		MoPubAndroidManager.onAdExpandedEvent -= onAdExpandedEvent;
		MoPubAndroidManager.onAdCollapsedEvent -= onAdCollapsedEvent;


		// listen to all impression-related events
		Chartboost.CBManager.didFailToLoadInterstitialEvent -= didFailToLoadInterstitialEvent;
		Chartboost.CBManager.didDismissInterstitialEvent -= didDismissInterstitialEvent;
		Chartboost.CBManager.didCloseInterstitialEvent -= didCloseInterstitialEvent;
		Chartboost.CBManager.didClickInterstitialEvent -= didClickInterstitialEvent;
		Chartboost.CBManager.didCacheInterstitialEvent -= didCacheInterstitialEvent;
		Chartboost.CBManager.didShowInterstitialEvent -= didShowInterstitialEvent;
		Chartboost.CBManager.didFailToLoadMoreAppsEvent -= didFailToLoadMoreAppsEvent;
		Chartboost.CBManager.didDismissMoreAppsEvent -= didDismissMoreAppsEvent;
		Chartboost.CBManager.didCloseMoreAppsEvent -= didCloseMoreAppsEvent;
		Chartboost.CBManager.didClickMoreAppsEvent -= didClickMoreAppsEvent;
		Chartboost.CBManager.didCacheMoreAppsEvent -= didCacheMoreAppsEvent;
		Chartboost.CBManager.didShowMoreAppsEvent -= didShowMoreAppsEvent;

		Debug.Log ("AdManager Diabled");
		Chartboost.CBBinding.destroy();
	}

	void OnApplicationPause(bool paused)
	{
		Chartboost.CBBinding.pause(paused);
	}
	/// <summary>
	/// Clears the pending request and then applies the current shouldShowBanner, so a banner that
	/// loads while unwanted is hidden right away.
	/// </summary>
	private void onAdLoadedEvent(string empty)
	{
		OnSceneDebug.Log ("onAdLoadedEvent:" + empty);
		bannerRequested = false;
		bannerReady = true;

		if (shouldShowBanner)
		{
			ShowBanner();
		}
		else 
		{
			HideBanner();
		}
	}
	
	/// <summary>
	/// Resets every banner flag so that the next ShowBanner or reload pass sends a fresh request.
	/// </summary>
	private void onAdFailedEvent(string empty)
	{
		OnSceneDebug.Log ("onAdFailedEvent:" + empty);
		bannerRequested = false;
		bannerReady = false;
		bannerShowed = false;

	}

	private void onAdClickedEvent(string empty)
	{
		OnSceneDebug.Log ("onAdClickedEvent");
	}
	
	private void onAdExpandedEvent(string empty)
	{
		OnSceneDebug.Log ("onAdExpandedEvent");
	}
	
	/// <summary>
	/// After a collapse the banner counts as neither loaded nor visible, so the next ShowBanner
	/// requests a new one.
	/// </summary>
	private void onAdCollapsedEvent(string empty)
	{
		OnSceneDebug.Log ("onAdCollapsedEvent");
		bannerReady = false;
		bannerShowed = false;
	}
		
	private void onInterstitialLoadedEvent(string empty)
	{
		interstitialRequested = false;
		interstitialReady = true;
		
		if (shouldShowInterstitial)
		{
			ShowInterstitialAd();
		}		

	}
	
	private void onInterstitialFailedEvent(string empty)
	{
		interstitialRequested = false;
		interstitialReady = false;

	}

	
	private void onInterstitialShownEvent(string empty)
	{
		interstitialShowed = true;

	}

	private void onInterstitialClickedEvent(string empty)
	{
	}

	private void onInterstitialDismissedEvent(string empty)
	{
	}



	private void didFailToLoadInterstitialEvent(string location, Chartboost.CBManager.CBImpressionError error)
	{
		interstitialRequested = false;
		interstitialReady = false;

	}
	
	private void didDismissInterstitialEvent(string location)
	{
		// Closes the popup opened in didShowInterstitialEvent; the id is reset either way so a
		// later show does not close a stale popup. The shown ad is used up, so the next request
		// caches a new one.
		if (loadingPopupId > 0) {
			GamePrepareManager.Instance.PopupController.CloseByID(loadingPopupId);
		}
		loadingPopupId = -1;
		interstitialShowed = false;
		interstitialReady = false;
	}
	
	private void didCloseInterstitialEvent(string location)
	{
	}
	
	private void didClickInterstitialEvent(string location)
	{
	}
	
	/// <summary>
	/// The cached ad is shown at once if it is still wanted, in the same way onAdLoadedEvent
	/// handles banners.
	/// </summary>
	private void didCacheInterstitialEvent(string location)
	{
		interstitialRequested = false;
		interstitialReady = true;
		
		if (shouldShowInterstitial)
		{
			ShowInterstitialAd();
		}		
	}
	
	/// <summary>
	/// Closes any earlier loading popup before opening a new one, so only one id is tracked;
	/// didDismissInterstitialEvent closes the new popup.
	/// </summary>
	private void didShowInterstitialEvent(string location)
	{
		if (loadingPopupId > 0) {
			GamePrepareManager.Instance.PopupController.CloseByID(loadingPopupId);
		}

		loadingPopupId = GamePrepareManager.Instance.PopupController.PopLoading();
		interstitialShowed = true;

	}
	
	
	
	private void didFailToLoadMoreAppsEvent(Chartboost.CBManager.CBImpressionError error)
	{
	}
	
	private void didDismissMoreAppsEvent()
	{
	}
	
	private void didCloseMoreAppsEvent()
	{
	}
	
	private void didClickMoreAppsEvent()
	{
	}
	
	private void didCacheMoreAppsEvent()
	{
	}
	
	private void didShowMoreAppsEvent()
	{
	}


	public void LoadBannerAd()
	{
		// Requests only when no request is pending and nothing is loaded; the result comes back
		// through onAdLoadedEvent or onAdFailedEvent.
		if (bannerRequested == false && bannerReady == false)
		{
			if(GetCountry() == "CN")
			{
				MoPubAndroid.createBanner(_mopubBannerAdUnitIdCN, MoPubAdPlacement.BottomCenter);
			}
			else
			{
				OnSceneDebug.Log ("AdManager.LoadBannerAd() trying to create Banner");
			MoPubAndroid.createBanner(_mopubBannerAdUnitId, MoPubAdPlacement.BottomCenter);
			}
			
			bannerRequested = true;
		}
	}

	public void ReloadBannerAd()
	{
		// Destroying a loaded banner clears bannerReady, which lets LoadBannerAd's guard through;
		// without this step the reload would do nothing.
		if (bannerReady == true)
		{
			UnloadBannerAd();
		}
		LoadBannerAd();
	}

	public void UnloadBannerAd()
	{

		bannerShowed = false;
		bannerReady = false;
		bannerRequested = false;
		MoPubAndroid.destroyBanner();
	}

	public void ShowBanner()
	{

		// hideBanner(false) makes the banner visible. When nothing is loaded, ShowBanner requests
		// a banner instead, and onAdLoadedEvent shows it only if shouldShowBanner is true.
		if (bannerReady == true)
		{
			bannerShowed = true;
			MoPubAndroid.hideBanner(false);	
		}
		else
		{
			LoadBannerAd();
		}
	}

	public void HideBanner()
	{
		OnSceneDebug.Log("AdManager.HideBanner()");
		bannerShowed = false;
		MoPubAndroid.hideBanner(true);
	}


	public void SetBannerKeywords(string keys)
	{
		MoPubAndroid.setBannerKeywords(keys);
	}

	public void ReportApplicationOpen()
	{
		OnSceneDebug.Log("admanager.ReportApplcationOpen()");
		MoPubAndroid.reportApplicationOpen();
	}



	public void LoadInterstitialAd()
	{
		if (interstitialRequested == false && interstitialReady == false)
		{
			// The flag is set before the call, so repeated calls during caching are ignored; both
			// interstitial calls use the "Default" location.
			interstitialRequested = true;

			Chartboost.CBBinding.cacheInterstitial("Default");

		}
	}

	public void ShowInterstitialAd()
	{
		if (interstitialReady)
		{
			Chartboost.CBBinding.showInterstitial("Default");
		}		
		else
		{
			LoadInterstitialAd();
		}
	}



	void Update()
	{
		
	}
}
