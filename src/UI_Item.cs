using UnityEngine;

public class UI_Item : MonoBehaviour
{
	public static UI_Item instance = null;

	public void set_Receive(int flag, byte[] data)
	{
	}

	public static void view(bool isflag, bool isBring, int id)
	{
	}
}
