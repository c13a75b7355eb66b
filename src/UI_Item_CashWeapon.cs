using UnityEngine;

public class UI_Item_CashWeapon : MonoBehaviour
{
	public static UI_Item_CashWeapon instance = null;

	public void set_Receive(int flag, byte[] data)
	{
	}

	public static void view(bool isflag, bool isBring, int weapon_id)
	{
	}
}
