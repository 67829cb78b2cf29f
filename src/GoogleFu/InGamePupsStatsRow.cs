/*
 * Turns each spreadsheet row of in-game pickup data, given as 8 strings, into typed fields, and
 * keeps such rows on a component for lookup by row id. InGamePupsStats.AddRowGeneric passes one
 * list of cells to the InGamePupsStatsRow constructor. The constructor parses the numeric cells
 * and logs any failure instead of throwing. GetRow reads the row at the position of its rowIds
 * value, so rows must be added in the enum's listed order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

namespace GoogleFu{	
	[System.Serializable]
	public class InGamePupsStatsRow
	{
		/// <summary>
		/// _ID is a number parsed from its own column; it is separate from the IGP_ text ids used
		/// by GetRow.
		/// </summary>
		public int _ID;
		public string _TYPE;
		public string _NAME;
		public int _SCORE;
		public int _KATAEN;
		public int _COIN;
		public float _VALUE;
		public string _ICON;
				
		static Dictionary<string, int> _StringToOrdinalMap = null;
		
		// class constructor, all inputs are string as export from google sheet directly
		public InGamePupsStatsRow(
			string __ID, 
			string __TYPE, 
			string __NAME, 
			string __SCORE, 
			string __KATAEN, 
			string __COIN, 
			string __VALUE, 
			string __ICON)
		{
			int __outID;
			// Integer parse with the current culture's rules. An empty or decimal cell fails and
			// leaves _ID at 0.
			if(int.TryParse(__ID, out __outID)){
				_ID = __outID;
			} else {
				Debug.LogError("Failed To Convert ID string: " + __ID + " to int");
			};
			_TYPE = __TYPE;
			_NAME = __NAME;
			int __outSCORE;
			if(int.TryParse(__SCORE, out __outSCORE)){
				_SCORE = __outSCORE;
			} else {
				Debug.LogError("Failed To Convert SCORE string: " + __SCORE + " to int");
			};
			int __outKATAEN;
			// KATAEN is an integer column in this table, so "0.5" fails and the field stays 0.
			if(int.TryParse(__KATAEN, out __outKATAEN)){
				_KATAEN = __outKATAEN;
			} else {
				Debug.LogError("Failed To Convert KATAEN string: " + __KATAEN + " to int");
			};
			int __outCOIN;
			if(int.TryParse(__COIN, out __outCOIN)){
				_COIN = __outCOIN;
			} else {
				Debug.LogError("Failed To Convert COIN string: " + __COIN + " to int");
			};
			float __outVALUE;
			// Read with the invariant culture, so a comma-decimal device reads "1.5" right.
			if(float.TryParse(__VALUE, NumberStyles.Float, CultureInfo.InvariantCulture, out __outVALUE)){
				_VALUE = __outVALUE;
			} else {
				Debug.LogError("Failed To Convert VALUE string: " + __VALUE + " to float");
			};
			_ICON = __ICON;
		}
		
		
		// A generic data getter based on its string name
		public string GetStringData(string colID){
			string output = string.Empty;
			switch (colID.ToUpper()){
			case "ID":
				// Numbers are formatted with the current culture, so a _VALUE of 1.5 may read
				// "1,5".
				output = _ID.ToString();
			break;
			case "TYPE":
				output = _TYPE.ToString();
			break;
			case "NAME":
				output = _NAME.ToString();
			break;
			case "SCORE":
				output = _SCORE.ToString();
			break;
			case "KATAEN":
				output = _KATAEN.ToString();
			break;
			case "COIN":
				output = _COIN.ToString();
			break;
			case "VALUE":
				output = _VALUE.ToString();
			break;
			case "ICON":
				output = _ICON.ToString();
			break;
			}
			return output;
						
		}
		
		public override string ToString(){
			string temp = string.Empty;
			// Each column is written as "{NAME : value} " in declaration order. _TYPE, _NAME and
			// _ICON must be set, because ToString is called on them.
			temp += "{ID : " + _ID.ToString() + "} ";
			temp += "{TYPE : " + _TYPE.ToString() + "} ";
			temp += "{NAME : " + _NAME.ToString() + "} ";
			temp += "{SCORE : " + _SCORE.ToString() + "} ";
			temp += "{KATAEN : " + _KATAEN.ToString() + "} ";
			temp += "{COIN : " + _COIN.ToString() + "} ";
			temp += "{VALUE : " + _VALUE.ToString() + "} ";
			temp += "{ICON : " + _ICON.ToString() + "} ";
			return temp;
		}
	}	


	public class InGamePupsStats : GoogleFuComponentBase
	{
		// a memeber to hold the very row IDs predefined in the GooleSheetURL
		public string[] rowNames = {
			 "IGP_101"
			,"IGP_102"
			,"IGP_103"
			,"IGP_104"
			,"IGP_201"
			,"IGP_202"
			,"IGP_203"
			,"IGP_204"
			,"IGP_205"
			,"IGP_206"
			,"IGP_301"
			,"IGP_1101"
			,"IGP_401"
			,"IGP_1201"
			,"IGP_501"
			,"IGP_601"
			,"IGP_602"
			,"IGP_701"
			,"IGP_702"
			,"IGP_801"
			,"IGP_901"
			,"IGP_1001"
		};
		
		// create our enumeration 
		public enum rowIds {
			 /// <summary>
			 /// The ordinals follow the listed order, not the numbers in the names. IGP_1101 is 11,
			 /// placed between IGP_301 (10) and IGP_401 (12), and IGP_1001 is last at 21. Row
			 /// positions in Rows must follow this same order.
			 /// </summary>
			 IGP_101
			,IGP_102
			,IGP_103
			,IGP_104
			,IGP_201
			,IGP_202
			,IGP_203
			,IGP_204
			,IGP_205
			,IGP_206
			,IGP_301
			,IGP_1101
			,IGP_401
			,IGP_1201
			,IGP_501
			,IGP_601
			,IGP_602
			,IGP_701
			,IGP_702
			,IGP_801
			,IGP_901
			,IGP_1001
		}
		
		public List<InGamePupsStatsRow> Rows = new List<InGamePupsStatsRow>();
		
		// a method to add a single row as a pass from T-Type Component
		public override void AddRowGeneric(List<string> input){
			// Needs at least 8 cells per call, with cell i feeding constructor parameter i.
			Rows.Add(new InGamePupsStatsRow(
				input[0]
				,input[1]
				,input[2]
				,input[3]
				,input[4]
				,input[5]
				,input[6]
				,input[7]
			));
		}
		public override void Clear()
		{
			// After Clear, rows must be added again in enum order before GetRow is called.
			Rows.Clear();
		}
		
		// member function with return type based on the enum
		public InGamePupsStatsRow GetRow(rowIds rowID){
			InGamePupsStatsRow result = null;
			try{
				// For example, rowIds.IGP_401 casts to 12 and returns Rows[12].
				result = Rows[(int)rowID];
			}
			catch (KeyNotFoundException ke){
				Debug.LogError(rowID + " not found: " + ke.Message);
			}
			return result;
		}
		// member function with return by parsing input string to the enum
		public InGamePupsStatsRow GetRow(string rowString){
			InGamePupsStatsRow result = null;
			try{
				// A numeric string also parses, so "3" reads Rows[3]. An unknown name is caught
				// below, which logs it and returns null.
				result = Rows[(int)System.Enum.Parse(typeof(rowIds), rowString)];
			}
			
			catch (System.ArgumentException) {
			  Debug.LogError(rowString + " is not a member of the rowIds enumeration.");
			}
			return result;
		}
	}
}
