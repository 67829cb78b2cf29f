/*
 * Turns one spreadsheet row of mission reward values, given as six strings, into six integer
 * fields. Each cell is parsed with int.TryParse, and a cell that fails is logged and leaves its
 * field at 0. GetStringData returns one field as text by column name, and ToString lists all six
 * for logging.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GoogleFu{	
	[System.Serializable]
	public class MissionRewardStatsRow
	{
		/// <summary>
		/// All six fields are integers, filled from input columns 0 to 5 in this order.
		/// </summary>
		public int _COINS;
		public int _GEMS;
		public int _COUPONS;
		public int _COINSRATE;
		public int _GEMSRATE;
		public int _COUPONSRATE;
				
		static Dictionary<string, int> _StringToOrdinalMap = null;
		
		// class constructor, all inputs are string as export from google sheet directly
		public MissionRewardStatsRow(
			string __COINS, 
			string __GEMS, 
			string __COUPONS, 
			string __COINSRATE, 
			string __GEMSRATE, 
			string __COUPONSRATE)
		{
			int __outCOINS;
			// Parsed with the current culture's integer rules, so "10.5", "1,000" or an empty cell
			// fail and leave _COINS at 0.
			if(int.TryParse(__COINS, out __outCOINS)){
				_COINS = __outCOINS;
			} else {
				// Only logged, so the remaining cells are still parsed.
				Debug.LogError("Failed To Convert COINS string: " + __COINS + " to int");
			};
			int __outGEMS;
			if(int.TryParse(__GEMS, out __outGEMS)){
				_GEMS = __outGEMS;
			} else {
				Debug.LogError("Failed To Convert GEMS string: " + __GEMS + " to int");
			};
			int __outCOUPONS;
			if(int.TryParse(__COUPONS, out __outCOUPONS)){
				_COUPONS = __outCOUPONS;
			} else {
				Debug.LogError("Failed To Convert COUPONS string: " + __COUPONS + " to int");
			};
			int __outCOINSRATE;
			if(int.TryParse(__COINSRATE, out __outCOINSRATE)){
				_COINSRATE = __outCOINSRATE;
			} else {
				Debug.LogError("Failed To Convert COINSRATE string: " + __COINSRATE + " to int");
			};
			int __outGEMSRATE;
			if(int.TryParse(__GEMSRATE, out __outGEMSRATE)){
				_GEMSRATE = __outGEMSRATE;
			} else {
				Debug.LogError("Failed To Convert GEMSRATE string: " + __GEMSRATE + " to int");
			};
			int __outCOUPONSRATE;
			if(int.TryParse(__COUPONSRATE, out __outCOUPONSRATE)){
				_COUPONSRATE = __outCOUPONSRATE;
			} else {
				Debug.LogError("Failed To Convert COUPONSRATE string: " + __COUPONSRATE + " to int");
			};
		}
		
		
		// A generic data getter based on its string name
		public string GetStringData(string colID){
			string output = string.Empty;
			// Lookup ignores case, so "gems" selects GEMS. colID must not be null.
			switch (colID.ToUpper()){
			case "COINS":
				output = _COINS.ToString();
			break;
			case "GEMS":
				output = _GEMS.ToString();
			break;
			case "COUPONS":
				output = _COUPONS.ToString();
			break;
			case "COINSRATE":
				output = _COINSRATE.ToString();
			break;
			case "GEMSRATE":
				output = _GEMSRATE.ToString();
			break;
			case "COUPONSRATE":
				output = _COUPONSRATE.ToString();
			break;
			}
			// An unknown column name returns an empty string rather than null.
			return output;
						
		}
		
		public override string ToString(){
			// Builds "{COINS : 5} {GEMS : 0} ..." style text in field order. Every pair ends with
			// a space.
			string temp = string.Empty;
			temp += "{COINS : " + _COINS.ToString() + "} ";
			temp += "{GEMS : " + _GEMS.ToString() + "} ";
			temp += "{COUPONS : " + _COUPONS.ToString() + "} ";
			temp += "{COINSRATE : " + _COINSRATE.ToString() + "} ";
			temp += "{GEMSRATE : " + _GEMSRATE.ToString() + "} ";
			temp += "{COUPONSRATE : " + _COUPONSRATE.ToString() + "} ";
			return temp;
		}
	}	

}
