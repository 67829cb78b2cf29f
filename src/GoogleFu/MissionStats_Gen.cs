/*
 * Holds rows of game tables (missions, mission rewards, NPCs, player ranks and prices), each
 * loaded as one list of text cells per row. Each table class receives its rows through
 * AddRowGeneric, which passes the cells by position to a row constructor; that constructor copies
 * text columns and parses numeric ones, logging any cell that fails to parse. Lookups go through a
 * rowIds enum whose numeric value is used directly as the index into Rows, so rows must be added
 * in enum order. Clear empties a table before it is filled again. Row classes also return a
 * field's text by column name and build a one-line dump of all fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
namespace GoogleFu {
	/// <summary>
	/// A table of ten reward rows, each built from six cells by MissionRewardStatsRow.
	/// </summary>
	public class MissionRewardStats : GoogleFuComponentBase {
		/// <summary>
		/// An entry's position is its index in Rows: MRID_01 is 0 and MRID_10 is 9.
		/// </summary>
		public enum rowIds {
			MRID_01,
			MRID_02,
			MRID_03,
			MRID_04,
			MRID_05,
			MRID_06,
			MRID_07,
			MRID_08,
			MRID_09,
			MRID_10,
		};
		/// <summary>
		/// Lists the enum names in the same order, so rowNames[i] names the row held at Rows[i].
		/// </summary>
		public string[] rowNames = { "MRID_01","MRID_02","MRID_03","MRID_04","MRID_05","MRID_06","MRID_07","MRID_08","MRID_09","MRID_10",
		};
		/// <summary>
		/// Rows are stored in the order AddRowGeneric is called, and GetRow assumes that order
		/// matches rowIds.
		/// </summary>
		public List<MissionRewardStatsRow> Rows;
		/// <summary>
		/// Starts with an empty list, so AddRowGeneric and Clear work before any load.
		/// </summary>
		public MissionRewardStats() {
			Rows = new List<MissionRewardStatsRow>();
		}
		/// <summary>
		/// Uses the first six cells by position and ignores any extra ones. A list with fewer than
		/// six cells throws ArgumentOutOfRangeException and no row is added.
		/// </summary>
		public override void AddRowGeneric(List<string> input) {
			Rows.Add(new MissionRewardStatsRow(input[0], input[1], input[2], input[3], input[4], input[5]));
		}
		/// <summary>
		/// Without this, a reload appends after the old rows and GetRow keeps returning the old
		/// ones, because it reads the first positions.
		/// </summary>
		public override void Clear(){
			Rows.Clear();
		}
		/// <summary>
		/// Casts the enum to int and indexes Rows, so MRID_03 reads Rows[2]. The result is whatever
		/// row was loaded third.
		/// </summary>
		public MissionRewardStatsRow GetRow(MissionRewardStats.rowIds rowID) {
			MissionRewardStatsRow temp=null;
			try {
				temp=Rows[(int)rowID];
			} catch(KeyNotFoundException e) {
				Debug.LogError(rowID+" not found: "+e.Message);
			}
			return temp;
		}
		/// <summary>
		/// Enum.Parse is case-sensitive and turns the name into the enum's value, which becomes the
		/// index: "MRID_05" gives 4 and reads Rows[4]. An unknown or null name throws an
		/// ArgumentException subtype, which is logged and yields null. An index past the end of
		/// Rows also throws ArgumentOutOfRangeException, a subtype of ArgumentException, so it logs
		/// the same message and returns null. A digit string such as "2" parses as the value 2.
		/// </summary>
		public MissionRewardStatsRow GetRow(string rowString) {
			MissionRewardStatsRow temp=null;
			try {
				temp=Rows[(int)Enum.Parse(typeof(MissionRewardStats.rowIds),rowString)];
			} catch(System.ArgumentException) {
				Debug.LogError(rowString+" is not a member of the rowIds enumeration.");
			}
			return temp;
		}
	}
	/// <summary>
	/// One mission row whose seven columns arrive in a fixed order from MissionStats.AddRowGeneric.
	/// </summary>
	[Serializable]
	public class MissionStatsRow {
		/// <Summary>
		///A text String that defines the type of task to accomplish.  This will determine what game rule.
		///</Summary>
		public string    _TYPE;
		private static Dictionary<string, int> _TYPEDictionary;
		/// <Summary>
		///The  level of difficutly an the NPC.
		///</Summary>
		public int    _LEVEL;
		/// <Summary>
		///An  int, The required quantity of the TYPE action.
		///</Summary>
		public int    _VALUE;
		/// <Summary>
		///An  int, The ID of the type of reward to be granted upon completion PlayerRewards
		///</Summary>
		public int    _REWARDID;
		/// <Summary>
		///An  string, the name of the opengameservices achievement that is tied to the mission.
		///</Summary>
		public string    _PLAYACHIEVEMENTID;
		/// <Summary>
		///A  localization string, Describe the mission that needs to be accomplished
		///</Summary>
		public string    _DESCRIPTION;
		/// <Summary>
		///An int, that describes the cost in coins to refresh this mission
		///</Summary>
		public int    _REFRESHCOINS;
		/// <summary>
		/// Cells map in order to TYPE, LEVEL, VALUE, REWARDID, PLAYACHIEVEMENTID, DESCRIPTION and
		/// REFRESHCOINS. Text columns are copied as given. Numeric columns go through int.TryParse,
		/// and a failure logs an error and leaves the field at 0, but the row is still built. For
		/// example, "5" stores 5, while "5.0" or "" logs and stores 0.
		/// </summary>
		public MissionStatsRow(string __TYPE,  string __LEVEL,  string __VALUE,  string __REWARDID,  string __PLAYACHIEVEMENTID,  string __DESCRIPTION,  string __REFRESHCOINS) {
		_TYPE = __TYPE;
		int num__LEVEL;
		// int.TryParse with no style argument allows surrounding whitespace and a leading sign but
		// no decimal point or group separator, so "1,000" fails.
		if (int.TryParse(__LEVEL, out num__LEVEL)) {
			_LEVEL = num__LEVEL;
		}else{
			Debug.LogError("Failed To Convert LEVEL string: "+__LEVEL+" to int");
		};
		int num__VALUE;
		if (int.TryParse(__VALUE, out num__VALUE)) {
			_VALUE = num__VALUE;
		}else{
			Debug.LogError("Failed To Convert VALUE string: "+__VALUE+" to int");
		};
		int num__REWARDID;
		if (int.TryParse(__REWARDID, out num__REWARDID)) {
			_REWARDID = num__REWARDID;
		}else{
			Debug.LogError("Failed To Convert REWARDID string: "+__REWARDID+" to int");
		};
		_PLAYACHIEVEMENTID = __PLAYACHIEVEMENTID;
		_DESCRIPTION = __DESCRIPTION;
		int num__REFRESHCOINS;
		if (int.TryParse(__REFRESHCOINS, out num__REFRESHCOINS)) {
			_REFRESHCOINS = num__REFRESHCOINS;
		}else{
			Debug.LogError("Failed To Convert REFRESHCOINS string: "+__REFRESHCOINS+" to int");
		};
		}
				/// <summary>
				/// Upper-cases colID, so "level" and "Level" both match LEVEL. An unknown column
				/// returns an empty string, and a null colID throws NullReferenceException. ToUpper
				/// follows the current culture.
				/// </summary>
				public string GetStringData(string colID){
			string returnVal=string.Empty;
			switch(colID.ToUpper() ){
				case("TYPE"):
				returnVal = _TYPE.ToString();
				break;
				case("LEVEL"):
				returnVal = _LEVEL.ToString();
				break;
				case("VALUE"):
				returnVal = _VALUE.ToString();
				break;
				case("REWARDID"):
				returnVal = _REWARDID.ToString();
				break;
				case("PLAYACHIEVEMENTID"):
				returnVal = _PLAYACHIEVEMENTID.ToString();
				break;
				case("DESCRIPTION"):
				returnVal = _DESCRIPTION.ToString();
				break;
				case("REFRESHCOINS"):
				returnVal = _REFRESHCOINS.ToString();
				break;
			}
			return returnVal;
		}
			/// <summary>
			/// Joins each field as "{NAME : value} " in column order, with a trailing space, e.g.
			/// "{TYPE : X} {LEVEL : 3} ...". String fields must be non-null, since ToString is
			/// called on each one.
			/// </summary>
			public override string ToString() {
      string returnString=string.Empty;
	  returnString += "{TYPE : " + _TYPE.ToString() + "} ";
	  returnString += "{LEVEL : " + _LEVEL.ToString() + "} ";
	  returnString += "{VALUE : " + _VALUE.ToString() + "} ";
	  returnString += "{REWARDID : " + _REWARDID.ToString() + "} ";
	  returnString += "{PLAYACHIEVEMENTID : " + _PLAYACHIEVEMENTID.ToString() + "} ";
	  returnString += "{DESCRIPTION : " + _DESCRIPTION.ToString() + "} ";
	  returnString += "{REFRESHCOINS : " + _REFRESHCOINS.ToString() + "} ";
			return returnString;
		}
	}
	/// <summary>
	/// A table of 80 mission rows in eight groups of ten, grouped by name prefix. A row's index is
	/// its position: RD_01 is 0, DO_01 is 10, JT_01 is 20 and CS_10 is 79.
	/// </summary>
	public class MissionStats : GoogleFuComponentBase {
		public enum rowIds {
			RD_01,
			RD_02,
			RD_03,
			RD_04,
			RD_05,
			RD_06,
			RD_07,
			RD_08,
			RD_09,
			RD_10,
			DO_01,
			DO_02,
			DO_03,
			DO_04,
			DO_05,
			DO_06,
			DO_07,
			DO_08,
			DO_09,
			DO_10,
			JT_01,
			JT_02,
			JT_03,
			JT_04,
			JT_05,
			JT_06,
			JT_07,
			JT_08,
			JT_09,
			JT_10,
			RK_01,
			RK_02,
			RK_03,
			RK_04,
			RK_05,
			RK_06,
			RK_07,
			RK_08,
			RK_09,
			RK_10,
			DB_01,
			DB_02,
			DB_03,
			DB_04,
			DB_05,
			DB_06,
			DB_07,
			DB_08,
			DB_09,
			DB_10,
			EP_01,
			EP_02,
			EP_03,
			EP_04,
			EP_05,
			EP_06,
			EP_07,
			EP_08,
			EP_09,
			EP_10,
			CC_01,
			CC_02,
			CC_03,
			CC_04,
			CC_05,
			CC_06,
			CC_07,
			CC_08,
			CC_09,
			CC_10,
			CS_01,
			CS_02,
			CS_03,
			CS_04,
			CS_05,
			CS_06,
			CS_07,
			CS_08,
			CS_09,
			CS_10,
		};
		/// <summary>
		/// Same names in the same order as rowIds, so rowNames[i] labels Rows[i].
		/// </summary>
		public string[] rowNames = { "RD_01","RD_02","RD_03","RD_04","RD_05","RD_06","RD_07","RD_08","RD_09","RD_10","DO_01","DO_02","DO_03","DO_04","DO_05","DO_06","DO_07","DO_08","DO_09","DO_10","JT_01","JT_02","JT_03","JT_04","JT_05","JT_06","JT_07","JT_08","JT_09","JT_10","RK_01","RK_02","RK_03","RK_04","RK_05","RK_06","RK_07","RK_08","RK_09","RK_10","DB_01","DB_02","DB_03","DB_04","DB_05","DB_06","DB_07","DB_08","DB_09","DB_10","EP_01","EP_02","EP_03","EP_04","EP_05","EP_06","EP_07","EP_08","EP_09","EP_10","CC_01","CC_02","CC_03","CC_04","CC_05","CC_06","CC_07","CC_08","CC_09","CC_10","CS_01","CS_02","CS_03","CS_04","CS_05","CS_06","CS_07","CS_08","CS_09","CS_10",
		};
		public List<MissionStatsRow> Rows;
		public MissionStats() {
			Rows = new List<MissionStatsRow>();
		}
		/// <summary>
		/// Takes exactly the first seven cells. A shorter list throws before anything is added.
		/// </summary>
		public override void AddRowGeneric(List<string> input) {
			Rows.Add(new MissionStatsRow(input[0], input[1], input[2], input[3], input[4], input[5], input[6]));
		}
		public override void Clear(){
			Rows.Clear();
		}
		/// <summary>
		/// JT_03 has the value 22 and reads Rows[22]. This is only correct if the rows were added
		/// in sheet order.
		/// </summary>
		public MissionStatsRow GetRow(MissionStats.rowIds rowID) {
			MissionStatsRow temp=null;
			try {
				temp=Rows[(int)rowID];
			} catch(KeyNotFoundException e) {
				Debug.LogError(rowID+" not found: "+e.Message);
			}
			return temp;
		}
		/// <summary>
		/// "EP_07" parses to 56 and reads Rows[56]. A name in the wrong case, such as "ep_07",
		/// fails to parse, is logged and returns null.
		/// </summary>
		public MissionStatsRow GetRow(string rowString) {
			MissionStatsRow temp=null;
			try {
				temp=Rows[(int)Enum.Parse(typeof(MissionStats.rowIds),rowString)];
			} catch(System.ArgumentException) {
				Debug.LogError(rowString+" is not a member of the rowIds enumeration.");
			}
			return temp;
		}
	}
	/// <summary>
	/// One NPC row of fourteen columns, filled by PeopleStats.AddRowGeneric.
	/// </summary>
	[Serializable]
	public class PeopleStatsRow {
		/// <Summary>
		///A localization string, the name of the NPC
		///</Summary>
		public string    _NAME;
		/// <summary>
		/// Stored as text exactly as given, with no parsing.
		/// </summary>
		public string    _ID;
		/// <Summary>
		///An  int, the type of weapon they carry
		///</Summary>
		public int    _TYPE;
		private static Dictionary<string, int> _TYPEDictionary;
		/// <Summary>
		///An  string, the collection the NPC belongs to.
		///</Summary>
		public string    _COLLECTION;
		/// <Summary>
		///An bool, If TRUE the NPC does not appear in multiple missions
		///</Summary>
		public bool    _UNIQUE;
		/// <Summary>
		///An  int, the player must have this level to encounter this NPC
		///</Summary>
		public int    _LEVELREQ;
		/// <Summary>
		///An  int, base damage on each shot of the weapon
		///</Summary>
		public int    _RATE;
		/// <Summary>
		///An  int, increments the RATE on each wave with the guy.
		///</Summary>
		public int    _RATEINC;
		/// <Summary>
		///An  The number of shots per second.
		///</Summary>
		public int    _SPEED;
		/// <Summary>
		///An  int, Random variance applied to the number of shots per second on each shot.
		///</Summary>
		public int    _SPEEDDEV;
		/// <Summary>
		///An  string, the reskin of the NPC that is to drawn instead of the base character
		///</Summary>
		public string    _SKIN;
		/// <Summary>
		///An  int, the amount of coins dropped
		///</Summary>
		public int    _COIN;
		/// <Summary>
		///An  int, the amount of gems dropped
		///</Summary>
		public int    _GEM;
		/// <Summary>
		///An  int, the amoung of score added on kill.
		///</Summary>
		public int    _SCORE;
		/// <summary>
		/// NAME, ID, COLLECTION and SKIN are copied. UNIQUE is parsed as bool. The other nine
		/// columns are parsed as int, and each failure logs and leaves that field at 0 (false for
		/// UNIQUE), while the row is still created.
		/// </summary>
		public PeopleStatsRow(string __NAME,  string __ID,  string __TYPE,  string __COLLECTION,  string __UNIQUE,  string __LEVELREQ,  string __RATE,  string __RATEINC,  string __SPEED,  string __SPEEDDEV,  string __SKIN,  string __COIN,  string __GEM,  string __SCORE) {
		_NAME = __NAME;
		_ID = __ID;
		int num__TYPE;
		if (int.TryParse(__TYPE, out num__TYPE)) {
			_TYPE = num__TYPE;
		}else{
			Debug.LogError("Failed To Convert TYPE string: "+__TYPE+" to int");
		};
		_COLLECTION = __COLLECTION;
		bool bool__UNIQUE;
		// bool.TryParse accepts "true" or "false" in any case with surrounding whitespace. "1" or
		// "yes" fails, logs, and leaves _UNIQUE false.
		if (bool.TryParse(__UNIQUE, out bool__UNIQUE)) {
			_UNIQUE = bool__UNIQUE;
		}else{
			Debug.LogError("Failed To Convert UNIQUE string: "+__UNIQUE+" to bool");
		};
		int num__LEVELREQ;
		if (int.TryParse(__LEVELREQ, out num__LEVELREQ)) {
			_LEVELREQ = num__LEVELREQ;
		}else{
			Debug.LogError("Failed To Convert LEVELREQ string: "+__LEVELREQ+" to int");
		};
		int num__RATE;
		if (int.TryParse(__RATE, out num__RATE)) {
			_RATE = num__RATE;
		}else{
			Debug.LogError("Failed To Convert RATE string: "+__RATE+" to int");
		};
		int num__RATEINC;
		if (int.TryParse(__RATEINC, out num__RATEINC)) {
			_RATEINC = num__RATEINC;
		}else{
			Debug.LogError("Failed To Convert RATEINC string: "+__RATEINC+" to int");
		};
		int num__SPEED;
		// A fractional cell such as "2.5" fails int parsing here, so SPEED stays 0.
		if (int.TryParse(__SPEED, out num__SPEED)) {
			_SPEED = num__SPEED;
		}else{
			Debug.LogError("Failed To Convert SPEED string: "+__SPEED+" to int");
		};
		int num__SPEEDDEV;
		if (int.TryParse(__SPEEDDEV, out num__SPEEDDEV)) {
			_SPEEDDEV = num__SPEEDDEV;
		}else{
			Debug.LogError("Failed To Convert SPEEDDEV string: "+__SPEEDDEV+" to int");
		};
		_SKIN = __SKIN;
		int num__COIN;
		if (int.TryParse(__COIN, out num__COIN)) {
			_COIN = num__COIN;
		}else{
			Debug.LogError("Failed To Convert COIN string: "+__COIN+" to int");
		};
		int num__GEM;
		if (int.TryParse(__GEM, out num__GEM)) {
			_GEM = num__GEM;
		}else{
			Debug.LogError("Failed To Convert GEM string: "+__GEM+" to int");
		};
		int num__SCORE;
		if (int.TryParse(__SCORE, out num__SCORE)) {
			_SCORE = num__SCORE;
		}else{
			Debug.LogError("Failed To Convert SCORE string: "+__SCORE+" to int");
		};
		}
				/// <summary>
				/// UNIQUE comes back as "True" or "False", which bool.TryParse reads back in the
				/// constructor. Unknown column names give an empty string.
				/// </summary>
				public string GetStringData(string colID){
			string returnVal=string.Empty;
			switch(colID.ToUpper() ){
				case("NAME"):
				returnVal = _NAME.ToString();
				break;
				case("ID"):
				returnVal = _ID.ToString();
				break;
				case("TYPE"):
				returnVal = _TYPE.ToString();
				break;
				case("COLLECTION"):
				returnVal = _COLLECTION.ToString();
				break;
				case("UNIQUE"):
				returnVal = _UNIQUE.ToString();
				break;
				case("LEVELREQ"):
				returnVal = _LEVELREQ.ToString();
				break;
				case("RATE"):
				returnVal = _RATE.ToString();
				break;
				case("RATEINC"):
				returnVal = _RATEINC.ToString();
				break;
				case("SPEED"):
				returnVal = _SPEED.ToString();
				break;
				case("SPEEDDEV"):
				returnVal = _SPEEDDEV.ToString();
				break;
				case("SKIN"):
				returnVal = _SKIN.ToString();
				break;
				case("COIN"):
				returnVal = _COIN.ToString();
				break;
				case("GEM"):
				returnVal = _GEM.ToString();
				break;
				case("SCORE"):
				returnVal = _SCORE.ToString();
				break;
			}
			return returnVal;
		}
			/// <summary>
			/// Writes all fourteen fields in column order as "{NAME : value} ". A null text field
			/// such as _SKIN throws here.
			/// </summary>
			public override string ToString() {
      string returnString=string.Empty;
	  returnString += "{NAME : " + _NAME.ToString() + "} ";
	  returnString += "{ID : " + _ID.ToString() + "} ";
	  returnString += "{TYPE : " + _TYPE.ToString() + "} ";
	  returnString += "{COLLECTION : " + _COLLECTION.ToString() + "} ";
	  returnString += "{UNIQUE : " + _UNIQUE.ToString() + "} ";
	  returnString += "{LEVELREQ : " + _LEVELREQ.ToString() + "} ";
	  returnString += "{RATE : " + _RATE.ToString() + "} ";
	  returnString += "{RATEINC : " + _RATEINC.ToString() + "} ";
	  returnString += "{SPEED : " + _SPEED.ToString() + "} ";
	  returnString += "{SPEEDDEV : " + _SPEEDDEV.ToString() + "} ";
	  returnString += "{SKIN : " + _SKIN.ToString() + "} ";
	  returnString += "{COIN : " + _COIN.ToString() + "} ";
	  returnString += "{GEM : " + _GEM.ToString() + "} ";
	  returnString += "{SCORE : " + _SCORE.ToString() + "} ";
			return returnString;
		}
	}
	/// <summary>
	/// A table of seven NPC rows: PPL_01 is index 0 and PPL_07 is index 6.
	/// </summary>
	public class PeopleStats : GoogleFuComponentBase {
		public enum rowIds {
			PPL_01,
			PPL_02,
			PPL_03,
			PPL_04,
			PPL_05,
			PPL_06,
			PPL_07,
		};
		public string[] rowNames = { "PPL_01","PPL_02","PPL_03","PPL_04","PPL_05","PPL_06","PPL_07",
		};
		public List<PeopleStatsRow> Rows;
		public PeopleStats() {
			Rows = new List<PeopleStatsRow>();
		}
		/// <summary>
		/// Cells 0 to 13 map in order onto the fourteen constructor parameters. Fewer than fourteen
		/// cells throws.
		/// </summary>
		public override void AddRowGeneric(List<string> input) {
			Rows.Add(new PeopleStatsRow(input[0], input[1], input[2], input[3], input[4], input[5], input[6], input[7], input[8], input[9], input[10], input[11], input[12], input[13]));
		}
		public override void Clear(){
			Rows.Clear();
		}
		/// <summary>
		/// PPL_04 reads Rows[3].
		/// </summary>
		public PeopleStatsRow GetRow(PeopleStats.rowIds rowID) {
			PeopleStatsRow temp=null;
			try {
				temp=Rows[(int)rowID];
			} catch(KeyNotFoundException e) {
				Debug.LogError(rowID+" not found: "+e.Message);
			}
			return temp;
		}
		/// <summary>
		/// "PPL_07" parses to 6 and reads Rows[6]. An unknown name logs and returns null.
		/// </summary>
		public PeopleStatsRow GetRow(string rowString) {
			PeopleStatsRow temp=null;
			try {
				temp=Rows[(int)Enum.Parse(typeof(PeopleStats.rowIds),rowString)];
			} catch(System.ArgumentException) {
				Debug.LogError(rowString+" is not a member of the rowIds enumeration.");
			}
			return temp;
		}
	}
	/// <summary>
	/// One rank row of five columns, the only row type here with a float column.
	/// </summary>
	[Serializable]
	public class PlayerRankStatsRow {
		/// <Summary>
		///Player Rank ID
		///</Summary>
		public int    _RANK;
		/// <Summary>
		///Player EXP Gained
		///</Summary>
		public int    _EXP;
		/// <Summary>
		///EXP multiplyer of base reward
		///</Summary>
		public float    _MULTIPLIER;
		/// <Summary>
		///amount of coin player receives
		///</Summary>
		public int    _REWARDCOIN;
		/// <Summary>
		///amount of gem player receives
		///</Summary>
		public int    _REWARDGEM;
		private static Dictionary<string, int> _RANKDictionary;
		/// <summary>
		/// RANK, EXP, REWARDCOIN and REWARDGEM are parsed as int and MULTIPLIER as float. Each
		/// failure logs and leaves its field at 0.
		/// </summary>
		public PlayerRankStatsRow(string __RANK,  string __EXP,  string __MULTIPLIER,  string __REWARDCOIN,  string __REWARDGEM) {
		int num__RANK;
		if (int.TryParse(__RANK, out num__RANK)) {
			_RANK = num__RANK;
		}else{
			Debug.LogError("Failed To Convert RANK string: "+__RANK+" to int");
		};
		int num__EXP;
		if (int.TryParse(__EXP, out num__EXP)) {
			_EXP = num__EXP;
		}else{
			Debug.LogError("Failed To Convert EXP string: "+__EXP+" to int");
		};
		float float__MULTIPLIER;
		// Read with the invariant culture, as the sheet writes it, on any device. A failure
		// leaves the multiplier at 0.
		if (float.TryParse(__MULTIPLIER, NumberStyles.Float, CultureInfo.InvariantCulture, out float__MULTIPLIER)) {
			_MULTIPLIER = float__MULTIPLIER;
		}else{
			Debug.LogError("Failed To Convert MULTIPLIER string: "+__MULTIPLIER+" to float");
		};
		int num__REWARDCOIN;
		if (int.TryParse(__REWARDCOIN, out num__REWARDCOIN)) {
			_REWARDCOIN = num__REWARDCOIN;
		}else{
			Debug.LogError("Failed To Convert REWARDCOIN string: "+__REWARDCOIN+" to int");
		};
		int num__REWARDGEM;
		if (int.TryParse(__REWARDGEM, out num__REWARDGEM)) {
			_REWARDGEM = num__REWARDGEM;
		}else{
			Debug.LogError("Failed To Convert REWARDGEM string: "+__REWARDGEM+" to int");
		};
		}
				public string GetStringData(string colID){
			string returnVal=string.Empty;
			switch(colID.ToUpper() ){
				case("RANK"):
				returnVal = _RANK.ToString();
				break;
				case("EXP"):
				returnVal = _EXP.ToString();
				break;
				case("MULTIPLIER"):
				// float.ToString uses the current culture, so under a comma-decimal culture 1.5 is
				// returned as "1,5", unlike the invariant parse in the constructor.
				returnVal = _MULTIPLIER.ToString();
				break;
				case("REWARDCOIN"):
				returnVal = _REWARDCOIN.ToString();
				break;
				case("REWARDGEM"):
				returnVal = _REWARDGEM.ToString();
				break;
			}
			return returnVal;
		}
			/// <summary>
			/// Writes the five fields in column order. MULTIPLIER is formatted with the current
			/// culture, as in GetStringData.
			/// </summary>
			public override string ToString() {
      string returnString=string.Empty;
	  returnString += "{RANK : " + _RANK.ToString() + "} ";
	  returnString += "{EXP : " + _EXP.ToString() + "} ";
	  returnString += "{MULTIPLIER : " + _MULTIPLIER.ToString() + "} ";
	  returnString += "{REWARDCOIN : " + _REWARDCOIN.ToString() + "} ";
	  returnString += "{REWARDGEM : " + _REWARDGEM.ToString() + "} ";
			return returnString;
		}
	}
	/// <summary>
	/// A table of 99 rank rows. The index is the number in the name minus one: RANK_0001 is 0 and
	/// RANK_0099 is 98.
	/// </summary>
	public class PlayerRankStats : GoogleFuComponentBase {
		public enum rowIds {
			RANK_0001,
			RANK_0002,
			RANK_0003,
			RANK_0004,
			RANK_0005,
			RANK_0006,
			RANK_0007,
			RANK_0008,
			RANK_0009,
			RANK_0010,
			RANK_0011,
			RANK_0012,
			RANK_0013,
			RANK_0014,
			RANK_0015,
			RANK_0016,
			RANK_0017,
			RANK_0018,
			RANK_0019,
			RANK_0020,
			RANK_0021,
			RANK_0022,
			RANK_0023,
			RANK_0024,
			RANK_0025,
			RANK_0026,
			RANK_0027,
			RANK_0028,
			RANK_0029,
			RANK_0030,
			RANK_0031,
			RANK_0032,
			RANK_0033,
			RANK_0034,
			RANK_0035,
			RANK_0036,
			RANK_0037,
			RANK_0038,
			RANK_0039,
			RANK_0040,
			RANK_0041,
			RANK_0042,
			RANK_0043,
			RANK_0044,
			RANK_0045,
			RANK_0046,
			RANK_0047,
			RANK_0048,
			RANK_0049,
			RANK_0050,
			RANK_0051,
			RANK_0052,
			RANK_0053,
			RANK_0054,
			RANK_0055,
			RANK_0056,
			RANK_0057,
			RANK_0058,
			RANK_0059,
			RANK_0060,
			RANK_0061,
			RANK_0062,
			RANK_0063,
			RANK_0064,
			RANK_0065,
			RANK_0066,
			RANK_0067,
			RANK_0068,
			RANK_0069,
			RANK_0070,
			RANK_0071,
			RANK_0072,
			RANK_0073,
			RANK_0074,
			RANK_0075,
			RANK_0076,
			RANK_0077,
			RANK_0078,
			RANK_0079,
			RANK_0080,
			RANK_0081,
			RANK_0082,
			RANK_0083,
			RANK_0084,
			RANK_0085,
			RANK_0086,
			RANK_0087,
			RANK_0088,
			RANK_0089,
			RANK_0090,
			RANK_0091,
			RANK_0092,
			RANK_0093,
			RANK_0094,
			RANK_0095,
			RANK_0096,
			RANK_0097,
			RANK_0098,
			RANK_0099,
		};
		public string[] rowNames = { "RANK_0001","RANK_0002","RANK_0003","RANK_0004","RANK_0005","RANK_0006","RANK_0007","RANK_0008","RANK_0009","RANK_0010","RANK_0011","RANK_0012","RANK_0013","RANK_0014","RANK_0015","RANK_0016","RANK_0017","RANK_0018","RANK_0019","RANK_0020","RANK_0021","RANK_0022","RANK_0023","RANK_0024","RANK_0025","RANK_0026","RANK_0027","RANK_0028","RANK_0029","RANK_0030","RANK_0031","RANK_0032","RANK_0033","RANK_0034","RANK_0035","RANK_0036","RANK_0037","RANK_0038","RANK_0039","RANK_0040","RANK_0041","RANK_0042","RANK_0043","RANK_0044","RANK_0045","RANK_0046","RANK_0047","RANK_0048","RANK_0049","RANK_0050","RANK_0051","RANK_0052","RANK_0053","RANK_0054","RANK_0055","RANK_0056","RANK_0057","RANK_0058","RANK_0059","RANK_0060","RANK_0061","RANK_0062","RANK_0063","RANK_0064","RANK_0065","RANK_0066","RANK_0067","RANK_0068","RANK_0069","RANK_0070","RANK_0071","RANK_0072","RANK_0073","RANK_0074","RANK_0075","RANK_0076","RANK_0077","RANK_0078","RANK_0079","RANK_0080","RANK_0081","RANK_0082","RANK_0083","RANK_0084","RANK_0085","RANK_0086","RANK_0087","RANK_0088","RANK_0089","RANK_0090","RANK_0091","RANK_0092","RANK_0093","RANK_0094","RANK_0095","RANK_0096","RANK_0097","RANK_0098","RANK_0099",
		};
		public List<PlayerRankStatsRow> Rows;
		public PlayerRankStats() {
			Rows = new List<PlayerRankStatsRow>();
		}
		/// <summary>
		/// Uses the first five cells in constructor order.
		/// </summary>
		public override void AddRowGeneric(List<string> input) {
			Rows.Add(new PlayerRankStatsRow(input[0], input[1], input[2], input[3], input[4]));
		}
		public override void Clear(){
			Rows.Clear();
		}
		/// <summary>
		/// RANK_0042 reads Rows[41].
		/// </summary>
		public PlayerRankStatsRow GetRow(PlayerRankStats.rowIds rowID) {
			PlayerRankStatsRow temp=null;
			try {
				temp=Rows[(int)rowID];
			} catch(KeyNotFoundException e) {
				Debug.LogError(rowID+" not found: "+e.Message);
			}
			return temp;
		}
		/// <summary>
		/// "RANK_0010" parses to 9 and reads Rows[9]. "RANK_10" is not a name, so it logs and
		/// returns null. The digit string "10" parses as the value 10 and reads Rows[10], the row
		/// named RANK_0011.
		/// </summary>
		public PlayerRankStatsRow GetRow(string rowString) {
			PlayerRankStatsRow temp=null;
			try {
				temp=Rows[(int)Enum.Parse(typeof(PlayerRankStats.rowIds),rowString)];
			} catch(System.ArgumentException) {
				Debug.LogError(rowString+" is not a member of the rowIds enumeration.");
			}
			return temp;
		}
	}
	/// <summary>
	/// One price row of five columns, filled by PriceStats.AddRowGeneric.
	/// </summary>
	[Serializable]
	public class PriceStatsRow {
		/// <Summary>
		///An  int, the cost in gems to purchase the item
		///</Summary>
		public int    _GEM;
		/// <Summary>
		///An  int,  the type of currency to use (0=coin,1=gem)
		///</Summary>
		public int    _COSTTYPE;
		/// <Summary>
		///An  int, The value of LVL consumed upon purchase
		///</Summary>
		public int    _COSTVAL;
		/// <Summary>
		///A  string, can be customer or rank, rank indicates player must be certain level
		///</Summary>
		public string    _UNLOCKTYPE;
		/// <Summary>
		///An  int
		///</Summary>
		public int    _UNLOCKVAL;
		private static Dictionary<string, int> _GEMDictionary;
		/// <summary>
		/// UNLOCKTYPE is copied as text, and the four other columns are parsed as int, with
		/// failures logged and left at 0.
		/// </summary>
		public PriceStatsRow(string __GEM,  string __COSTTYPE,  string __COSTVAL,  string __UNLOCKTYPE,  string __UNLOCKVAL) {
		int num__GEM;
		if (int.TryParse(__GEM, out num__GEM)) {
			_GEM = num__GEM;
		}else{
			Debug.LogError("Failed To Convert GEM string: "+__GEM+" to int");
		};
		int num__COSTTYPE;
		// Any integer is stored. Nothing here limits COSTTYPE to 0 or 1, so a cell of "2" is kept
		// as 2.
		if (int.TryParse(__COSTTYPE, out num__COSTTYPE)) {
			_COSTTYPE = num__COSTTYPE;
		}else{
			Debug.LogError("Failed To Convert COSTTYPE string: "+__COSTTYPE+" to int");
		};
		int num__COSTVAL;
		if (int.TryParse(__COSTVAL, out num__COSTVAL)) {
			_COSTVAL = num__COSTVAL;
		}else{
			Debug.LogError("Failed To Convert COSTVAL string: "+__COSTVAL+" to int");
		};
		_UNLOCKTYPE = __UNLOCKTYPE;
		int num__UNLOCKVAL;
		if (int.TryParse(__UNLOCKVAL, out num__UNLOCKVAL)) {
			_UNLOCKVAL = num__UNLOCKVAL;
		}else{
			Debug.LogError("Failed To Convert UNLOCKVAL string: "+__UNLOCKVAL+" to int");
		};
		}
				/// <summary>
				/// An unknown column returns an empty string. Matching ignores the case of colID.
				/// </summary>
				public string GetStringData(string colID){
			string returnVal=string.Empty;
			switch(colID.ToUpper() ){
				case("GEM"):
				returnVal = _GEM.ToString();
				break;
				case("COSTTYPE"):
				returnVal = _COSTTYPE.ToString();
				break;
				case("COSTVAL"):
				returnVal = _COSTVAL.ToString();
				break;
				case("UNLOCKTYPE"):
				returnVal = _UNLOCKTYPE.ToString();
				break;
				case("UNLOCKVAL"):
				returnVal = _UNLOCKVAL.ToString();
				break;
			}
			return returnVal;
		}
			/// <summary>
			/// Writes all five fields in column order, each as "{NAME : value} ".
			/// </summary>
			public override string ToString() {
      string returnString=string.Empty;
	  returnString += "{GEM : " + _GEM.ToString() + "} ";
	  returnString += "{COSTTYPE : " + _COSTTYPE.ToString() + "} ";
	  returnString += "{COSTVAL : " + _COSTVAL.ToString() + "} ";
	  returnString += "{UNLOCKTYPE : " + _UNLOCKTYPE.ToString() + "} ";
	  returnString += "{UNLOCKVAL : " + _UNLOCKVAL.ToString() + "} ";
			return returnString;
		}
	}
	/// <summary>
	/// A table of sixteen price rows: hs01 to hs08 are indexes 0 to 7 and sk01 to sk08 are 8 to 15.
	/// </summary>
	public class PriceStats : GoogleFuComponentBase {
		public enum rowIds {
			hs01,
			hs02,
			hs03,
			hs04,
			hs05,
			hs06,
			hs07,
			hs08,
			sk01,
			sk02,
			sk03,
			sk04,
			sk05,
			sk06,
			sk07,
			sk08,
		};
		public string[] rowNames = { "hs01","hs02","hs03","hs04","hs05","hs06","hs07","hs08","sk01","sk02","sk03","sk04","sk05","sk06","sk07","sk08",
		};
		public List<PriceStatsRow> Rows;
		public PriceStats() {
			Rows = new List<PriceStatsRow>();
		}
		public override void AddRowGeneric(List<string> input) {
			Rows.Add(new PriceStatsRow(input[0], input[1], input[2], input[3], input[4]));
		}
		public override void Clear(){
			Rows.Clear();
		}
		/// <summary>
		/// sk01 has the value 8 and reads Rows[8].
		/// </summary>
		public PriceStatsRow GetRow(PriceStats.rowIds rowID) {
			PriceStatsRow temp=null;
			try {
				temp=Rows[(int)rowID];
			} catch(KeyNotFoundException e) {
				Debug.LogError(rowID+" not found: "+e.Message);
			}
			return temp;
		}
		/// <summary>
		/// Enum.Parse is case-sensitive and these names are lower case, so "sk03" reads Rows[10]
		/// but "SK03" logs and returns null.
		/// </summary>
		public PriceStatsRow GetRow(string rowString) {
			PriceStatsRow temp=null;
			try {
				temp=Rows[(int)Enum.Parse(typeof(PriceStats.rowIds),rowString)];
			} catch(System.ArgumentException) {
				Debug.LogError(rowString+" is not a member of the rowIds enumeration.");
			}
			return temp;
		}
	}
}
