using System;
using System.Collections.Generic;
using UnityEngine;


namespace GoogleFu {
	[System.Serializable]
	public class RandomPupsStatsRow {
		static Dictionary<string,int> AttrMap;

		public string _TYPE;
		public int _RATE;
		public RandomPupsStatsRow( 
		          string __TYPE 
		        , string __RATE 
		    ){
			_TYPE = __TYPE		;			
			int RATEResult;
			if (int.TryParse(__RATE, out RATEResult)){	_RATE = RATEResult ;}else{ Debug.LogError("Failed To Convert RATE string: " + __RATE + " to int");	}

    	}


    	public string GetStringData(string colID){
			string returnString=string.Empty;
			switch(colID.ToUpper()){
				case "TYPE":
				returnString=this._TYPE.ToString();
				break;
				case "RATE":
				returnString=this._RATE.ToString();
				break;
			}
			return returnString;
		}

		public override string ToString() {
			string returnString=string.Empty;
			returnString=returnString+ "{TYPE : " + this._TYPE.ToString() + "} ";
			returnString=returnString+ "{RATE : " + this._RATE.ToString() + "} ";
			return returnString;

		}
	}
	/// <summary>
	/// Built-in table of five drop rates, shared through a single lazily created instance.
	/// </summary>
	public sealed class RandomPupsStats {
		public string[] rowNames = new string[] {
			"DASH"			
			,"MAGNET"			
			,"TIMEFREEZE"			
			,"RAIN"			
			,"R_CHAR"			

		};
		public List<RandomPupsStatsRow> Rows = new List<RandomPupsStatsRow>();
		/// <summary>
		/// Rates are whole numbers and do not sum to 100; here they total 32. The Add order must
		/// match rowIds, so R_CHAR is at index 4.
		/// </summary>
		private RandomPupsStats(){
			Rows.Add(new RandomPupsStatsRow ("DASH","10"));
			Rows.Add(new RandomPupsStatsRow ("MAGNET","10"));
			Rows.Add(new RandomPupsStatsRow ("TIMEFREEZE","10"));
			Rows.Add(new RandomPupsStatsRow ("RAIN","1"));
			Rows.Add(new RandomPupsStatsRow ("R_CHAR","1"));
		}

		/// <summary>
		/// The first read creates the instance and fills Rows. Later reads return that same object.
		/// </summary>
		public static RandomPupsStats Instance{
			get{
				return NestedRandomPupsStats.instance;
			}
		}
		/// <summary>
		/// Gets a row from a rowString or rowID, where RowString is the pretty text one and rowID is the enumerated value of it
		/// </summary>
		/// <returns>The row.</returns>
		/// <param name="rowID">Row I.</param>
		public RandomPupsStatsRow GetRow(rowIds rowID){
			RandomPupsStatsRow returnRow = null;
			try{
				returnRow = this.Rows[(int)rowID];
			}
			catch (KeyNotFoundException  e){
				Debug.LogError(rowID + " not found: " + e.Message);
			}
			return returnRow;
		}

		/// <summary>
		/// Gets a row from a rowString or rowID, where RowString is the pretty text one and rowID is the enumerated value of it
		/// </summary>
		/// <returns>The row.</returns>
		/// <param name="rowString">Row String.</param>
		public RandomPupsStatsRow GetRow(string rowString){
			RandomPupsStatsRow returnRow = null;
			try{
				returnRow =  this.Rows[(int)(System.Enum.Parse(typeof(rowIds), rowString))];
			}
			catch (System.ArgumentException){
				Debug.LogError(rowString + " is not a member of the rowIds enumeration.");
			}
			return returnRow;
		}

		/// <summary>
		/// The explicit static constructor delays creating the instance until Instance is first
		/// used.
		/// </summary>
		private class NestedRandomPupsStats{
			static NestedRandomPupsStats(){
			}
			internal static readonly RandomPupsStats instance = new RandomPupsStats();
		}

		public enum rowIds { 
		DASH,
		MAGNET,
		TIMEFREEZE,
		RAIN,
		R_CHAR
		}
	}
	
}
