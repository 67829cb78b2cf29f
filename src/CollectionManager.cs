/*
 * Reads people and collection rows from their stat tables by IDs built as "PPL_nn" and "COL_nn".
 * It keeps per-person collected flags and per-collection reward flags in GameSave.
 * GetCollectionReward links the two to currency: it pays a collection's reward, then marks it
 * claimed and saves.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CollectionManager : MonoBehaviour {

	public GoogleFu.PeopleStats peopleStats;

	public GoogleFu.CollectionStats collectionStats;

	#region people related
	/// <summary>
	/// Pads to two digits, so 7 gives "PPL_07".
	/// </summary>
	public static string GetPeopleID(int id) {
		return "PPL_" + id.ToString("00");
	}

	public static bool IsPeopleDefined(int id) {
		string pplID = GetPeopleID(id);
		return IsPeopleDefined(pplID);
	}

	public static bool IsPeopleDefined(string id) {
		return Enum.IsDefined(typeof(GoogleFu.PeopleStats.rowIds), id);
	}

	public GoogleFu.PeopleStatsRow GetPeopleStatsRow(int id) {
		return GetPeopleStatsRow(GetPeopleID(id));
	}

	/// <summary>
	/// Returns null for an ID outside the rowIds enum rather than querying the table.
	/// </summary>
	public GoogleFu.PeopleStatsRow GetPeopleStatsRow(string pID) {
		if (IsPeopleDefined(pID)) {
			return peopleStats.GetRow(pID);
		}
		return null;
	}

	/// <summary>
	/// Keeps rows whose _LEVELREQ is at most the player's rank, in table order. At rank 3, rows
	/// requiring 0 through 3 are included and a row requiring 4 is not.
	/// </summary>
	public GoogleFu.PeopleStatsRow[] GetInGamePeopleData() {

		List<GoogleFu.PeopleStatsRow> peopleList = new List<GoogleFu.PeopleStatsRow>();

		int playerRank = GameSave.GetInstance().PlayerRank;
						
		foreach (GoogleFu.PeopleStatsRow row in peopleStats.Rows) {
			
			if ( row._LEVELREQ <= playerRank)
				peopleList.Add ( row );		
		}
				
		return peopleList.ToArray();
	}

	/// <summary>
	/// The result matches the input in length and order; an undefined ID leaves null in its slot.
	/// </summary>
	public GoogleFu.PeopleStatsRow[] GetPeopleStatsRows(params string[] pIDs) {
		GoogleFu.PeopleStatsRow[] rows = new GoogleFu.PeopleStatsRow[pIDs.Length];
		for(int i = 0 ; i < pIDs.Length; i++) {
			rows[i] = GetPeopleStatsRow(pIDs[i]);
		}
		return rows;
	}
	
	/// <summary>
	/// Sets the people collected.
	/// </summary>
	public void SetPeopleCollected(Dictionary<string, object> pplDict) {
		// Only the keys are used, each naming a person whose collected flag is set; the values are
		// ignored.
		foreach (string pplID in pplDict.Keys) {
			GameSave.GetInstance().SetPeopleCollectFlag(pplID);
		}
	}

	public bool[] GetPeopleCollectFlags(params string[] pIDs) {
		bool[] rows = new bool[pIDs.Length];
		for(int i = 0 ; i < pIDs.Length; i++) {
			rows[i] = GameSave.GetInstance().GetPeopleCollectFlag(pIDs[i]);			
		}
		return rows;
	}

	/// <summary>
	/// Works like the string overload, taking each ID from the row's _ID.
	/// </summary>
	public bool[] GetPeopleCollectFlags(params GoogleFu.PeopleStatsRow[] rows) {
		bool[] cFlags = new bool[rows.Length];
		for(int i = 0 ; i < rows.Length; i++) {
			cFlags[i] = GameSave.GetInstance().GetPeopleCollectFlag(rows[i]._ID);			
		}
		return cFlags;
	}

	#endregion

	#region collection related
	public static string GetCollectionID(int id) {
		return "COL_" + id.ToString("00");
	}
	
	public static bool IsCollectionDefined(int id) {
		string colID = GetCollectionID(id);
		return IsCollectionDefined(colID);
	}
	
	public static bool IsCollectionDefined(string id) {
		return Enum.IsDefined(typeof(GoogleFu.CollectionStats.rowIds), id);
	}
	
	public GoogleFu.CollectionStatsRow GetCollectionStatsRow(int id) {
		return GetCollectionStatsRow(GetCollectionID(id));
	}
	
	public GoogleFu.CollectionStatsRow GetCollectionStatsRow(string cID) {
		if (IsCollectionDefined(cID)) {
			return collectionStats.GetRow(cID);
		}
		return null;
	}

	/// <summary>
	/// Collects COL_01, COL_02 and onward until the first undefined number, so rows after a gap are
	/// left out.
	/// </summary>
	public GoogleFu.CollectionStatsRow[] GetAllCollectionStatsRow () {
		List<GoogleFu.CollectionStatsRow> cRowList = new List<GoogleFu.CollectionStatsRow>();
		for (int i = 1; IsCollectionDefined(i); i++) {
			cRowList.Add(GetCollectionStatsRow(i));
		}
		return cRowList.ToArray();
	}

	/// <summary>
	/// A collection already flagged as rewarded gets false. For COIN and COUPON rewards, the flag
	/// is set and saved only after the currency add reports success. Any other reward type just
	/// sets the flag and saves. In each case the callback passes to SaveCollectionData.
	/// </summary>
	public void GetCollectionReward(GoogleFu.CollectionStatsRow row, GameDelegate.BoolDelegate callback) {

		if (!GameSave.GetInstance().GetCollectionRewardFlag(row._ID)) {
			if(row._REWARDTYPE == "COIN") {
				GameSave.AddCurrency(GameCurrency.COIN, row._REWARDVAL, (int intVal, bool success) => {
					if(success) {
						GameSave.GetInstance().SetCollectionRewardFlag(row._ID);
						GameSave.GetInstance().SaveCollectionData(callback);
					}
				});
			}else if(row._REWARDTYPE == "COUPON") {
				GameSave.AddCurrency(GameCurrency.COUPON, row._REWARDVAL, (int intVal, bool success) => {
					if(success) {
					GameSave.GetInstance().SetCollectionRewardFlag(row._ID);
					GameSave.GetInstance().SaveCollectionData(callback);
					}
				});
			}else {
				GameSave.GetInstance().SetCollectionRewardFlag(row._ID);
				GameSave.GetInstance().SaveCollectionData(callback);
			}
		} else {
			callback(false);
		}
	}
	#endregion

}
