/*
 * Picks the starting UI language from the device locale and applies it. GetLanguage and GetCountry
 * each ask java.util.Locale.getDefault through Unity's Android bridge for a code, or return
 * "Error" if the Java call throws. GetStartLanguage maps the language code to an index into
 * Localization.knownLanguages, sets Localization.language to that entry and returns the index.
 */
using UnityEngine;
using System;

public class AutoLocalize {

    public static int GetStartLanguage()
    {
        string startLang = GetLanguage();
        int resultIdx = -1;
        
        // en, ja, ko, "Error" and any unlisted language all map to index 0.
        if (startLang == "en")
        {
            resultIdx = 0;
        }
        else if (startLang == "ja")
        {
            resultIdx = 0;
        }
        else if (startLang == "ko")
        {
            resultIdx = 0;
        }
        else if (startLang == "zh")
        {
            // Chinese is split by country: "CN" gives index 1, and any other country, including
            // "Error", gives index 2.
            if (GetCountry () == "CN") {
                resultIdx = 1;
            } else {
                resultIdx = 2;
            }
            
        } else {
            resultIdx = 0;
        }
        
        // The index must be valid for knownLanguages, so reaching index 2 needs at least three
        // known languages.
        Localization.language = Localization.knownLanguages [resultIdx];
        return resultIdx;
    }

    public static string GetLanguage()
    {
        #region Android
        try
        {
            AndroidJavaClass cls_Locale = new AndroidJavaClass("java.util.Locale");
            AndroidJavaObject obj_Locale = cls_Locale.CallStatic<AndroidJavaObject>("getDefault");
            string language = obj_Locale.Call<string>("getLanguage");

            return language;
        }
        catch (Exception)
        {
            return "Error";
        }
        #endregion
    }

	public static string GetCountry()
	{
		#region Android
		try
		{
			AndroidJavaClass cls_Locale = new AndroidJavaClass("java.util.Locale");
			AndroidJavaObject obj_Locale = cls_Locale.CallStatic<AndroidJavaObject>("getDefault");
			string country = obj_Locale.Call<string>("getCountry");
			
			return country;
		}
		catch (Exception)
		{
			return "Error";
		}
		#endregion
	}
}
