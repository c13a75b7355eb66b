using UnityEngine;

public class Info_Rank : MonoBehaviour
{
	public static Info_Rank instance = null;

	public void set_Receive(int flag, byte[] data)
	{
	}

	public static void view(bool isflag)
	{
	}
}
