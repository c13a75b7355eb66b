using UnityEngine;

public class Info_Letter : MonoBehaviour
{
	public static Info_Letter instance = null;
	public UIScrollList list;

	public void set_Check(int letter_id)
	{
	}

	public void set_Delete(int letter_id)
	{
	}

	public void set_Receive(int flag, byte[] data)
	{
	}

	public static void view(bool isflag)
	{
	}
}
