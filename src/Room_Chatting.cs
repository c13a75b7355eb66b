using UnityEngine;

public class Room_Chatting : MonoBehaviour
{
	public static Room_Chatting instance = null;
	public NetChat script_chat;

	public static void clear()
	{
	}

	public void setDestroy()
	{
	}
}
