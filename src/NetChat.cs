using UnityEngine;
using System.Text;

/// <summary>
/// The chat connection: the chat server speaks the game server's framing, so a Net of its own
/// carries the packets. Setting packets tell the chat server who I am, which room I am in and my
/// clan; chat packets go to all of the room, a clan or one player ("W").
/// </summary>
public class NetChat : MonoBehaviour
{
	public const int CHAT_SETTING = 1;		/* int user id, codename(20), int room id, clan name(20)	*/
	public const int CHAT_MESSAGE = 2;		/* type(4), target codename(20), UTF-8 message				*/

	public Net			net;				/* the chat socket							*/

	public bool Connect(string ip, int port)
	{
		if(net.Connect(ip, port) == false)
			return false;

		send_Setting();
		return true;
	}

	public void Close()
	{
		net.Shutdown("chat server close");
	}

	void Update()
	{
		while(net.get_ReceiveFlag() != Net.M_SOCKET_NOT_RECEIVE)
		{
			int flag = net.get_ReceiveFlag();
			byte[] data = net.get_ReceiveData();
			if(flag == CHAT_MESSAGE && data != null && data.Length >= 24)
			{
				string type = Net.readString(data, 0, 4);
				string target = Net.readStringU(data, 4, 20);
				string msg = Encoding.UTF8.GetString(data, 24, data.Length - 24);
				GetComponent<Room_Chatting>().add_Chat(type, target, msg);
			}
		}
	}

	// The three settings go out in one packet: the server keeps the latest of each.
	void send_Setting()
	{
		ST_PLAYER my_data = UserData.instance.my_data;
		byte[] data = new byte[48];
		{
			Net.writeInt(data, 0, my_data.id);
			Net.writeStringU(data, 4, my_data.codename);
			Net.writeInt(data, 24, UserData.instance.room_data.ID);
			Net.writeStringU(data, 28, my_data.guild_name);
		}
		net.write(CHAT_SETTING, data);
	}

	public void send_SettingRoom()
	{
		send_Setting();
	}

	public void send_SettingName()
	{
		send_Setting();
	}

	public void send_SettingClan()
	{
		send_Setting();
	}

	/// <summary>
	/// type: "A" the room, "C" my clan, "W" a whisper to target, "R" a clan notice.
	/// </summary>
	public void send_Chat(string type, string target, string msg)
	{
		byte[] text = Encoding.UTF8.GetBytes(msg);
		byte[] data = new byte[24 + text.Length];
		{
			Net.writeString(data, 0, type);
			Net.writeStringU(data, 4, target);
			text.CopyTo(data, 24);
		}
		net.write(CHAT_MESSAGE, data);
	}
}
