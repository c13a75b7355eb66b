using UnityEngine;

public class UI_Alarm : MonoBehaviour
{
	public static void view(bool isflag, int room_id, string msg)
	{
	}
}
