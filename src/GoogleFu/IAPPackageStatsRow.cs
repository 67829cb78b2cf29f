/*
 * Turns each spreadsheet row of in-app package data, given as 8 strings, into typed fields, and
 * keeps such rows on a component for lookup by row id. IAPPackageStats.AddRowGeneric hands one
 * list of cells to the IAPPackageStatsRow constructor. The constructor parses the quantity, price
 * and highlight cells and logs any failure instead of throwing. GetRow maps a rowIds value, or its
 * name, to the row at that position in Rows, so rows must be added in enum order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

namespace GoogleFu{	
	[System.Serializable]
	public class IAPPackageStatsRow
	{
		/// <summary>
		/// Fields follow the sheet's column order: input[0] is _PRODUCTTYPE and input[7] is
		/// _HIGHLIGHT.
		/// </summary>
		public string _PRODUCTTYPE;
		public int _GEMQTY;
		public int _COINQTY;
		public float _PRICE;
		public string _TITLE;
		public string _ICON;
		public string _SOOMLAID;
		public bool _HIGHLIGHT;
				
		static Dictionary<string, int> _StringToOrdinalMap = null;
		
		// class constructor, all inputs are string as export from google sheet directly
		public IAPPackageStatsRow(
			string __PRODUCTTYPE, 
			string __GEMQTY, 
			string __COINQTY, 
			string __PRICE, 
			string __TITLE, 
			string __ICON, 
			string __SOOMLAID, 
			string __HIGHLIGHT)
		{
			_PRODUCTTYPE = __PRODUCTTYPE;
			int __outGEMQTY;
			// Parsed with the current culture's integer rules. A cell like "1,000" or "5.0" fails
			// and leaves the quantity at 0.
			if(int.TryParse(__GEMQTY, out __outGEMQTY)){
				_GEMQTY = __outGEMQTY;
			} else {
				Debug.LogError("Failed To Convert GEMQTY string: " + __GEMQTY + " to int");
			};
			int __outCOINQTY;
			if(int.TryParse(__COINQTY, out __outCOINQTY)){
				_COINQTY = __outCOINQTY;
			} else {
				Debug.LogError("Failed To Convert COINQTY string: " + __COINQTY + " to int");
			};
			float __outPRICE;
			// Parsed with the invariant culture, so a price like "0.99" reads the same on every
			// device.
			if(float.TryParse(__PRICE, NumberStyles.Float, CultureInfo.InvariantCulture, out __outPRICE)){
				_PRICE = __outPRICE;
			} else {
				Debug.LogError("Failed To Convert PRICE string: " + __PRICE + " to float");
			};
			_TITLE = __TITLE;
			_ICON = __ICON;
			// Kept as the raw sheet text; nothing here checks it.
			_SOOMLAID = __SOOMLAID;
			bool __outHIGHLIGHT;
			// bool.TryParse accepts "True" or "false" in any case, with surrounding spaces. "1",
			// "yes" or an empty cell fail, and _HIGHLIGHT then stays false.
			if(bool.TryParse(__HIGHLIGHT, out __outHIGHLIGHT)){
				_HIGHLIGHT = __outHIGHLIGHT;
			} else {
				Debug.LogError("Failed To Convert HIGHLIGHT string: " + __HIGHLIGHT + " to bool");
			};
		}
		
		
		// A generic data getter based on its string name
		public string GetStringData(string colID){
			string output = string.Empty;
			switch (colID.ToUpper()){
			case "PRODUCTTYPE":
				output = _PRODUCTTYPE.ToString();
			break;
			case "GEMQTY":
				output = _GEMQTY.ToString();
			break;
			case "COINQTY":
				output = _COINQTY.ToString();
			break;
			case "PRICE":
				// The price is formatted with the current culture, so 0.99 may come out as "0,99".
				output = _PRICE.ToString();
			break;
			case "TITLE":
				output = _TITLE.ToString();
			break;
			case "ICON":
				output = _ICON.ToString();
			break;
			case "SOOMLAID":
				output = _SOOMLAID.ToString();
			break;
			case "HIGHLIGHT":
				output = _HIGHLIGHT.ToString();
			break;
			}
			return output;
						
		}
		
		/// <summary>
		/// Writes each column as "{NAME : value} " in declaration order. All string fields must be
		/// set, because ToString is called on each.
		/// </summary>
		public override string ToString(){
			string temp = string.Empty;
			temp += "{PRODUCTTYPE : " + _PRODUCTTYPE.ToString() + "} ";
			temp += "{GEMQTY : " + _GEMQTY.ToString() + "} ";
			temp += "{COINQTY : " + _COINQTY.ToString() + "} ";
			temp += "{PRICE : " + _PRICE.ToString() + "} ";
			temp += "{TITLE : " + _TITLE.ToString() + "} ";
			temp += "{ICON : " + _ICON.ToString() + "} ";
			temp += "{SOOMLAID : " + _SOOMLAID.ToString() + "} ";
			temp += "{HIGHLIGHT : " + _HIGHLIGHT.ToString() + "} ";
			return temp;
		}
	}	


	/// <summary>
	/// Each rowIds value's ordinal is the index of its row in Rows.
	/// </summary>
	public class IAPPackageStats : GoogleFuComponentBase
	{
		// a memeber to hold the very row IDs predefined in the GooleSheetURL
		public string[] rowNames = {
			 "gem_product1"
			,"gem_product2"
			,"gem_product3"
			,"gem_product4"
			,"gem_product5"
			,"gem_product6"
			,"coin_product1"
			,"coin_product2"
			,"coin_product3"
			,"coin_product4"
			,"coin_product5"
			,"coin_product6"
			,"discount_product1"
			,"discount_product2"
		};
		
		// create our enumeration 
		public enum rowIds {
			 /// <summary>
			 /// The ordinals are 0 to 13 in rowNames order, for example gem_product1 = 0,
			 /// coin_product1 = 6 and discount_product1 = 12.
			 /// </summary>
			 gem_product1
			,gem_product2
			,gem_product3
			,gem_product4
			,gem_product5
			,gem_product6
			,coin_product1
			,coin_product2
			,coin_product3
			,coin_product4
			,coin_product5
			,coin_product6
			,discount_product1
			,discount_product2
		}
		
		public List<IAPPackageStatsRow> Rows = new List<IAPPackageStatsRow>();
		
		// a method to add a single row as a pass from T-Type Component
		public override void AddRowGeneric(List<string> input){
			// input must hold at least 8 entries in column order; extra entries are ignored.
			Rows.Add(new IAPPackageStatsRow(
				input[0]
				,input[1]
				,input[2]
				,input[3]
				,input[4]
				,input[5]
				,input[6]
				,input[7]
			));
		}
		public override void Clear()
		{
			Rows.Clear();
		}
		
		// member function with return type based on the enum
		public IAPPackageStatsRow GetRow(rowIds rowID){
			IAPPackageStatsRow result = null;
			try{
				// rowIds.coin_product1 casts to 6, so this returns Rows[6], the seventh row added.
				result = Rows[(int)rowID];
			}
			catch (KeyNotFoundException ke){
				Debug.LogError(rowID + " not found: " + ke.Message);
			}
			return result;
		}
		// member function with return by parsing input string to the enum
		public IAPPackageStatsRow GetRow(string rowString){
			IAPPackageStatsRow result = null;
			try{
				// The name must match an enum member exactly, including case, so "Gem_product1"
				// fails and is logged by the handler below.
				result = Rows[(int)System.Enum.Parse(typeof(rowIds), rowString)];
			}
			
			catch (System.ArgumentException) {
			  Debug.LogError(rowString + " is not a member of the rowIds enumeration.");
			}
			return result;
		}
	}
}
