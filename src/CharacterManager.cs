/*
 * Manages hamster and sidekick characters against their stat tables. It builds row IDs from an
 * index and a level, checks them against the generated rowIds enums, and reads rows for the level
 * stored in GameSave. Unlock checks raise level-0 entries whose price row is AUTO to level 1 and
 * save the result. Upgrade methods spend coins or coupons through GamePrepareManager before
 * calling GameSave's upgrade, and report the outcome through a callback. The sidekick popup flow
 * shares state: ShowSideKickPopup fills sidekickDataList and selectPopupId, and the select and
 * upgrade handlers index into that list, so the popup must be shown before they fire.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class CharacterManager : MonoBehaviour {

	/// <summary>
	/// Stat tables assigned on the component. Hamster and sidekick rows are keyed by character ID
	/// plus level ("hs01_02"), price rows by the bare character ID ("hs01"), and skill rows by
	/// their own ID.
	/// </summary>
	public GoogleFu.HamsterStats hamsterStats;

	public GoogleFu.SkillStats skillStats;

	public GoogleFu.SideKickStats sidekickStats;

	public GoogleFu.PriceStats priceStats;

	// Define Enum

	public enum CharState
	{
		/// <summary>
		/// GetCharState gives LOCKED when no rule matches, UNLOCKED for a rank rule the player
		/// meets, and SELECTABLE only for AUTO rows. Only SELECTABLE leads CheckUnlockHamster and
		/// CheckUnlockSideKick to raise a level-0 entry to level 1.
		/// </summary>
		LOCKED,
		UNLOCKED,
		SELECTABLE
	}

	/// <summary>
	/// Rows shown by the open sidekick popup, in the order from GetSideKickStatsRowList. A popup
	/// index is therefore both a slot here and a zero-based sidekick number. This holds null if
	/// that list hit a missing row.
	/// </summary>
	[SerializeField]
	private GoogleFu.SideKickStatsRow[] sidekickDataList;
	
	/// <summary>
	/// Popup ID returned by the popup controller, kept so later handlers can find or close the same
	/// popup.
	/// </summary>
	private int selectPopupId;
	
	private int upgradePopupId;
	
	/// <summary>
	/// Slot set in ShowSideKickUpgradePopup and read by OnUpgradeSideKick when the purchase
	/// completes, so it reflects whichever upgrade popup was opened last.
	/// </summary>
	private int targetUpgradeIdx;

	/// <summary>
	/// Looks up the price row by bare character ID. AUTO unlocks with no cost. RANK compares the
	/// saved PlayerRank with _UNLOCKVAL: rank 5 against 5 gives UNLOCKED, while 4 gives LOCKED. Any
	/// other unlock type is LOCKED.
	/// </summary>
	public CharState GetCharState(string id) {
		Debug.Log("GetCharState:" + id);
		GoogleFu.PriceStatsRow row = priceStats.GetRow(id);
		if(row._UNLOCKTYPE == "AUTO") {
			return CharState.SELECTABLE;
		}else if (row._UNLOCKTYPE == "RANK") {
			if(GameSave.GetInstance().PlayerRank >= row._UNLOCKVAL) {
				return CharState.UNLOCKED;	
			}
		}
		return CharState.LOCKED;
	}

	#region hamster related

	/// <summary>
	/// Pads to at least two digits, so 3 gives "hs03" and 12 gives "hs12".
	/// </summary>
	public static string GetHamsterID(int id) {
		return "hs" + id.ToString("00");
	}

	/// <summary>
	/// Appends the level the same way, so (3, 2) gives "hs03_02".
	/// </summary>
	public static string GetHamsterLevelID(int id, int level) {
		return GetHamsterID(id) + "_" + level.ToString("00");
	}

	public static string GetHamsterLevelID(string id, int level) {
		return id + "_" + level.ToString("00");
	}

	public static bool IsHamsterDefined(int id, int level) {
		string hID = GetHamsterLevelID(id, level);
		return IsHamsterDefined(hID);
	}

	public static bool IsHamsterDefined(string id, int level) {
		string hID = GetHamsterLevelID(id, level);
		return IsHamsterDefined(hID);
	}

	/// <summary>
	/// An ID counts as defined when it names a member of the table's rowIds enum. The list builders
	/// and upgrade paths use this to find where numbering ends.
	/// </summary>
	public static bool IsHamsterDefined(string id) {
		return Enum.IsDefined(typeof(GoogleFu.HamsterStats.rowIds), id);
	}

	/// <summary>
	/// Walks the saved hamster entries and sets each level-0 entry whose price row is AUTO to level
	/// 1. The inner dictionaries are the same objects read from GameSave, so the level is written
	/// into them directly, and the outer copy only holds the same references. Saving happens, with
	/// the callback handed over, only when some entry changed; otherwise the callback gets true at
	/// once.
	/// </summary>
	public void CheckUnlockHamster(GameDelegate.BoolDelegate callback) {
		Dictionary<string, object> hamsterData = GameSave.GetInstance().GetHamsterData();
		Dictionary<string, object> hsDictCopy = new Dictionary<string, object>();
		bool needSave = false;
		CharacterManager.CharState hsState = CharacterManager.CharState.LOCKED;
		foreach (string hID in hamsterData.Keys) {
			Debug.Log("HamsterData key:" + hID + " Value:" + JSONUtil.Serialize(hamsterData[hID]));
			Dictionary<string, object> hDict = hamsterData[hID] as Dictionary<string, object>;
			// Stored levels are boxed objects, so Convert.ToInt32 is used rather than a direct
			// cast.
			int level = Convert.ToInt32(hDict[GameSave.SUBKEY_LEVEL]);
			if(level == 0) {	//if level0 check if unlock
				hsState = GetCharState(hID);
				if(hsState == CharacterManager.CharState.SELECTABLE) {
					hDict[GameSave.SUBKEY_LEVEL] = 1;
					needSave = true;
				}
			}
			hsDictCopy.Add(hID, hDict);
		}
		if (needSave == true) {
			Debug.Log("CheckUnlockHamster:" + JSONUtil.Serialize(hsDictCopy));
			GameSave.GetInstance().SetHamsterData(hsDictCopy, callback);
		} else {
			callback(true);
		}
	}

	/// <summary>
	/// SelectedHamsterIDX is zero-based while hamster IDs start at 1, so index 0 maps to "hs01".
	/// </summary>
	public GoogleFu.HamsterStatsRow GetSelectedHamsterStatsRow() {

		int currHID = GameSave.GetInstance().SelectedHamsterIDX + 1;

		return GetHamsterStatsRow(currHID);
	}

	public GoogleFu.HamsterStatsRow GetHamsterStatsRow(int hID) {
		return GetHamsterStatsRow(GetHamsterID(hID));
	}

	/// <summary>
	/// Uses the saved level but at least 1, so a hamster not yet owned (level 0) still shows its
	/// level-1 stats: "hs02" at level 0 reads "hs02_01". Returns null when that level has no row.
	/// </summary>
	public GoogleFu.HamsterStatsRow GetHamsterStatsRow(string hID) {
		int level = Mathf.Max(1, GameSave.GetInstance().GetHamsterLevel(hID));

		if (IsHamsterDefined(hID, level)) {
			string levelStr = GetHamsterLevelID(hID, level);
			return hamsterStats.GetRow(levelStr);
		}
		return null;
	}

	/// <summary>
	/// Counts IDs up from 1 while a level-1 row exists, so numbering must have no gaps. A character
	/// whose current-level row is missing makes the whole result null rather than a shorter array.
	/// An empty array means "hs01_01" is undefined.
	/// </summary>
	public GoogleFu.HamsterStatsRow[] GetHamsterStatsRowList() {
		
		List<GoogleFu.HamsterStatsRow> hslist = new List<GoogleFu.HamsterStatsRow>();
		for (int i = 1; IsHamsterDefined(i, 1) ;i ++) {
			GoogleFu.HamsterStatsRow hsRow = GetHamsterStatsRow(i);
			if(hsRow != null) {
				hslist.Add(hsRow);
			}else {
				return null;
			}
		}
		return hslist.ToArray();
	}

	/// <summary>
	/// Level 0 means the hamster is not owned. The price row's _COSTTYPE then picks coins or
	/// coupons, and the balance is checked before spending; a shortfall shows the not-enough popup
	/// and reports false. Owned hamsters level up with coins only when the next level has a row.
	/// After a successful spend, the callback passes to GameSave.UpgradeHamster, which reports the
	/// final result.
	/// </summary>
	public void UpgradeHamster(string id, GameDelegate.BoolDelegate callback) {
		int level = GameSave.GetInstance().GetHamsterLevel(id);
		Debug.Log("UpgradeHamster:" + id + " level:" + level);
		if(level == 0) {
			GoogleFu.PriceStatsRow price = GamePrepareManager.Instance.CharacterManager.priceStats.GetRow(id);
			Debug.Log("UpgradeHamster:" + id + " cost:" + price._GEM);
			GameCurrency currency = (GameCurrency)price._COSTTYPE;
			if(currency == GameCurrency.COIN) {
				if(GameSave.GetInstance().TotalCoins >= price._COSTVAL) {
					GamePrepareManager.Instance.UsingCoinWithLoading(price._COSTVAL, (bool success) => {
						if(success) {
							GameSave.GetInstance().UpgradeHamster(id, callback);
							FlurryManager.LogCharactersPurchased(id);
						}else {
							callback(success);
						}
					});	
				}else {
					GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency(currency,price._COSTVAL);
					callback(false);
				}
			}else if(currency == GameCurrency.COUPON) {
				if(GameSave.GetInstance().Coupons >= price._COSTVAL) {
					GamePrepareManager.Instance.UsingCouponWithLoading(price._COSTVAL, (bool success)=>{
						if(success) {
							GameSave.GetInstance().UpgradeHamster(id, callback);
							FlurryManager.LogCharactersPurchased(id);
						}else {
							callback(success);
						}
					});
				}else {
					GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency(currency,price._COSTVAL);
					callback(false);
				}
			}else if(currency == GameCurrency.GEM) {
				callback(false);
			}
		}else if (IsHamsterDefined(id, level + 1)) {
			// The cost comes from the current level's row: at level 2, the _COST of "hs01_02" buys
			// level 3.
			string hsLvStr = GetHamsterLevelID(id, level);
			GoogleFu.HamsterStatsRow hsData = GamePrepareManager.Instance.CharacterManager.hamsterStats.GetRow(hsLvStr);
			if(GameSave.GetInstance().TotalCoins >= hsData._COST) {
				GamePrepareManager.Instance.UsingCoinWithLoading(hsData._COST, (bool success) => {
					if(success) {
						GameSave.GetInstance().UpgradeHamster(id, callback);
						FlurryManager.LogCharactersUpgraded(id, level + 1);
					}else {
						callback(success);
					}
				});	
			}else {
				GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency(GameCurrency.COIN,hsData._COST);
				callback(false);
			}
		}
	}
	#endregion

	#region skill related

	public static bool IsSkillDefined(string id) {
		return Enum.IsDefined(typeof(GoogleFu.SkillStats.rowIds), id);
	}

	/// <summary>
	/// Skill rows have no level suffix. An ID outside the rowIds enum gives null instead of a table
	/// query.
	/// </summary>
	public GoogleFu.SkillStatsRow GetSkillStatsRow(string sID) {
		if (IsSkillDefined(sID)) {
			return skillStats.GetRow(sID);
		}
		return null;
	}

	#endregion 

	#region sidekick related

	/// <summary>
	/// Sidekick IDs follow the hamster scheme with an "sk" prefix: 4 gives "sk04", and level 1
	/// makes "sk04_01".
	/// </summary>
	public static string GetSideKickID(int id) {
		return "sk" + id.ToString("00");
	}

	public static string GetSideKickLevelID(int id, int level) {
		return GetSideKickID(id) + "_" + level.ToString("00");
	}

	public static string GetSideKickLevelID(string id, int level) {
		return id + "_" + level.ToString("00");
	}

	public static bool IsSideKickDefined(int id, int level) {
		string skID = GetSideKickLevelID(id, level);
		return IsSideKickDefined(skID);
	}
	
	public static bool IsSideKickDefined(string id, int level) {
		string skID = GetSideKickLevelID(id, level);
		return IsSideKickDefined(skID);
	}
	
	public static bool IsSideKickDefined(string id) {
		return Enum.IsDefined(typeof(GoogleFu.SideKickStats.rowIds), id);
	}

	/// <summary>
	/// Applies the same level-0 promotion as CheckUnlockHamster to sidekick entries, saving changes
	/// through SetSidekickData.
	/// </summary>
	public void CheckUnlockSideKick(GameDelegate.BoolDelegate callback) {
		Dictionary<string, object> sidekickData = GameSave.GetInstance().GetSidekickData();
		Dictionary<string, object> skDictCopy = new Dictionary<string, object>();
		bool needSave = false;
		CharacterManager.CharState skState = CharacterManager.CharState.LOCKED;
		foreach (string skID in sidekickData.Keys) {
			Debug.Log("SideKickData key:" + skID + " Value:" + JSONUtil.Serialize(sidekickData[skID]));
			Dictionary<string, object> skDict = sidekickData[skID] as Dictionary<string, object>;
			int level = Convert.ToInt32(skDict[GameSave.SUBKEY_LEVEL]);
			if(level == 0) {	//if level0 check if unlock
				skState = GetCharState(skID);
				if(skState == CharacterManager.CharState.SELECTABLE) {
					skDict[GameSave.SUBKEY_LEVEL] = 1;
					needSave = true;
				}
			}
			skDictCopy.Add(skID, skDict);
		}
		if (needSave == true) {
			Debug.Log("CheckUnlockSideKick:" + JSONUtil.Serialize (skDictCopy));
			GameSave.GetInstance().SetSidekickData(skDictCopy, callback);
		} else {
			callback(true);
		}
	}

	/// <summary>
	/// Index 0 from SelectedSidekickIDX maps to "sk01". OnSelectSideKick stores popup list indexes
	/// in the same zero-based form.
	/// </summary>
	public GoogleFu.SideKickStatsRow GetSelectedSideKickStatsRow() {

		int currSID = GameSave.GetInstance().SelectedSidekickIDX + 1;
				
		return GetSideKickStatsRow(currSID);
	}

	public GoogleFu.SideKickStatsRow GetSideKickStatsRow(int sID) {
		return GetSideKickStatsRow(GetSideKickID(sID));
	}

	/// <summary>
	/// Clamped to level 1 like the hamster lookup, so an unowned sidekick displays its first level.
	/// </summary>
	public GoogleFu.SideKickStatsRow GetSideKickStatsRow(string sID) {
		int level = Mathf.Max(1, GameSave.GetInstance().GetSidekickLevel(sID));

		if (IsSideKickDefined(sID, level)) {
			string levelStr = GetSideKickLevelID(sID, level);
			return sidekickStats.GetRow(levelStr);
		}
		return null;
	}

	/// <summary>
	/// Stops at the first number lacking a level-1 row, and returns null if any sidekick's
	/// current-level row is missing. ShowSideKickPopup stores this result.
	/// </summary>
	public GoogleFu.SideKickStatsRow[] GetSideKickStatsRowList() {

		List<GoogleFu.SideKickStatsRow> sklist = new List<GoogleFu.SideKickStatsRow>();
		for (int i = 1; IsSideKickDefined(i, 1) ;i ++) {
			GoogleFu.SideKickStatsRow skRow = GetSideKickStatsRow(i);
			if(skRow != null) {
				sklist.Add(skRow);
			}else {
				return null;
			}
		}
		return sklist.ToArray();
	}

	/// <summary>
	/// Follows the same purchase and level-up rules as UpgradeHamster. The returned bool is false
	/// on every path, so the outcome comes only through the callback.
	/// </summary>
	public bool UpgradeSideKick(string id, GameDelegate.BoolDelegate callback) {
		int level = GameSave.GetInstance().GetSidekickLevel(id);
		Debug.Log("UpgradeSideKick level:" + level);
		if(level == 0) {
			GoogleFu.PriceStatsRow price = GamePrepareManager.Instance.CharacterManager.priceStats.GetRow(id);
			GameCurrency currency = (GameCurrency)price._COSTTYPE;
			Debug.Log("UpgradeSideKick currency:" + Enum.GetName(typeof(GameCurrency), currency));
			if(currency == GameCurrency.COIN) {
				if(GameSave.GetInstance().TotalCoins >= price._COSTVAL) {
					GamePrepareManager.Instance.UsingCoinWithLoading(price._COSTVAL, (bool success) => {
						Debug.Log("UpgradeSideKick UsingCoinWithLoading:" + success.ToString());
						if(success) {
							GameSave.GetInstance().UpgradeSidekick(id, callback);
							FlurryManager.LogSidekicksPurchased(id);
						}else {
							callback(success);
						}
					});	
				}else {
					GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency(currency,price._COSTVAL);
					callback(false);
				}
			}else if(currency == GameCurrency.COUPON) {
				if(GameSave.GetInstance().Coupons >= price._COSTVAL) {
					GamePrepareManager.Instance.UsingCouponWithLoading(price._COSTVAL, (bool success)=>{
						if(success) {
							GameSave.GetInstance().UpgradeSidekick(id, callback);
							FlurryManager.LogSidekicksPurchased(id);
						}else {
							callback(success);
						}
					});
				}else {
					GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency(currency,price._COSTVAL);
					callback(false);
				}
			}else if(currency == GameCurrency.GEM) {
				callback(false);
			}
		}else if (IsSideKickDefined(id, level + 1)) {
			// The level-up price is the current level's _COST, as for hamsters.
			string skLvStr = GetSideKickLevelID(id, level);
			GoogleFu.SideKickStatsRow skData = GamePrepareManager.Instance.CharacterManager.sidekickStats.GetRow(skLvStr);
			if(GameSave.GetInstance().TotalCoins >= skData._COST) {
				GamePrepareManager.Instance.UsingCoinWithLoading(skData._COST, (bool success) => {
					if(success) {
						GameSave.GetInstance().UpgradeSidekick(id, callback);
						FlurryManager.LogSidekicksUpgraded(id, level + 1);
					}else {
						callback(success);
					}
				});	
			}else {
				GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency(GameCurrency.COIN,skData._COST);
				callback(false);
			}
		}
		return false;
	}
	
	/// <summary>
	/// Rebuilds sidekickDataList from the current saved levels, then queues the popup with the
	/// select and level-up handlers. The queue returns the ID later used to find and close it.
	/// </summary>
	public void ShowSideKickPopup() {
		sidekickDataList = GetSideKickStatsRowList();
		Hashtable info = new Hashtable();
		info.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.SideKick);
		info.Add(GamePopup.POPUP_KEY.SHOW_BANNER, true);
		info.Add(GamePopup.POPUP_KEY.SIDEKICK_DATA, sidekickDataList);
		info.Add(GamePopup.POPUP_KEY.DELEGATE_1, new GameDelegate.IntDelegate(OnSelectSideKick));
		info.Add(GamePopup.POPUP_KEY.DELEGATE_2, new GameDelegate.IntDelegate(OnLevelUpSideKick));
		selectPopupId = GamePrepareManager.Instance.PopupController.AddToQueue(info, (int targetId, GamePopup.PopupState state, int returnVal) => {
		
		});
	}
	
	public void CloseSideKickPopup() {
		GamePrepareManager.Instance.PopupController.CloseByID(selectPopupId);
	}

	/// <summary>
	/// A sidekick below level 1 is not owned, so tapping it opens the purchase popup instead of
	/// selecting it. Otherwise the open popup is looked up by selectPopupId, and only if it is
	/// found are the highlight, the saved selection and the menu skin updated together.
	/// </summary>
	private void OnSelectSideKick(int index) {
		if(GameSave.GetInstance().GetSidekickLevel(sidekickDataList[index]._SIDEKICKID) < 1) {
			ShowSideKickUpgradePopup(index);
		}else {
			object popupObj = GamePrepareManager.Instance.PopupController.GetPopupByID(selectPopupId);
			GamePopup.SideKickPopup p = (GamePopup.SideKickPopup)popupObj;
			if(p != null) {
				p.SelectSideKick(index);
				GameSave.GetInstance().SelectedSidekickIDX = index;
				GameSave.GetInstance().SaveSidekickData();
				GamePrepareManager.Instance.MenuUIController.ChangeSidekick(sidekickDataList[index]._SKIN, true);
			}
		}
	}

	private void OnLevelUpSideKick(int index) {
		ShowSideKickUpgradePopup(index);
	}
	
	/// <summary>
	/// Remembers the slot for OnUpgradeSideKick and shows the upgrade popup at once instead of
	/// queueing it behind others.
	/// </summary>
	public void ShowSideKickUpgradePopup(int index) {
		targetUpgradeIdx = index;
		Hashtable info = new Hashtable();
		info.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.UpgradeSideKick);
		info.Add(GamePopup.POPUP_KEY.SIDEKICK_DATA, sidekickDataList[index]);
		info.Add(GamePopup.POPUP_KEY.DELEGATE_1, new GameDelegate.StringDelegate(OnUpgradeSideKick));
		info.Add(GamePopup.POPUP_KEY.SHOW_BANNER, true);
		upgradePopupId = GamePrepareManager.Instance.PopupController.PopImmediate(info, (int targetId, GamePopup.PopupState state, int returnVal) => {
			
		});
	}
	
	public void CloseUpgradePopup() {
		GamePrepareManager.Instance.PopupController.CloseByID(upgradePopupId);
	}
	
	/// <summary>
	/// A loading popup covers the purchase and closes on any reported result. On success, the
	/// upgraded sidekick becomes the selection and its level is re-read to fetch the matching row.
	/// That row replaces the list slot, so the cell, coupon count and menu skin show the new stats.
	/// </summary>
	private void OnUpgradeSideKick(string sidekickId) {
		Debug.Log("OnUpgradeSideKick:" + sidekickId);
		int loadingId = GamePrepareManager.Instance.PopupController.PopLoading();
		UpgradeSideKick(sidekickId, (bool success) => {
			GamePrepareManager.Instance.PopupController.CloseByID(loadingId);
			if(success) {
				Debug.Log("UpgradeSideKick success:" + sidekickId);
				GameSave.GetInstance().SelectedSidekickIDX = targetUpgradeIdx;
				GameSave.GetInstance().SaveSidekickData();
				FlurryManager.LogSidekicksPurchased(sidekickId);
				// The level is re-read inside the callback, so the row fetched matches whatever
				// level GameSave now holds.
				int slevel = GameSave.GetInstance().GetSidekickLevel(sidekickId);
				string selectSK = CharacterManager.GetSideKickLevelID(sidekickId, slevel);
				var skData = GamePrepareManager.Instance.CharacterManager.sidekickStats.GetRow(selectSK);
				GamePrepareManager.Instance.MenuUIController.ChangeSidekick(skData._SKIN, true);
				sidekickDataList[targetUpgradeIdx] = skData;
				GamePrepareManager.Instance.PopupController.CloseByID(upgradePopupId);
				object popupObj = GamePrepareManager.Instance.PopupController.GetPopupByID(selectPopupId);
				GamePopup.SideKickPopup p = (GamePopup.SideKickPopup)popupObj;
				if(p != null) {
					p.UpdateCell(targetUpgradeIdx, sidekickDataList[targetUpgradeIdx], true);
					p.UpdateCoupon(GameSave.GetInstance().Coupons);
					p.SelectSideKick(targetUpgradeIdx);
					GamePrepareManager.Instance.MenuUIController.ChangeSidekick(sidekickDataList[targetUpgradeIdx]._SKIN, true);
				}
			}
		});
	}

	#endregion


}
