using UnityEngine;

public class Info_Shop_Codename : MonoBehaviour
{
	public static Info_Shop_Codename instance = null;

	public void set_Receive(int flag, byte[] data)
	{
	}
}
