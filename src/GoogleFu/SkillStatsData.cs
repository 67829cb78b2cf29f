/*
 * Stores skill stat rows built from six-cell string lists. ID and LEVEL become ints, CD and VAL
 * become floats, and TYPE and VISUAL stay text; each failed parse is logged and its field left at
 * 0. AddRowGeneric appends one row per list and Clear empties Rows. GetRow turns a key from the
 * 31-member rowIds, or its name, into an ordinal and returns the row at that index, so rows must
 * be added in enumeration order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;


namespace GoogleFu {
	[System.Serializable]
	public class SkillStatsRow {
		static Dictionary<string,int> AttrMap;

		public int _ID;
		public int _LEVEL;
		public string _TYPE;
		public float _CD;
		public float _VAL;
		public string _VISUAL;
		public SkillStatsRow( 
		          string __ID 
		        , string __LEVEL 
		        , string __TYPE 
		        , string __CD 
		        , string __VAL 
		        , string __VISUAL 
		    ){
			int IDResult;
			// _ID comes from its own cell, and nothing here ties it to the rowIds key that GetRow
			// uses.
			if (int.TryParse(__ID, out IDResult)){	_ID = IDResult ;}else{ Debug.LogError("Failed To Convert ID string: " + __ID + " to int");	}
			int LEVELResult;
			if (int.TryParse(__LEVEL, out LEVELResult)){	_LEVEL = LEVELResult ;}else{ Debug.LogError("Failed To Convert LEVEL string: " + __LEVEL + " to int");	}
			_TYPE = __TYPE		;			
			float CDResult;
			// NumberStyles.Float admits a sign, a decimal point and an exponent but no thousands
			// separator, so "1.5e1" gives 15 while "1,000" fails and leaves _CD at 0.
			if (float.TryParse(__CD, NumberStyles.Float, CultureInfo.InvariantCulture, out CDResult)){	_CD = CDResult ;}else{ Debug.LogError("Failed To Convert CD string: " + __CD + " to float");	}
			// VAL is read with the invariant culture, a dot being its decimal separator.
			float VALResult;
			if (float.TryParse(__VAL, NumberStyles.Float, CultureInfo.InvariantCulture, out VALResult)){	_VAL = VALResult ;}else{ Debug.LogError("Failed To Convert VAL string: " + __VAL + " to float");	}
			_VISUAL = __VISUAL		;			

    	}


    	/// <summary>
    	/// Column names match regardless of case, and any other name returns the empty string.
    	/// </summary>
    	public string GetStringData(string colID){
			string returnString=string.Empty;
			switch(colID.ToUpper()){
				case "ID":
				returnString=this._ID.ToString();
				break;
				case "LEVEL":
				returnString=this._LEVEL.ToString();
				break;
				case "TYPE":
				returnString=this._TYPE.ToString();
				break;
				case "CD":
				returnString=this._CD.ToString();
				break;
				case "VAL":
				returnString=this._VAL.ToString();
				break;
				case "VISUAL":
				returnString=this._VISUAL.ToString();
				break;
			}
			return returnString;
		}

		public override string ToString() {
			string returnString=string.Empty;
			returnString=returnString+ "{ID : " + this._ID.ToString() + "} ";
			returnString=returnString+ "{LEVEL : " + this._LEVEL.ToString() + "} ";
			returnString=returnString+ "{TYPE : " + this._TYPE.ToString() + "} ";
			returnString=returnString+ "{CD : " + this._CD.ToString() + "} ";
			returnString=returnString+ "{VAL : " + this._VAL.ToString() + "} ";
			returnString=returnString+ "{VISUAL : " + this._VISUAL.ToString() + "} ";
			return returnString;

		}
	}
	public class SkillStats: GoogleFuComponentBase {
		public string[] rowNames = new string[] {
			 "SKILL_101"
			,"SKILL_201"
			,"SKILL_202"
			,"SKILL_203"
			,"SKILL_204"
			,"SKILL_205"
			,"SKILL_206"
			,"SKILL_207"
			,"SKILL_208"
			,"SKILL_209"
			,"SKILL_210"
			,"SKILL_301"
			,"SKILL_302"
			,"SKILL_303"
			,"SKILL_304"
			,"SKILL_305"
			,"SKILL_306"
			,"SKILL_307"
			,"SKILL_308"
			,"SKILL_309"
			,"SKILL_310"
			,"SKILL_401"
			,"SKILL_402"
			,"SKILL_403"
			,"SKILL_404"
			,"SKILL_405"
			,"SKILL_406"
			,"SKILL_407"
			,"SKILL_408"
			,"SKILL_409"
			,"SKILL_410"

		};
		public List<SkillStatsRow> Rows = new List<SkillStatsRow>();

		/// <summary>
		/// input[0] to input[5] feed ID, LEVEL, TYPE, CD, VAL and VISUAL in that order. A list
		/// shorter than six throws before Rows changes.
		/// </summary>
		public override void AddRowGeneric( List<string> input){
			Rows.Add(new SkillStatsRow (

			                    input[0]
			                  , input[1]
			                  , input[2]
			                  , input[3]
			                  , input[4]
			                  , input[5]

			        ));
		}
		/// <summary>
		/// Needed before a reload, since adding only appends after the rows already held.
		/// </summary>
		public override void Clear(){
			Rows.Clear();
		}

		/// <summary>
		/// Gets a row from a rowString or rowID, where RowString is the pretty text one and rowID is the enumerated value of it
		/// </summary>
		/// <returns>The row.</returns>
		/// <param name="rowID">Row I.</param>
		public SkillStatsRow GetRow(rowIds rowID){
			SkillStatsRow returnRow = null;
			try{
				// The index equals the ordinal: SKILL_101 is 0, SKILL_201 is 1, SKILL_301 is 11
				// and SKILL_410 is 30.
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
		public SkillStatsRow GetRow(string rowString){
			SkillStatsRow returnRow = null;
			try{
				// The name must match a member exactly, including case. A non-member or null is
				// logged and yields null, while a digit string is taken as an ordinal.
				returnRow =  this.Rows[(int)(System.Enum.Parse(typeof(rowIds), rowString))];
			}
			catch (System.ArgumentException){
				Debug.LogError(rowString + " is not a member of the rowIds enumeration.");
			}
			return returnRow;
		}

		/// <summary>
		/// Member order must match rowNames and the order in which rows are added.
		/// </summary>
		public enum rowIds { 
			 SKILL_101
			,SKILL_201
			,SKILL_202
			,SKILL_203
			,SKILL_204
			,SKILL_205
			,SKILL_206
			,SKILL_207
			,SKILL_208
			,SKILL_209
			,SKILL_210
			,SKILL_301
			,SKILL_302
			,SKILL_303
			,SKILL_304
			,SKILL_305
			,SKILL_306
			,SKILL_307
			,SKILL_308
			,SKILL_309
			,SKILL_310
			,SKILL_401
			,SKILL_402
			,SKILL_403
			,SKILL_404
			,SKILL_405
			,SKILL_406
			,SKILL_407
			,SKILL_408
			,SKILL_409
			,SKILL_410

		}
	}
	
}
