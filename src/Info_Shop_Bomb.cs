using UnityEngine;

public class Info_Shop_Bomb : MonoBehaviour
{
	public static Info_Shop_Bomb instance = null;

	public void set_Receive(int flag, byte[] data)
	{
	}

	public static void view(ST_PRICE price)
	{
	}
}
