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

	public static string getMin()
	{
		return null;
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
