using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

namespace GoogleFu{	
	/// <summary>
	/// One consumable taken into a run; _TYPE is its ConsumablesType name, _COST its price in coins.
	/// </summary>
	[System.Serializable]
	public class ConsumablesStatsRow
	{
		public string _NAME;
		public string _TYPE;
		public float _VALUE;
		public int _COST;
		public string _DESCRIPTION;
		public string _ICON;
		
		// class constructor, all inputs are string as export from google sheet directly
		public ConsumablesStatsRow(
			string __NAME, 
			string __TYPE, 
			string __VALUE, 
			string __COST, 
			string __DESCRIPTION, 
			string __ICON)
		{
			_NAME = __NAME;
			_TYPE = __TYPE;
			float __outVALUE;
			// Read with the invariant culture, as in the other tables.
			if(float.TryParse(__VALUE, NumberStyles.Float, CultureInfo.InvariantCulture, out __outVALUE)){
				_VALUE = __outVALUE;
			} else {
				Debug.LogError("Failed To Convert VALUE string: " + __VALUE + " to float");
			};
			int __outCOST;
			if(int.TryParse(__COST, out __outCOST)){
				_COST = __outCOST;
			} else {
				Debug.LogError("Failed To Convert COST string: " + __COST + " to int");
			};
			_DESCRIPTION = __DESCRIPTION;
			_ICON = __ICON;
		}
		
		
		// A generic data getter based on its string name
		public string GetStringData(string colID){
			string output = string.Empty;
			switch (colID.ToUpper()){
			case "NAME":
				output = _NAME.ToString();
			break;
			case "TYPE":
				output = _TYPE.ToString();
			break;
			case "VALUE":
				output = _VALUE.ToString();
			break;
			case "COST":
				output = _COST.ToString();
			break;
			case "DESCRIPTION":
				output = _DESCRIPTION.ToString();
			break;
			case "ICON":
				output = _ICON.ToString();
			break;
			}
			return output;
						
		}
		
		public override string ToString(){
			string temp = string.Empty;
			temp += "{NAME : " + _NAME.ToString() + "} ";
			temp += "{TYPE : " + _TYPE.ToString() + "} ";
			temp += "{VALUE : " + _VALUE.ToString() + "} ";
			temp += "{COST : " + _COST.ToString() + "} ";
			temp += "{DESCRIPTION : " + _DESCRIPTION.ToString() + "} ";
			temp += "{ICON : " + _ICON.ToString() + "} ";
			return temp;
		}
	}	


	/// <summary>
	/// Consumables the power-up page sells, one row per ConsumablesType name, in the enum's order;
	/// RESURRECT has none (the run's revive costs a coupon).
	/// </summary>
	public class ConsumablesStats : GoogleFuComponentBase
	{
		// a memeber to hold the very row IDs predefined in the GooleSheetURL
		public string[] rowNames = {
			 "ADDLIFE"
			,"PUPSEX"
			,"DASHSTART"
			,"EXTRAEXP"
		};
		
		// create our enumeration 
		public enum rowIds {
			 ADDLIFE
			,PUPSEX
			,DASHSTART
			,EXTRAEXP
		}
		
		public List<ConsumablesStatsRow> Rows = new List<ConsumablesStatsRow>();
		
		// a method to add a single row as a pass from T-Type Component
		public override void AddRowGeneric(List<string> input){
			// Expects at least 6 cells in sheet column order.
			Rows.Add(new ConsumablesStatsRow(
				input[0]
				,input[1]
				,input[2]
				,input[3]
				,input[4]
				,input[5]
			));
		}
		public override void Clear()
		{
			Rows.Clear();
		}
		
		// member function with return type based on the enum
		public ConsumablesStatsRow GetRow(rowIds rowID){
			ConsumablesStatsRow result = null;
			try{
				result = Rows[(int)rowID];
			}
			catch (KeyNotFoundException ke){
				Debug.LogError(rowID + " not found: " + ke.Message);
			}
			return result;
		}
		// member function with return by parsing input string to the enum
		public ConsumablesStatsRow GetRow(string rowString){
			ConsumablesStatsRow result = null;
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
