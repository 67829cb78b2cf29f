/*
 * Connects the game to the Flurry Android plugin. It runs the analytics session across the app's
 * lifecycle, fetches, shows and removes ads for two named ad spaces, and turns game actions into
 * named events with string parameters. While enabled, the component listens to the plugin's static
 * ad callbacks. Start opens a session and logs the version, and the session is ended or reopened
 * as the app pauses, resumes or quits. Most logging helpers are static and build a fresh
 * dictionary for LogEventWithParams, so callers need no reference to this component.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FlurryManager : MonoBehaviour {

	/// <summary>
	/// Static so that the static session methods can read it; every StartFlurrySession call passes
	/// this same value.
	/// </summary>
	private static string flurryID = "YOUR_FLURRY_API_KEY";

	/// <summary>
	/// Each += here has a matching -= in OnDisable; the events are static, so a handler left
	/// subscribed would keep this component referenced after it is destroyed.
	/// </summary>
	private void OnEnable(){
		//Listen to all impression-related events
		FlurryAndroidManager.adAvailableForSpaceEvent += adAvailableForSpaceEvent;
		FlurryAndroidManager.adNotAvailableForSpaceEvent += adNotAvailableForSpaceEvent;
		FlurryAndroidManager.onAdClosedEvent += onAdClosedEvent;
		FlurryAndroidManager.onApplicationExitEvent += onApplicationExitEvent;
		FlurryAndroidManager.onRenderFailedEvent += onRenderFailedEvent;
		FlurryAndroidManager.spaceDidFailToReceiveAdEvent += spaceDidFailToReceiveAdEvent;
		FlurryAndroidManager.spaceDidReceiveAdEvent += spaceDidReceiveAdEvent;
		FlurryAndroidManager.onAdClickedEvent += onAdClickedEvent;
		FlurryAndroidManager.onAdOpenedEvent += onAdOpenedEvent;
		FlurryAndroidManager.onVideoCompletedEvent += onVideoCompletedEvent;
	}
	
	/// <summary>
	/// Removes exactly the ten handlers added in OnEnable; a new event subscribed there needs its
	/// removal added here as well.
	/// </summary>
	void OnDisable(){
		FlurryAndroidManager.adAvailableForSpaceEvent -= adAvailableForSpaceEvent;
		FlurryAndroidManager.adNotAvailableForSpaceEvent -= adNotAvailableForSpaceEvent;
		FlurryAndroidManager.onAdClosedEvent -= onAdClosedEvent;
		FlurryAndroidManager.onApplicationExitEvent -= onApplicationExitEvent;
		FlurryAndroidManager.onRenderFailedEvent -= onRenderFailedEvent;
		FlurryAndroidManager.spaceDidFailToReceiveAdEvent -= spaceDidFailToReceiveAdEvent;
		FlurryAndroidManager.spaceDidReceiveAdEvent -= spaceDidReceiveAdEvent;
		FlurryAndroidManager.onAdClickedEvent -= onAdClickedEvent;
		FlurryAndroidManager.onAdOpenedEvent -= onAdOpenedEvent;
		FlurryAndroidManager.onVideoCompletedEvent -= onVideoCompletedEvent;
	}
	
	/// <summary>
	/// The session is started before LogGameVersionCode so the version event is sent inside it.
	/// DontDestroyOnLoad keeps this object, and with it the pause, quit and ad callbacks, alive
	/// across scene loads.
	/// </summary>
	void Start(){
		StartFlurrySession ();
		LogGameVersionCode ();
		DontDestroyOnLoad(this.gameObject);
	}

	/// <summary>
	/// Going to the background ends the session and coming back starts it again with the same key,
	/// so StartFlurrySession runs once from Start and again on every resume.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			EndFlurrySession ();
		} else {
			StartFlurrySession ();
		}
	}

	/// <summary>
	/// Closes the session on shutdown with the same call that pausing uses.
	/// </summary>
	void OnApplicationQuit() {
		EndFlurrySession ();
	}

	/// <summary>
	/// Each handler receives the name of the ad space the plugin reports, such as "space" or
	/// "bigAd" from FetchAds; none of them does anything yet.
	/// </summary>
	void adAvailableForSpaceEvent(string adSpace){
		//This space has an ad to show the user.
	}
	
	void adNotAvailableForSpaceEvent(string adSpace){
		//No ad available.
	}
	
	void onAdClosedEvent(string adSpace){
		//Ad has closed.
	}
	
	void onApplicationExitEvent(string adSpace){
		//User tapped on an ad and is leaving your app.
	}
	
	void onRenderFailedEvent(string adSpace){
		//Ad failed to render.
	}
	
	void spaceDidFailToReceiveAdEvent(string adSpace){
		//Ad server failed to deliver an ad
	}
	
	void spaceDidReceiveAdEvent(string adSpace){
		//Ad space received an ad.
	}
	
	void onAdClickedEvent(string adSpace){
		//ad was clicked
	}
	
	void onAdOpenedEvent(string adSpace){
		//ad did open
	}

	void onVideoCompletedEvent(string adSpace){
		//video ad completed
	}
	
	//Analytics session control
	public static void StartFlurrySession() {
		FlurryAndroid.onStartSession (flurryID, true, true);
	}
	
	public static void EndFlurrySession() {
		// Paired with StartFlurrySession; called on pause and on quit.
		FlurryAndroid.onEndSession ();
	}

	//Ad space control
	public void FetchAds() {
		// Requests ads for both spaces: "space" for a bottom banner and "bigAd" for full screen.
		// These literal names must match the ones used by DisplayBannerAd, DisplayFullScreenAd and
		// RemoveAd.
		FlurryAndroid.fetchAdsForSpace ("space", FlurryAdPlacement.BannerBottom);
		FlurryAndroid.fetchAdsForSpace ("bigAd", FlurryAdPlacement.FullScreen);
	}

	public void DisplayBannerAd(FlurryAdPlacement placement) {
		// Shows the "space" ad at the placement the caller passes, which may differ from the
		// BannerBottom placement used when it was fetched.
		FlurryAndroid.displayAd("space", placement, 1000);
	}

	public void DisplayFullScreenAd() {
		FlurryAndroid.displayAd ("bigAd", FlurryAdPlacement.FullScreen, 1000);
	}

	public void RemoveAd() {
		// Removes only the "space" ad; no method here removes "bigAd".
		FlurryAndroid.removeAd("space");
	}
	
	//Logging 
	public static void LogTimedEvent(string eventName) {
		// The true argument opens a timed event that stays open until EndTimedEvent is called with
		// the same name.
		FlurryAndroid.logEvent(eventName, true);
	}
	
	public static void EndTimedEvent(string eventName) {
		FlurryAndroid.endTimedEvent(eventName);
	}
	
	public static void LogTimedEventWithParams(string eventName, Dictionary<string, string> eventParams) {
		// The timed variant with parameters; EndTimedEventWithParams closes it by the same event
		// name.
		FlurryAndroid.logEvent(eventName, eventParams, true);
	}

	public static void EndTimedEventWithParams(string eventName, Dictionary<string, string> eventParams) {
		FlurryAndroid.endTimedEvent(eventName, eventParams);
	}

	public static void LogEvent(string eventName) {
		FlurryAndroid.logEvent(eventName);
	}
	
	public static void LogEventWithParams(string eventName, Dictionary<string, string> eventParams) {
		// All parameterised helpers below end here. The event name string is what gets sent, so
		// renaming a helper's string sends its data under a different event.
		FlurryAndroid.logEvent(eventName, eventParams);
	}

	public void OnPageView(){
		FlurryAndroid.onPageView();
	}
	
	public void LogError() {
		// Sends a fixed code, message and class name; no details of a real error are passed.
		FlurryAndroid.onError("666", "bad things happend", "Exception");
	}

	//Events
	public static void LogPlayerLevel(int level) {
		// Pattern shared by the helpers below: a new dictionary per call, so keys never collide
		// and Dictionary.Add cannot throw on a duplicate. Example: LogPlayerLevel(12) sends
		// "Player levels" with {"Level": "12"}.
		Dictionary<string, string> detail = new Dictionary<string, string>();
		detail.Add ("Level", level.ToString());
		LogEventWithParams ("Player levels", detail);
	}

	public static void LogCharactersPurchased(string name) {
		Dictionary<string, string> detail = new Dictionary<string, string>();
		detail.Add ("Name", name);
		LogEventWithParams ("Characters purchased", detail);
	}

	public static void LogCharactersUpgraded(string name, int level) {
		Dictionary<string, string> detail = new Dictionary<string, string>();
		detail.Add ("Name", name);
		detail.Add ("Level", level.ToString());
		LogEventWithParams ("Characters upgraded", detail);
	}

	public static void LogSidekicksPurchased(string name) {
		Dictionary<string, string> detail = new Dictionary<string, string>();
		detail.Add ("Name", name);
		LogEventWithParams ("Sidekicks purchased", detail);
	}
	
	public static void LogSidekicksUpgraded(string name, int level) {
		Dictionary<string, string> detail = new Dictionary<string, string>();
		detail.Add ("Name", name);
		detail.Add ("Level", level.ToString());
		LogEventWithParams ("Sidekicks upgraded", detail);
	}
	
	public static void LogConsumableUsed(string name) {
		Dictionary<string, string> detail = new Dictionary<string, string>();
		detail.Add ("Name", name);
		LogEventWithParams ("Consumable use", detail);
	}
	
	public static void LogPowerupUpgraded(string name, int level) {
		Dictionary<string, string> detail = new Dictionary<string, string>();	
		detail.Add ("Name", name);
		detail.Add ("Level", level.ToString());
		LogEventWithParams ("PowerUp upgraded", detail);
	}

	public static void LogCharacterCompletion(string name, int maxEnergy, int dis) {
		Dictionary<string, string> detail = new Dictionary<string, string>();	
		detail.Add ("Name", name);
		detail.Add ("MaxEnergy", maxEnergy.ToString());
		// The dis argument goes out under the key "Distance". For example, ("A", 5, 1200) sends
		// {"Name": "A", "MaxEnergy": "5", "Distance": "1200"}.
		detail.Add ("Distance", dis.ToString());
		LogEventWithParams ("Character completion", detail);
	}
	
	public static void LogKataModeActivatedPerPlay(int activated) {
		Dictionary<string, string> detail = new Dictionary<string, string>();	
		detail.Add ("Activated", activated.ToString());
		LogEventWithParams ("Kata Mode activated per play", detail);
	}

	public static void LogIAPButtonPressed(string package) {
		Dictionary<string, string> detail = new Dictionary<string, string>();	
		detail.Add ("Package", package);
		LogEventWithParams ("IAP button pressed", detail);
	}
	
	public static void LogIAPReceivePackage(string package) {
		Dictionary<string, string> detail = new Dictionary<string, string>();	
		detail.Add ("Package", package);
		LogEventWithParams ("IAP Receive Package", detail);
	}


	public static void LogLifeButtonPressed() {
		// Events with no detail go through LogEvent and build no dictionary.
		LogEvent ("Life button pressed");
	}

	public static void LogNotEnoughLife() {
		LogEvent ("Not enough life");
	}

	public static void LogLoginFB(string state) {
		Dictionary<string, string> detail = new Dictionary<string, string>();	
		detail.Add ("State", state);
		LogEventWithParams ("Login Facebook", detail);
	} 

	public static void LogFacebookLoginError(string error) {
		Dictionary<string, string> detail = new Dictionary<string, string>();	
		detail.Add ("Error", error);
		LogEventWithParams ("Facebook Login Error", detail);
	}

	public static void LogLogoutFB() {
		LogEvent ("Logout Facebook");
	}

	public static void LogDailyBonusPressed(int day) {
		Dictionary<string, string> detail = new Dictionary<string, string>();	
		detail.Add ("Day", day.ToString());
		LogEventWithParams ("Daily bonus", detail);
	}
	
	public static void LogRatingConfirm(int day) {
		Dictionary<string, string> detail = new Dictionary<string, string>();	
		detail.Add ("Day", day.ToString());
		LogEventWithParams ("Rating Confirm", detail);
	}

	public static void LogRatingExit() {
		LogEvent ("Rating Exit");
	}

	public static void LogSkipTutorial() {
		LogEvent ("Skip Tutorial");
	}

	public static void LogPaidResurrectButton() {
		// Underscored names are sent exactly as written, unlike the spaced names used elsewhere.
		LogEvent ("Paid_Resurrect_Button");
	}
	
	public static void LogPaidResurrectSuccess() {
		LogEvent ("Paid_Resurrect_Success");
	}

	public static void LogMissionCompletion(string type, int level, string reward) {
		Dictionary<string, string> detail = new Dictionary<string, string>();
		detail.Add ("Type", type);
		detail.Add ("Level", level.ToString());
		detail.Add ("Reward", reward);
		LogEventWithParams ("Mission completion", detail);
	}

	public static void LogMissionSkipped(string type, int level, string reward) {
		Dictionary<string, string> detail = new Dictionary<string, string>();
		detail.Add ("Type", type);
		detail.Add ("Level", level.ToString());
		detail.Add ("Reward", reward);
		LogEventWithParams ("Mission skipped", detail);
	}
	
	public static void LogGameVersionCode() {
		Dictionary<string, string> detail = new Dictionary<string, string>();	
		// Reads GameGlobal.VersionCode, so with the current value this sends {"Version": "19"}. It
		// runs from Start only, not on each resume.
		detail.Add ("Version", GameGlobal.VersionCode);
		LogEventWithParams ("Game Version", detail);
	}

	public static void LogGotoLikeFansPage() {
		LogEvent ("Go To Like Fans Page");
	}
	
	public static void StartGameSessionBreakdown(string session) {
		Dictionary<string, string> detail = new Dictionary<string, string>();	
		detail.Add ("Session", session);
		// The timed event is keyed by the fixed name "Game Session Breakdown", and the session
		// string goes only into the parameters. EndGameSessionBreakdown therefore closes it by
		// that fixed name, whatever session is passed.
		LogTimedEventWithParams ("Game Session Breakdown", detail);
	}

	public static void EndGameSessionBreakdown(string session) {
		Dictionary<string, string> detail = new Dictionary<string, string>();	
		detail.Add ("Session", session);
		EndTimedEventWithParams ("Game Session Breakdown", detail);
	}
}
