/*
 * Turns counted play days into daily bonus grants. Rows are keyed by week and day as "DB_ww_dd",
 * with "DBL_dd" rows as a fallback when the week-specific row is missing. GetDailyBonusStatsRows
 * builds a week's list for display, while ProcessGetDailyBonus grants every day not yet handled
 * and advances GameSave's BonusGotCount. ReceiveBonus applies one row by its type, then any row
 * named in its _EXTRA field.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class DailyBonusManager : MonoBehaviour
{
	public GoogleFu.DailyBonusStats dailyBonusStats;

	/// <summary>
	/// Days per bonus week, used for both the week number and the day within the week.
	/// </summary>
	public static int BonusWeekLength = 7;



	#region dailybonus related

	/// <summary>
	/// (2, 4) gives "DB_02_04"; the one-argument form gives the week-independent "DBL_04".
	/// </summary>
	public static string GetDailyBonusID(int week, int id)
	{
		return "DB_" + week.ToString("00") + "_" + id.ToString("00");
	}

	public static string GetDailyBonusID(int id)
	{
		return "DBL_" + id.ToString("00");
	}

	public static bool IsDailyBonusDefined(int week, int id)
	{
		string bonusID = GetDailyBonusID(week, id);
		return IsDailyBonusDefined(bonusID);
	}

	public static bool IsDailyBonusDefined(int id)
	{
		string bonusID = GetDailyBonusID(id);
		return IsDailyBonusDefined(bonusID);
	}

	public static bool IsDailyBonusDefined(string id)
	{
		return Enum.IsDefined(typeof(GoogleFu.DailyBonusStats.rowIds), id);
	}

	public GoogleFu.DailyBonusStatsRow GetDailyBonusStatsRow(int id)
	{
		return GetDailyBonusStatsRow(GetDailyBonusID(id));
	}

	public GoogleFu.DailyBonusStatsRow GetDailyBonusStatsRow(int week, int id)
	{
		return GetDailyBonusStatsRow(GetDailyBonusID(week, id));
	}

	/// <summary>
	/// Does no rowIds check of its own, unlike the people and skill lookups.
	/// </summary>
	public GoogleFu.DailyBonusStatsRow GetDailyBonusStatsRow(string pID)
	{
		return dailyBonusStats.GetRow(pID);
	}

	/// <summary>
	/// Uses integer division: play days 0 to 6 are week 1 and days 7 to 13 are week 2, so 9 gives
	/// week 2.
	/// </summary>
	public int GetCurrentBonusWeek()
	{
		return GameSave.GetInstance().NumOfPlayDay / BonusWeekLength + 1;
	}

	public GoogleFu.DailyBonusStatsRow[] GetDailyBonusStatsRows()
	{
		return GetDailyBonusStatsRows(GetCurrentBonusWeek());
	}

	/// <summary>
	/// Lists DB_ww_01, DB_ww_02 and onward until a number is missing. A row with an _EXTRA value
	/// adds the row it names and ends the list there. If the week has no first row, the DBL_ series
	/// is listed by the same rules; for example, week 5 without "DB_05_01" shows DBL_01, DBL_02 and
	/// so on.
	/// </summary>
	public GoogleFu.DailyBonusStatsRow[] GetDailyBonusStatsRows(int week)
	{
		List<GoogleFu.DailyBonusStatsRow> rows = new List<GoogleFu.DailyBonusStatsRow>();
		int i = 1;
		string didStr = GetDailyBonusID(week, i);
		while (IsDailyBonusDefined(didStr)) {
			rows.Add(GetDailyBonusStatsRow(didStr));
			if (!string.IsNullOrEmpty(rows[rows.Count - 1]._EXTRA)) {
				rows.Add(GetDailyBonusStatsRow(rows[rows.Count - 1]._EXTRA));
				break;
			}
			i++;
			didStr = GetDailyBonusID(week, i);
		}
		if (rows.Count == 0) {
			i = 1;
			didStr = GetDailyBonusID(i);
			while (IsDailyBonusDefined(didStr)) {
				rows.Add(GetDailyBonusStatsRow(didStr));
				if (!string.IsNullOrEmpty(rows[rows.Count - 1]._EXTRA)) {
					rows.Add(GetDailyBonusStatsRow(rows[rows.Count - 1]._EXTRA));
					break;
				}
				i++;
				didStr = GetDailyBonusID(i);
			}
		}
		return rows.ToArray();
	}

	/// <summary>
	/// True while more play days are counted than bonuses handled: 5 days with 3 handled needs
	/// processing, while equal counts do not.
	/// </summary>
	public bool IsNeedToProcessBonus()
	{
		return (GameSave.GetInstance().NumOfPlayDay - GameSave.GetInstance().BonusGotCount > 0);
	}

	public void ProcessGetDailyBonus()
	{
		int gotCount = GameSave.GetInstance().BonusGotCount;
		int currDay = GameSave.GetInstance().NumOfPlayDay;
		int currWeek = 1;
		// Grants one bonus for each day owed. The first play day (day 0) owes none, so the next one
		// owed is play day gotCount+1, in its week as the list counts it: after 9 granted, play day
		// 10 gives week = 10/7+1 = 2 and day = 10%7+1 = 4, so "DB_02_04". Days with no row are
		// still counted.
		while (currDay - gotCount > 0) {
			currWeek = (gotCount + 1) / BonusWeekLength + 1;
			string bonusID = GetDailyBonusID(currWeek, (gotCount + 1) % BonusWeekLength + 1);
			if (IsDailyBonusDefined(bonusID)) {
				ReceiveBonus(bonusID);
			}
			else {
				// With no week-specific row, the same day number is tried in the DBL_ series, so a
				// missing "DB_02_04" falls back to "DBL_04".
				bonusID = GetDailyBonusID((gotCount + 1) % BonusWeekLength + 1);
				if (IsDailyBonusDefined(bonusID)) {
					ReceiveBonus(bonusID);
				}
			}
			gotCount++;
		}
		// The final count is logged and stored, then saved with the save result ignored.
		FlurryManager.LogDailyBonusPressed(gotCount);
		GameSave.GetInstance().BonusGotCount = gotCount;
		GameSave.GetInstance().SaveGameTimeData((bool success) => {
		});
	}

	/// <summary>
	/// For Currency and Item rows, _SUBTYPE holds an enum name parsed by Enum.Parse, which throws
	/// on an unknown name; GEM currency grants nothing. For SideKick and Hamster rows, _SUBTYPE is
	/// the character ID: an unowned character (level below 1) is upgraded, while an owned one
	/// yields _QTY coins instead.
	/// </summary>
	private void ReceiveBonus(string bonusID)
	{
		GoogleFu.DailyBonusStatsRow row = GetDailyBonusStatsRow(bonusID);
		if (row._TYPE == "Currency") {
			GameCurrency currency = (GameCurrency)Enum.Parse(typeof(GameCurrency), row._SUBTYPE);
			if (currency == GameCurrency.COIN) {
				GameSave.AddCurrency(GameCurrency.COIN, row._QTY, (int intVal, bool success) => {
				});
			}
			else if (currency == GameCurrency.COUPON) {
				GameSave.AddCurrency(GameCurrency.COUPON, row._QTY, (int intVal, bool success) => {
				});
			}
			else if (currency == GameCurrency.GEM) {
			}
		}
		else if (row._TYPE == "Item") {
			ConsumablesType cType = (ConsumablesType)Enum.Parse(typeof(ConsumablesType), row._SUBTYPE);
			GameSave.GetInstance().AddConsumableQty(cType, row._QTY, (bool success) => {
				if (success) {
					GamePrepareManager.Instance.MenuUIController.UpdateConsumables(cType);
				}
			});
		}
		else if (row._TYPE == "SideKick") {
			if (GameSave.GetInstance().GetSidekickLevel(row._SUBTYPE) < 1) {
				GameSave.GetInstance().UpgradeSidekick(row._SUBTYPE, (bool success) => {
				});
			}
			else {
				GameSave.AddCurrency(GameCurrency.COIN, row._QTY, (int intVal, bool success) => {
				});
			}
		}
		else if (row._TYPE == "Hamster") {
			if (GameSave.GetInstance().GetHamsterLevel(row._SUBTYPE) < 1) {
				GameSave.GetInstance().UpgradeHamster(row._SUBTYPE, (bool success) => {
				});
			}
			else {
				GameSave.AddCurrency(GameCurrency.COIN, row._QTY, (int intVal, bool success) => {
				});
			}
		}
		// Chained rows are applied recursively, so one day can grant several rows.
		// GetDailyBonusStatsRows shows the first linked row right after the row that names it.
		if (!string.IsNullOrEmpty(row._EXTRA)) {
			ReceiveBonus(row._EXTRA);
		}
	}
	#endregion

}
