using UnityEngine;

public class Info_Guild : MonoBehaviour
{
	public static Info_Guild instance = null;

	public void set_Receive(int flag, byte[] data)
	{
	}

	public static void view(bool isflag)
	{
	}
}
