using UnityEngine;

public class UI_Inventory : MonoBehaviour
{
	public static UI_Inventory instance = null;
	public UIPanel panel_pre;

	public void add_List(bool isWeapon, int game_id)
	{
	}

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

	public static void view(bool isflag, bool isBring)
	{
	}
}
