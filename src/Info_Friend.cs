using UnityEngine;

public class Info_Friend : MonoBehaviour
{
	public static Info_Friend instance = null;

	public void set_Receive(int flag, byte[] data)
	{
	}

	public static void view(bool isflag, int tab)
	{
	}
}
