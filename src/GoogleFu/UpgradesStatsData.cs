/*
 * Holds upgrade stat rows, each built from nine string cells in a fixed order. IGPID, LEVEL and
 * UPGRADECOST become ints, VALUE1 and VALUE2 become floats, and TYPE, NAME, DESCRIPTION and ICON
 * stay text; a cell that fails to parse is logged and its field keeps 0. Rows are added with
 * AddRowGeneric, removed with Clear and read with GetRow, which uses a key's ordinal in the
 * 100-member rowIds as the index into Rows. The keys run in five blocks of twenty (LIFE, SEED,
 * MAGNET, DASH, KATA), so rows must be loaded in that block and level order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;


namespace GoogleFu {
	[System.Serializable]
	public class UpgradesStatsRow {
		static Dictionary<string,int> AttrMap;

		public int _IGPID;
		public string _TYPE;
		public string _NAME;
		public int _LEVEL;
		public float _VALUE1;
		public float _VALUE2;
		public string _DESCRIPTION;
		public int _UPGRADECOST;
		public string _ICON;
		public UpgradesStatsRow( 
		          string __IGPID 
		        , string __TYPE 
		        , string __NAME 
		        , string __LEVEL 
		        , string __VALUE1 
		        , string __VALUE2 
		        , string __DESCRIPTION 
		        , string __UPGRADECOST 
		        , string __ICON 
		    ){
			int IGPIDResult;
			// A blank or non-numeric IGPID is logged and leaves 0, so several rows can end up with
			// IGPID 0.
			if (int.TryParse(__IGPID, out IGPIDResult)){	_IGPID = IGPIDResult ;}else{ Debug.LogError("Failed To Convert IGPID string: " + __IGPID + " to int");	}
			_TYPE = __TYPE		;			
			_NAME = __NAME		;			
			int LEVELResult;
			// LEVEL comes from its own cell; it is not taken from the _01 to _20 suffix of the
			// key.
			if (int.TryParse(__LEVEL, out LEVELResult)){	_LEVEL = LEVELResult ;}else{ Debug.LogError("Failed To Convert LEVEL string: " + __LEVEL + " to int");	}
			// VALUE1 and VALUE2 are parsed with the invariant culture's number format.
			float VALUE1Result;
			if (float.TryParse(__VALUE1, NumberStyles.Float, CultureInfo.InvariantCulture, out VALUE1Result)){	_VALUE1 = VALUE1Result ;}else{ Debug.LogError("Failed To Convert VALUE1 string: " + __VALUE1 + " to float");	}
			float VALUE2Result;
			if (float.TryParse(__VALUE2, NumberStyles.Float, CultureInfo.InvariantCulture, out VALUE2Result)){	_VALUE2 = VALUE2Result ;}else{ Debug.LogError("Failed To Convert VALUE2 string: " + __VALUE2 + " to float");	}
			_DESCRIPTION = __DESCRIPTION		;			
			int UPGRADECOSTResult;
			// Parsed as an integer with the current culture, so "250" works but "250.0" fails and
			// leaves _UPGRADECOST at 0.
			if (int.TryParse(__UPGRADECOST, out UPGRADECOSTResult)){	_UPGRADECOST = UPGRADECOSTResult ;}else{ Debug.LogError("Failed To Convert UPGRADECOST string: " + __UPGRADECOST + " to int");	}
			_ICON = __ICON		;			

    	}


    	/// <summary>
    	/// Matches column names regardless of case, so "value1" returns _VALUE1 as text. An unknown
    	/// name returns the empty string, and a null text field throws at ToString.
    	/// </summary>
    	public string GetStringData(string colID){
			string returnString=string.Empty;
			switch(colID.ToUpper()){
				case "IGPID":
				returnString=this._IGPID.ToString();
				break;
				case "TYPE":
				returnString=this._TYPE.ToString();
				break;
				case "NAME":
				returnString=this._NAME.ToString();
				break;
				case "LEVEL":
				returnString=this._LEVEL.ToString();
				break;
				case "VALUE1":
				returnString=this._VALUE1.ToString();
				break;
				case "VALUE2":
				returnString=this._VALUE2.ToString();
				break;
				case "DESCRIPTION":
				returnString=this._DESCRIPTION.ToString();
				break;
				case "UPGRADECOST":
				returnString=this._UPGRADECOST.ToString();
				break;
				case "ICON":
				returnString=this._ICON.ToString();
				break;
			}
			return returnString;
		}

		/// <summary>
		/// Joins all nine columns as "{NAME : value} " pairs in declaration order.
		/// </summary>
		public override string ToString() {
			string returnString=string.Empty;
			returnString=returnString+ "{IGPID : " + this._IGPID.ToString() + "} ";
			returnString=returnString+ "{TYPE : " + this._TYPE.ToString() + "} ";
			returnString=returnString+ "{NAME : " + this._NAME.ToString() + "} ";
			returnString=returnString+ "{LEVEL : " + this._LEVEL.ToString() + "} ";
			returnString=returnString+ "{VALUE1 : " + this._VALUE1.ToString() + "} ";
			returnString=returnString+ "{VALUE2 : " + this._VALUE2.ToString() + "} ";
			returnString=returnString+ "{DESCRIPTION : " + this._DESCRIPTION.ToString() + "} ";
			returnString=returnString+ "{UPGRADECOST : " + this._UPGRADECOST.ToString() + "} ";
			returnString=returnString+ "{ICON : " + this._ICON.ToString() + "} ";
			return returnString;

		}
	}
	/// <summary>
	/// Rows[i] is the row for rowIds member i only when rows are added in enumeration order after a
	/// Clear.
	/// </summary>
	public class UpgradesStats: GoogleFuComponentBase {
		/// <summary>
		/// Parallel to rowIds: index 20 is SEED_01, 40 is MAGNET_01, 60 is DASH_01 and 80 is
		/// KATA_01.
		/// </summary>
		public string[] rowNames = new string[] {
			 "LIFE_01"
			,"LIFE_02"
			,"LIFE_03"
			,"LIFE_04"
			,"LIFE_05"
			,"LIFE_06"
			,"LIFE_07"
			,"LIFE_08"
			,"LIFE_09"
			,"LIFE_10"
			,"LIFE_11"
			,"LIFE_12"
			,"LIFE_13"
			,"LIFE_14"
			,"LIFE_15"
			,"LIFE_16"
			,"LIFE_17"
			,"LIFE_18"
			,"LIFE_19"
			,"LIFE_20"
			,"SEED_01"
			,"SEED_02"
			,"SEED_03"
			,"SEED_04"
			,"SEED_05"
			,"SEED_06"
			,"SEED_07"
			,"SEED_08"
			,"SEED_09"
			,"SEED_10"
			,"SEED_11"
			,"SEED_12"
			,"SEED_13"
			,"SEED_14"
			,"SEED_15"
			,"SEED_16"
			,"SEED_17"
			,"SEED_18"
			,"SEED_19"
			,"SEED_20"
			,"MAGNET_01"
			,"MAGNET_02"
			,"MAGNET_03"
			,"MAGNET_04"
			,"MAGNET_05"
			,"MAGNET_06"
			,"MAGNET_07"
			,"MAGNET_08"
			,"MAGNET_09"
			,"MAGNET_10"
			,"MAGNET_11"
			,"MAGNET_12"
			,"MAGNET_13"
			,"MAGNET_14"
			,"MAGNET_15"
			,"MAGNET_16"
			,"MAGNET_17"
			,"MAGNET_18"
			,"MAGNET_19"
			,"MAGNET_20"
			,"DASH_01"
			,"DASH_02"
			,"DASH_03"
			,"DASH_04"
			,"DASH_05"
			,"DASH_06"
			,"DASH_07"
			,"DASH_08"
			,"DASH_09"
			,"DASH_10"
			,"DASH_11"
			,"DASH_12"
			,"DASH_13"
			,"DASH_14"
			,"DASH_15"
			,"DASH_16"
			,"DASH_17"
			,"DASH_18"
			,"DASH_19"
			,"DASH_20"
			,"KATA_01"
			,"KATA_02"
			,"KATA_03"
			,"KATA_04"
			,"KATA_05"
			,"KATA_06"
			,"KATA_07"
			,"KATA_08"
			,"KATA_09"
			,"KATA_10"
			,"KATA_11"
			,"KATA_12"
			,"KATA_13"
			,"KATA_14"
			,"KATA_15"
			,"KATA_16"
			,"KATA_17"
			,"KATA_18"
			,"KATA_19"
			,"KATA_20"

		};
		public List<UpgradesStatsRow> Rows = new List<UpgradesStatsRow>();

		/// <summary>
		/// input[0] to input[8] feed IGPID, TYPE, NAME, LEVEL, VALUE1, VALUE2, DESCRIPTION,
		/// UPGRADECOST and ICON. Fewer than nine cells throws before anything is added, and extra
		/// cells are ignored.
		/// </summary>
		public override void AddRowGeneric( List<string> input){
			Rows.Add(new UpgradesStatsRow (

			                    input[0]
			                  , input[1]
			                  , input[2]
			                  , input[3]
			                  , input[4]
			                  , input[5]
			                  , input[6]
			                  , input[7]
			                  , input[8]

			        ));
		}
		/// <summary>
		/// Needed before a reload, because AddRowGeneric only appends, and GetRow would otherwise
		/// keep returning the first rows loaded.
		/// </summary>
		public override void Clear(){
			Rows.Clear();
		}

		/// <summary>
		/// Gets a row from a rowString or rowID, where RowString is the pretty text one and rowID is the enumerated value of it
		/// </summary>
		/// <returns>The row.</returns>
		/// <param name="rowID">Row I.</param>
		public UpgradesStatsRow GetRow(rowIds rowID){
			UpgradesStatsRow returnRow = null;
			try{
				// Block and level give the index, so DASH_05 is 60 + 4 = 64.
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
		public UpgradesStatsRow GetRow(string rowString){
			UpgradesStatsRow returnRow = null;
			try{
				// Matches the name case-sensitively, so "dash_05" fails and is logged. Enum.Parse
				// accepts "64" as ordinal 64, and a null key is caught and logged, returning null.
				returnRow =  this.Rows[(int)(System.Enum.Parse(typeof(rowIds), rowString))];
			}
			catch (System.ArgumentException){
				Debug.LogError(rowString + " is not a member of the rowIds enumeration.");
			}
			return returnRow;
		}

		/// <summary>
		/// Members appended at the end keep existing indices, while a member inserted inside a
		/// block shifts every later key to another row.
		/// </summary>
		public enum rowIds { 
			 LIFE_01
			,LIFE_02
			,LIFE_03
			,LIFE_04
			,LIFE_05
			,LIFE_06
			,LIFE_07
			,LIFE_08
			,LIFE_09
			,LIFE_10
			,LIFE_11
			,LIFE_12
			,LIFE_13
			,LIFE_14
			,LIFE_15
			,LIFE_16
			,LIFE_17
			,LIFE_18
			,LIFE_19
			,LIFE_20
			,SEED_01
			,SEED_02
			,SEED_03
			,SEED_04
			,SEED_05
			,SEED_06
			,SEED_07
			,SEED_08
			,SEED_09
			,SEED_10
			,SEED_11
			,SEED_12
			,SEED_13
			,SEED_14
			,SEED_15
			,SEED_16
			,SEED_17
			,SEED_18
			,SEED_19
			,SEED_20
			,MAGNET_01
			,MAGNET_02
			,MAGNET_03
			,MAGNET_04
			,MAGNET_05
			,MAGNET_06
			,MAGNET_07
			,MAGNET_08
			,MAGNET_09
			,MAGNET_10
			,MAGNET_11
			,MAGNET_12
			,MAGNET_13
			,MAGNET_14
			,MAGNET_15
			,MAGNET_16
			,MAGNET_17
			,MAGNET_18
			,MAGNET_19
			,MAGNET_20
			,DASH_01
			,DASH_02
			,DASH_03
			,DASH_04
			,DASH_05
			,DASH_06
			,DASH_07
			,DASH_08
			,DASH_09
			,DASH_10
			,DASH_11
			,DASH_12
			,DASH_13
			,DASH_14
			,DASH_15
			,DASH_16
			,DASH_17
			,DASH_18
			,DASH_19
			,DASH_20
			,KATA_01
			,KATA_02
			,KATA_03
			,KATA_04
			,KATA_05
			,KATA_06
			,KATA_07
			,KATA_08
			,KATA_09
			,KATA_10
			,KATA_11
			,KATA_12
			,KATA_13
			,KATA_14
			,KATA_15
			,KATA_16
			,KATA_17
			,KATA_18
			,KATA_19
			,KATA_20

		}
	}
	
}
