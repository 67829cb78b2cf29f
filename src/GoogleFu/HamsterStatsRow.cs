/*
 * Turns each spreadsheet row of hamster stats, given as 21 strings, into typed fields, and keeps a
 * list of such rows on a component so they can be looked up by row id. HamsterStats.AddRowGeneric
 * passes one list of cell strings to the HamsterStatsRow constructor. The constructor parses the
 * numeric cells and logs any cell that fails instead of throwing. Rows are stored in the order
 * they arrive. Both GetRow overloads find a row by the position of its id in the rowIds enum, so
 * rows must be added in that enum's order. Clear empties the list before a reload.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

namespace GoogleFu{	
	/// <summary>
	/// Marking the class serializable lets Unity store instances that sit in serialized fields,
	/// such as the Rows list below, together with their public fields.
	/// </summary>
	[System.Serializable]
	public class HamsterStatsRow
	{
		/// <summary>
		/// Fields are filled in declaration order, which is also the column order AddRowGeneric
		/// relies on: input[0] becomes _HAMSTERID and input[20] becomes _PRIORITY.
		/// </summary>
		public string _HAMSTERID;
		public string _NAME;
		public int _LEVEL;
		public float _TIMELIFE;
		public float _TIMECONSUMSP;
		public float _TIMEBARSIZE;
		public float _KATAEN;
		public float _KATABARSIZE;
		public float _KATACONSUMSP;
		public float _SPEED;
		public int _JUMP;
		public float _DASHSPEED;
		public float _DASHTIME;
		public float _MAGNETSIZE;
		public string _SKIN;
		public string _SKILL;
		public int _COST;
		public string _DESCRIPTION;
		public string _UPGRADEDESC;
		public int _GRADE;
		public int _PRIORITY;
				
		static Dictionary<string, int> _StringToOrdinalMap = null;
		
		// class constructor, all inputs are string as export from google sheet directly
		public HamsterStatsRow(
			string __HAMSTERID, 
			string __NAME, 
			string __LEVEL, 
			string __TIMELIFE, 
			string __TIMECONSUMSP, 
			string __TIMEBARSIZE, 
			string __KATAEN, 
			string __KATABARSIZE, 
			string __KATACONSUMSP, 
			string __SPEED, 
			string __JUMP, 
			string __DASHSPEED, 
			string __DASHTIME, 
			string __MAGNETSIZE, 
			string __SKIN, 
			string __SKILL, 
			string __COST, 
			string __DESCRIPTION, 
			string __UPGRADEDESC, 
			string __GRADE, 
			string __PRIORITY)
		{
			// Text columns are copied exactly as given, with no trimming or conversion.
			_HAMSTERID = __HAMSTERID;
			_NAME = __NAME;
			int __outLEVEL;
			// int.TryParse is called with no culture here, so it uses the current culture's
			// integer rules. A cell such as "2.0" or an empty cell fails, and _LEVEL then keeps
			// its default of 0.
			if(int.TryParse(__LEVEL, out __outLEVEL)){
				_LEVEL = __outLEVEL;
			} else {
				// The failure is only logged, so construction goes on and the rest of the row
				// still loads.
				Debug.LogError("Failed To Convert LEVEL string: " + __LEVEL + " to int");
			};
			float __outTIMELIFE;
			// Read with the invariant culture, so "1.5" is read the same on every device.
			if(float.TryParse(__TIMELIFE, NumberStyles.Float, CultureInfo.InvariantCulture, out __outTIMELIFE)){
				_TIMELIFE = __outTIMELIFE;
			} else {
				Debug.LogError("Failed To Convert TIMELIFE string: " + __TIMELIFE + " to float");
			};
			float __outTIMECONSUMSP;
			// NumberStyles.Float allows surrounding white space, a leading sign, a decimal point
			// and an exponent. So "1e2" reads as 100, while a thousands separator such as "1,000"
			// fails and leaves the field at 0.
			if(float.TryParse(__TIMECONSUMSP, NumberStyles.Float, CultureInfo.InvariantCulture, out __outTIMECONSUMSP)){
				_TIMECONSUMSP = __outTIMECONSUMSP;
			} else {
				Debug.LogError("Failed To Convert TIMECONSUMSP string: " + __TIMECONSUMSP + " to float");
			};
			float __outTIMEBARSIZE;
			if(float.TryParse(__TIMEBARSIZE, NumberStyles.Float, CultureInfo.InvariantCulture, out __outTIMEBARSIZE)){
				_TIMEBARSIZE = __outTIMEBARSIZE;
			} else {
				Debug.LogError("Failed To Convert TIMEBARSIZE string: " + __TIMEBARSIZE + " to float");
			};
			float __outKATAEN;
			if(float.TryParse(__KATAEN, NumberStyles.Float, CultureInfo.InvariantCulture, out __outKATAEN)){
				_KATAEN = __outKATAEN;
			} else {
				Debug.LogError("Failed To Convert KATAEN string: " + __KATAEN + " to float");
			};
			float __outKATABARSIZE;
			if(float.TryParse(__KATABARSIZE, NumberStyles.Float, CultureInfo.InvariantCulture, out __outKATABARSIZE)){
				_KATABARSIZE = __outKATABARSIZE;
			} else {
				Debug.LogError("Failed To Convert KATABARSIZE string: " + __KATABARSIZE + " to float");
			};
			float __outKATACONSUMSP;
			if(float.TryParse(__KATACONSUMSP, NumberStyles.Float, CultureInfo.InvariantCulture, out __outKATACONSUMSP)){
				_KATACONSUMSP = __outKATACONSUMSP;
			} else {
				Debug.LogError("Failed To Convert KATACONSUMSP string: " + __KATACONSUMSP + " to float");
			};
			float __outSPEED;
			if(float.TryParse(__SPEED, NumberStyles.Float, CultureInfo.InvariantCulture, out __outSPEED)){
				_SPEED = __outSPEED;
			} else {
				Debug.LogError("Failed To Convert SPEED string: " + __SPEED + " to float");
			};
			int __outJUMP;
			// JUMP is an integer column, so a cell like "2.5" fails here and _JUMP stays 0.
			if(int.TryParse(__JUMP, out __outJUMP)){
				_JUMP = __outJUMP;
			} else {
				Debug.LogError("Failed To Convert JUMP string: " + __JUMP + " to int");
			};
			float __outDASHSPEED;
			if(float.TryParse(__DASHSPEED, NumberStyles.Float, CultureInfo.InvariantCulture, out __outDASHSPEED)){
				_DASHSPEED = __outDASHSPEED;
			} else {
				Debug.LogError("Failed To Convert DASHSPEED string: " + __DASHSPEED + " to float");
			};
			float __outDASHTIME;
			if(float.TryParse(__DASHTIME, NumberStyles.Float, CultureInfo.InvariantCulture, out __outDASHTIME)){
				_DASHTIME = __outDASHTIME;
			} else {
				Debug.LogError("Failed To Convert DASHTIME string: " + __DASHTIME + " to float");
			};
			float __outMAGNETSIZE;
			if(float.TryParse(__MAGNETSIZE, NumberStyles.Float, CultureInfo.InvariantCulture, out __outMAGNETSIZE)){
				_MAGNETSIZE = __outMAGNETSIZE;
			} else {
				Debug.LogError("Failed To Convert MAGNETSIZE string: " + __MAGNETSIZE + " to float");
			};
			// Skin and skill stay as raw strings; nothing here checks them against any list.
			_SKIN = __SKIN;
			_SKILL = __SKILL;
			int __outCOST;
			if(int.TryParse(__COST, out __outCOST)){
				_COST = __outCOST;
			} else {
				Debug.LogError("Failed To Convert COST string: " + __COST + " to int");
			};
			_DESCRIPTION = __DESCRIPTION;
			_UPGRADEDESC = __UPGRADEDESC;
			int __outGRADE;
			if(int.TryParse(__GRADE, out __outGRADE)){
				_GRADE = __outGRADE;
			} else {
				Debug.LogError("Failed To Convert GRADE string: " + __GRADE + " to int");
			};
			int __outPRIORITY;
			if(int.TryParse(__PRIORITY, out __outPRIORITY)){
				_PRIORITY = __outPRIORITY;
			} else {
				Debug.LogError("Failed To Convert PRIORITY string: " + __PRIORITY + " to int");
			};
		}
		
		
		// A generic data getter based on its string name
		public string GetStringData(string colID){
			// Stays empty when colID matches no column, for example "SPEEDX".
			string output = string.Empty;
			// Matching ignores case because colID is upper-cased first, so "speed" selects SPEED.
			// colID must not be null, since ToUpper is called on it.
			switch (colID.ToUpper()){
			case "HAMSTERID":
				output = _HAMSTERID.ToString();
			break;
			case "NAME":
				output = _NAME.ToString();
			break;
			case "LEVEL":
				output = _LEVEL.ToString();
			break;
			case "TIMELIFE":
				// Float columns are formatted with the current culture, so 1.5 comes out as "1,5"
				// on a device whose decimal separator is a comma.
				output = _TIMELIFE.ToString();
			break;
			case "TIMECONSUMSP":
				output = _TIMECONSUMSP.ToString();
			break;
			case "TIMEBARSIZE":
				output = _TIMEBARSIZE.ToString();
			break;
			case "KATAEN":
				output = _KATAEN.ToString();
			break;
			case "KATABARSIZE":
				output = _KATABARSIZE.ToString();
			break;
			case "KATACONSUMSP":
				output = _KATACONSUMSP.ToString();
			break;
			case "SPEED":
				output = _SPEED.ToString();
			break;
			case "JUMP":
				output = _JUMP.ToString();
			break;
			case "DASHSPEED":
				output = _DASHSPEED.ToString();
			break;
			case "DASHTIME":
				output = _DASHTIME.ToString();
			break;
			case "MAGNETSIZE":
				output = _MAGNETSIZE.ToString();
			break;
			case "SKIN":
				output = _SKIN.ToString();
			break;
			case "SKILL":
				output = _SKILL.ToString();
			break;
			case "COST":
				output = _COST.ToString();
			break;
			case "DESCRIPTION":
				output = _DESCRIPTION.ToString();
			break;
			case "UPGRADEDESC":
				output = _UPGRADEDESC.ToString();
			break;
			case "GRADE":
				output = _GRADE.ToString();
			break;
			case "PRIORITY":
				output = _PRIORITY.ToString();
			break;
			}
			// The result is always a string, never null. An unknown column returns string.Empty.
			return output;
						
		}
		
		/// <summary>
		/// Builds "{COLUMN : value} " pairs in declaration order, each pair followed by a space.
		/// Every string field is read through ToString, so all of them must be set.
		/// </summary>
		public override string ToString(){
			// Repeated += makes a new string on every step, which is acceptable for 21 short
			// pairs.
			string temp = string.Empty;
			temp += "{HAMSTERID : " + _HAMSTERID.ToString() + "} ";
			temp += "{NAME : " + _NAME.ToString() + "} ";
			temp += "{LEVEL : " + _LEVEL.ToString() + "} ";
			temp += "{TIMELIFE : " + _TIMELIFE.ToString() + "} ";
			temp += "{TIMECONSUMSP : " + _TIMECONSUMSP.ToString() + "} ";
			temp += "{TIMEBARSIZE : " + _TIMEBARSIZE.ToString() + "} ";
			temp += "{KATAEN : " + _KATAEN.ToString() + "} ";
			temp += "{KATABARSIZE : " + _KATABARSIZE.ToString() + "} ";
			temp += "{KATACONSUMSP : " + _KATACONSUMSP.ToString() + "} ";
			temp += "{SPEED : " + _SPEED.ToString() + "} ";
			temp += "{JUMP : " + _JUMP.ToString() + "} ";
			temp += "{DASHSPEED : " + _DASHSPEED.ToString() + "} ";
			temp += "{DASHTIME : " + _DASHTIME.ToString() + "} ";
			temp += "{MAGNETSIZE : " + _MAGNETSIZE.ToString() + "} ";
			temp += "{SKIN : " + _SKIN.ToString() + "} ";
			temp += "{SKILL : " + _SKILL.ToString() + "} ";
			temp += "{COST : " + _COST.ToString() + "} ";
			temp += "{DESCRIPTION : " + _DESCRIPTION.ToString() + "} ";
			temp += "{UPGRADEDESC : " + _UPGRADEDESC.ToString() + "} ";
			temp += "{GRADE : " + _GRADE.ToString() + "} ";
			temp += "{PRIORITY : " + _PRIORITY.ToString() + "} ";
			return temp;
		}
	}	


	/// <summary>
	/// Holds the loaded hamster rows on a component whose base class calls AddRowGeneric and Clear.
	/// Lookups use rowIds positions, not the text in _HAMSTERID.
	/// </summary>
	public class HamsterStats : GoogleFuComponentBase
	{
		// a memeber to hold the very row IDs predefined in the GooleSheetURL
		public string[] rowNames = {
			 "hs01_01"
			,"hs01_02"
			,"hs01_03"
			,"hs01_04"
			,"hs01_05"
			,"hs01_06"
			,"hs01_07"
			,"hs01_08"
			,"hs01_09"
			,"hs01_10"
			,"hs02_01"
			,"hs02_02"
			,"hs02_03"
			,"hs02_04"
			,"hs02_05"
			,"hs02_06"
			,"hs02_07"
			,"hs02_08"
			,"hs02_09"
			,"hs02_10"
			,"hs03_01"
			,"hs03_02"
			,"hs03_03"
			,"hs03_04"
			,"hs03_05"
			,"hs03_06"
			,"hs03_07"
			,"hs03_08"
			,"hs03_09"
			,"hs03_10"
			,"hs04_01"
			,"hs04_02"
			,"hs04_03"
			,"hs04_04"
			,"hs04_05"
			,"hs04_06"
			,"hs04_07"
			,"hs04_08"
			,"hs04_09"
			,"hs04_10"
			,"hs05_01"
			,"hs05_02"
			,"hs05_03"
			,"hs05_04"
			,"hs05_05"
			,"hs05_06"
			,"hs05_07"
			,"hs05_08"
			,"hs05_09"
			,"hs05_10"
			,"hs06_01"
			,"hs06_02"
			,"hs06_03"
			,"hs06_04"
			,"hs06_05"
			,"hs06_06"
			,"hs06_07"
			,"hs06_08"
			,"hs06_09"
			,"hs06_10"
			,"hs07_01"
			,"hs07_02"
			,"hs07_03"
			,"hs07_04"
			,"hs07_05"
			,"hs07_06"
			,"hs07_07"
			,"hs07_08"
			,"hs07_09"
			,"hs07_10"
			,"hs08_01"
			,"hs08_02"
			,"hs08_03"
			,"hs08_04"
			,"hs08_05"
			,"hs08_06"
			,"hs08_07"
			,"hs08_08"
			,"hs08_09"
			,"hs08_10"
		};
		
		// create our enumeration 
		public enum rowIds {
			 /// <summary>
			 /// The ordinals run from 0 to 79 in the same order as rowNames, for example hs01_01 =
			 /// 0, hs02_01 = 10 and hs08_10 = 79. GetRow turns these ordinals into indexes into
			 /// Rows.
			 /// </summary>
			 hs01_01
			,hs01_02
			,hs01_03
			,hs01_04
			,hs01_05
			,hs01_06
			,hs01_07
			,hs01_08
			,hs01_09
			,hs01_10
			,hs02_01
			,hs02_02
			,hs02_03
			,hs02_04
			,hs02_05
			,hs02_06
			,hs02_07
			,hs02_08
			,hs02_09
			,hs02_10
			,hs03_01
			,hs03_02
			,hs03_03
			,hs03_04
			,hs03_05
			,hs03_06
			,hs03_07
			,hs03_08
			,hs03_09
			,hs03_10
			,hs04_01
			,hs04_02
			,hs04_03
			,hs04_04
			,hs04_05
			,hs04_06
			,hs04_07
			,hs04_08
			,hs04_09
			,hs04_10
			,hs05_01
			,hs05_02
			,hs05_03
			,hs05_04
			,hs05_05
			,hs05_06
			,hs05_07
			,hs05_08
			,hs05_09
			,hs05_10
			,hs06_01
			,hs06_02
			,hs06_03
			,hs06_04
			,hs06_05
			,hs06_06
			,hs06_07
			,hs06_08
			,hs06_09
			,hs06_10
			,hs07_01
			,hs07_02
			,hs07_03
			,hs07_04
			,hs07_05
			,hs07_06
			,hs07_07
			,hs07_08
			,hs07_09
			,hs07_10
			,hs08_01
			,hs08_02
			,hs08_03
			,hs08_04
			,hs08_05
			,hs08_06
			,hs08_07
			,hs08_08
			,hs08_09
			,hs08_10
		}
		
		/// <summary>
		/// Each AddRowGeneric call appends exactly one row. Rows[i] is only the row for rowIds
		/// value i when rows arrive in enum order.
		/// </summary>
		public List<HamsterStatsRow> Rows = new List<HamsterStatsRow>();
		
		// a method to add a single row as a pass from T-Type Component
		public override void AddRowGeneric(List<string> input){
			// input needs at least 21 entries, with entry i feeding constructor parameter i. With
			// fewer entries, the list indexer throws before any row is added. Entries past index
			// 20 are ignored.
			Rows.Add(new HamsterStatsRow(
				input[0]
				,input[1]
				,input[2]
				,input[3]
				,input[4]
				,input[5]
				,input[6]
				,input[7]
				,input[8]
				,input[9]
				,input[10]
				,input[11]
				,input[12]
				,input[13]
				,input[14]
				,input[15]
				,input[16]
				,input[17]
				,input[18]
				,input[19]
				,input[20]
			));
		}
		public override void Clear()
		{
			// Only the loaded rows are removed; rowNames and the enum stay as they are, and GetRow
			// finds nothing until rows are added again.
			Rows.Clear();
		}
		
		// member function with return type based on the enum
		public HamsterStatsRow GetRow(rowIds rowID){
			HamsterStatsRow result = null;
			try{
				// The enum value cast to int is used directly as the list index. For example,
				// rowIds.hs02_01 is 10, so this reads Rows[10], the eleventh row added. The row's
				// own _HAMSTERID is never compared with the id.
				result = Rows[(int)rowID];
			}
			catch (KeyNotFoundException ke){
				Debug.LogError(rowID + " not found: " + ke.Message);
			}
			return result;
		}
		// member function with return by parsing input string to the enum
		public HamsterStatsRow GetRow(string rowString){
			HamsterStatsRow result = null;
			try{
				// This Enum.Parse overload is case-sensitive, so "HS01_01" fails. A numeric string
				// such as "12" parses to ordinal 12 and selects Rows[12].
				result = Rows[(int)System.Enum.Parse(typeof(rowIds), rowString)];
			}
			
			catch (System.ArgumentException) {
			  // This handler also receives ArgumentNullException for a null string and
			  // ArgumentOutOfRangeException for an index past the end of Rows, since both derive
			  // from ArgumentException. In each case the message is logged and null is returned.
			  Debug.LogError(rowString + " is not a member of the rowIds enumeration.");
			}
			return result;
		}
	}
}
