using UnityEngine;

/// <summary>
/// SP shop: tab 0 the SP weapons (Item_Weapon rows), tab 1 the SP costumes (rows named by costume
/// id), tab 2 the code name change, record reset and skill purchase. A row opens UI_Item. Exit
/// returns to panel_pre (the lobby, or the room with status 0).
/// </summary>
public class UI_Shop : MonoBehaviour
{
	public const int TYPE_WEAPON = 0;
	public const int TYPE_EQUIP = 1;
	public const int TYPE_ETC = 2;

	static UI_Shop s_Instance = null;
	/// <summary>
	/// Built hidden on first use (the lobby asks it before opening it) and kept; view(false) only
	/// dismisses it.
	/// </summary>
	public static UI_Shop instance
	{
		get
		{
			if(s_Instance == null)
			{
				GameObject t = (GameObject)Instantiate(Resources.Load("panel/lobby_shop"));
				s_Instance = t.transform.Find("script").GetComponent<UI_Shop>();
				s_Instance.panel.Dismiss();
			}
			return s_Instance;
		}
	}

	public UIPanel panel;
	public UIPanel panel_pre;
	public UIScrollList list_weapon;
	public UIScrollList list_equip;
	public GameObject t_etc;				/* tab 2's buttons */
	public GameObject item_weapon;
	public GameObject item_equip;
	public SpriteText txt_title;
	public SpriteText label_sp;

	int shop_index = TYPE_WEAPON;

	/* a negative type keeps the last tab; type 2 opens the code name change */
	public static void view(bool isflag, bool isBring, int type)
	{
		if(isflag){
			if(isBring) instance.panel.BringIn();
			UserData.instance.panel_display = instance.panel;
			instance.set_Shop();
			if(type >= 0) instance.set_Tab(type);
			else instance.set_Tab(instance.shop_index);
			if(type == TYPE_ETC) Info_Shop_Codename.view(true);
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
		return isActive() && (UI_Item.instance != null || Info_Shop_Codename.instance != null
			|| Info_Shop_Init.instance != null || Info_Shop_ItemBuy.instance != null || UI_Popup.instance != null);
	}

	void Update()
	{
		label_sp.Text = "" + UserData.instance.my_data.sp;
	}

	public void set_Init()
	{
		txt_title.Text = Language.getStr("TXT_SPSHOP_TITLE");
	}

	/* the SP weapons and costumes that have a price; filled once */
	void set_Shop()
	{
		if(list_weapon.Count == 0)
		{
			foreach(ST_WEAPON w in UserData.instance.sp_weapon)
			{
				if(UserData.instance.get_Price(w.id * 10) == null) continue;
				UIListItemContainer row = list_weapon.CreateItem(item_weapon);
				row.transform.Find("script").GetComponent<Item_Weapon>().set_Weapon(w, Item_Weapon.SHOP_TYPE_SP);
			}
		}
		if(list_equip.Count == 0)
		{
			foreach(Costume c in UserData.instance.sp_equip)
			{
				ST_PRICE p = UserData.instance.get_Price(c.id * 10);
				if(p == null) continue;
				UIListItemContainer row = list_equip.CreateItem(item_equip);
				row.gameObject.name = "" + c.id;
				row.transform.Find("txt_name").GetComponent<SpriteText>().Text = c.Name;
				row.transform.Find("txt_day").GetComponent<SpriteText>().Text = p.sp + " SP";
			}
		}
	}

	void set_Tab(int type)
	{
		shop_index = type;
		list_weapon.gameObject.SetActiveRecursively(type == TYPE_WEAPON);
		list_equip.gameObject.SetActiveRecursively(type == TYPE_EQUIP);
		t_etc.SetActiveRecursively(type == TYPE_ETC);
	}

	public void btn_Weapon_Change()
	{
		UI_Main.instance.snd_check.Play();
		set_Tab(TYPE_WEAPON);
	}

	public void btn_Equip_Change()
	{
		UI_Main.instance.snd_check.Play();
		set_Tab(TYPE_EQUIP);
	}

	public void btn_Etc_Change()
	{
		UI_Main.instance.snd_check.Play();
		set_Tab(TYPE_ETC);
	}

	/* weapon list tap: an item not owned opens its purchase */
	public void btn_Weapon()
	{
		ST_WEAPON w = list_weapon.LastClickedControl.transform.parent.GetComponent<ST_WEAPON>();
		if(UI_Main.instance.is_BuyItem(w.id)) return;
		UI_Main.instance.snd_equip.Play();
		UI_Item.view(true, true, w.id);
	}

	public void btn_Equip()
	{
		int id = int.Parse(list_equip.LastClickedControl.transform.parent.gameObject.name);
		if(UI_Main.instance.is_BuyItem(id)) return;
		UI_Main.instance.snd_equip.Play();
		UI_Item.view(true, true, id);
	}

	public void btn_Codename()
	{
		UI_Main.instance.snd_equip.Play();
		Info_Shop_Codename.view(true);
	}

	public void btn_Init()
	{
		UI_Main.instance.snd_equip.Play();
		Info_Shop_Init.view(true);
	}

	public void btn_ItemBuy()
	{
		UI_Main.instance.snd_equip.Play();
		Info_Shop_ItemBuy.view(true);
	}

	public void btn_Exit()
	{
		UI_Main.instance.snd_check.Play();
		view(false, false, -1);
		UI_Item.view(false, false, 0);
		Info_Shop_Codename.view(false);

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
