using System;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;


namespace GoogleFu {
	[System.Serializable]
	public class PowerupExtendStatsRow {
		static Dictionary<string,int> AttrMap;

		public string _TYPE;
		public float _VALUE;
		public PowerupExtendStatsRow( 
		          string __TYPE 
		        , string __VALUE 
		    ){
			_TYPE = __TYPE		;			
			float VALUEResult;
			if (float.TryParse(__VALUE, NumberStyles.Float, CultureInfo.InvariantCulture, out VALUEResult)){	_VALUE = VALUEResult ;}else{ Debug.LogError("Failed To Convert VALUE string: " + __VALUE + " to float");	}

    	}


    	public string GetStringData(string colID){
			string returnString=string.Empty;
			switch(colID.ToUpper()){
				case "TYPE":
				returnString=this._TYPE.ToString();
				break;
				case "VALUE":
				returnString=this._VALUE.ToString();
				break;
			}
			return returnString;
		}

		public override string ToString() {
			string returnString=string.Empty;
			returnString=returnString+ "{TYPE : " + this._TYPE.ToString() + "} ";
			returnString=returnString+ "{VALUE : " + this._VALUE.ToString() + "} ";
			return returnString;

		}
	}
	/// <summary>
	/// Built-in table of four rows, not loaded from a sheet. There is a single shared instance,
	/// reached through Instance.
	/// </summary>
	public sealed class PowerupExtendStats {
		public string[] rowNames = new string[] {
			"DASH"			
			,"MAGNET"			
			,"LIFE"			
			,"RAIN"			

		};
		public List<PowerupExtendStatsRow> Rows = new List<PowerupExtendStatsRow>();
		/// <summary>
		/// The Add order must match rowIds, because GetRow indexes Rows by the enum ordinal: DASH
		/// is 0 and RAIN is 3.
		/// </summary>
		private PowerupExtendStats(){
			Rows.Add(new PowerupExtendStatsRow ("DASH","2"));
			Rows.Add(new PowerupExtendStatsRow ("MAGNET","2"));
			Rows.Add(new PowerupExtendStatsRow ("LIFE","20"));
			Rows.Add(new PowerupExtendStatsRow ("RAIN","2"));
		}

		/// <summary>
		/// Created on first access through the nested holder class, so the rows exist before any
		/// caller can see the instance.
		/// </summary>
		public static PowerupExtendStats Instance{
			get{
				return NestedPowerupExtendStats.instance;
			}
		}
		/// <summary>
		/// Gets a row from a rowString or rowID, where RowString is the pretty text one and rowID is the enumerated value of it
		/// </summary>
		/// <returns>The row.</returns>
		/// <param name="rowID">Row I.</param>
		public PowerupExtendStatsRow GetRow(rowIds rowID){
			PowerupExtendStatsRow returnRow = null;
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
		public PowerupExtendStatsRow GetRow(string rowString){
			PowerupExtendStatsRow returnRow = null;
			try{
				returnRow =  this.Rows[(int)(System.Enum.Parse(typeof(rowIds), rowString))];
			}
			catch (System.ArgumentException){
				Debug.LogError(rowString + " is not a member of the rowIds enumeration.");
			}
			return returnRow;
		}

		/// <summary>
		/// The empty static constructor stops the runtime from initialising the field early, so
		/// creation waits until Instance is first read.
		/// </summary>
		private class NestedPowerupExtendStats{
			static NestedPowerupExtendStats(){
			}
			internal static readonly PowerupExtendStats instance = new PowerupExtendStats();
		}

		public enum rowIds { 
		DASH,
		MAGNET,
		LIFE,
		RAIN
		}
	}
	
}
