using UnityEngine;

public class NetChat : MonoBehaviour
{
	public void send_Chat(string type, string target, string msg)
	{
	}

	public void send_SettingClan()
	{
	}

	public void send_SettingName()
	{
	}

	public void send_SettingRoom()
	{
	}
}
