using UnityEngine;

/*
	[Make Room]
	* choose map, type, mode and hiding, then create the room in a free slot
*/

public class UI_MakeRoom : MonoBehaviour
{
	public static UI_MakeRoom instance = null;

	public UIPanel		panel;
	public Item_Map[]	maps;					/* map rows, objects named by map number	*/

	public int			room_id;				/* slot to create in; 0 or less until the server gives one	*/
	public int			room_map;
	public int			room_type;
	public int			room_mode;
	public int			room_hide;

	/// <summary>
	/// room_id is the lobby slot to make the room in; without one (quick make) the server is asked
	/// for a free slot first (149). type is the room type chosen first (0: single).
	/// </summary>
	public static void view(bool isflag, int room_id, int type)
	{
		if(isflag == true)
		{
			if(instance == null)
			{
				GameObject inst = (GameObject)Instantiate(Resources.Load("panel/lobby_makeroom"));
				instance = inst.transform.Find("script").GetComponent<UI_MakeRoom>();
			}
			instance.room_id	= room_id;
			instance.room_type	= (type > 0) ? type : ST_ROOM.TYPE_SINGLE;
			instance.room_mode	= ST_ROOM.MODE_NORMAL;
			instance.room_map	= ST_ROOM.MAP_FACTORY2;
			instance.room_hide	= 0;
			instance.panel.BringIn();

			if(room_id <= 0)
				UserData.instance.net.send_Lobby_QuickMake();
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

	void Start()
	{
		foreach(Item_Map map in maps)
		{
			int map_num = int.Parse(map.transform.name);
			map.init(map_num, System.Array.IndexOf(Constant.SC_NEW_MAP_LIST, map_num) >= 0);
		}
	}

	// 149: the free slot for a quick make (0 when none)
	public void set_Receive(int flag, byte[] data)
	{
		if(flag == Net.PK_LOBBY_QUICK_MAKE)
		{
			room_id = Net.readInt(data, 0);
			Debug.Log("0x95 [ Quick Make ] slot = "+room_id);
		}
	}

	// map radio buttons are named by map number
	public void btn_Map(IUIObject obj)
	{
		UI_Main.instance.snd_check.Play();
		room_map = int.Parse(obj.name);
	}

	// type buttons "type_1".."type_4", mode buttons "mode_0".."mode_5"
	public void btn_Type(IUIObject obj)
	{
		UI_Main.instance.snd_check.Play();
		room_type = int.Parse(obj.name.Substring(obj.name.IndexOf('_')+1));
	}

	public void btn_Mode(IUIObject obj)
	{
		UI_Main.instance.snd_check.Play();
		room_mode = int.Parse(obj.name.Substring(obj.name.IndexOf('_')+1));
	}

	public void btn_Hide()
	{
		UI_Main.instance.snd_check.Play();
		room_hide = (room_hide > 0) ? 0 : 1;
	}

	public void btn_Make()
	{
		if(room_id <= 0)
		{
			UI_Popup.view(UI_Popup.TYPE_INFO, "--INFO--", Net.get_ErrorMsg("#9"));
			return;
		}
		UI_Main.instance.snd_yes.Play();
		UserData.instance.net.send_RoomCreat_Ex(room_id, room_type, room_mode, room_map, room_hide);
		view(false, 0, 0);
	}

	public void btn_Exit()
	{
		UI_Main.instance.snd_no.Play();
		view(false, 0, 0);
	}
}
