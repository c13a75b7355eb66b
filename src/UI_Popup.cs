using UnityEngine;

public class UI_Popup : MonoBehaviour
{
	public enum STATE
	{
		STATE_NORMAL = 0,
	}

	public static UI_Popup instance = null;
	public int data;				/* kept for the caller, e.g. an invited room id	*/

	public static void view(int type, string title, string msg)
	{
	}

	public static void view(EZValueChangedDelegate callback, string title, string msg)
	{
	}

	public static void view(UI_Popup.STATE state, string title, string msg)
	{
	}

	public static void view(bool isflag)
	{
	}

	public int get_Data()
	{
		return data;
	}
}
