using UnityEngine;
using System.Collections.Generic;

namespace GoogleFu{	
	/// <summary>
	/// One daily bonus: _TYPE Currency, Item, SideKick or Hamster; _SUBTYPE the currency, consumable or
	/// character id; _QTY the amount (coins for a character already owned); _EXTRA the id of a further row.
	/// </summary>
	[System.Serializable]
	public class DailyBonusStatsRow
	{
		public string _TYPE;
		public string _SUBTYPE;
		public int _QTY;
		public string _EXTRA;
		
		// class constructor, all inputs are string as export from google sheet directly
		public DailyBonusStatsRow(
			string __TYPE, 
			string __SUBTYPE, 
			string __QTY, 
			string __EXTRA)
		{
			_TYPE = __TYPE;
			_SUBTYPE = __SUBTYPE;
			int __outQTY;
			if(int.TryParse(__QTY, out __outQTY)){
				_QTY = __outQTY;
			} else {
				Debug.LogError("Failed To Convert QTY string: " + __QTY + " to int");
			};
			_EXTRA = __EXTRA;
		}
		
		
		// A generic data getter based on its string name
		public string GetStringData(string colID){
			string output = string.Empty;
			switch (colID.ToUpper()){
			case "TYPE":
				output = _TYPE.ToString();
			break;
			case "SUBTYPE":
				output = _SUBTYPE.ToString();
			break;
			case "QTY":
				output = _QTY.ToString();
			break;
			case "EXTRA":
				output = _EXTRA.ToString();
			break;
			}
			return output;
						
		}
		
		public override string ToString(){
			string temp = string.Empty;
			temp += "{TYPE : " + _TYPE.ToString() + "} ";
			temp += "{SUBTYPE : " + _SUBTYPE.ToString() + "} ";
			temp += "{QTY : " + _QTY.ToString() + "} ";
			temp += "{EXTRA : " + _EXTRA.ToString() + "} ";
			return temp;
		}
	}	


	/// <summary>
	/// Daily bonuses of week 1 (DB_01_dd) and the fallback for later weeks (DBL_dd). Rows are looked up
	/// by position, so they must be added in rowIds order.
	/// </summary>
	public class DailyBonusStats : GoogleFuComponentBase
	{
		// a memeber to hold the very row IDs predefined in the GooleSheetURL
		public string[] rowNames = {
			 "DB_01_01"
			,"DB_01_02"
			,"DB_01_03"
			,"DB_01_04"
			,"DB_01_05"
			,"DB_01_06"
			,"DB_01_07"
			,"DB_01_08"
			,"DBL_01"
			,"DBL_02"
			,"DBL_03"
			,"DBL_04"
			,"DBL_05"
			,"DBL_06"
			,"DBL_07"
			,"DBL_08"
		};
		
		// create our enumeration 
		public enum rowIds {
			 DB_01_01
			,DB_01_02
			,DB_01_03
			,DB_01_04
			,DB_01_05
			,DB_01_06
			,DB_01_07
			,DB_01_08
			,DBL_01
			,DBL_02
			,DBL_03
			,DBL_04
			,DBL_05
			,DBL_06
			,DBL_07
			,DBL_08
		}
		
		public List<DailyBonusStatsRow> Rows = new List<DailyBonusStatsRow>();
		
		// a method to add a single row as a pass from T-Type Component
		public override void AddRowGeneric(List<string> input){
			// Expects at least 4 cells in sheet column order.
			Rows.Add(new DailyBonusStatsRow(
				input[0]
				,input[1]
				,input[2]
				,input[3]
			));
		}
		public override void Clear()
		{
			Rows.Clear();
		}
		
		// member function with return type based on the enum
		public DailyBonusStatsRow GetRow(rowIds rowID){
			DailyBonusStatsRow result = null;
			try{
				result = Rows[(int)rowID];
			}
			catch (KeyNotFoundException ke){
				Debug.LogError(rowID + " not found: " + ke.Message);
			}
			return result;
		}
		// member function with return by parsing input string to the enum
		public DailyBonusStatsRow GetRow(string rowString){
			DailyBonusStatsRow result = null;
			try{
				result = Rows[(int)System.Enum.Parse(typeof(rowIds), rowString)];
			}
			
			catch (System.ArgumentException) {
			  Debug.LogError(rowString + " is not a member of the rowIds enumeration.");
			}
			return result;
		}
	}
}
