using UnityEngine;

/*
	[Room]
	* the room screen: the room's players in six slots, invite, exit
*/

public class UI_Room : MonoBehaviour
{
	static UI_Room s_Instance = null;
	/// <summary>
	/// Built hidden on first use (UI_Main and the shops ask it before any room opens) and kept:
	/// view(false) only dismisses the panel.
	/// </summary>
	public static UI_Room instance
	{
		get
		{
			if(s_Instance == null)
			{
				GameObject inst = (GameObject)Instantiate(Resources.Load("panel/lobby_waitroom"));
				s_Instance = inst.transform.Find("script").GetComponent<UI_Room>();
				s_Instance.panel.Dismiss();
			}
			return s_Instance;
		}
	}

	public UIPanel		panel;
	public Item_Room[]	slots;					/* six player slots, by seat			*/
	public SpriteText	txt_room;				/* room number							*/
	public SpriteText	txt_type;				/* room type and mode					*/
	public PackedSprite	img_map;				/* map image, clip named by map number	*/

	public static void view(bool isflag, bool isBring)
	{
		if(isflag == true)
		{
			instance.panel.BringIn();
			UserData.instance.panel_display = instance.panel;
		}
		else
		{
			if(s_Instance != null)
				s_Instance.panel.Dismiss();
		}
	}

	/// <summary>
	/// The room record keeps one player object a seat; they are made here the first time.
	/// </summary>
	void Awake()
	{
		ST_ROOM room = UserData.instance.room_data;
		for(int i=0;i<room.player.Length;i++)
		{
			if(room.player[i] == null)
				room.player[i] = room.gameObject.AddComponent<ST_PLAYER>();
		}
	}

	// the room info is asked again on every entry
	void OnEnable()
	{
		ST_ROOM room = UserData.instance.room_data;
		if(room.ID > 0)
			UserData.instance.net.send_RoomInfo_Ex(room.ID);
	}

	public bool isActive()
	{
		return this.gameObject.active;
	}

	void Update()
	{
		ST_ROOM room = UserData.instance.room_data;
		txt_room.Text = string.Format(Language.getStr("TXT_FRIEND_ROOM_ID"), room.ID);
		txt_type.Text = Item_Lobby.get_TypeName(room.TYPE)+" "+Item_Lobby.get_ModeName(room.MODE);
		img_map.PlayAnim(string.Empty+room.MAP);

		for(int i=0;i<slots.Length && i<ST_ROOM.MAX_PLAYER;i++)
		{
			ST_PLAYER st = room.get_Data(room.user[i]);
			Item_Room slot = slots[i];
			slot.set_CodeName(st);
			slot.set_ClanName(st);
			slot.img_rank.PlayAnim(st != null ? st.get_Rank() : 0);
			slot.img_master.PlayAnim(st != null && st.id == room.master ? "ON" : "OFF");
			slot.img_status.PlayAnim(room.status[i]);
			if(st != null && slot.scrpt_clan_mark != null)
				slot.scrpt_clan_mark.draw(st);
		}
	}

	/// <summary>
	/// 146: the room record; players not known yet are asked (PK_USERINFO).
	/// 224: a seated player's info; any other player's goes on to the list opened over the room.
	/// </summary>
	public void set_Receive(int flag, byte[] data)
	{
		ST_ROOM room = UserData.instance.room_data;
		if(flag == Net.PK_ROOMINFO_EX)
		{
			if(Net.readInt(data, 0) != room.ID)
				return;
			room.init_Data(data);
			for(int i=0;i<room.user.Length;i++)
			{
				if(room.user[i] != 0 && room.get_Data(room.user[i]) == null)
					UserData.instance.net.send_UserInfo(room.user[i]);
			}
		}
		else if(flag == Net.PK_USERINFO)
		{
			int id = Net.readInt(data, 0);
			if(room.get_Index(id) < 0)
			{
				if(UI_Friend.instance != null)
					UI_Friend.instance.set_Receive(flag, data);
				return;
			}
			ST_PLAYER st = room.get_Data(id);
			if(st == null)
				st = room.get_BlankData();
			if(st != null)
				st.set_UserInfo(data);
		}
	}

	/// <summary>
	/// Keeps my status in the room record and sends it (3 inventory, 4 shop, 0 back in the room).
	/// </summary>
	public void set_MySatus(int status)
	{
		ST_ROOM room = UserData.instance.room_data;
		int ind = room.get_Index(UserData.instance.my_data.id);
		if(ind >= 0)
			room.status[ind] = status;
		UserData.instance.net.send_RoomInfoChange_Ex(room.ID, -1, -1, -1, -1, status, -1, -1, -1);
	}

	// a slot tap (Item_Room.btn_Press) shows that player
	public void btn_Player(int slot)
	{
		ST_ROOM room = UserData.instance.room_data;
		ST_PLAYER st = room.get_Data(room.user[slot]);
		if(st == null)
			return;
		UI_Main.instance.snd_check.Play();
		UI_Detail.view(st);
	}

	public void btn_Invite()
	{
		UI_Main.instance.snd_equip.Play();
		UI_Friend.view(true);
	}

	// inventory (status 3), shop (status 4) and cash shop from the room; each returns here by panel_pre
	public void btn_Inventory()
	{
		UI_Inventory.instance.panel_pre = panel;
		UI_Main.instance.snd_equip.Play();
		view(false, false);
		UI_Inventory.view(true, true);
		UI_Inventory.instance.set_Init();
		set_MySatus(3);
	}

	public void btn_Shop()
	{
		UI_Shop.instance.panel_pre = panel;
		UI_Main.instance.snd_equip.Play();
		view(false, false);
		UI_Shop.view(true, true, -1);
		UI_Shop.instance.set_Init();
		set_MySatus(4);
	}

	public void btn_Cash()
	{
		UI_Main.instance.snd_equip.Play();
		view(false, false);
		UI_Cash.view(true, true, -1);
		UI_Cash.instance.panel_pre = panel;
		UI_Cash.instance.set_Init();
	}

	public void btn_Exit()
	{
		if(UI_Friend.instance != null || UI_Detail.instance != null)
			return;
		ST_ROOM room = UserData.instance.room_data;
		UI_Main.instance.snd_check.Play();
		UserData.instance.net.send_RoomExit(room.ID);
		room.init();
		view(false, false);
		UI_Lobby.view(true);
	}

	/// <summary>
	/// Start: the tutorial's practice room goes straight into play, with no match and no other
	/// players.
	/// </summary>
	public void btn_Start()
	{
		if(Tutorial.instance != null && Tutorial.instance.IS_TUTO)
			Main.instance.set_Play();
	}
}
