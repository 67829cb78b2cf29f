using UnityEngine;
using System.Collections.Generic;

namespace GoogleFu{	
	/// <summary>
	/// One people-collection reward; _ID is the key of the reward flag in the save.
	/// </summary>
	[System.Serializable]
	public class CollectionStatsRow
	{
		public string _ID;
		public string _REWARDTYPE;
		public int _REWARDVAL;
		
		// class constructor, all inputs are string as export from google sheet directly
		public CollectionStatsRow(
			string __ID, 
			string __REWARDTYPE, 
			string __REWARDVAL)
		{
			_ID = __ID;
			_REWARDTYPE = __REWARDTYPE;
			int __outREWARDVAL;
			if(int.TryParse(__REWARDVAL, out __outREWARDVAL)){
				_REWARDVAL = __outREWARDVAL;
			} else {
				Debug.LogError("Failed To Convert REWARDVAL string: " + __REWARDVAL + " to int");
			};
		}
		
		
		// A generic data getter based on its string name
		public string GetStringData(string colID){
			string output = string.Empty;
			switch (colID.ToUpper()){
			case "ID":
				output = _ID.ToString();
			break;
			case "REWARDTYPE":
				output = _REWARDTYPE.ToString();
			break;
			case "REWARDVAL":
				output = _REWARDVAL.ToString();
			break;
			}
			return output;
						
		}
		
		public override string ToString(){
			string temp = string.Empty;
			temp += "{ID : " + _ID.ToString() + "} ";
			temp += "{REWARDTYPE : " + _REWARDTYPE.ToString() + "} ";
			temp += "{REWARDVAL : " + _REWARDVAL.ToString() + "} ";
			return temp;
		}
	}	


	/// <summary>
	/// Collection rewards COL_01, COL_02, ...; the listing walks the ids from 01 and stops at the first
	/// one not in rowIds, so the numbers must run without a gap.
	/// </summary>
	public class CollectionStats : GoogleFuComponentBase
	{
		// a memeber to hold the very row IDs predefined in the GooleSheetURL
		public string[] rowNames = {
			 "COL_01"
			,"COL_02"
			,"COL_03"
		};
		
		// create our enumeration 
		public enum rowIds {
			 COL_01
			,COL_02
			,COL_03
		}
		
		public List<CollectionStatsRow> Rows = new List<CollectionStatsRow>();
		
		// a method to add a single row as a pass from T-Type Component
		public override void AddRowGeneric(List<string> input){
			// Expects at least 3 cells in sheet column order.
			Rows.Add(new CollectionStatsRow(
				input[0]
				,input[1]
				,input[2]
			));
		}
		public override void Clear()
		{
			Rows.Clear();
		}
		
		// member function with return type based on the enum
		public CollectionStatsRow GetRow(rowIds rowID){
			CollectionStatsRow result = null;
			try{
				result = Rows[(int)rowID];
			}
			catch (KeyNotFoundException ke){
				Debug.LogError(rowID + " not found: " + ke.Message);
			}
			return result;
		}
		// member function with return by parsing input string to the enum
		public CollectionStatsRow GetRow(string rowString){
			CollectionStatsRow result = null;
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
