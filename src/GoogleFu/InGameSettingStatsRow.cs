using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

namespace GoogleFu{	
	/// <summary>
	/// A single row of global gameplay settings; parse failures log and leave zero.
	/// </summary>
	[System.Serializable]
	public class InGameSettingStatsRow
	{
		public float _EVENTEXP;
		public float _EVENTCOIN;
		public int _OBSDAMAGE;
		public int _MAXKATAEN;
		public int _DISTEXP;
				
		/// <summary>
		/// Declared but never read or assigned in this class, so it stays null.
		/// </summary>
		static Dictionary<string, int> _StringToOrdinalMap = null;
		
		// class constructor, all inputs are string as export from google sheet directly
		public InGameSettingStatsRow(
			string __EVENTEXP, 
			string __EVENTCOIN, 
			string __OBSDAMAGE, 
			string __MAXKATAEN, 
			string __DISTEXP)
		{
			float __outEVENTEXP;
			// Read with the invariant culture, as in the other tables.
			if(float.TryParse(__EVENTEXP, NumberStyles.Float, CultureInfo.InvariantCulture, out __outEVENTEXP)){
				_EVENTEXP = __outEVENTEXP;
			} else {
				Debug.LogError("Failed To Convert EVENTEXP string: " + __EVENTEXP + " to float");
			};
			float __outEVENTCOIN;
			if(float.TryParse(__EVENTCOIN, NumberStyles.Float, CultureInfo.InvariantCulture, out __outEVENTCOIN)){
				_EVENTCOIN = __outEVENTCOIN;
			} else {
				Debug.LogError("Failed To Convert EVENTCOIN string: " + __EVENTCOIN + " to float");
			};
			int __outOBSDAMAGE;
			if(int.TryParse(__OBSDAMAGE, out __outOBSDAMAGE)){
				_OBSDAMAGE = __outOBSDAMAGE;
			} else {
				Debug.LogError("Failed To Convert OBSDAMAGE string: " + __OBSDAMAGE + " to int");
			};
			int __outMAXKATAEN;
			if(int.TryParse(__MAXKATAEN, out __outMAXKATAEN)){
				_MAXKATAEN = __outMAXKATAEN;
			} else {
				Debug.LogError("Failed To Convert MAXKATAEN string: " + __MAXKATAEN + " to int");
			};
			int __outDISTEXP;
			if(int.TryParse(__DISTEXP, out __outDISTEXP)){
				_DISTEXP = __outDISTEXP;
			} else {
				Debug.LogError("Failed To Convert DISTEXP string: " + __DISTEXP + " to int");
			};
		}
		
		
		// A generic data getter based on its string name
		public string GetStringData(string colID){
			string output = string.Empty;
			switch (colID.ToUpper()){
			case "EVENTEXP":
				output = _EVENTEXP.ToString();
			break;
			case "EVENTCOIN":
				output = _EVENTCOIN.ToString();
			break;
			case "OBSDAMAGE":
				output = _OBSDAMAGE.ToString();
			break;
			case "MAXKATAEN":
				output = _MAXKATAEN.ToString();
			break;
			case "DISTEXP":
				output = _DISTEXP.ToString();
			break;
			}
			return output;
						
		}
		
		public override string ToString(){
			string temp = string.Empty;
			temp += "{EVENTEXP : " + _EVENTEXP.ToString() + "} ";
			temp += "{EVENTCOIN : " + _EVENTCOIN.ToString() + "} ";
			temp += "{OBSDAMAGE : " + _OBSDAMAGE.ToString() + "} ";
			temp += "{MAXKATAEN : " + _MAXKATAEN.ToString() + "} ";
			temp += "{DISTEXP : " + _DISTEXP.ToString() + "} ";
			return temp;
		}
	}	


	/// <summary>
	/// Holds only SET_01, so GetRow succeeds only while Rows has at least one entry, and it always
	/// returns Rows[0].
	/// </summary>
	public class InGameSettingStats : GoogleFuComponentBase
	{
		// a memeber to hold the very row IDs predefined in the GooleSheetURL
		public string[] rowNames = {
			 "SET_01"
		};
		
		// create our enumeration 
		public enum rowIds {
			 SET_01
		}
		
		public List<InGameSettingStatsRow> Rows = new List<InGameSettingStatsRow>();
		
		// a method to add a single row as a pass from T-Type Component
		public override void AddRowGeneric(List<string> input){
			// Expects at least 5 cells in sheet column order.
			Rows.Add(new InGameSettingStatsRow(
				input[0]
				,input[1]
				,input[2]
				,input[3]
				,input[4]
			));
		}
		public override void Clear()
		{
			Rows.Clear();
		}
		
		// member function with return type based on the enum
		public InGameSettingStatsRow GetRow(rowIds rowID){
			InGameSettingStatsRow result = null;
			try{
				// On an empty Rows this throws ArgumentOutOfRangeException, which is not caught
				// here.
				result = Rows[(int)rowID];
			}
			catch (KeyNotFoundException ke){
				Debug.LogError(rowID + " not found: " + ke.Message);
			}
			return result;
		}
		// member function with return by parsing input string to the enum
		public InGameSettingStatsRow GetRow(string rowString){
			InGameSettingStatsRow result = null;
			try{
				// Only "SET_01" or "0" resolve to a row; other names log and return null.
				result = Rows[(int)System.Enum.Parse(typeof(rowIds), rowString)];
			}
			
			catch (System.ArgumentException) {
			  Debug.LogError(rowString + " is not a member of the rowIds enumeration.");
			}
			return result;
		}
	}
}
