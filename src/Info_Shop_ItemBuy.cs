using UnityEngine;

public class Info_Shop_ItemBuy : MonoBehaviour
{
	public static Info_Shop_ItemBuy instance = null;

	public void set_Receive(int flag, byte[] data)
	{
	}
}
