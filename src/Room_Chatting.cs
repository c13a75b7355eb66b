using UnityEngine;

/// <summary>
/// The chat object: made when the chat server address arrives on entering a channel, destroyed on
/// leaving it. Keeps the received chat as text, one message a line.
/// </summary>
public class Room_Chatting : MonoBehaviour
{
	public static Room_Chatting instance = null;
	public NetChat script_chat;
	public string txt_chat = string.Empty;

	/// <summary>
	/// Opens the chat connection to that address (the object is made once).
	/// </summary>
	public static void view(string ip, int port)
	{
		if(instance == null)
		{
			GameObject inst = (GameObject)Instantiate(Resources.Load("panel/room_chatting"));
			instance = inst.GetComponent<Room_Chatting>();
		}
		if(instance.script_chat.Connect(ip, port) == false)
			Debug.Log("[CHAT] connect fail " + ip + ":" + port);
	}

	/// <summary>
	/// A new room starts with an empty chat.
	/// </summary>
	public static void clear()
	{
		if(instance != null)
			instance.txt_chat = string.Empty;
	}

	public void add_Chat(string type, string target, string msg)
	{
		Debug.Log("[CHAT] " + type + " " + target + " : " + msg);
		txt_chat += msg + "\n";
	}

	public void setDestroy()
	{
		script_chat.Close();
		Destroy(gameObject);
		instance = null;
	}
}
