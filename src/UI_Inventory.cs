using UnityEngine;

/// <summary>
/// Inventory: the owned weapons (Item_Weapon rows) and costumes (rows named by costume id) with
/// their time left; a tap equips the item in its slot and sends PK_USERINFO_CHANGE_EX. Exit returns
/// to panel_pre (the lobby, or the room with status 0).
/// </summary>
public class UI_Inventory : MonoBehaviour
{
	static UI_Inventory s_Instance = null;
	/// <summary>
	/// Built hidden on first use (the lobby asks it before opening it) and kept; view(false) only
	/// dismisses it.
	/// </summary>
	public static UI_Inventory instance
	{
		get
		{
			if(s_Instance == null)
			{
				GameObject t = (GameObject)Instantiate(Resources.Load("panel/lobby_inventory"));
				s_Instance = t.transform.Find("script").GetComponent<UI_Inventory>();
				s_Instance.panel.Dismiss();
			}
			return s_Instance;
		}
	}

	public UIPanel panel;
	public UIPanel panel_pre;
	public UIScrollList list;
	public GameObject item_weapon;
	public GameObject item_equip;
	public SpriteText txt_title;
	public SpriteText label_sp;

	public static void view(bool isflag, bool isBring)
	{
		if(isflag){
			if(isBring) instance.panel.BringIn();
			UserData.instance.panel_display = instance.panel;
		}else{
			if(s_Instance != null) s_Instance.panel.Dismiss();
		}
	}

	public bool isActive()
	{
		return this.gameObject.active;
	}

	/* a popup of this screen is up */
	public bool is_DisplayPanel()
	{
		return isActive() && UI_Popup.instance != null;
	}

	void Update()
	{
		label_sp.Text = "" + UserData.instance.my_data.sp;
	}

	/* the lists again from my purchases */
	public void set_Init()
	{
		ST_PLAYER my = UserData.instance.my_data;
		txt_title.Text = Language.getStr("TXT_INVEN_TITLE");
		list.ClearList(true);
		for(int i=0; i<my.wbuy.Length; i++)
		{
			if(my.wbuy[i] != 0) add_List(true, my.wbuy[i]);
		}
		for(int i=0; i<my.ebuy.Length; i++)
		{
			if(my.ebuy[i] != 0) add_List(false, my.ebuy[i]);
		}
		set_Check();
	}

	/* one row for an owned weapon or costume, unless it is listed already */
	public void add_List(bool isWeapon, int game_id)
	{
		for(int i=0; i<list.Count; i++)
		{
			if(((UIListItemContainer)list.GetItem(i)).gameObject.name == "" + game_id) return;
		}

		if(isWeapon)
		{
			ST_WEAPON w = UserData.get_WeaponId(game_id);
			if(w == null) return;
			UIListItemContainer row = list.CreateItem(item_weapon);
			row.transform.Find("script").GetComponent<Item_Weapon>().set_Weapon(w, Item_Weapon.SHOP_TYPE_INVEN);
			row.gameObject.name = "" + game_id;
		}
		else
		{
			Costume c = UserData.get_CostumeId(game_id);
			if(c == null) return;
			UIListItemContainer row = list.CreateItem(item_equip);
			row.gameObject.name = "" + game_id;
			row.transform.Find("txt_name").GetComponent<SpriteText>().Text = c.Name;
			row.transform.Find("txt_day").GetComponent<SpriteText>().Text = get_TimeText(UserData.instance.my_data.get_ExpireDay(false, game_id) - 1);
			set_Check();
		}
	}

	/* time left in seconds as Item_Weapon shows it */
	public static string get_TimeText(int time)
	{
		if(time > 10000000) return Language.getStr("UNLIMITED");
		if(time > 84624) return 1 + (time / 86400) + Language.getStr("Days");
		if(time > 3600) return (time / 3600) + Language.getStr("Hour");
		return (time / 60) + Language.getStr("Min");
	}

	/* the equipped mark of the costume rows (weapon rows mark themselves) */
	void set_Check()
	{
		for(int i=0; i<list.Count; i++)
		{
			Transform row = ((UIListItemContainer)list.GetItem(i)).transform;
			if(row.GetComponent<ST_WEAPON>() != null) continue;
			row.Find("check").GetComponent<PackedSprite>().PlayAnim(UI_Main.instance.is_UseItem(int.Parse(row.name)) ? "ON" : "OFF");
		}
	}

	/* list tap: equip the row's item in its slot */
	public void btn_Select()
	{
		Transform row = list.LastClickedControl.transform.parent;
		ST_PLAYER my = UserData.instance.my_data;
		int id = int.Parse(row.name);
		if(UI_Main.instance.is_UseItem(id)) return;

		ST_WEAPON w = row.GetComponent<ST_WEAPON>();
		if(w != null)
			my.set_Wlist(w.type_slot, id);
		else
			my.set_Elist(UserData.get_CostumeId(id).type, id);

		UserData.instance.net.send_UserInfoChange_Ex(my);
		UI_Main.instance.snd_equip.Play();
		set_Check();
	}

	public void btn_Exit()
	{
		UI_Main.instance.snd_check.Play();
		view(false, false);

		if(panel_pre == UI_Lobby.instance.panel)
		{
			UI_Lobby.view(true);
		}
		else if(panel_pre == UI_Room.instance.panel)
		{
			UI_Room.instance.set_MySatus(0);
			UserData.instance.net.send_RoomInfoChange_Ex(UserData.instance.room_data.ID, -1, -1, -1, -1, 0, -1, -1, -1);
			UI_Room.view(true, true);
		}
	}
}
