using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The player's profile, kept in PlayerPrefs: settings, currencies, stamina, rank, characters,
/// upgrades, consumables, missions, collection, daily counters, tutorials and the last run's
/// record. Every value is read from and written to PlayerPrefs at once, and each Save* call writes
/// the file. Callbacks answer at once.
/// </summary>
public class GameSave {

	public const string SUBKEY_LEVEL = "level";

	public enum InGameTutState {
		STARTED,
		HP_BAR,
		KATA_BAR,
		KATA_MODE,
		END
	}

	public enum MenuTutorialState {
		MENU,
		PLAY_BTN,
		END
	}

	private static GameSave _inst;

	public static GameSave GetInstance() {
		if (_inst == null) {
			_inst = new GameSave();
		}
		return _inst;
	}

	public event GameDelegate.IntDelegate OnAllTimeHighestScoreChange;
	public event GameDelegate.IntDelegate OnCoinsValueChange;
	public event GameDelegate.IntDelegate OnCouponValueChange;
	public event GameDelegate.IntDelegate OnStaminaValueChange;
	public event GameDelegate.DuoIntDelegate OnConsumableQtyChange;

	#region helpers

	private static bool GetBool(string key, bool defaultValue) {
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	private static void SetBool(string key, bool value) {
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	private static bool GetBit(string key, int bit) {
		return ((PlayerPrefs.GetInt(key, 0) >> bit) & 1) == 1;
	}

	private static void SetBit(string key, int bit, bool value) {
		int mask = PlayerPrefs.GetInt(key, 0);
		PlayerPrefs.SetInt(key, value ? mask | (1 << bit) : mask & ~(1 << bit));
	}

	/// <summary>
	/// Numbers come back as double, strings as string and flags as bool, so callers can use
	/// Convert on them.
	/// </summary>
	private static Dictionary<string, object> GetDict(string key) {
		Dictionary<string, object> dict = new Dictionary<string, object>();
		string json = PlayerPrefs.GetString(key, "");
		if (json == "") {
			return dict;
		}
		foreach (KeyValuePair<string, JsonElement> pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(json)) {
			switch (pair.Value.ValueKind) {
				case JsonValueKind.Number:
					dict[pair.Key] = pair.Value.GetDouble();
					break;
				case JsonValueKind.True:
				case JsonValueKind.False:
					dict[pair.Key] = pair.Value.GetBoolean();
					break;
				default:
					dict[pair.Key] = pair.Value.ToString();
					break;
			}
		}
		return dict;
	}

	private static void SetDict(string key, Dictionary<string, object> dict) {
		PlayerPrefs.SetString(key, dict == null ? "" : JsonSerializer.Serialize(dict));
	}

	/// <summary>
	/// Character ids are the prefixes of a stats table's row ids, e.g. "hs01" from "hs01_03".
	/// </summary>
	private static List<string> CharacterIDs(Type rowIds) {
		List<string> ids = new List<string>();
		foreach (string rowName in Enum.GetNames(rowIds)) {
			string id = rowName.Substring(0, rowName.IndexOf('_'));
			if (!ids.Contains(id)) {
				ids.Add(id);
			}
		}
		return ids;
	}

	/// <summary>
	/// Every character of the table, each as { SUBKEY_LEVEL: level }; a new player owns none (level 0).
	/// </summary>
	private static Dictionary<string, object> GetCharacterData(string key, Type rowIds) {
		Dictionary<string, object> data = new Dictionary<string, object>();
		foreach (string id in CharacterIDs(rowIds)) {
			Dictionary<string, object> entry = new Dictionary<string, object>();
			entry[SUBKEY_LEVEL] = PlayerPrefs.GetInt(key + id, 0);
			data[id] = entry;
		}
		return data;
	}

	private static void SetCharacterData(string key, Dictionary<string, object> data) {
		foreach (KeyValuePair<string, object> pair in data) {
			Dictionary<string, object> entry = pair.Value as Dictionary<string, object>;
			PlayerPrefs.SetInt(key + pair.Key, Convert.ToInt32(entry[SUBKEY_LEVEL]));
		}
	}

	private static void Save(GameDelegate.BoolDelegate callback) {
		PlayerPrefs.Save();
		if (callback != null) {
			callback(true);
		}
	}

	#endregion

	#region boot and settings

	/// <summary>
	/// Applies the saved language; on a first start the device's language is picked and kept.
	/// </summary>
	public void LoadGameSetting() {
		if (PlayerPrefs.HasKey("LanguagesIndex")) {
			Localization.language = Localization.knownLanguages[LanguagesIndex];
		} else {
			LanguagesIndex = AutoLocalize.GetStartLanguage();
		}
	}

	/// <summary>
	/// Loads the profile and reports progress from 0 to 1; a value below 0 means it failed. Each
	/// calendar day after the first one played counts as one more play day.
	/// </summary>
	public void Initialize(GameDelegate.FloatDelegate progress) {
		progress(0f);
		try {
			string today = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
			string lastPlayDate = PlayerPrefs.GetString("LastPlayDate", "");
			if (lastPlayDate != today) {
				PlayerPrefs.SetString("LastPlayDate", today);
				if (lastPlayDate != "") {
					PlayerPrefs.SetInt("NumOfPlayDay", NumOfPlayDay + 1);
				}
			}
			progress(0.5f);
			PlayerPrefs.Save();
		} catch (Exception e) {
			Debug.LogException(e);
			progress(-1f);
			return;
		}
		progress(1f);
	}

	public bool GetGameSettingState(GameGlobal.SettingOption option) {
		return GetBool("Setting_" + option, true);
	}

	/// <summary>
	/// Turns the setting over, saves it and returns its new state.
	/// </summary>
	public bool SwitchGameSettingState(GameGlobal.SettingOption option) {
		bool state = !GetGameSettingState(option);
		SetBool("Setting_" + option, state);
		PlayerPrefs.Save();
		return state;
	}

	public int LanguagesIndex {
		get { return PlayerPrefs.GetInt("LanguagesIndex", 0); }
		set { PlayerPrefs.SetInt("LanguagesIndex", value); PlayerPrefs.Save(); }
	}

	public bool PlayedOpening {
		get { return GetBool("PlayedOpening", false); }
		set { SetBool("PlayedOpening", value); PlayerPrefs.Save(); }
	}

	public InGameTutState InGameTutorialProcess {
		get { return (InGameTutState)PlayerPrefs.GetInt("InGameTutorialProcess", (int)InGameTutState.STARTED); }
		set { PlayerPrefs.SetInt("InGameTutorialProcess", (int)value); PlayerPrefs.Save(); }
	}

	public MenuTutorialState MenuTutorialProcess {
		get { return (MenuTutorialState)PlayerPrefs.GetInt("MenuTutorialProcess", (int)MenuTutorialState.MENU); }
		set { PlayerPrefs.SetInt("MenuTutorialProcess", (int)value); PlayerPrefs.Save(); }
	}

	#endregion

	#region currency

	/// <summary>
	/// All coins owned, the ones reserved for consumables included.
	/// </summary>
	public int Coins {
		get { return PlayerPrefs.GetInt("Coins", GameGlobal.START_COINS); }
	}

	/// <summary>
	/// Coins set aside for consumables bought for the next run; PurchaseTempConsumables takes them.
	/// </summary>
	public int TempUsedCoins {
		get { return PlayerPrefs.GetInt("TampUsedCoins", 0); }
		set {
			PlayerPrefs.SetInt("TampUsedCoins", value);
			if (OnCoinsValueChange != null) {
				OnCoinsValueChange(TotalCoins);
			}
		}
	}

	/// <summary>
	/// The coins that can still be spent: owned less reserved.
	/// </summary>
	public int TotalCoins {
		get { return Coins - TempUsedCoins; }
	}

	public int Coupons {
		get { return PlayerPrefs.GetInt("Coupons", 0); }
	}

	public int Stamina {
		get { return PlayerPrefs.GetInt("Stamina", GameTimeManager.MAX_HEART); }
	}

	/// <summary>
	/// Set by GameTimeManager as hearts refill.
	/// </summary>
	internal void SetStamina(int value) {
		PlayerPrefs.SetInt("Stamina", value);
		PlayerPrefs.Save();
		if (OnStaminaValueChange != null) {
			OnStaminaValueChange(value);
		}
	}

	private void SetCoins(int value) {
		PlayerPrefs.SetInt("Coins", value);
		if (OnCoinsValueChange != null) {
			OnCoinsValueChange(TotalCoins);
		}
	}

	private void SetCoupons(int value) {
		PlayerPrefs.SetInt("Coupons", value);
		if (OnCouponValueChange != null) {
			OnCouponValueChange(value);
		}
	}

	/// <summary>
	/// Stores the coupon count without raising OnCouponValueChange.
	/// </summary>
	public void SetAndSaveCouponsQuietly(int value) {
		PlayerPrefs.SetInt("Coupons", value);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Adds coins or coupons and reports the new amount. There is no gem balance, so gems are
	/// refused.
	/// </summary>
	public static void AddCurrency(GameCurrency currency, int amount, ServerIntDelegate callback = null) {
		GameSave save = GetInstance();
		int result;
		switch (currency) {
			case GameCurrency.COIN:
				save.SetCoins(save.Coins + amount);
				result = save.TotalCoins;
				break;
			case GameCurrency.COUPON:
				save.SetCoupons(save.Coupons + amount);
				result = save.Coupons;
				break;
			default:
				if (callback != null) {
					callback(0, false);
				}
				return;
		}
		PlayerPrefs.Save();
		if (callback != null) {
			callback(result, true);
		}
	}

	/// <summary>
	/// Spends coins (out of those not reserved) or coupons. More than held is refused and changes
	/// nothing.
	/// </summary>
	public static void UseCurrency(GameCurrency currency, int amount, ServerIntDelegate callback) {
		GameSave save = GetInstance();
		bool success = false;
		int result = 0;
		if (currency == GameCurrency.COIN) {
			success = save.TotalCoins >= amount;
			if (success) {
				save.SetCoins(save.Coins - amount);
			}
			result = save.TotalCoins;
		} else if (currency == GameCurrency.COUPON) {
			success = save.Coupons >= amount;
			if (success) {
				save.SetCoupons(save.Coupons - amount);
			}
			result = save.Coupons;
		}
		PlayerPrefs.Save();
		if (callback != null) {
			callback(result, success);
		}
	}

	#endregion

	#region rank and score

	public int PlayerRank {
		get { return PlayerPrefs.GetInt("PlayerRank", 1); }
	}

	public int PlayerExp {
		get { return PlayerPrefs.GetInt("PlayerExp", 0); }
	}

	public void SetPlayerRankData(int rank, int exp, GameDelegate.BoolDelegate callback) {
		PlayerPrefs.SetInt("PlayerRank", rank);
		PlayerPrefs.SetInt("PlayerExp", exp);
		Save(callback);
	}

	public int HighestGameScoreAllTime {
		get { return PlayerPrefs.GetInt("HighestGameScoreAllTime", 0); }
		set {
			bool changed = value != HighestGameScoreAllTime;
			PlayerPrefs.SetInt("HighestGameScoreAllTime", value);
			PlayerPrefs.Save();
			if (changed && OnAllTimeHighestScoreChange != null) {
				OnAllTimeHighestScoreChange(value);
			}
		}
	}

	#endregion

	#region last game record

	public int LastGameScore {
		get { return PlayerPrefs.GetInt("LastGameScore", 0); }
	}

	public int LastGameCoin {
		get { return PlayerPrefs.GetInt("LastGameCoin", 0); }
	}

	public float LastGameRunDistance {
		get { return PlayerPrefs.GetFloat("LastGameRunDistance", 0f); }
	}

	public Dictionary<string, object> LastGameScoreMultipleDict {
		get { return GetDict("LastGameScoreMultiple"); }
	}

	public Dictionary<string, object> LastGameCoinMultipleDict {
		get { return GetDict("LastGameCoinMultiple"); }
	}

	public Dictionary<string, object> LastGameExpMultipleDict {
		get { return GetDict("LastGameExpMultiple"); }
	}

	public Dictionary<string, object> LastGameCollectPeople {
		get { return GetDict("LastGameCollectPeople"); }
	}

	/// <summary>
	/// Written by GameStateManager: the result of a run that the menu has not shown yet; a null
	/// result clears the record.
	/// </summary>
	internal void SetLastGameRecord(GameResultStates result) {
		PlayerPrefs.SetInt("LastGameScore", result == null ? 0 : result.score);
		PlayerPrefs.SetInt("LastGameCoin", result == null ? 0 : result.coin);
		PlayerPrefs.SetFloat("LastGameRunDistance", result == null ? 0f : result.runDistance);
		SetDict("LastGameScoreMultiple", result == null ? null : result.scoreMultipleDict);
		SetDict("LastGameCoinMultiple", result == null ? null : result.coinMultipleDict);
		SetDict("LastGameExpMultiple", result == null ? null : result.expMultipleDict);
		SetDict("LastGameCollectPeople", result == null ? null : result.collectPeopleDict);
		PlayerPrefs.Save();
	}

	#endregion

	#region hamsters and sidekicks

	/// <summary>
	/// Set by the hamster list (GamePopup.HamsterPopup); SaveHamsterData stores it.
	/// </summary>
	public int SelectedHamsterIDX {
		get { return PlayerPrefs.GetInt("SelectedHamsterIDX", 0); }
		set { PlayerPrefs.SetInt("SelectedHamsterIDX", value); }
	}

	public Dictionary<string, object> GetHamsterData() {
		return GetCharacterData("Hamster_", typeof(GoogleFu.HamsterStats.rowIds));
	}

	public void SetHamsterData(Dictionary<string, object> data, GameDelegate.BoolDelegate callback) {
		SetCharacterData("Hamster_", data);
		Save(callback);
	}

	public int GetHamsterLevel(string id) {
		return PlayerPrefs.GetInt("Hamster_" + id, 0);
	}

	public void UpgradeHamster(string id, GameDelegate.BoolDelegate callback) {
		PlayerPrefs.SetInt("Hamster_" + id, GetHamsterLevel(id) + 1);
		Save(callback);
	}

	public void SaveHamsterData() {
		PlayerPrefs.Save();
	}

	public int SelectedSidekickIDX {
		get { return PlayerPrefs.GetInt("SelectedSidekickIDX", 0); }
		set { PlayerPrefs.SetInt("SelectedSidekickIDX", value); }
	}

	public Dictionary<string, object> GetSidekickData() {
		return GetCharacterData("Sidekick_", typeof(GoogleFu.SideKickStats.rowIds));
	}

	public void SetSidekickData(Dictionary<string, object> data, GameDelegate.BoolDelegate callback) {
		SetCharacterData("Sidekick_", data);
		Save(callback);
	}

	public int GetSidekickLevel(string id) {
		return PlayerPrefs.GetInt("Sidekick_" + id, 0);
	}

	public void UpgradeSidekick(string id, GameDelegate.BoolDelegate callback) {
		PlayerPrefs.SetInt("Sidekick_" + id, GetSidekickLevel(id) + 1);
		Save(callback);
	}

	public void SaveSidekickData() {
		PlayerPrefs.Save();
	}

	#endregion

	#region upgrades and consumables

	/// <summary>
	/// Upgrades start at level 1. This save is local only, so the cached and the stored value are
	/// the same and `local` changes nothing.
	/// </summary>
	public int GetUpgradesLevel(UpgradesType type, bool local) {
		return PlayerPrefs.GetInt("Upgrade_" + type, 1);
	}

	public void AddUpgradesLevel(UpgradesType type, GameDelegate.BoolDelegate callback) {
		PlayerPrefs.SetInt("Upgrade_" + type, GetUpgradesLevel(type, true) + 1);
		Save(callback);
	}

	/// <summary>
	/// How many of the item the player holds; `local` changes nothing, as for upgrades.
	/// </summary>
	public int GetConsumableQty(ConsumablesType type, bool local) {
		return PlayerPrefs.GetInt("ConsumableQty_" + type, 0);
	}

	private void SetConsumableQty(ConsumablesType type, int qty) {
		PlayerPrefs.SetInt("ConsumableQty_" + type, qty);
		if (OnConsumableQtyChange != null) {
			OnConsumableQtyChange((int)type, qty);
		}
	}

	public void AddConsumableQty(ConsumablesType type, int qty, GameDelegate.BoolDelegate callback) {
		SetConsumableQty(type, GetConsumableQty(type, true) + qty);
		Save(callback);
	}

	/// <summary>
	/// Whether the item is switched on for the next run.
	/// </summary>
	public bool GetConsumablesState(ConsumablesType type) {
		return GetBit("ConsumablesStates", (int)type);
	}

	public void SetConsumablesState(ConsumablesType type, bool state) {
		SetBit("ConsumablesStates", (int)type, state);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The switched-on items as a bit mask: bit n is the item whose enum value is n.
	/// </summary>
	public int GetConsumablesStates() {
		return PlayerPrefs.GetInt("ConsumablesStates", 0);
	}

	/// <summary>
	/// Whether the item is reserved with coins, to be bought at the start of the next run.
	/// </summary>
	public bool GetConsumableTempBuy(ConsumablesType type) {
		return GetBit("ConsumablesTempBuy", (int)type);
	}

	public void SetConsumableTempBuy(ConsumablesType type, bool state) {
		SetBit("ConsumablesTempBuy", (int)type, state);
	}

	public void ResetConsumablesTempBuy() {
		PlayerPrefs.SetInt("ConsumablesTempBuy", 0);
	}

	/// <summary>
	/// Buys the reserved items: the reserved coins are taken and each reserved item is added once.
	/// </summary>
	public void PurchaseTempConsumables(GameDelegate.BoolDelegate callback) {
		int reserved = TempUsedCoins;
		PlayerPrefs.SetInt("TampUsedCoins", 0);
		SetCoins(Coins - reserved);
		foreach (ConsumablesType type in Enum.GetValues(typeof(ConsumablesType))) {
			if (GetConsumableTempBuy(type)) {
				SetConsumableQty(type, GetConsumableQty(type, true) + 1);
			}
		}
		ResetConsumablesTempBuy();
		Save(callback);
	}

	/// <summary>
	/// Marks the item as used in the run; the menu takes it from the stock after the run.
	/// </summary>
	public void UsedConsumableInGame(ConsumablesType type) {
		SetBit("ConsumablesUsed", (int)type, true);
		PlayerPrefs.Save();
	}

	public int GetConsumableUsedData() {
		return PlayerPrefs.GetInt("ConsumablesUsed", 0);
	}

	public void ReSetUsedConsumable() {
		PlayerPrefs.SetInt("ConsumablesUsed", 0);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Takes one of each listed item from the stock.
	/// </summary>
	public void UseConsumables(List<ConsumablesType> types, GameDelegate.BoolDelegate callback) {
		foreach (ConsumablesType type in types) {
			SetConsumableQty(type, Mathf.Max(0, GetConsumableQty(type, true) - 1));
		}
		Save(callback);
	}

	#endregion

	#region missions

	public bool MissionComplete {
		get { return GetBool("MissionComplete", false); }
		set { SetBool("MissionComplete", value); PlayerPrefs.Save(); }
	}

	/// <summary>
	/// Empty while no mission has been drawn.
	/// </summary>
	public string CurrentMissionId {
		get { return PlayerPrefs.GetString("CurrentMissionId", ""); }
		set { PlayerPrefs.SetString("CurrentMissionId", value); }
	}

	/// <summary>
	/// Below 0 while no reward type has been drawn.
	/// </summary>
	public int CurrentRewardType {
		get { return PlayerPrefs.GetInt("CurrentRewardType", -1); }
		set { PlayerPrefs.SetInt("CurrentRewardType", value); }
	}

	/// <summary>
	/// Each mission type starts at process 1.
	/// </summary>
	public int GetMissionProcess(MissionType type) {
		return PlayerPrefs.GetInt("MissionProcess_" + type, 1);
	}

	public void SetMissionProcess(MissionType type, int process) {
		PlayerPrefs.SetInt("MissionProcess_" + type, process);
	}

	public void SaveMissionData(GameDelegate.BoolDelegate callback) {
		Save(callback);
	}

	#endregion

	#region collection

	public bool GetPeopleCollectFlag(string id) {
		return GetBool("PeopleCollect_" + id, false);
	}

	public void SetPeopleCollectFlag(string id) {
		SetBool("PeopleCollect_" + id, true);
	}

	public bool GetCollectionRewardFlag(string id) {
		return GetBool("CollectionReward_" + id, false);
	}

	public void SetCollectionRewardFlag(string id) {
		SetBool("CollectionReward_" + id, true);
	}

	public void SaveCollectionData(GameDelegate.BoolDelegate callback) {
		Save(callback);
	}

	#endregion

	#region play days, bonus and rating

	/// <summary>
	/// The play day the game is on, counted from 0 on the first day it was started: the daily bonus
	/// owes one bonus a day after the first, and the rating prompt waits for the second day.
	/// </summary>
	public int NumOfPlayDay {
		get { return PlayerPrefs.GetInt("NumOfPlayDay", 0); }
	}

	public int BonusGotCount {
		get { return PlayerPrefs.GetInt("BonusGotCount", 0); }
		set { PlayerPrefs.SetInt("BonusGotCount", value); }
	}

	public void SaveGameTimeData(GameDelegate.BoolDelegate callback) {
		Save(callback);
	}

	public int LastAskRateDay {
		get { return PlayerPrefs.GetInt("LastAskRateDay", 0); }
		set { PlayerPrefs.SetInt("LastAskRateDay", value); PlayerPrefs.Save(); }
	}

	public bool IsPlayerRated {
		get { return GetBool("IsPlayerRated", false); }
		set { SetBool("IsPlayerRated", value); PlayerPrefs.Save(); }
	}

	public bool LikedFansPage {
		get { return GetBool("LikedFansPage", false); }
		set { SetBool("LikedFansPage", value); PlayerPrefs.Save(); }
	}

	public bool LikedFansPageRewardGiven {
		get { return GetBool("LikedFansPageRewardGiven", false); }
		set { SetBool("LikedFansPageRewardGiven", value); PlayerPrefs.Save(); }
	}

	#endregion
}
