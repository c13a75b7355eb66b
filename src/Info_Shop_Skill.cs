using UnityEngine;

public class Info_Shop_Skill : MonoBehaviour
{
	public static Info_Shop_Skill instance = null;

	public void set_Receive(int flag, byte[] data)
	{
	}

	public static void view(ST_PRICE price)
	{
	}
}
