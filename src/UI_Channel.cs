using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Channel screen: the channel list from the login server and its notice. A tap on a row enters
/// that channel: its server takes the login session, then my data, prices, weapon and costume
/// tables, inventory and the chat address are asked for, and the lobby opens when all are in.
/// </summary>
public class UI_Channel : MonoBehaviour
{
	public const int CHANNEL_RECORD = 80;		/* name(40) ip(20) port connect_user connect_max limit_min limit_max	*/

	public static UI_Channel instance = null;

	public UIPanel			panel;
	public UIScrollList		list;					/* channel rows (Item_Channel); a tap on a row picks it	*/
	public GameObject		item_channel;			/* channel row prefab					*/
	public SpriteText		txt_notice;

	// replies the channel entry waits for, one bit each
	const int				RCV_INFO = 1;
	const int				RCV_PRICE = 2;
	const int				RCV_WEAPON = 4;
	const int				RCV_EQUIP = 8;
	const int				RCV_INVENTORY = 16;
	const int				RCV_CHAT = 32;
	const int				RCV_ALL = 63;

	/// <summary>
	/// Channel entry step: 0 waits for a pick, 10000 connects and sends the session, 20000 waits for
	/// the session reply, 30000 waits for the replies the lobby needs.
	/// </summary>
	private int				depth = 0;
	private int				rcv_flag = 0;
	private ST_CHANNEL		ch_select = null;		/* the channel being entered			*/

	public static void view(bool isflag)
	{
		if(isflag == true)
		{
			if(instance == null)
			{
				GameObject inst = (GameObject)Instantiate(Resources.Load("panel/channel"));
				instance = inst.transform.Find("script").GetComponent<UI_Channel>();
			}
			instance.panel.BringIn();
		}
		else
		{
			if(instance != null)
			{
				instance.panel.Dismiss();
			}
		}
	}

	public bool isActive()
	{
		return this.gameObject.active;
	}

	/// <summary>
	/// One row per channel record; each row's object is named by its index, which Item_Channel reads.
	/// </summary>
	public void set_ChannelData(byte[] data)
	{
		list.ClearList(true);
		int cnt = Net.readInt(data, 0);
		for(int i=0; i<cnt; i++)
		{
			int idx = 4 + i * CHANNEL_RECORD;
			UIListItemContainer row = list.CreateItem(item_channel);
			row.gameObject.name = "" + i;
			ST_CHANNEL ch = row.transform.Find("script").GetComponent<Item_Channel>().ch;
			ch.ch_name = Net.readStringU(data, idx, 40);
			ch.ip = Net.readString(data, idx + 40, 20);
			ch.port = Net.readInt(data, idx + 60);
			ch.connect_user = Net.readInt(data, idx + 64);
			ch.connect_max = Net.readInt(data, idx + 68);
			ch.limit_min = Net.readInt(data, idx + 72);
			ch.limit_max = Net.readInt(data, idx + 76);
		}
	}

	/// <summary>
	/// Shows the channel list with the login server's notice.
	/// </summary>
	public void set_Channel()
	{
		txt_notice.Text = UserData.instance.net.str_notice;
		Debug.Log("[CHANNEL] " + list.Count + " channels, notice: " + txt_notice.Text);
	}

	void Update()
	{
		if(depth == 10000)
		{
			Net net = UserData.instance.net;
			net.Connect(ch_select.ip, ch_select.port);
			if(net.isConnect() == 1)
			{
				net.send_Session();
				depth = 20000;
			}
			else
			{
				UI_Popup.view(Constant.POPUP_OK, "--INFO--", Language.getStr("network fail"));
				depth = 0;
			}
		}
	}

	/// <summary>
	/// A tap on a channel row picks it; taps are ignored while an entry is under way.
	/// </summary>
	public void btn_Channel()
	{
		if(depth != 0)
			return;

		UIListItem item = (UIListItem)list.SelectedItem;
		ch_select = item.transform.Find("script").GetComponent<Item_Channel>().ch;
		UI_Main.instance.snd_check.Play();
		depth = 10000;
	}

	/// <summary>
	/// A failed join sets 0, so a channel can be picked again.
	/// </summary>
	public void SET_DEPTH(int depth)
	{
		this.depth = depth;
	}

	public void set_Receive(int flag, byte[] data)
	{
		Net			net		= UserData.instance.net;
		ST_PLAYER	my_data	= UserData.instance.my_data;

		if(flag == Net.PK_SESSION && depth == 20000)
		{
			// channel login: my id, then everything the lobby shows
			my_data.id = Net.readInt(data, 0);
			UserData.instance.room_data.init();			// in no room yet
			rcv_flag = 0;
			net.send_UserInfo(my_data.id);
			net.send_ShopCode();
			net.send_GameData(Net.SPK_DATA_WEPON);
			net.send_GameData(Net.SPK_DATA_EQUIP);
			net.send_GameData(Net.SPK_DATA_CLAN_CREAT);			// clan prices (SP)
			net.send_GameData(Net.SPK_DATA_CLAN_USERADD);
			net.send_GameData(Net.SPK_DATA_SC_CODENAME);		// shop prices (SP)
			net.send_GameData(Net.SPK_DATA_SC_INIT);
			net.send_GameData(Net.SPK_DATA_SC_ITEM);
			net.send_UserInfoInventory();
			net.send_Channel_Lobby();
			depth = 30000;
			return;
		}

		if(depth != 30000)
		{
			// The chat address asked for on the lobby exit: the channel is left, its connection closed.
			if(flag == Net.PK_CH_CHANNEL && depth == 0)
				net.Shutdown("channel server close");
			return;
		}

		switch(flag)
		{
		case Net.PK_USERINFO:			// UI_Main has already set my_data from it
			rcv_flag |= RCV_INFO;
			break;
		case Net.PK_SHOP_CODE:
			net.set_ShopCode(data);
			rcv_flag |= RCV_PRICE;
			break;
		case Net.PK_GAME_DATA:
			// the key(32), then the table as text
			string key = Net.readString(data, 0, 32);
			string[] lines = Net.get_Encoding().GetString(data, 32, data.Length - 32).Split('\n');
			if(key == Net.SPK_DATA_WEPON)
			{
				set_WeaponData(lines);
				rcv_flag |= RCV_WEAPON;
			}
			else if(key == Net.SPK_DATA_EQUIP)
			{
				set_EquipData(lines);
				rcv_flag |= RCV_EQUIP;
			}
			else if(key == Net.SPK_DATA_CLAN_CREAT)
				int.TryParse(lines[0], out Constant.SC_CLAN_CREAT);
			else if(key == Net.SPK_DATA_CLAN_USERADD)
				int.TryParse(lines[0], out Constant.SC_CLAN_USERADD);
			else if(key == Net.SPK_DATA_SC_CODENAME)
				int.TryParse(lines[0], out Constant.SC_CODENAME);
			else if(key == Net.SPK_DATA_SC_INIT)
				int.TryParse(lines[0], out Constant.SC_INIT);
			else if(key == Net.SPK_DATA_SC_ITEM)
				int.TryParse(lines[0], out Constant.SC_ITEM);
			break;
		case Net.PK_USER_INFO_INVENTORY:
			net.set_UserInventory(data, my_data);
			rcv_flag |= RCV_INVENTORY;
			break;
		case Net.PK_CH_CHANNEL:				// chat server ip(20), port
			Room_Chatting.view(Net.readString(data, 0, 20), Net.readInt(data, 20));
			rcv_flag |= RCV_CHAT;
			break;
		}

		if(rcv_flag == RCV_ALL)
		{
			UserData.instance.channel.set(ch_select);
			Debug.Log("[CHANNEL] enter " + ch_select.ch_name + " as " + my_data.codename);
			depth = 0;
			view(false);
			UI_Lobby.view(true);
		}
	}

	/// <summary>
	/// One weapon a line: the 16 fields ST_WEAPON.init reads, then sell_type (0 SP, 1 cash).
	/// </summary>
	void set_WeaponData(string[] lines)
	{
		GameObject table = new_Table("table_weapon");
		List<ST_WEAPON> sp = new List<ST_WEAPON>();
		List<ST_WEAPON> cash = new List<ST_WEAPON>();
		foreach(string line in lines)
		{
			string[] ary = line.Trim().Split(',');
			if(ary.Length < 17)
				continue;

			ST_WEAPON w = table.AddComponent<ST_WEAPON>();
			w.init(ary, 0);
			w.sell_type = int.Parse(ary[16]);
			if(w.sell_type == 1)
				cash.Add(w);
			else
				sp.Add(w);
		}
		UserData.instance.sp_weapon = sp.ToArray();
		UserData.instance.cash_weapon = cash.ToArray();
	}

	/// <summary>
	/// One costume a line: sorting, id, type, name, name_han, speed, head_decrease, defense, mesh
	/// ids split by '|', special, limit_rank.
	/// </summary>
	void set_EquipData(string[] lines)
	{
		List<Costume> list = new List<Costume>();
		foreach(string line in lines)
		{
			string[] a = line.Trim().Split(',');
			if(a.Length < 11)
				continue;

			string[] m = a[8].Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
			int[] mesh = new int[m.Length];
			for(int i=0; i<m.Length; i++)
				mesh[i] = int.Parse(m[i]);
			list.Add(new Costume(int.Parse(a[0]), int.Parse(a[1]), int.Parse(a[2]), a[3], a[4], float.Parse(a[5]),
				int.Parse(a[6]), int.Parse(a[7]), mesh, int.Parse(a[9]), int.Parse(a[10])));
		}
		UserData.instance.sp_equip = list.ToArray();
	}

	// The weapons are components of a table object under UserData, made again on each entry.
	static GameObject new_Table(string name)
	{
		Transform t_user = UserData.instance.transform;
		Transform old = t_user.Find(name);
		if(old != null)
			DestroyImmediate(old.gameObject);

		GameObject table = new GameObject(name);
		table.transform.parent = t_user;
		return table;
	}

	public void btn_Option()
	{
		UI_Main.instance.snd_check.Play();
		UI_Option.view(true);
	}

	public void btn_Help()
	{
		UI_Main.instance.snd_check.Play();
		UI_Help.view(true);
	}
}
