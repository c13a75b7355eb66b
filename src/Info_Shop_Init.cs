using UnityEngine;

public class Info_Shop_Init : MonoBehaviour
{
	public static Info_Shop_Init instance = null;

	public void set_Receive(int flag, byte[] data)
	{
	}
}
