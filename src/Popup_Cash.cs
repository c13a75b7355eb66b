using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Cash charge through the Google store: the charge price codes mapped to store ids, the purchase
/// start, the store's answer, and the bill kept until the server has answered it.
/// </summary>
public class Popup_Cash : MonoBehaviour
{
	public const int CHARGE_CODE = 900000;

	// a bill the store reported and the server has not answered yet
	const string KEY_BILL_ID = "BILL_PRODUCT";
	const string KEY_BILL_JSON = "BILL_JSON";

	/* price code (900000 + i) -> store product id */
	public static Dictionary<int, string> dic;

	public static void init_Charge()
	{
		dic = new Dictionary<int, string>();
		for(int i=0; i<Constant.iap_code.Length; i++)
		{
			dic[CHARGE_CODE + i] = Constant.iap_code[i];
		}
	}

	/// <summary>
	/// Starts the store purchase of a charge price; the answer comes back through InAppResult.
	/// </summary>
	public static void view(bool isflag, ST_PRICE price)
	{
		if(isflag == false || price == null) return;
		if(dic == null) init_Charge();

		string pid;
		if(dic.TryGetValue(price.id, out pid) == false)
		{
			Debug.Log("[IAB] no store id for " + price.id);
			return;
		}
		PlayerPrefs.SetInt("BUYITEM", price.id);
		IABGoogle.purchase(pid, "" + UserData.instance.my_data.id);
	}

	/// <summary>
	/// The store's answer as the listener serializes it: Result "1" with Pname and the signed data
	/// sends the bill to the server; any other result is a failed purchase.
	/// </summary>
	public static void InAppResult(string json)
	{
		Dictionary<string, object> res = RMiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
		object result = null;
		if(res != null) res.TryGetValue("Result", out result);

		if(result == null || result.ToString() != "" + GoogleIABEventListener.SUCCESS)
		{
			Debug.Log("[IAB] purchase failed " + json);
			PlayerPrefs.SetInt("BUYITEM", 0);
			LoadingBar.view(false);
			UI_Popup.view(UI_Popup.TYPE_INFO, "--INFO--", Language.getStr("TXT_MSG_INAPP_FAIL"));
			return;
		}

		string pid = "" + res["Pname"];
		int code = 0;
		foreach(KeyValuePair<int, string> kv in dic)
		{
			if(kv.Value == pid) code = kv.Key;
		}
		PlayerPrefs.SetString("BUYITEM_BILL", json);
		UserData.instance.net.send_Buy_Item(code, json);
	}

	/// <summary>
	/// The server answered the bill (error_flag 0 on success): the bill is dropped and, on success,
	/// the store purchase is consumed.
	/// </summary>
	public static void delete_BillCheck(int error_flag, string error_msg)
	{
		string pid = isSavedBillCheck();
		Debug.Log("[IAB] bill cleared " + pid + " " + error_flag + " " + error_msg);
		PlayerPrefs.DeleteKey(KEY_BILL_ID);
		PlayerPrefs.DeleteKey(KEY_BILL_JSON);
		PlayerPrefs.SetInt("BUYITEM", 0);
		PlayerPrefs.SetString("BUYITEM_BILL", null);
		if(error_flag == 0 && pid != null)
			IABGoogle.consumeProduct(pid);
	}

	/// <summary>
	/// The device's number key: 11 digits made from the device id.
	/// </summary>
	public static string getMin()
	{
		uint h = 17;
		foreach(char c in Constant.get_UDID())
			h = h * 31 + c;
		return "010" + (h % 100000000).ToString("D8");
	}

	public static string getSavedBillJson(string productId)
	{
		if(productId == null || PlayerPrefs.GetString(KEY_BILL_ID) != productId) return null;
		return PlayerPrefs.GetString(KEY_BILL_JSON);
	}

	/* the product id of a saved bill, or null */
	public static string isSavedBillCheck()
	{
		string pid = PlayerPrefs.GetString(KEY_BILL_ID);
		return (pid == string.Empty) ? null : pid;
	}

	public static void setSaveBillJson(string productId, string json)
	{
		PlayerPrefs.SetString(KEY_BILL_ID, productId);
		PlayerPrefs.SetString(KEY_BILL_JSON, json);
	}
}
