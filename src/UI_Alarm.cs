using UnityEngine;

/// <summary>
/// An alarm over the menus: shows a message; an invitation (a room id) is a yes/no popup instead.
/// </summary>
public class UI_Alarm : MonoBehaviour
{
	public static UI_Alarm instance = null;

	public UIPanel		panel;
	public SpriteText	txt_msg;

	public static void view(bool isflag, int room_id, string msg)
	{
		if(isflag == true)
		{
			// an invitation is a yes/no popup: yes joins the room through the lobby
			// (UI_Lobby.popup_Select reads the id back with get_Data)
			if(room_id > 0 && UI_Lobby.instance != null)
			{
				UI_Popup.view(UI_Lobby.instance.popup_Select, "--INVITE--", msg);
				UI_Popup.instance.data = room_id;
				return;
			}
			if(instance == null)
			{
				GameObject inst = (GameObject)Instantiate(Resources.Load("panel/alarm"));
				instance = inst.transform.Find("script").GetComponent<UI_Alarm>();
			}
			instance.txt_msg.Text = msg;
			instance.panel.BringIn();
		}
		else
		{
			if(instance != null)
			{
				instance.panel.Dismiss();
				DestroyImmediate(instance.panel.gameObject);
				instance = null;
			}
		}
	}
}
