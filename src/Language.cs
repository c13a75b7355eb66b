/*
 * Returns the text for a key in one language from the Data.h_data table; a missing key or index
 * logs and yields null.
 */
using UnityEngine;

public class Language : MonoBehaviour {
	public static string getStr(string key) {
		return getStr (key, (LanguageCode)Constant.LANGUAGE);
	}

	public static string getStr(string key,LanguageCode code) {
		string ret = null;
		try {
			string[] arr = Data.h_data.hash[key] as string[];
			ret = arr[(int)code];
		} catch(System.Exception ex) {
			Debug.Log("ERR key = " + key + "   " + ex.Message);
		}
		return ret;
	}
}
