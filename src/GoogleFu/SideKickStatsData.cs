/*
 * Holds sidekick stat rows, each built from a list of eleven string cells in a fixed column order.
 * AddRowGeneric passes a list to the SideKickStatsRow constructor, which keeps text cells as given
 * and parses LEVEL, COST and GRADE as ints and SKILLCD as a float. Each cell that fails to parse
 * is logged, and its field stays 0. Rows are found by position: rowIds and rowNames list the same
 * 80 keys in the same order, and both GetRow overloads index Rows with a key's ordinal. Clear
 * empties Rows so a fresh set can be added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;


namespace GoogleFu {
	[System.Serializable]
	public class SideKickStatsRow {
		static Dictionary<string,int> AttrMap;

		/// <summary>
		/// The constructor fills _SIDEKICKID through _GRADE in argument order, and each text column
		/// keeps its raw cell.
		/// </summary>
		public string _SIDEKICKID;
		public string _NAME;
		public int _LEVEL;
		public string _SKIN;
		public string _SKILLTYPE;
		public string _SKILLVAL;
		public float _SKILLCD;
		public int _COST;
		public string _DESCRIPTION;
		public string _UPGRADEDESC;
		public int _GRADE;
		public SideKickStatsRow( 
		          string __SIDEKICKID 
		        , string __NAME 
		        , string __LEVEL 
		        , string __SKIN 
		        , string __SKILLTYPE 
		        , string __SKILLVAL 
		        , string __SKILLCD 
		        , string __COST 
		        , string __DESCRIPTION 
		        , string __UPGRADEDESC 
		        , string __GRADE 
		    ){
			_SIDEKICKID = __SIDEKICKID		;			
			_NAME = __NAME		;			
			int LEVELResult;
			// int.TryParse with no culture uses the current culture and integer style, so "5"
			// parses, but "5.0" or "1,000" fails, is logged and leaves _LEVEL at 0.
			if (int.TryParse(__LEVEL, out LEVELResult)){	_LEVEL = LEVELResult ;}else{ Debug.LogError("Failed To Convert LEVEL string: " + __LEVEL + " to int");	}
			_SKIN = __SKIN		;			
			_SKILLTYPE = __SKILLTYPE		;			
			_SKILLVAL = __SKILLVAL		;			
			// Read with the invariant culture, so "1.5" parses on any device. When it fails, the
			// cooldown stays 0.
			float SKILLCDResult;
			if (float.TryParse(__SKILLCD, NumberStyles.Float, CultureInfo.InvariantCulture, out SKILLCDResult)){	_SKILLCD = SKILLCDResult ;}else{ Debug.LogError("Failed To Convert SKILLCD string: " + __SKILLCD + " to float");	}
			int COSTResult;
			// COST and GRADE follow the same rule as LEVEL, so a blank cost cell reads as 0.
			if (int.TryParse(__COST, out COSTResult)){	_COST = COSTResult ;}else{ Debug.LogError("Failed To Convert COST string: " + __COST + " to int");	}
			_DESCRIPTION = __DESCRIPTION		;			
			_UPGRADEDESC = __UPGRADEDESC		;			
			int GRADEResult;
			if (int.TryParse(__GRADE, out GRADEResult)){	_GRADE = GRADEResult ;}else{ Debug.LogError("Failed To Convert GRADE string: " + __GRADE + " to int");	}

    	}


    	/// <summary>
    	/// Returns one column as text, with the name matched regardless of case, so "skillcd"
    	/// reaches SKILLCD. An unknown name returns the empty string. A null colID, or a null text
    	/// field, throws at ToString.
    	/// </summary>
    	public string GetStringData(string colID){
			string returnString=string.Empty;
			switch(colID.ToUpper()){
				case "SIDEKICKID":
				returnString=this._SIDEKICKID.ToString();
				break;
				case "NAME":
				returnString=this._NAME.ToString();
				break;
				case "LEVEL":
				returnString=this._LEVEL.ToString();
				break;
				case "SKIN":
				returnString=this._SKIN.ToString();
				break;
				case "SKILLTYPE":
				returnString=this._SKILLTYPE.ToString();
				break;
				case "SKILLVAL":
				returnString=this._SKILLVAL.ToString();
				break;
				case "SKILLCD":
				returnString=this._SKILLCD.ToString();
				break;
				case "COST":
				returnString=this._COST.ToString();
				break;
				case "DESCRIPTION":
				returnString=this._DESCRIPTION.ToString();
				break;
				case "UPGRADEDESC":
				returnString=this._UPGRADEDESC.ToString();
				break;
				case "GRADE":
				returnString=this._GRADE.ToString();
				break;
			}
			return returnString;
		}

		/// <summary>
		/// Joins all eleven columns as "{NAME : value} " pairs in declaration order.
		/// </summary>
		public override string ToString() {
			string returnString=string.Empty;
			returnString=returnString+ "{SIDEKICKID : " + this._SIDEKICKID.ToString() + "} ";
			returnString=returnString+ "{NAME : " + this._NAME.ToString() + "} ";
			returnString=returnString+ "{LEVEL : " + this._LEVEL.ToString() + "} ";
			returnString=returnString+ "{SKIN : " + this._SKIN.ToString() + "} ";
			returnString=returnString+ "{SKILLTYPE : " + this._SKILLTYPE.ToString() + "} ";
			returnString=returnString+ "{SKILLVAL : " + this._SKILLVAL.ToString() + "} ";
			returnString=returnString+ "{SKILLCD : " + this._SKILLCD.ToString() + "} ";
			returnString=returnString+ "{COST : " + this._COST.ToString() + "} ";
			returnString=returnString+ "{DESCRIPTION : " + this._DESCRIPTION.ToString() + "} ";
			returnString=returnString+ "{UPGRADEDESC : " + this._UPGRADEDESC.ToString() + "} ";
			returnString=returnString+ "{GRADE : " + this._GRADE.ToString() + "} ";
			return returnString;

		}
	}
	/// <summary>
	/// The n-th AddRowGeneric call after a Clear fills the row for rowIds member n, so rows must be
	/// added in enumeration order.
	/// </summary>
	public class SideKickStats: GoogleFuComponentBase {
		/// <summary>
		/// Parallel to rowIds, so rowNames[i] names Rows[i]; for example, sk02_01 is at index 10.
		/// </summary>
		public string[] rowNames = new string[] {
			 "sk01_01"
			,"sk01_02"
			,"sk01_03"
			,"sk01_04"
			,"sk01_05"
			,"sk01_06"
			,"sk01_07"
			,"sk01_08"
			,"sk01_09"
			,"sk01_10"
			,"sk02_01"
			,"sk02_02"
			,"sk02_03"
			,"sk02_04"
			,"sk02_05"
			,"sk02_06"
			,"sk02_07"
			,"sk02_08"
			,"sk02_09"
			,"sk02_10"
			,"sk03_01"
			,"sk03_02"
			,"sk03_03"
			,"sk03_04"
			,"sk03_05"
			,"sk03_06"
			,"sk03_07"
			,"sk03_08"
			,"sk03_09"
			,"sk03_10"
			,"sk04_01"
			,"sk04_02"
			,"sk04_03"
			,"sk04_04"
			,"sk04_05"
			,"sk04_06"
			,"sk04_07"
			,"sk04_08"
			,"sk04_09"
			,"sk04_10"
			,"sk05_01"
			,"sk05_02"
			,"sk05_03"
			,"sk05_04"
			,"sk05_05"
			,"sk05_06"
			,"sk05_07"
			,"sk05_08"
			,"sk05_09"
			,"sk05_10"
			,"sk06_01"
			,"sk06_02"
			,"sk06_03"
			,"sk06_04"
			,"sk06_05"
			,"sk06_06"
			,"sk06_07"
			,"sk06_08"
			,"sk06_09"
			,"sk06_10"
			,"sk07_01"
			,"sk07_02"
			,"sk07_03"
			,"sk07_04"
			,"sk07_05"
			,"sk07_06"
			,"sk07_07"
			,"sk07_08"
			,"sk07_09"
			,"sk07_10"
			,"sk08_01"
			,"sk08_02"
			,"sk08_03"
			,"sk08_04"
			,"sk08_05"
			,"sk08_06"
			,"sk08_07"
			,"sk08_08"
			,"sk08_09"
			,"sk08_10"

		};
		public List<SideKickStatsRow> Rows = new List<SideKickStatsRow>();

		/// <summary>
		/// Needs at least eleven cells: input[0] to input[10] feed SIDEKICKID, NAME, LEVEL, SKIN,
		/// SKILLTYPE, SKILLVAL, SKILLCD, COST, DESCRIPTION, UPGRADEDESC and GRADE. Extra cells are
		/// ignored, and a shorter list throws before any row is added.
		/// </summary>
		public override void AddRowGeneric( List<string> input){
			Rows.Add(new SideKickStatsRow (

			                    input[0]
			                  , input[1]
			                  , input[2]
			                  , input[3]
			                  , input[4]
			                  , input[5]
			                  , input[6]
			                  , input[7]
			                  , input[8]
			                  , input[9]
			                  , input[10]

			        ));
		}
		/// <summary>
		/// Needed before a reload, because AddRowGeneric only appends; without it, indices 0 to 79
		/// would still hold the first rows loaded.
		/// </summary>
		public override void Clear(){
			Rows.Clear();
		}

		/// <summary>
		/// Gets a row from a rowString or rowID, where RowString is the pretty text one and rowID is the enumerated value of it
		/// </summary>
		/// <returns>The row.</returns>
		/// <param name="rowID">Row I.</param>
		public SideKickStatsRow GetRow(rowIds rowID){
			SideKickStatsRow returnRow = null;
			try{
				// The ordinal is the list index: sk01_01 is 0, sk02_01 is 10 and sk08_10 is 79.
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
		public SideKickStatsRow GetRow(string rowString){
			SideKickStatsRow returnRow = null;
			try{
				// Enum.Parse is case-sensitive here, so "SK01_01" is logged as not a member. A
				// digit string such as "10" parses to ordinal 10 and returns the sk02_01 row. A
				// null rowString raises ArgumentNullException, which this catch also takes, so the
				// method returns null.
				returnRow =  this.Rows[(int)(System.Enum.Parse(typeof(rowIds), rowString))];
			}
			catch (System.ArgumentException){
				Debug.LogError(rowString + " is not a member of the rowIds enumeration.");
			}
			return returnRow;
		}

		/// <summary>
		/// Member order is row order, so a member inserted anywhere but the end moves every later
		/// key onto another row.
		/// </summary>
		public enum rowIds { 
			 sk01_01
			,sk01_02
			,sk01_03
			,sk01_04
			,sk01_05
			,sk01_06
			,sk01_07
			,sk01_08
			,sk01_09
			,sk01_10
			,sk02_01
			,sk02_02
			,sk02_03
			,sk02_04
			,sk02_05
			,sk02_06
			,sk02_07
			,sk02_08
			,sk02_09
			,sk02_10
			,sk03_01
			,sk03_02
			,sk03_03
			,sk03_04
			,sk03_05
			,sk03_06
			,sk03_07
			,sk03_08
			,sk03_09
			,sk03_10
			,sk04_01
			,sk04_02
			,sk04_03
			,sk04_04
			,sk04_05
			,sk04_06
			,sk04_07
			,sk04_08
			,sk04_09
			,sk04_10
			,sk05_01
			,sk05_02
			,sk05_03
			,sk05_04
			,sk05_05
			,sk05_06
			,sk05_07
			,sk05_08
			,sk05_09
			,sk05_10
			,sk06_01
			,sk06_02
			,sk06_03
			,sk06_04
			,sk06_05
			,sk06_06
			,sk06_07
			,sk06_08
			,sk06_09
			,sk06_10
			,sk07_01
			,sk07_02
			,sk07_03
			,sk07_04
			,sk07_05
			,sk07_06
			,sk07_07
			,sk07_08
			,sk07_09
			,sk07_10
			,sk08_01
			,sk08_02
			,sk08_03
			,sk08_04
			,sk08_05
			,sk08_06
			,sk08_07
			,sk08_08
			,sk08_09
			,sk08_10

		}
	}
	
}
