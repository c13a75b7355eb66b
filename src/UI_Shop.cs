using UnityEngine;

public class UI_Shop : MonoBehaviour
{
	public static UI_Shop instance = null;
	public UIPanel panel_pre;

	public bool isActive()
	{
		return false;
	}

	public bool is_DisplayPanel()
	{
		return false;
	}

	public void set_Init()
	{
	}

	public static void view(bool isflag, bool isBring, int type)
	{
	}
}
