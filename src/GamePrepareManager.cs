/*
 * Connects the menu scene to a run: it finds the menu's managers, hands them game data and builds
 * the state for the next run. Start registers this object as the shared instance and initialises
 * popups and menu. It then shows the last run's result, taken from in-memory state or from the
 * saved record, or else shows tips, and applies the sound settings. Dismissing the result popup
 * saves the best score, coins, experience and collected people, may chain rank-up popups and
 * queues a mission popup. PrepareNewInGame fills GameStateManager before a run, and the two
 * loading helpers wrap currency spending in a loading popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GoogleFu;
using GamePopup;

public class GamePrepareManager : MonoBehaviour {
	/// <summary>
	/// Set by Start, or by FindGameManager when Instance is read before any Start has run.
	/// </summary>
	private static GamePrepareManager _inst;
	public static string GameManagerPrefabPath = "Prefabs/GameManager";
	
	/// <summary>
	/// A scene object named "GameManager" that carries this component must exist when this is read
	/// before Start; otherwise the lookup in FindGameManager fails.
	/// </summary>
	public static GamePrepareManager Instance {
		get {
			if (_inst == null) {
				FindGameManager();
			}
			return _inst;
		}
	}

	public GameObject gameDataHolder;
	public GoogleFu.InGameSettingStats inGameSettingStats;
	public InGameTutorialManager inGameTutorialPrefab;

	/// <summary>
	/// Writes straight into the managers' backing fields rather than through the lazy properties,
	/// so those fields must already hold references. Each lookup returns the first matching
	/// component on gameDataHolder or its active children, or null.
	/// </summary>
	public void FindGameData(){
		// Only Rows[0] of these settings is ever read, in Start and in PrepareNewInGame.
		inGameSettingStats = gameDataHolder.GetComponentInChildren<GoogleFu.InGameSettingStats>();
		powerupsManager.upgradesStats = gameDataHolder.GetComponentInChildren<GoogleFu.UpgradesStats>();
		powerupsManager.consumablesStats = gameDataHolder.GetComponentInChildren<GoogleFu.ConsumablesStats>();
		powerupsManager.inGamePupsStats = gameDataHolder.GetComponentInChildren<GoogleFu.InGamePupsStats>();
		playerDataManager.playerRankStats = gameDataHolder.GetComponentInChildren<GoogleFu.PlayerRankStats>();
		missionManager.missionStats = gameDataHolder.GetComponentInChildren<GoogleFu.MissionStats>();
		missionManager.rewardStats = gameDataHolder.GetComponentInChildren<GoogleFu.MissionRewardStats>();
		collectionManager.peopleStats = gameDataHolder.GetComponentInChildren<GoogleFu.PeopleStats>();
		collectionManager.collectionStats = gameDataHolder.GetComponentInChildren<GoogleFu.CollectionStats>();
		characterManager.hamsterStats = gameDataHolder.GetComponentInChildren<GoogleFu.HamsterStats>();
		characterManager.skillStats = gameDataHolder.GetComponentInChildren<GoogleFu.SkillStats>();
		characterManager.sidekickStats = gameDataHolder.GetComponentInChildren<GoogleFu.SideKickStats>();
		characterManager.priceStats = gameDataHolder.GetComponentInChildren<GoogleFu.PriceStats>();
		dailyBonusManager.dailyBonusStats = gameDataHolder.GetComponentInChildren<GoogleFu.DailyBonusStats>();
	}

	/// <summary>
	/// Each lazy property below keeps the inspector reference when set, and otherwise caches the
	/// first matching component on this object or its children. Start reads MenuUIController and
	/// PopupController through the properties, which fills the fields that later callbacks and the
	/// loading helpers use directly.
	/// </summary>
	[SerializeField]
	private MenuUIController menuUIController;

	public MenuUIController MenuUIController {
		get {
			if (menuUIController == null) {
				menuUIController = GetComponentInChildren<MenuUIController>();
			}
			return menuUIController;
		}
	}

	[SerializeField]
	private GamePopup.PopupController popupController;
	public GamePopup.PopupController PopupController {
		get {
			if (popupController == null) {
				popupController = GetComponentInChildren<GamePopup.PopupController>();
			}
			return popupController;
		}
	}

	/// <summary>
	/// GetSideKickData, PrepareNewInGame and FindGameData read this field directly, so it needs an
	/// inspector reference or an earlier read of the property.
	/// </summary>
	[SerializeField]
	private CharacterManager characterManager;
	public CharacterManager CharacterManager {
		get {
			if (characterManager == null) {
				characterManager = GetComponentInChildren<CharacterManager>();
			}
			return characterManager;
		}
	}

	[SerializeField]
	private PowerupsManager powerupsManager;
	public PowerupsManager PowerupsManager {
		get {
			if (powerupsManager == null) {
				powerupsManager = GetComponentInChildren<PowerupsManager>();
			}
			return powerupsManager;
		}
	}

	[SerializeField]
	private MissionManager missionManager;
	public MissionManager MissionManager {
		get {
			if (missionManager == null) {
				missionManager = GetComponentInChildren<MissionManager>();
			}
			return missionManager;
		}
	}

	[SerializeField]
	private PlayerDataManager playerDataManager;
	public PlayerDataManager PlayerDataManager {
		get {
			if (playerDataManager == null) {
				playerDataManager = GetComponentInChildren<PlayerDataManager>();
			}
			return playerDataManager;
		}
	}

	[SerializeField]
	private CollectionManager collectionManager;
	public CollectionManager CollectionManager {
		get {
			if (collectionManager == null) {
				collectionManager = GetComponentInChildren<CollectionManager>();
			}
			return collectionManager;
		}
	}

	[SerializeField]
	private DailyBonusManager dailyBonusManager;
	public DailyBonusManager DailyBonusManager {
		get {
			if (dailyBonusManager == null) {
				dailyBonusManager = GetComponentInChildren<DailyBonusManager>();
			}
			return dailyBonusManager;
		}
	}

	private static void FindGameManager() {
		Debug.Log("FindInGameManager");
		_inst = GameObject.Find("GameManager").GetComponent<GamePrepareManager>();
	}

	/// <summary>
	/// _inst is set first so that code run from here that uses Instance gets this object, and
	/// popups are initialised before a result popup can be shown. An in-memory result from a run
	/// that just ended takes priority over a saved record; a saved record only counts when its
	/// score is above 0.
	/// </summary>
	private void Start () {
		_inst = this;
		PopupController.InitController();
		MenuUIController.InitController();
		GameStateManager.Instance.SetupInGameSetting(inGameSettingStats.Rows[0]);
		if (GameStateManager.Instance.ResultStates.resultSaved) {
			LoadResultPopup(false);
		} else if (GameSave.GetInstance().LastGameScore > 0) {
			LoadResultPopup(true);
		} else {
			menuUIController.ShowTips();
		}
		SetupSound();
		AdManager.Instance.ShouldShowInterstitial = true;
	}

	private void OnApplicationPause(bool pauseStatus) {
		if(pauseStatus)
		{
		}
	}

	/// <summary>
	/// Reads the default locale's language code (for example "en") through the Android Java bridge;
	/// any exception turns into the string "Error".
	/// </summary>
	public static string GetLanguage()
	{
		try {
		    AndroidJavaClass jcLocale = new AndroidJavaClass("java.util.Locale");
		    AndroidJavaObject locale = jcLocale.CallStatic<AndroidJavaObject>("getDefault");
		    string language = locale.Call<string>("getLanguage"); 
			return language;

	    } catch (Exception) {
			return "Error";
	    }
	}

    /// <summary>
    /// Same bridge call for the country code (for example "US"); Java returns an empty string when
    /// the locale has none, and any exception gives "Error".
    /// </summary>
    public static string GetCountry()
    {
        try {
            AndroidJavaClass jcLocale = new AndroidJavaClass("java.util.Locale");
            AndroidJavaObject locale = jcLocale.CallStatic<AndroidJavaObject>("getDefault");
            string country = locale.Call<string>("getCountry"); 
            return country;

        } catch (Exception) {
            return "Error";
        }
    }

    /// <summary>
    /// Music is started or stopped now, while the SFX setting only sets a flag that later playback
    /// calls check.
    /// </summary>
    private void SetupSound() {
		if (GameSave.GetInstance().GetGameSettingState(GameGlobal.SettingOption.Music)) {
			AudioManager.PlayMusic();
		} else {
			AudioManager.StopMusic();
		}
		AudioManager.PlaySFX = GameSave.GetInstance().GetGameSettingState(GameGlobal.SettingOption.SFX);
	}

	/// <summary>
	/// The saved value is a bit mask whose bit positions are ConsumablesType values. The flags are
	/// cleared only when UseConsumables reports success, so on failure the same mask is read again
	/// at the next result popup.
	/// </summary>
	private void CountConsumablesAfterGame() {
		Debug.Log("CountConsumablesAfterGame");
		int dataVal = GameSave.GetInstance().GetConsumableUsedData();
		if (dataVal == 0) {
			Debug.Log("Not Consumables used");
			return;
		}
		Array consumables = Enum.GetValues(typeof(ConsumablesType));
		List<ConsumablesType> consumablesList = new List<ConsumablesType>();
		foreach (ConsumablesType c in consumables) {
			// For example, dataVal 5 (binary 101) selects the types whose values are 0 and 2.
			if (((dataVal >> ((int)c)) & 1) == 1) { 
				consumablesList.Add(c);
			}
		}
		GameSave.GetInstance().UseConsumables(consumablesList, delegate(bool success) {
			Debug.Log("- UseConsumables success");
			if (success) {
				GameSave.GetInstance().ReSetUsedConsumable();
			}
		});
	}

	/// <summary>
	/// fromRecord picks the source: the saved record of a run, or the in-memory ResultStates. Both
	/// paths index expMultipleDict with "EXTRAEXP", so that key must be present or a
	/// KeyNotFoundException is thrown.
	/// </summary>
	private void LoadResultPopup(bool fromRecord) {
		CountConsumablesAfterGame();
		int score = 0;
		int coin = 0;
		int exp = 0;
		Dictionary<string, object> scoreMultipleDict;
		Dictionary<string, object> coinMultipleDict;
		Dictionary<string, object> expMultipleDict;
		Dictionary<string, object> pplDict;
		if (fromRecord) {
			scoreMultipleDict = GameSave.GetInstance().LastGameScoreMultipleDict;
			coinMultipleDict = GameSave.GetInstance().LastGameCoinMultipleDict;
			expMultipleDict = GameSave.GetInstance().LastGameExpMultipleDict;
			score = GameSave.GetInstance().LastGameScore;
			coin = GameSave.GetInstance().LastGameCoin;
			// Experience is derived from distance and the Double EXP item's multiple, not taken from
			// the save. For example, a distance of 1234 with a multiple of 0.5 gives 617, or 1234
			// with the item; the (int) cast truncates.
			exp = (int)(GameSave.GetInstance().LastGameRunDistance * GameStateManager.Instance.ResultStates.disExpMultiple * Convert.ToSingle(expMultipleDict["EXTRAEXP"]));
			pplDict = GameSave.GetInstance().LastGameCollectPeople;
		} else {
			scoreMultipleDict = GameStateManager.Instance.ResultStates.scoreMultipleDict;
			coinMultipleDict = GameStateManager.Instance.ResultStates.coinMultipleDict;
			expMultipleDict = GameStateManager.Instance.ResultStates.expMultipleDict;
			score = GameStateManager.Instance.ResultStates.score;
			coin = GameStateManager.Instance.ResultStates.coin;
			// Same formula as the record path, using the in-memory run distance.
			exp = (int)(GameStateManager.Instance.ResultStates.runDistance * GameStateManager.Instance.ResultStates.disExpMultiple * Convert.ToSingle(expMultipleDict["EXTRAEXP"]));
			pplDict = GameStateManager.Instance.ResultStates.collectPeopleDict;
		}
		OnSceneDebug.Log("GamePrepareManager.LoadResultPopup() [init] with score: " + score + " coin: " + coin + " exp: " + exp);
		Hashtable popupPackage = new Hashtable();
		popupPackage.Add(POPUP_KEY.TYPE, PopupType.Result);
		popupPackage.Add(POPUP_KEY.SCORE, score);
		popupPackage.Add(POPUP_KEY.SCORE_BONUS, scoreMultipleDict);
		popupPackage.Add(POPUP_KEY.COIN, coin);
		popupPackage.Add(POPUP_KEY.COIN_BONUS, coinMultipleDict);
		popupPackage.Add(POPUP_KEY.EXP, exp);
		popupPackage.Add(POPUP_KEY.EXP_BONUS, expMultipleDict);
		popupPackage.Add(POPUP_KEY.SHOW_BANNER, true);
		// The people entry is added only when something was collected, so the popup can tell by
		// the key's absence.
		if (pplDict.Count > 0) {
			popupPackage.Add(POPUP_KEY.PPL_UNLOCK, pplDict);
		}
		// Everything that changes saved progress runs only when the popup disappears, using the
		// score, coin, exp and pplDict captured above.
		PopupController.PopImmediate(popupPackage, delegate(int id, PopupState state, int returnVal){
			if (state == PopupState.Disappear)
			{
				// For example, a score of 800 against a best of 1200 keeps 1200.
				int highestScore = Mathf.Max(score, GameSave.GetInstance().HighestGameScoreAllTime);
				GameSave.GetInstance().HighestGameScoreAllTime = highestScore;
				// Clearing the record or the resultSaved flag stops the next Start from showing
				// the same result again.
				if (fromRecord) {
					GameStateManager.Instance.ClearGameRecord();
				} else {
					GameStateManager.Instance.ResultStates.resultSaved = false;
				}
				// The callback gets the number of levels gained. The rank popup chain ends by
				// showing tips itself, so tips appear once on either branch.
				PlayerDataManager.AddExp(exp, delegate(int levelUp){
					Debug.Log("levelup" + levelUp);
					if (levelUp > 0) {
						LoadRankPopup(levelUp);
					} else {
						menuUIController.ShowTips();
					}
				});
				OnSceneDebug.Log("GamePrepareManager.LoadResultPopup() [AddCurrency]");
				GameSave.AddCurrency(GameCurrency.COIN, coin, delegate(int intVal, bool success){
					OnSceneDebug.Log("GamePrepareManager.LoadResultPopup() [AddCurrency] -> Success");
				});
				if (pplDict.Count > 0) {
					CollectionManager.SetPeopleCollected(pplDict);
					GameSave.GetInstance().SaveCollectionData(delegate(bool success){
					});
				}
				// Runs as soon as the rewards are requested, without waiting for the AddExp
				// callback; the mission popup is queued instead of popped immediately.
				ShowMissionResult();
			} else if (state == PopupState.EventTrigged) {
			}
		});
	}

	private void ShowMissionResult() {
		// Does nothing unless the save marks the mission as complete.
		if (GameSave.GetInstance().MissionComplete) {
			CheckAchievement();
			Hashtable popupPackage = new Hashtable();
			popupPackage.Add(POPUP_KEY.TYPE, PopupType.Mission);
			Instance.PopupController.AddToQueue(popupPackage, delegate(int targetId, PopupState state, int returnVal){
				if (state == PopupState.EventTrigged) {
				} else if (state == PopupState.Disappear){
		    	}
			});
		}
	}

	private void CheckAchievement() {
		Mission mission = MissionManager.GetCurrentMission();
	}

	/// <summary>
	/// Recursive: each dismissed rank popup pays its coin reward and shows the next one, until the
	/// level count reaches 0 and tips are shown. With N ranks gained, the first popup shows the row
	/// of the current rank - N + 1 and the last one the current rank's row.
	/// </summary>
	private void LoadRankPopup(int level) {
		Debug.Log("Level up again " + level);
		if (level > 0) {
			// For example, with PlayerRank 7 and level 3, the calls read rows 5, 6 and 7 in turn,
			// because PlayerRank stays fixed while level counts down.
			GoogleFu.PlayerRankStatsRow statsRow = PlayerDataManager.GetRankStatsRow(GameSave.GetInstance().PlayerRank - level + 1);
			Hashtable popupPackage = new Hashtable();
			popupPackage.Add(POPUP_KEY.TYPE, PopupType.Rank);
			// Shows the multiplier as a percentage bonus: 1.25 gives 25. Rounding keeps float
			// error from changing the int, since 1.1 * 100 - 100 is slightly above 10.
			popupPackage.Add(POPUP_KEY.SCORE_BONUS, (int)Mathf.Round(statsRow._MULTIPLIER * 100 - 100));
			popupPackage.Add(POPUP_KEY.COIN, statsRow._REWARDCOIN);
			popupPackage.Add(POPUP_KEY.GEM, statsRow._REWARDGEM);
			PopupController.PopImmediate(popupPackage, delegate(int id, PopupState state, int returnVal){
				if (state == PopupState.Popping)
				{
					AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.LEVELUP);
				}
				if (state == PopupState.Disappear)
				{
					// The coin reward is requested before the next popup opens, and its result is
					// not awaited.
					GameSave.AddCurrency(GameCurrency.COIN, statsRow._REWARDCOIN, delegate(int intVal, bool success){
					});
					LoadRankPopup(level - 1);
				} else if (state == PopupState.EventTrigged) {
				}
			});
		} else {
			menuUIController.ShowTips();
		}
	}

	/// <summary>
	/// Returns an empty SideKickData when the selected sidekick's level is 0. Enum.Parse throws
	/// when _SKILLTYPE names no SKSkillType member.
	/// </summary>
	private SideKickData GetSideKickData() {
		var data = new SideKickData();
		var skData = characterManager.GetSelectedSideKickStatsRow();

		if (GameSave.GetInstance().GetSidekickLevel(skData._SIDEKICKID) == 0) {
			return data;
		}

		data.skin = skData._SKIN;
		data.skillCD = skData._SKILLCD;		
		data.skillType = (SKSkillType)Enum.Parse(typeof(SKSkillType), skData._SKILLTYPE);
		data.skillVal = skData._SKILLVAL;
		
		// For a POWERUP skill, skillVal is the key of an in-game powerup row, whose id, value and
		// icon are packed into pupData.info.
		if(data.skillType == SKSkillType.POWERUP)
		{
			var pup = powerupsManager.inGamePupsStats.GetRow(data.skillVal);
			data.pupData = new TileData();
			data.pupData.info.intVal = pup._ID;
			data.pupData.info.floatVal = pup._VALUE;
			data.pupData.info.stringVal = pup._ICON;	
		}	
		
		return data;
	}

	/// <summary>
	/// ResetState runs first so no value from the previous run survives, and SaveInGameMultiple
	/// runs only after every setup call above it. ClearGameRecord drops any saved result so the
	/// next menu Start does not show a stale one. The tutorial object is created for every run
	/// until the saved tutorial state reaches END.
	/// </summary>
	public void PrepareNewInGame(Upgrades[] upgradesList, Consumables[] consumablesList) {
		GameStateManager.Instance.ResetState();

		GameStateManager.Instance.SetupInGameSetting(inGameSettingStats.Rows[0]);
		// Uses the rank row returned when GetRankStatsRow is called with no argument.
		GameStateManager.Instance.SetPlayRankScoreMultiple(PlayerDataManager.GetRankStatsRow()._MULTIPLIER);

		GoogleFu.HamsterStatsRow hamsterStatRow = characterManager.GetSelectedHamsterStatsRow();
		GameStateManager.Instance.SetupHamster(hamsterStatRow, characterManager.GetSkillStatsRow(hamsterStatRow._SKILL));
		
		GameStateManager.Instance.SetupSideKick(GetSideKickData());
		
		GameStateManager.Instance.UpdateUpgradesState(upgradesList);
		GameStateManager.Instance.UpdateConsumablesState(consumablesList);
		GameStateManager.Instance.UpdateInGamePupsState(PowerupsManager.inGamePupsStats);
		
		GoogleFu.PeopleStatsRow[] inGamePeopleData = CollectionManager.GetInGamePeopleData();
		GameStateManager.Instance.SetupPeople(inGamePeopleData, CollectionManager.GetPeopleCollectFlags(inGamePeopleData));
		GameStateManager.Instance.SaveInGameMultiple();

		GameStateManager.Instance.ClearGameRecord();
		GameStateManager.Instance.CurrentStates.playBGM = GameSave.GetInstance().GetGameSettingState(GameGlobal.SettingOption.Music);
		GameStateManager.Instance.CurrentStates.playSFX = GameSave.GetInstance().GetGameSettingState(GameGlobal.SettingOption.SFX);
		GameStateManager.Instance.CurrentStates.switchControl = GameSave.GetInstance().GetGameSettingState(GameGlobal.SettingOption.ControlSwitch);
		GameStateManager.Instance.CurrentStates.currentMission = MissionManager.GetCurrentMission();

        if (GameSave.GetInstance().InGameTutorialProcess != GameSave.InGameTutState.END)
        {
			InGameTutorialManager tut = Instantiate(inGameTutorialPrefab) as InGameTutorialManager;
			tut.Initialize();
            Debug.Log("PrepareNewInGame InGameTutorialManager Initialized ");
        }
	}

	/// <summary>
	/// Shows a loading popup, spends the coins and, when the spend reports back, calls the callback
	/// with the success flag before closing the loading popup by its id.
	/// </summary>
	public void UsingCoinWithLoading(int coin, GameDelegate.BoolDelegate callback) {
		int loadingID = popupController.PopLoading();
		GameSave.UseCurrency(GameCurrency.COIN, coin, delegate(int intVal, bool success){
			callback.Invoke(success);
			popupController.CloseByID(loadingID);
		});
	}

	/// <summary>
	/// Same flow as UsingCoinWithLoading, but spends coupons.
	/// </summary>
	public void UsingCouponWithLoading(int coupon, GameDelegate.BoolDelegate callback) {
		int loadingID = popupController.PopLoading();
		GameSave.UseCurrency(GameCurrency.COUPON, coupon, delegate(int intVal, bool success){
			callback.Invoke(success);
			popupController.CloseByID(loadingID);
		});
	}
}
