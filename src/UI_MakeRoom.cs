using UnityEngine;

public class UI_MakeRoom : MonoBehaviour
{
	public static UI_MakeRoom instance = null;
	public int room_map;

	public void set_Receive(int flag, byte[] data)
	{
	}

	public static void view(bool isflag, int room_id, int type)
	{
	}
}
