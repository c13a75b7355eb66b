extern alias server;
using server::GameServer;
using UnityEngine;
using Xunit;

/// <summary>J21-J27: ID card, ranking, friends, clan screen, board, leave, extension.</summary>
public class J21_ClanTests
{
	// The account this device logs in with, seeded before the login finds it.
	static Account Seed(World w)
	{
		return w.server.AddAccount(Constant.get_UDID());
	}

	// The lobby, its first-show tutorial offer declined.
	static void Lobby(World w)
	{
		w.EnterLobby();
		// The tutorial offer shows only on the lobby's first show.
		if (UI_Popup.instance != null)
			w.Tap("UI_Lobby.tutorial_Popup no");
		Assert.Null(UI_Popup.instance);
	}

	// Runs frames until the server has logged a line starting with prefix.
	static bool Logged(World w, string prefix)
	{
		// Matched by prefix because log lines carry more arguments after it.
		return w.Until(() => w.server.LogSnapshot().Any(l => l.StartsWith(prefix)));
	}

	static string PopupMsg()
	{
		return UI_Popup.instance != null ? UI_Popup.instance.txt_msg.Text : null;
	}

	// In the lobby, a member of a clan mastered by another player; the clan screen open.
	static Clan OpenClanAsMember(World w, Account me)
	{
		// Boss masters the clan, so this account is only a member.
		Account boss = w.server.AddAccount("boss");
		boss.Codename = "Boss";
		Clan k = w.server.CreateClan(boss.Id, "Wolves");
		w.server.JoinClan(me.Id, k.Id);
		Lobby(w);
		w.Tap("UI_Lobby.btn_Guild");
		Assert.True(w.Until(() => Info_Guild.instance != null && Info_Guild.instance.txt_name.Text == "Wolves"), w.Log);
		return k;
	}

	[Fact]
	public void J21_IdCard_ShowsRecord_ItemTip_Exit()
	{
		using var w = new World();
		Account me = Seed(w);
		// Win 2 and Lose 1 give 2 / 3 = "66.67%". Kill 10 and Death 3 give "3.333".
		me.Win = 2; me.Lose = 1; me.Kill = 10; me.Death = 3; me.Score = 1234; me.Items[0] = 3;
		w.server.AddAccount("top").Score = 5000;									// ranked above me
		Lobby(w);
		w.Tap("UI_Lobby.btn_Info");
		Info_Idcard card = Info_Idcard.instance;
		Assert.NotNull(card);
		// Two frames let the card fill its texts.
		w.Frames(2);
		Assert.Equal("66.67%", card.str_win_point.Text);
		Assert.Equal("3.333", card.str_kill_death.Text);
		Assert.Equal("10", card.str_kill.Text);
		Assert.Equal("1234", card.str_score.Text);
		// 1234 is below 5000, so this account ranks 2.
		Assert.Equal("2", card.str_ranking.Text);
		Assert.Equal("3", card.txt_item_primary.Text);
		Assert.Equal(Language.getStr("TXT_RANKING"), card.txt_subject[9].Text);
		// Without a clan, the card shows "---".
		Assert.Equal("---", card.str_clan.Text);

		// An item button shows its description for 3 s.
		Info_Idcard_Item items = card._Info_Idcard_Item;
		Assert.False(items.panel_info.gameObject.active);
		w.Tap("Info_Idcard_Item.btn_Item btn_hp");
		Assert.True(items.panel_info.gameObject.active);
		Assert.Equal(Language.getStr("SS_HP_UP"), items.txt_item_info.Text);
		// 100 frames must outlast the 3 s display.
		w.Frames(100);
		Assert.False(items.panel_info.gameObject.active);

		w.Tap("Info_Idcard.btn_Exit");
		Assert.Null(Info_Idcard.instance);
		Assert.True(UI_Lobby.instance.isActive());
	}

	[Fact]
	public void J22_Ranking_ListsUsersAndClans()
	{
		using var w = new World();
		// 50 is below Ace's 900, so Ace is row 1.
		Seed(w).Score = 50;
		Account top = w.server.AddAccount("top");
		top.Codename = "Ace"; top.Score = 900;
		w.server.CreateClan(top.Id, "Eagles");
		Lobby(w);
		w.Tap("UI_Lobby.btn_Ranking");
		Info_Rank rank = Info_Rank.instance;
		// The user and clan lists arrive separately, so both counts are awaited.
		Assert.True(w.Until(() => rank.list_user.Count == 2 && rank.list_clan.Count == 1), w.Log);
		Transform first = ((Component)rank.list_user.GetItem(0)).transform;
		Assert.Equal("1", first.Find("txt_ranking").GetComponent<SpriteText>().Text);
		Assert.Equal("Ace", first.Find("txt_name").GetComponent<SpriteText>().Text);
		Assert.Equal("Eagles", first.Find("txt_clan").GetComponent<SpriteText>().Text);
		Transform clan = ((Component)rank.list_clan.GetItem(0)).transform;
		Assert.Equal("Eagles", clan.Find("txt_name").GetComponent<SpriteText>().Text);
		// Eagles has only Ace, scored 900, and the clan shows 900.
		Assert.Equal("900", clan.Find("txt_score").GetComponent<SpriteText>().Text);

		w.Tap("Info_Rank.btn_Exit");
		Assert.Null(Info_Rank.instance);
		Assert.True(UI_Lobby.instance.isActive());
	}

	[Fact]
	public void J23_Friends_FriendAndKakaoTabs()
	{
		using var w = new World();
		Account me = Seed(w);
		Account pal = w.server.AddAccount("pal");
		pal.Codename = "Buddy";
		me.Friends.Add(pal.Id);
		Account kk = w.server.AddAccount("kk");
		// Only kk has a Kakao id, so the Kakao tab lists Talker alone.
		kk.Codename = "Talker"; kk.KakaoId = "777";
		Lobby(w);
		w.Tap("UI_Lobby.btn_Friend");
		Info_Friend f = Info_Friend.instance;
		// The friend tab lists pal only, not kk.
		Assert.True(w.Until(() => f.list.Count == 1), w.Log);
		Assert.Equal(pal.Id, ((Component)f.list.GetItem(0)).GetComponent<ST_PLAYER>().id);
		Assert.Equal("Buddy", ((Component)f.list.GetItem(0)).transform.Find("txt_name").GetComponent<SpriteText>().Text);

		w.Tap("Info_Friend.btn_Kakao");
		Assert.True(w.Until(() => f.list.Count == 1 && ((Component)f.list.GetItem(0)).GetComponent<ST_PLAYER>().codename == "Talker"), w.Log);
		Assert.Equal("777", ((Component)f.list.GetItem(0)).GetComponent<ST_PLAYER>().kakao_id);
	}

	[Fact]
	public void J24_NoClan_CreateClan_NameChecks()
	{
		using var w = new World();
		Seed(w);
		Lobby(w);
		w.Tap("UI_Lobby.btn_Guild");
		Assert.NotNull(Info_Guild_None.instance);
		Assert.Null(Info_Guild.instance);

		w.Tap("Info_Guild_None.btn_Create");
		Assert.Equal(Language.getStr("CLAN_NAME_EMPTY"), PopupMsg());
		w.Tap("UI_Popup.btn_Ok");
		// "TooLongName" (11 characters) is refused, and "Foxes" (5 characters) is accepted.
		w.Tap("Info_Guild_None.input_name = TooLongName");
		w.Tap("Info_Guild_None.btn_Create");
		Assert.Equal(Language.getStr("CLAN_NAME_OVER"), PopupMsg());
		w.Tap("UI_Popup.btn_Ok");

		w.Tap("Info_Guild_None.input_name = Foxes");
		w.Tap("Info_Guild_None.btn_Create");
		Assert.True(w.Until(() => Info_Guild.instance != null && Info_Guild.instance.txt_name.Text == "Foxes"), w.Log);
		Assert.Null(Info_Guild_None.instance);
		ST_GUILD clan = UserData.instance.my_clan;
		Assert.True(clan.is_Master(UserData.instance.my_data.id));
		Assert.Equal(UserData.instance.my_data.codename, Info_Guild.instance.txt_master.Text);
		Assert.Single(w.server.LogSnapshot(), l => l.StartsWith("CLAN_CREATE"));		// the refused names sent nothing
	}

	[Fact]
	public void J25_Board_PostAndNotice()
	{
		using var w = new World();
		Account me = Seed(w);
		// This account masters the clan, so the notice field is editable.
		Clan k = w.server.CreateClan(me.Id, "Owls");
		Lobby(w);
		w.Tap("UI_Lobby.btn_Guild");
		Assert.True(w.Until(() => Info_Guild.instance != null && UserData.instance.my_clan.id == k.Id), w.Log);
		w.Tap("Info_Guild.btn_Board");
		Info_Guild_Board b = Info_Guild_Board.instance;
		Assert.True(b.input_notice.controlIsEnabled);
		// A clan without a notice shows the default text.
		Assert.True(w.Until(() => b.input_notice.Text == Language.getStr("CLAN_NOTICE_DEFAULT")), w.Log);

		w.Tap("Info_Guild_Board.btn_New");
		Assert.Equal(Language.getStr("CLAN_BOARD_EMPTY"), PopupMsg());
		w.Tap("UI_Popup.btn_Ok");
		// 51 characters is over the limit.
		w.Tap("Info_Guild_Board.input_board_new = " + new string('x', 51));
		w.Tap("Info_Guild_Board.btn_New");
		Assert.Equal(Language.getStr("CLAN_BOARD_INPUT_OVER"), PopupMsg());
		w.Tap("UI_Popup.btn_Ok");

		w.Tap("Info_Guild_Board.input_board_new = hello clan");
		w.Tap("Info_Guild_Board.btn_New");
		Assert.True(w.Until(() => b.list.Count == 1), w.Log);
		Item_Board row = ((Component)b.list.GetItem(0)).transform.Find("script").GetComponent<Item_Board>();
		Assert.Equal("hello clan", row.txt_msg.Text);
		Assert.Equal(UserData.instance.my_data.codename, row.txt_sender.Text);

		// An empty notice is refused with a popup.
		w.Tap("Info_Guild_Board.input_notice = ");
		Assert.Equal(Language.getStr("CLAN_NOTICE_EMPTY"), PopupMsg());
		w.Tap("UI_Popup.btn_Ok");
		w.Tap("Info_Guild_Board.input_notice = Meet at nine");
		// The logged line ends with notice id 1 and the text, matching k.NoticeId below.
		Assert.True(Logged(w, "BOARD " + me.Id + " " + k.Id + " 1 Meet at nine"), w.Log);
		Assert.True(w.Until(() => b.list.Count == 1 && k.NoticeId == 1 && b.input_notice.Text == "Meet at nine"), w.Log);
	}

	[Fact]
	public void J25_Board_MemberCannotEditNotice()
	{
		using var w = new World();
		Account me = Seed(w);
		Clan k = OpenClanAsMember(w, me);
		w.Tap("Info_Guild.btn_Board");
		Info_Guild_Board b = Info_Guild_Board.instance;
		// For a member, the notice field and the write mark are disabled.
		Assert.False(b.input_notice.controlIsEnabled);
		Assert.False(b.mark_write.gameObject.active);
		Assert.True(w.Until(() => b.input_notice.Text == Language.getStr("CLAN_NOTICE_DEFAULT")), w.Log);
		// A member's typed notice is not committed; his post is.
		w.Tap("Info_Guild_Board.input_notice = mine now");
		w.Tap("Info_Guild_Board.input_board_new = hi all");
		w.Tap("Info_Guild_Board.btn_New");
		Assert.True(w.Until(() => b.list.Count == 1), w.Log);
		// The notice is untouched: id 0 and empty text.
		Assert.Equal((0, string.Empty), (k.NoticeId, k.Notice));
	}

	[Fact]
	public void J26_Leave_BackToNoClan()
	{
		using var w = new World();
		Account me = Seed(w);
		Clan k = OpenClanAsMember(w, me);
		Assert.Equal("Boss", Info_Guild.instance.txt_master.Text);
		Assert.False(UserData.instance.my_clan.is_Master(me.Id));

		w.Tap("Info_Guild.btn_Destroy");
		w.Tap("Info_Guild_Destroy.btn_Destroy");
		// A confirmation popup comes first, and nothing is sent before yes.
		Assert.Equal(Language.getStr("CLAN_BREAKOUT"), PopupMsg());
		w.Tap("Info_Guild_Destroy.popup_Select yes");
		Assert.True(w.Until(() => Info_Guild_None.instance != null), w.Log);
		Assert.Null(Info_Guild.instance);
		Assert.Null(Info_Guild_Destroy.instance);
		Assert.Equal(0, UserData.instance.my_clan.id);
		Assert.True(Logged(w, "CLAN_LEAVE " + me.Id + " " + k.Id), w.Log);
		string notice = " R " + UserData.instance.my_data.codename + " " + Language.getStr("CLAN_WITHDRAW");
		// Leaving also posts an "R" chat line with my codename and the withdraw text.
		Assert.True(w.Until(() => w.server.LogSnapshot().Any(l => l.StartsWith("CHAT ") && l.EndsWith(notice))), w.Log);
		// my_data.guild_id is cleared separately from my_clan, so it is awaited.
		Assert.True(w.Until(() => UserData.instance.my_data.guild_id == 0), w.Log);
	}

	[Fact]
	public void J27_Extend_SpCheck()
	{
		using var w = new World();
		Account me = Seed(w);
		// 1500 SP pays one 1000 SP extension and leaves 500.
		me.Sp = 1500;
		Clan k = OpenClanAsMember(w, me);
		w.Tap("Info_Guild.btn_UserAdd");
		w.Tap("Info_Guild_Detail_Add.btn_Ok");
		Assert.Null(Info_Guild_Detail_Add.instance);
		// One extension raises user_max to 11.
		Assert.True(Logged(w, "CLAN_USERADD " + me.Id + " " + k.Id + " 11"), w.Log);
		Assert.True(w.Until(() => UserData.instance.my_data.sp == 500 && UserData.instance.my_clan.user_max == 11), w.Log);

		// 500 SP left for a 1000 SP extension: the shortfall is shown and the screen stays.
		w.Tap("Info_Guild.btn_UserAdd");
		w.Tap("Info_Guild_Detail_Add.btn_Ok");
		Assert.Equal(string.Format(Language.getStr("SP_NOT_ENNOUGH"), "500"), PopupMsg());
		// The screen stays open after the refusal.
		Assert.NotNull(Info_Guild_Detail_Add.instance);
	}
}
