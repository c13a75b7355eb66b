/*
 * Runs a single invite panel with four tabs (friend, lobby, clan and kakao), each listing players
 * who can be asked into the current room. A tab button clears its list, sets state and sends a
 * list request. set_Receive parses the reply, either into pending ST_PLAYER components on the
 * scroll list or, for kakao, into the contacts held by UserData. Update then turns those into
 * rows, one per list per frame. Clicking a row either invites, whispers or offers a message, or
 * requests user info, which comes back through set_Receive and opens the detail view.
 */
using UnityEngine;

public class UI_Friend : MonoBehaviour
{
	/// <summary>
	/// state holds one of these values, or 0 during Start's first load before any tab is set.
	/// </summary>
	public const int STATE_FRIEND = 100;
	public const int STATE_LOBBY = 200;
	public const int STATE_CLAN = 300;
	public const int STATE_KAKAO = 400;

	public UIPanel panel;

	public UIScrollList scroll_friend;
	public UIScrollList scroll_user;
	public UIScrollList scroll_clan;
	public UIScrollList scroll_kakao;
	public Transform t_enable;
	public Transform t_disable;
	public Transform t_friend;
	public Transform t_user;
	public Transform t_clan;
	public Transform t_kakao;
	public Transform prefab;

	public UIButton btn_friend;
	public UIButton btn_user;
	public UIButton btn_clan;
	public UIButton btn_kakao;
	public Transform t_slider_friend;
	public Transform t_slider_user;
	public Transform t_slider_clan;
	public Transform t_slider_kakao;
	public UIRadioBtn[] btn_radio;
	public SpriteText txt_listnone;

	/// <summary>
	/// view uses this to keep at most one panel alive; the button handlers return early while it is
	/// null.
	/// </summary>
	public static UI_Friend instance = null;
	public int state;
	/// <summary>
	/// Index of the next contact in UserData's kakao list that add_ListKakao will turn into a row;
	/// btn_Kakao resets it to 0.
	/// </summary>
	private int friend_cnt;
	private int list_select_id;

	/// <summary>
	/// Update builds rows only while this is true. Every tab switch clears it, and a parsed list
	/// reply sets it again.
	/// </summary>
	private bool is_set;
	private ST_PLAYER kakao_msg_player;
	/// <summary>
	/// Row clicked last in btn_List. popup_send_kakao_msg marks this row as invited, so the popup's
	/// answer applies to the row clicked before it opened.
	/// </summary>
	private Item_Friend item;

	/// <summary>
	/// view(true) loads the panel prefab only when no instance exists. view(false) dismisses and
	/// destroys it and clears instance, so the next view(true) loads a fresh copy.
	/// </summary>
	public static void view(bool isflag)
	{
		if (isflag)
		{
			if (instance != null)
				return;

			GameObject obj = Instantiate(Resources.Load("panel/lobby_friend")) as GameObject;
			instance = obj.transform.Find("script").GetComponent<UI_Friend>();
			// Start sets state back to 0 before its first load.
			instance.state = STATE_LOBBY;
		}
		else
		{
			if (instance != null)
			{
				instance.panel.Dismiss();
				DestroyImmediate(instance.panel.gameObject);
				instance = null;
			}
		}
	}

	/// <summary>
	/// Start runs after view has assigned instance, so the btn_User call here passes its null
	/// check. The list click handlers are registered before any list is requested.
	/// </summary>
	void Start()
	{
		Net net = UserData.instance.net;
		t_friend.position = t_disable.position;
		t_user.position = t_disable.position;

		btn_friend.controlIsEnabled = false;
		btn_user.controlIsEnabled = true;

		scroll_friend.SetValueChangedDelegate(btn_List);
		scroll_user.SetValueChangedDelegate(btn_List);
		scroll_kakao.SetValueChangedDelegate(btn_List);
		scroll_clan.SetValueChangedDelegate(btn_List);

		txt_listnone.Text = string.Empty;
		panel.BringIn();
		state = 0;	// the first load is no tap: btn_User plays no click for it
		btn_User();

        LoadingBar.view(2.0f, panel.transform);

		// The kakao tab button is hidden when Constant.is_Kakao() is false.
		if (Constant.is_Kakao() == false)
		{
			btn_kakao.gameObject.SetActiveRecursively(false);
		}
	}

	void Update()
	{
		set_Screen();

		// The button of the current tab is disabled, so pressing the tab that is already open does
		// nothing.
		btn_friend.controlIsEnabled = (state == STATE_FRIEND ? false : true);
		btn_user.controlIsEnabled = (state == STATE_LOBBY ? false : true);
		btn_clan.controlIsEnabled = (state == STATE_CLAN ? false : true);
		btn_kakao.controlIsEnabled = (state == STATE_KAKAO ? false : true);

		// All four lists are fed, not just the visible one, because a late reply can fill a tab
		// other than the current one.
		if (is_set)
		{
			add_ListItem(scroll_friend);
			add_ListItem(scroll_user);
			add_ListItem(scroll_clan);
			add_ListKakao(scroll_kakao);
		}
	}

	public void set_Receive(int flag, byte[] data)
	{
		UI_Main main = UI_Main.instance;
		Net net = UserData.instance.net;
		if (flag == Net.PK_USERINFO)
		{
			// The reply begins with the player id. Only a row in the current tab's list matches
			// it, and an id with no row is ignored.
			int id = Net.readInt(data, 0);
			UIScrollList list = null;
			ST_PLAYER m_target_gs_player = null;
			switch (state)
			{
				case STATE_FRIEND: m_target_gs_player = get_Item(scroll_friend, id); break;
				case STATE_LOBBY: m_target_gs_player = get_Item(scroll_user, id); break;
				case STATE_CLAN: m_target_gs_player = get_Item(scroll_clan, id); break;
				case STATE_KAKAO: m_target_gs_player = get_Item(scroll_kakao, id); break;
			}
			if (m_target_gs_player == null)
				return;
			m_target_gs_player.set_UserInfo(data);
			if (m_target_gs_player.id == UserData.instance.my_data.id)
			{
				UI_Detail.view(m_target_gs_player);
			}
			else
			{
				UI_Detail.view(m_target_gs_player);
			}
		}
		else if (flag == Net.PK_LIST_ROOM_CLAN || flag == Net.PK_LIST_ROOM_FRIEND || flag == Net.PK_LIST_ROOM_LOBBY)
		{
			// Each list reply fills the tab it was asked for, even when the tab has changed since.
			add_ListComponent(data, flag == Net.PK_LIST_ROOM_FRIEND ? scroll_friend : (flag == Net.PK_LIST_ROOM_LOBBY ? scroll_user : scroll_clan));
			LoadingBar.view(false);
		}	

        else if (flag == Net.PK_LIST_KAKAO)
		{
			// Kakao replies update the contact entries on UserData.kakao_app_list in place;
			// add_ListKakao then builds the rows from those entries.
			add_ListKakaoComponent(data, scroll_kakao);
			is_set = true;
			LoadingBar.view(false);
		}
	}

	/// <summary>
	/// set_Screen first parks all four tab containers at t_disable, then moves the current one to
	/// t_enable and activates only its scroll list. Each active flag is checked first, so a list is
	/// not switched again on every frame. With state 0, every container stays parked and no list
	/// changes.
	/// </summary>
	private void set_Screen()
	{
		UI_Main main = UI_Main.instance;
		t_friend.position = t_disable.position;
		t_user.position = t_disable.position;
		t_clan.position = t_disable.position;
		t_kakao.position = t_disable.position;
		if (state == STATE_FRIEND)
		{
			t_friend.position = t_enable.position;
			if (scroll_friend.active == false)
				scroll_friend.gameObject.SetActiveRecursively(true);
			if (scroll_user.active)
				scroll_user.gameObject.SetActiveRecursively(false);
			if (scroll_clan.active)
				scroll_clan.gameObject.SetActiveRecursively(false);
			if (scroll_kakao.active)
				scroll_kakao.gameObject.SetActiveRecursively(false);
		}
		else if (state == STATE_LOBBY)
		{
			t_user.position = t_enable.position;
			if (scroll_friend.active)
				scroll_friend.gameObject.SetActiveRecursively(false);
			if (scroll_user.active == false)
				scroll_user.gameObject.SetActiveRecursively(true);
			if (scroll_clan.active)
				scroll_clan.gameObject.SetActiveRecursively(false);
			if (scroll_kakao.active)
				scroll_kakao.gameObject.SetActiveRecursively(false);
		}
		else if (state == STATE_CLAN)
		{
			t_clan.position = t_enable.position;
			if (scroll_friend.active)
				scroll_friend.gameObject.SetActiveRecursively(false);
			if (scroll_user.active)
				scroll_user.gameObject.SetActiveRecursively(false);
			if (scroll_clan.active == false)
				scroll_clan.gameObject.SetActiveRecursively(true);
			if (scroll_kakao.active)
				scroll_kakao.gameObject.SetActiveRecursively(false);
		}
		else if (state == STATE_KAKAO)
		{
			t_kakao.position = t_enable.position;
			if (scroll_friend.active)
				scroll_friend.gameObject.SetActiveRecursively(false);
			if (scroll_user.active)
				scroll_user.gameObject.SetActiveRecursively(false);
			if (scroll_clan.active)
				scroll_clan.gameObject.SetActiveRecursively(false);
			if (scroll_kakao.active == false)
				scroll_kakao.gameObject.SetActiveRecursively(true);
		}
	}

	/// <summary>
	/// The clicked control is either the row's "btn_select" button or another control in the row.
	/// The row's ST_PLAYER sits on the control's parent, and its Item_Friend sits on that parent's
	/// "script" child.
	/// </summary>
	public void btn_List(IUIObject obj)
	{
		if (instance == null)
			return;
		UI_Main.instance.snd_check.Play();
		UIScrollList scrollist = (UIScrollList)obj;
		Transform t_btn = scrollist.LastClickedControl.transform;
		ST_PLAYER st_list = t_btn.parent.GetComponent<ST_PLAYER>();
		item = t_btn.parent.Find("script").GetComponent<Item_Friend>();

		if (t_btn.name == "btn_select")
		{
			UIButton btn = t_btn.GetComponent<UIButton>();
			ST_PLAYER me_data = UserData.instance.my_data;
			ST_CHANNEL st_channel = UserData.instance.channel;
			ST_ROOM st_target = UserData.instance.room_data;
			string strMsg = string.Empty;
			// The row's is_invite flag blocks a second invite to the same player.
			if (item.is_invite)
			{
				strMsg += Constant.TXT("TXT_MSG_INVITED", "이미 초대하였습니다");
				MessageError.view(true, strMsg);
				return;
			}
			// Kakao contacts in USER_STATE_NONE cannot get a room invite, so the player is offered a
			// Kakao message instead. A disabled select button means the contact refuses invites.
			if (state == STATE_KAKAO && st_list.state == ST_PLAYER.USER_STATE_NONE)
			{
				if (btn.controlState == UIButton.CONTROL_STATE.DISABLED)
				{
					strMsg = string.Format(Constant.TXT("TXT_RES_KAKAO_NOT_INVITE", "{0}님은 현재 초대를 받기 원하지 않습니다"), st_list.kakao_name);
					MessageError.view(true, strMsg);
					return;
				}
				else
				{
					UI_Popup.view(popup_send_kakao_msg, "Message", string.Format(Constant.TXT("TXT_QES_KAKAO_TO_INVITE", "{0}님께 초대 메시지를 카카오톡으로 보내시겠습니까?"), st_list.kakao_name));
					kakao_msg_player = st_list;
				}
			}
			else if (st_list.state != ST_PLAYER.USER_STATE_LOBBY)
			{
				string str_room_id = string.Format(Constant.TXT("TXT_FRIEND_ROOM_ID", "{0}번방"), UserData.instance.room_data.ID);
				// The room label is built the same way as state_info, so a player in a room whose
				// text matches is already in this room.
				if (st_list.state == ST_PLAYER.USER_STATE_ROOM && st_list.state_info == str_room_id)
				{
					MessageError.view(true, Constant.TXT("TXT_FRIEND_SAME_ROOM", "동일한 방에 있는 유저입니다"));
					return;
				}
				strMsg = string.Empty;
				strMsg = string.Format(Constant.TXT("TXT_FRIEND_PRIVATE_INVITE", "{0}님이 [{1} {2} 번방]으로 초대하셨습니다"), me_data.codename, st_channel.ch_name, st_target.ID);
				NetChat script_chat = Room_Chatting.instance.script_chat;
				script_chat.send_Chat("W", st_list.codename, strMsg);
				MessageError.view(true, Constant.TXT("TXT_FRIEND_PRIVATE_MSG", "초대 불가능 위치에 있어 귓속말을 보냈습니다"));
			}
			else
			{
				// A player in the lobby gets a real room invite, and the row is marked so that it
				// cannot be invited again.
				string message = string.Format(Language.getStr("invite"), st_list.codename);
				UI_Popup.view(UI_Popup.STATE.STATE_NORMAL, "Message", message);
				list_select_id = st_list.id;
				UserData.instance.net.send_RoomInvite(list_select_id);
				item.is_invite = true;
			}
		}
		else
		{
			// Any other control in the row asks the server for the player's info; the answer
			// arrives as PK_USERINFO.
			UserData.instance.net.send_UserInfo(st_list.id);
		}
	}

	/// <summary>
	/// Only a button named "yes" counts as accepting. Accepting marks the clicked row invited and
	/// clears kakao_msg_player. Either answer closes the popup.
	/// </summary>
	public void popup_send_kakao_msg(IUIObject obj)
	{
		UI_Main main = UI_Main.instance;
		UIBtnChangePanel btn = (UIBtnChangePanel)obj;
		if (btn.name == "yes")
		{
			UI_Main.instance.snd_yes.Play();
			string strMsg = string.Empty;
			ST_PLAYER st_my = UserData.instance.my_data;
			ST_CHANNEL st_channel = UserData.instance.channel;
			ST_ROOM st_target = UserData.instance.room_data;
			strMsg = string.Format(Constant.TXT("TXT_FRIEND_INVITE", "{0}({1})님이 초대를 하셧습니다 [{2} {3}번방]"), st_my.codename, st_my.kakao_name, st_channel.ch_name, st_target.ID);

			MessageError.view(true, Constant.TXT("TXT_FRIEND_INVITE_COMPLETE", "카카오톡 초대메세지를 보냈습니다"));
			item.is_invite = true;
			kakao_msg_player = null;
		}
		else
		{
			UI_Main.instance.snd_no.Play();
		}
		UI_Popup.view(false);
	}

	public void btn_Kakao()
	{
		if (instance == null)
			return;
        LoadingBar.view(2.0f);
		// state is 0 only for Start's first load, so that load plays no click sound.
		if (state != 0)
			UI_Main.instance.snd_check.Play();
		// Clearing is_set stops Update from adding rows until the new reply arrives. Resetting
		// friend_cnt makes add_ListKakao start again from the first contact.
		is_set = false;
		scroll_kakao.ClearList(true);
		friend_cnt = 0;
		state = STATE_KAKAO;
		UserData.instance.net.send_ListKakao();
	}

	public void btn_Clan()
	{
		if (instance == null)
			return;
        LoadingBar.view(2.0f);
		if (state != 0)
			UI_Main.instance.snd_check.Play();
		is_set = false;
		state = STATE_CLAN;
		scroll_clan.ClearList(true);
		UserData.instance.net.send_ListRoomClan();
	}

	public void btn_Friend()
	{
		if (instance == null)
			return;
        LoadingBar.view(2.0f);
		if (state != 0)
			UI_Main.instance.snd_check.Play();
		is_set = false;
		scroll_friend.ClearList(true);
		state = STATE_FRIEND;
		UserData.instance.net.send_ListRoomFriend();
	}

	public void btn_User()
	{
		if (instance == null)
			return;
        LoadingBar.view(2.0f);
		UI_Main main = UI_Main.instance;
		Net net = UserData.instance.net;
		if (state != 0)
			UI_Main.instance.snd_check.Play();
		is_set = false;
		scroll_user.ClearList(true);
		state = STATE_LOBBY;
		UserData.instance.net.send_ListRoomLobby();
	}
	/// <summary>
	/// Closing goes through view(false), which destroys the panel and clears instance.
	/// </summary>
	public void btn_Exit()
	{
		if (instance == null)
			return;
		UI_Main.instance.snd_no.Play();
		view(false);
	}

	/// <summary>
	/// The reply is a 4-byte count followed by 60-byte records. The count is capped at the number
	/// of records that actually fit: for a 124-byte reply, (124 - 4) / 60 = 2, so a header of 5
	/// still reads only 2. Within a record, id is at 0, codename at 4 (20 bytes), the guild mark at
	/// 24 to 27, guild_name at 28 (20 bytes) and score at 48.
	/// </summary>
	public void add_ListComponent(byte[] data, UIScrollList list)
	{
		int cnt = Net.readInt(data, 0);
		int max_cnt = (data.Length - 4) / 60;
		if (cnt > max_cnt)
			cnt = max_cnt;
		for (int i = 0; i < cnt; ++i)
		{
			// Each record becomes a pending ST_PLAYER component on the list's own GameObject until
			// add_ListItem turns it into a row.
			ST_PLAYER st = list.gameObject.AddComponent<ST_PLAYER>();

			int base_offset = 4 + i * 60;
			st.id = Net.readInt(data, base_offset + 0);
			st.codename = Net.readStringU(data, base_offset + 4, 20);
			st.guild_mark[0] = Net.readByte(data, base_offset + 24);
			st.guild_mark[1] = Net.readByte(data, base_offset + 25);
			st.guild_mark[2] = Net.readByte(data, base_offset + 26);
			st.guild_mark[3] = Net.readByte(data, base_offset + 27);
			st.guild_name = Net.readStringU(data, base_offset + 28, 20);
			st.score = Net.readInt(data, base_offset + 48);
		}
		is_set = true;
	}

	/// <summary>
	/// Takes the first pending ST_PLAYER on the list, creates one row from the prefab, copies the
	/// values into the row's Item_Friend.user and destroys the pending component. Unity removes it
	/// at the end of the frame, so three records become rows over three frames.
	/// </summary>
	public void add_ListItem(UIScrollList list)
	{
		if (Time.frameCount % 1 != 0)
			return;

		ST_PLAYER[] listplayers = list.GetComponents<ST_PLAYER>();
		if (listplayers == null || listplayers.Length == 0)
			return;

		foreach (ST_PLAYER pending in listplayers)
		{
			Transform t_item = list.CreateItem(prefab.gameObject).transform;
			Item_Friend item = t_item.Find("script").GetComponent<Item_Friend>();
			set_Copy(pending, item.user);
			Destroy(pending);
			break;
		}
	}

	/// <summary>
	/// Linear search that returns the first contact whose kakao_id equals the given string, or null
	/// when none matches.
	/// </summary>
	public static ST_PLAYER get_ListkakaoComponent(ST_PLAYER[] list, string id_kakao)
	{
		foreach (ST_PLAYER st in list)
		{
			if (st.kakao_id == id_kakao)
			{
				return st;
			}
		}
		return null;
	}

	/// <summary>
	/// Uses the same 60-byte record layout. It also reads a long at offset 52, turns it into a
	/// decimal string and matches it against kakao_id. Records with no matching contact are
	/// skipped, and matched contacts are updated in place. The caller sets is_set.
	/// </summary>
	public static void add_ListKakaoComponent(byte[] data, UIScrollList list)
	{
		int cnt = Net.readInt(data, 0);
		int max_cnt = (data.Length - 4) / 60;
		if (cnt > max_cnt)
			cnt = max_cnt;

		Transform t_kakao = UserData.instance.kakao_app_list.transform;
		ST_PLAYER[] st_kakao = t_kakao.GetComponents<ST_PLAYER>();

		for (int i = 0; i < cnt; ++i)
		{
			int base_offset = 4 + i * 60;
			string str = Net.readLong(data, base_offset + 52) + string.Empty;

			ST_PLAYER st = get_ListkakaoComponent(st_kakao, str);
			if (st == null)
				continue;

			st.id = Net.readInt(data, base_offset + 0);
			st.codename = Net.readStringU(data, base_offset + 4, 20);
			st.guild_mark[0] = Net.readByte(data, base_offset + 24);
			st.guild_mark[1] = Net.readByte(data, base_offset + 25);
			st.guild_mark[2] = Net.readByte(data, base_offset + 26);
			st.guild_mark[3] = Net.readByte(data, base_offset + 27);
			st.guild_name = Net.readStringU(data, base_offset + 28, 20);
			st.score = Net.readInt(data, base_offset + 48);
		}
	}

	/// <summary>
	/// Each frame adds at most one row, for the contact at index friend_cnt, so eight contacts take
	/// eight frames. Once the contact list has more than 6 entries, the slider is shown.
	/// </summary>
	public void add_ListKakao(UIScrollList list)
	{
		if (Time.frameCount % 1 != 0)
			return;

		Transform t_kakao = UserData.instance.kakao_app_list.transform;
		ST_PLAYER[] list_kakao = t_kakao.GetComponents<ST_PLAYER>();
		if (list_kakao.Length <= friend_cnt)
			return;

		// Here the row's ST_PLAYER is read from the created item's root, whereas add_ListItem
		// writes into the Item_Friend.user found under "script".
		ST_PLAYER st = list.CreateItem(prefab.gameObject).transform.GetComponent<ST_PLAYER>();
		st.kakao_set_Data(list_kakao[friend_cnt]);
		if (list_kakao.Length > 6)
		{
			scroll_kakao.slider.gameObject.SetActiveRecursively(true);
		}
		friend_cnt++;
	}

	/// <summary>
	/// set_Copy copies the identity, guild, score and kakao fields; state and state_info are not
	/// copied.
	/// </summary>
	private void set_Copy(ST_PLAYER st_ori, ST_PLAYER st_tgt)
	{
		st_tgt.id = st_ori.id;
		st_tgt.codename = st_ori.codename;
		st_tgt.guild_mark[0] = st_ori.guild_mark[0];
		st_tgt.guild_mark[1] = st_ori.guild_mark[1];
		st_tgt.guild_mark[2] = st_ori.guild_mark[2];
		st_tgt.guild_mark[3] = st_ori.guild_mark[3];
		st_tgt.guild_name = st_ori.guild_name;
		st_tgt.score = st_ori.score;
		st_tgt.kakao_url = st_ori.kakao_url;
		st_tgt.kakao_name = st_ori.kakao_name;
		st_tgt.kakao_id = st_ori.kakao_id;
		st_tgt.kakao_friend_name = st_ori.kakao_friend_name;
		st_tgt.kakao_is_download = st_ori.kakao_is_download;
	}

	/// <summary>
	/// Scans the rows in order and returns the first whose container carries an ST_PLAYER with this
	/// id, or null.
	/// </summary>
	public ST_PLAYER get_Item(UIScrollList list, int id)
	{
		int count = list.Count;
		for (int i = 0; i < count; ++i)
		{
			UIListItemContainer item = (UIListItemContainer)list.GetItem(i);
			ST_PLAYER st = item.GetComponent<ST_PLAYER>();
			if (st != null && st.id == id)
			{
				return st;
			}
		}
		return null;
	}

	/// <summary>
	/// Finds the first row in the current tab whose codename equals user and records its connection
	/// state. btn_List later reads state and state_info to choose between an invite and a whisper.
	/// </summary>
	public void set_Receive_ConnectInfo(string user, int status, string status_info)
	{
		UIScrollList list = get_ScrollList();
		int count = list.Count;
		for (int i = 0; i < count; ++i)
		{
			UIListItemContainer item = (UIListItemContainer)list.GetItem(i);
			ST_PLAYER st = item.GetComponent<ST_PLAYER>();
			if (user == st.codename)
			{
				st.state = status;
				st.state_info = status_info;
				break;
			}
		}
	}

	/// <summary>
	/// Returns null while state is still 0 or any value other than the four tab states.
	/// </summary>
	public UIScrollList get_ScrollList()
	{
		if (state == STATE_FRIEND)
		{
			return scroll_friend;
		}
		else if (state == STATE_LOBBY)
		{
			return scroll_user;
		}
		else if (state == STATE_CLAN)
		{
			return scroll_clan;
		}
		else if (state == STATE_KAKAO)
		{
			return scroll_kakao;
		}
		return null;
	}

}
