using UnityEngine;

public class Info_Guild_None : MonoBehaviour
{
	public static Info_Guild_None instance = null;

	public void set_Receive(int flag, byte[] data)
	{
	}

	public static void view(bool isflag)
	{
	}
}
