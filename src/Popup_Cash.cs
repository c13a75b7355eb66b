using UnityEngine;
using System.Collections.Generic;

public class Popup_Cash : MonoBehaviour
{
	public static Dictionary<int, string> dic;

	public static void InAppResult(string json)
	{
	}

	public static void delete_BillCheck(int error_flag, string error_msg)
	{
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
		return null;
	}

	public static void init_Charge()
	{
	}

	public static string isSavedBillCheck()
	{
		return null;
	}

	public static void setSaveBillJson(string productId, string json)
	{
	}

	public static void view(bool isflag, ST_PRICE price)
	{
	}
}
