extern alias server;
using server::GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Lobby jobs J8-J15: room list, joining (list, quick, invitation), making a room, the room
/// screen, the room's player lists, the mail badge and admin gifts. A second player is the server
/// stand-in acting for him (AddPlayer, MakeRoom, JoinRoom, Invite).
/// </summary>
public class J08_LobbyTests
{
	static Item_Lobby Row(int id)
	{
		// Room ids start at 1, hence id - 1; the Item_Lobby component sits on each row's child
		// named "script".
		return UI_Lobby.instance.room_objects[id - 1].transform.Find("script").GetComponent<Item_Lobby>();
	}

	static void Enter(World w)
	{
		PlayerPrefs.SetInt("SF_TUTORIAL", 1);			// no tutorial offer over the lobby
		w.EnterLobby();
		// The lobby is ready when the loading bar is gone and room_list holds all
		// UI_Lobby.MAX_ROOM rows, empty slots included, since J08 reads an empty type text from
		// room 4.
		Assert.True(w.Until(() => LoadingBar.instance == null && UI_Lobby.instance.room_list.Count == UI_Lobby.MAX_ROOM), "lobby not ready\n" + w.Log);
	}

	static Account Me(World w)
	{
		// The account is looked up again on each call by my_data.id, so values such as RoomId are
		// read as the server holds them at that moment.
		lock (w.server.Sync) return w.server.FindAccount(UserData.instance.my_data.id);
	}

	static bool InRoom(int id)
	{
		return UI_Room.instance != null && UI_Room.instance.isActive() && !UI_Lobby.instance.isActive()
			&& UserData.instance.room_data.ID == id;
	}

	static string Slot(int i)
	{
		return UI_Room.instance.slots[i].txt_name.Text;
	}

	static string Anim(PackedSprite s)
	{
		// Returns the name of the sprite's current animation, or null when none is set; tests
		// compare it with "ON", "OFF" or a map number such as "2".
		return s.GetCurAnim() == null ? null : s.GetCurAnim().name;
	}

	// quick make from the lobby, then make the room with the chosen settings
	static int MakeRoom(World w, string map, string type, string mode)
	{
		w.Tap("UI_Lobby.btn_QuickMake");
		// A room_id above 0 means UI_MakeRoom has its free slot; the following taps pass map, type
		// and mode as button arguments.
		Assert.True(w.Until(() => UI_MakeRoom.instance != null && UI_MakeRoom.instance.room_id > 0), "no slot\n" + w.Log);
		int slot = UI_MakeRoom.instance.room_id;
		w.Tap("UI_MakeRoom.btn_Map " + map);
		w.Tap("UI_MakeRoom.btn_Type " + type);
		w.Tap("UI_MakeRoom.btn_Mode " + mode);
		w.Tap("UI_MakeRoom.btn_Make");
		// The room counts as made once the client is in that slot's room with its own codename in
		// slot 0, the maker's place.
		Assert.True(w.Until(() => InRoom(slot) && Slot(0) == UserData.instance.my_data.codename), "not in my room\n" + w.Log);
		return slot;
	}

	[Fact]
	public void J08_RoomList_RowsShowRooms_AndRefresh()
	{
		using var w = new World();
		Account p2 = w.server.AddPlayer("p2"), p3 = w.server.AddPlayer("p3");
		// The arguments are read by the later asserts: slot 3 with map 2 and hidden 0 shows
		// img_map "2" and img_hide "OFF", and room 5 below, made with hidden 1, shows "ON".
		Assert.Null(w.server.MakeRoom(p2.Id, 3, ST_ROOM.TYPE_TEAM, ST_ROOM.MODE_SNIPER, 2, 0));
		Enter(w);

		Assert.Equal(UI_Lobby.MAX_ROOM, UI_Lobby.instance.room_list.Count);
		// "1/6" is one player of six. Waiting also for room 4's TYPE to be 0 makes sure the empty
		// row is filled in before the texts are read.
		Assert.True(w.Until(() => Row(3).txt_count.Text == "1/6" && Row(4).st_room.TYPE == 0), "room 3 not shown\n" + w.Log);
		Assert.Equal("3", Row(3).txt_id.Text);
		Assert.Equal(Language.getStr("TXT_BATTLE_TEAM"), Row(3).txt_type.Text);
		Assert.Equal(Language.getStr("TXT_BATTLE_SNIPER"), Row(3).txt_mode.Text);
		Assert.Equal("2", Anim(Row(3).img_map));
		Assert.Equal("OFF", Anim(Row(3).img_hide));
		Assert.Equal(string.Empty, Row(4).txt_type.Text);

		// a room made later shows at the next refresh, with its hidden mark
		Assert.Null(w.server.MakeRoom(p3.Id, 5, ST_ROOM.TYPE_SINGLE, ST_ROOM.MODE_NORMAL, 1, 1));
		// Nothing is tapped here: room 5 must appear through the lobby's own refresh of the list.
		Assert.True(w.Until(() => Row(5).st_room.TYPE == ST_ROOM.TYPE_SINGLE), "room 5 not refreshed\n" + w.Log);
		Assert.Equal("ON", Anim(Row(5).img_hide));
	}

	[Fact]
	public void J09_JoinListedRoom_HiddenNotJoined_EmptyRowMakesRoom()
	{
		using var w = new World();
		Account p2 = w.server.AddPlayer("p2"), p3 = w.server.AddPlayer("p3");
		w.server.MakeRoom(p2.Id, 2, ST_ROOM.TYPE_SINGLE, ST_ROOM.MODE_NORMAL, 0, 0);
		w.server.MakeRoom(p3.Id, 4, ST_ROOM.TYPE_SINGLE, ST_ROOM.MODE_NORMAL, 0, 1);
		Enter(w);
		Assert.True(w.Until(() => Row(2).st_room.TYPE == 1 && Row(4).st_room.hide == 1 && Row(6).st_room.TYPE == 0), "rooms not listed\n" + w.Log);

		// hidden room: nothing is asked
		w.Tap("UI_Lobby.room_list[3]");
		w.Tap("UI_Lobby.btn_Room");
		// Ten frames pass before the server log is searched for a join request.
		w.Frames(10);
		Assert.DoesNotContain(w.server.LogSnapshot(), l => l.StartsWith("ROOMJOIN " + Me(w).Id));
		Assert.True(UI_Lobby.instance.isActive());

		// empty row: make room in that slot
		w.Tap("UI_Lobby.room_list[5]");
		w.Tap("UI_Lobby.btn_Room");
		Assert.NotNull(UI_MakeRoom.instance);
		Assert.Equal(6, UI_MakeRoom.instance.room_id);
		w.Tap("UI_MakeRoom.btn_Exit");
		Assert.Null(UI_MakeRoom.instance);

		w.Tap("UI_Lobby.room_list[1]");
		w.Tap("UI_Lobby.btn_Room");
		Assert.True(w.Until(() => InRoom(2) && Slot(0) == p2.Codename && Slot(1) == UserData.instance.my_data.codename), "not in room 2\n" + w.Log);
		Assert.Equal(2, Me(w).RoomId);
	}

	[Fact]
	public void J09_JoinFullRoom_ServerError_ResetsChannelStep()
	{
		using var w = new World();
		Account p2 = w.server.AddPlayer("p2");
		w.server.MakeRoom(p2.Id, 5, ST_ROOM.TYPE_SINGLE, ST_ROOM.MODE_NORMAL, 0, 0);
		for (int i = 0; i < 5; i++)
			Assert.Null(w.server.JoinRoom(w.server.AddPlayer("q" + i).Id, 5));
		Enter(w);
		Assert.True(w.Until(() => Row(5).txt_count.Text == "6/6"), "full room not listed\n" + w.Log);

		// UI_Channel's private depth field is set to 10000 through reflection, so the test can see
		// the server's "#11" refusal set it back to 0.
		var depth = typeof(UI_Channel).GetField("depth", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		depth.SetValue(UI_Channel.instance, 10000);
		w.Tap("UI_Lobby.room_list[4]");
		w.Tap("UI_Lobby.btn_Room");
		Assert.True(w.Until(() => UI_Popup.instance != null && UI_Popup.instance.txt_msg.Text == Net.get_ErrorMsg("#11")), "no error\n" + w.Log);
		Assert.Equal(0, depth.GetValue(UI_Channel.instance));
		Assert.True(UI_Lobby.instance.isActive());
		Assert.Equal(0, Me(w).RoomId);
	}

	[Fact]
	public void J10_QuickJoin_JoinsOpenRoom_OrNoAdmission()
	{
		using var w = new World();
		Account p2 = w.server.AddPlayer("p2"), p3 = w.server.AddPlayer("p3");
		w.server.MakeRoom(p2.Id, 4, ST_ROOM.TYPE_SINGLE, ST_ROOM.MODE_NORMAL, 0, 1);	// hidden: not for quick join
		Enter(w);

		w.Tap("UI_Lobby.btn_Quick");
		// The only room is hidden, so quick join finds nothing and shows MSG_NO_ADMISSION.
		Assert.True(w.Until(() => UI_Popup.instance != null && UI_Popup.instance.txt_msg.Text == Constant.TXT("MSG_NO_ADMISSION", "")), "no popup\n" + w.Log);
		w.Tap("UI_Popup.btn_Ok");

		w.server.MakeRoom(p3.Id, 7, ST_ROOM.TYPE_TEAM, ST_ROOM.MODE_NORMAL, 0, 0);
		Assert.True(w.Until(() => LoadingBar.instance == null));
		w.Tap("UI_Lobby.btn_Quick");
		// Once the open room 7 exists, quick join takes the client into it, in slot 1 behind its
		// maker.
		Assert.True(w.Until(() => InRoom(7) && Slot(1) == UserData.instance.my_data.codename), "not in room 7\n" + w.Log);
	}

	[Fact]
	public void J11_MakeRoom_ChosenMapTypeMode()
	{
		using var w = new World();
		Enter(w);
		w.Tap("UI_Lobby.btn_QuickMake");
		Assert.True(w.Until(() => UI_MakeRoom.instance != null && UI_MakeRoom.instance.room_id == 1), "no slot\n" + w.Log);
		w.Tap("UI_MakeRoom.btn_Map 2");
		w.Tap("UI_MakeRoom.btn_Type type_2");
		w.Tap("UI_MakeRoom.btn_Mode mode_1");
		w.Frames(1);
		Transform mk = UI_MakeRoom.instance.panel.transform;
		Assert.Equal("ON", Anim(mk.Find("radio/2/check").GetComponent<PackedSprite>()));
		Assert.Equal("OFF", Anim(mk.Find("radio/0/check").GetComponent<PackedSprite>()));
		Assert.Equal("ON", Anim(mk.Find("rows/2").GetComponent<Item_Map>().img_check));
		w.Tap("UI_MakeRoom.btn_Make");

		int me = UserData.instance.my_data.id;
		// Waiting also on TYPE 2 keeps the check from passing on room data from before the make;
		// map 2 and mode 1 then match the taps.
		Assert.True(w.Until(() => InRoom(1) && UserData.instance.room_data.TYPE == 2 && Slot(0) == UserData.instance.my_data.codename), "not in my room\n" + w.Log);
		ST_ROOM room = UserData.instance.room_data;
		Assert.Equal(2, room.MAP);
		Assert.Equal(1, room.MODE);
		Assert.Equal(me, room.master);
		Assert.NotNull(w.server.WaitLog("ROOMCREAT " + me + " 1 2 1 2 0", 100));
	}

	[Fact]
	public void J12_RoomScreen_Players_Status_Detail_Exit()
	{
		using var w = new World();
		Enter(w);
		Account p2 = w.server.AddPlayer("p2");
		int slot = MakeRoom(w, "0", "type_1", "mode_0");
		// The maker's slot 0 shows the master mark ON, and the joining player's slot 1 shows it
		// OFF.
		Assert.Equal("ON", Anim(UI_Room.instance.slots[0].img_master));

		// a second player joins: the room's record comes again and his info is asked
		Assert.Null(w.server.JoinRoom(p2.Id, slot));
		Assert.True(w.Until(() => Slot(1) == p2.Codename), "second player not shown\n" + w.Log);
		Assert.Equal("OFF", Anim(UI_Room.instance.slots[1].img_master));

		// the inventory from the room: status 3 while there, 0 back in the room
		w.Tap("UI_Room.btn_Inventory");
		Assert.True(UI_Inventory.instance.isActive());
		// Opening the inventory from the room sends ROOMCHANGE for this room, and the server gives
		// slot 0 (this client, the maker) status 3 until the inventory is closed.
		Assert.NotNull(w.server.WaitLog("ROOMCHANGE " + Me(w).Id + " " + slot, 2000));
		lock (w.server.Sync) Assert.Equal(3, w.server.Rooms[slot].Status[0]);
		w.Tap("UI_Inventory.btn_Exit");
		Assert.True(w.Until(() => InRoom(slot) && w.server.Rooms[slot].Status[0] == 0), "not back in the room\n" + w.Log);

		w.Tap("UI_Room.btn_Player 1");
		Assert.NotNull(UI_Detail.instance);
		Assert.Equal(p2.Codename, UI_Detail.instance.txt_name.Text);
		w.Tap("UI_Detail.btn_Exit");
		Assert.Null(UI_Detail.instance);

		// exit: back in the lobby, the room keeps the second player as master
		w.Tap("UI_Room.btn_Exit");
		Assert.True(w.Until(() => UI_Lobby.instance.isActive() && Me(w).RoomId == 0), "no exit\n" + w.Log);
		lock (w.server.Sync) Assert.Equal(p2.Id, w.server.Rooms[slot].Master);
	}

	[Fact]
	public void J13_Invitation_AcceptJoinsRoom()
	{
		using var w = new World();
		Enter(w);
		Account p2 = w.server.AddPlayer("p2");
		// The room is made hidden (last argument 1), yet the invitation still brings the client
		// in, unlike a listed pick in J09.
		w.server.MakeRoom(p2.Id, 9, ST_ROOM.TYPE_SINGLE, ST_ROOM.MODE_NORMAL, 0, 1);
		Assert.Null(w.server.Invite(p2.Id, Me(w).Id));

		Assert.True(w.Until(() => UI_Popup.instance != null && UI_Popup.instance.txt_msg.Text.Contains(p2.Codename)), "no invitation\n" + w.Log);
		Assert.Equal(9, UI_Popup.instance.get_Data());
		w.Tap("UI_Lobby.popup_Select yes");
		Assert.True(w.Until(() => InRoom(9) && Slot(0) == p2.Codename), "not in room 9\n" + w.Log);
		Assert.Null(UI_Popup.instance);
		Assert.Equal("#13", w.server.Invite(p2.Id, Me(w).Id));		// not in the lobby any more
	}

	[Fact]
	public void J14_PlayerLists_Invite_Whisper_Detail()
	{
		using var w = new World();
		Enter(w);
		Account p2 = w.server.AddPlayer("p2"), p3 = w.server.AddPlayer("p3");
		Account me = Me(w);
		lock (w.server.Sync)
		{
			me.Friends.Add(p3.Id);
			// p3 becomes a friend and shares clan 7 with this client, so the friend and clan tabs
			// each list him. The lobby tab lists p2 and p3, the two players outside the room.
			me.GuildId = p3.GuildId = 7;
		}
		int slot = MakeRoom(w, "1", "type_1", "mode_0");

		w.Tap("UI_Room.btn_Invite");
		UIScrollList users = UI_Friend.instance.scroll_user;
		Assert.True(w.Until(() => users.Count == 2), "lobby list\n" + w.Log);
		Item_Friend row = users.GetItem(0).transform.Find("script").GetComponent<Item_Friend>();
		Assert.Equal(p2.Codename, row.txt_name.Text);

		// invite from the lobby tab; a second press says "already invited"
		w.Tap("UI_Friend.scroll_user[0]/btn_select");
		Assert.NotNull(w.server.WaitLog("INVITE " + me.Id + " " + p2.Id + " " + slot, 2000));
		Assert.True(row.is_invite);
		w.Tap("UI_Friend.scroll_user[0]/btn_select");
		Assert.Equal(Constant.TXT("TXT_MSG_INVITED", ""), MessageError.instance.send_msg);

		// a name shows the player's details
		w.Tap("UI_Friend.scroll_user[0]/btn_name");
		Assert.True(w.Until(() => UI_Detail.instance != null && UI_Detail.instance.txt_name.Text == p2.Codename), "no detail\n" + w.Log);
		Assert.Single(w.server.LogSnapshot(), l => l.StartsWith("INVITE "));		// the second press sent nothing
		w.Tap("UI_Detail.btn_Exit");

		// friend tab: not known to be in the lobby, so a whisper goes instead
		w.Tap("UI_Friend.btn_Friend");
		Assert.True(w.Until(() => UI_Friend.instance.scroll_friend.Count == 1), "friend list\n" + w.Log);
		w.Tap("UI_Friend.scroll_friend[0]/btn_select");
		Assert.NotNull(w.server.WaitLog("CHAT " + me.Codename + " W " + p3.Codename, 2000));

		w.Tap("UI_Friend.btn_Clan");
		Assert.True(w.Until(() => UI_Friend.instance.scroll_clan.Count == 1), "clan list\n" + w.Log);
		// A clan row keeps the player's record as an ST_PLAYER component on its own transform.
		Assert.Equal(p3.Codename, UI_Friend.instance.scroll_clan.GetItem(0).transform.GetComponent<ST_PLAYER>().codename);

		// two tabs tapped before the first list comes: each list fills its own tab
		Program.Deliver("UI_Friend.btn_Friend");
		w.Tap("UI_Friend.btn_Clan");
		Assert.True(w.Until(() => UI_Friend.instance.scroll_friend.Count == 1 && UI_Friend.instance.scroll_clan.Count == 1, 300), "lists crossed\n" + w.Log);
		// Ten more frames pass, giving a late friend list time to arrive, and the clan tab must
		// still hold one row.
		w.Frames(10);
		Assert.Equal(1, UI_Friend.instance.scroll_clan.Count);

		// the invited player joins while the lobby tab lists him: his info fills the room's slot and
		// opens no detail
		w.Tap("UI_Friend.btn_User");
		Assert.True(w.Until(() => users.Count == 2), "lobby list\n" + w.Log);
		Assert.Null(w.server.JoinRoom(p2.Id, slot));
		Assert.True(w.Until(() => Slot(1) == p2.Codename), "joined player not shown\n" + w.Log);
		Assert.Null(UI_Detail.instance);
	}

	[Fact]
	public void J15_MailBadge_AdminGiftsClaimed()
	{
		using var w = new World();
		PlayerPrefs.SetInt("SF_TUTORIAL", 1);
		w.Login();
		Account me;
		lock (w.server.Sync) me = w.server.Accounts[0];
		Assert.Single(me.Letters);									// the welcome SP gift
		// This is an item letter with code 100020, in the SP-weapon group since 100020 / 100000 =
		// 1, followed by a plain letter with no item.
		w.server.AddLetter(me, "solvilor", Server.LETTER_ITEM, 100020, "gift");
		w.server.AddLetter(me, "friend", 0, 0, "hello");
		w.Tap("UI_Channel.list[0]");

		Assert.True(w.Until(() => UI_Lobby.instance != null && UI_Lobby.instance.isActive()
			&& UserData.instance.my_data.sp == 10000 + w.server.WelcomeSp), "no SP gift\n" + w.Log);
		Assert.True(w.Until(() => me.Letters.Count == 1), "gifts not deleted\n" + w.Log);
		Assert.Equal("hello", me.Letters[0].Text);
		Assert.Equal("(1)", UI_Lobby.instance.txt_msgs.Text);			// three unread, two claimed
		Assert.Contains("[EFFECT] +" + w.server.WelcomeSp + " SP", w.Log);
		// The item gift yields weapon 10002, which the server records as owned, wbuy lists, and
		// the inventory shows as a row named "10002".
		Assert.Contains(me.OwnedWeapons, o => o.Id == 10002);
		Assert.Contains(10002, UserData.instance.my_data.wbuy);
		UIScrollList inv = UI_Inventory.instance.list;
		Assert.Contains(Enumerable.Range(0, inv.Count), i => inv.GetItem(i).gameObject.name == "10002");
	}
}
