extern alias server;
using UnityEngine;
using Xunit;

/// <summary>
/// Menus, overlays, server-driven messages, ads, the Thai event panel and touch mode (J32-J37, J40-J42).
/// </summary>
public class J32_MenuTests
{
	static int MyId { get { return UserData.instance.my_data.id; } }

	static bool PopupShows(string title, string msg)
	{
		return UI_Popup.instance != null && UI_Popup.instance.txt_title.Text == title && UI_Popup.instance.txt_msg.Text == msg;
	}

	// The client's web calls go to this world's server stand-in, as http_proxy sends them.
	static void ProxyTo(int port)
	{
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
	}

	// No letter from "solvilor" left on the server: the lobby claimed (and deleted) every admin gift.
	static bool GiftsClaimed(World w)
	{
		lock (w.server.Sync) return !w.server.FindAccount(MyId).Letters.Exists(l => l.Sender == "solvilor");
	}

	[Fact]
	public void J32_PopupAnswersReachTheCaller()
	{
		using var w = new World();
		w.EnterLobby();

		// The lobby's tutorial offer (rank 0): the no answer reaches UI_Lobby.tutorial_Popup, which closes it.
		Assert.NotNull(UI_Popup.instance);
		UI_Popup.instance.no.Tap();
		Assert.Null(UI_Popup.instance);
		Assert.Null(Tutorial.instance);

		// An invitation's popup: the yes answer reaches UI_Lobby.popup_Select, which joins the room the
		// popup carries (get_Data); the server has no such room and answers with PK_ERROR.
		UI_Popup.view(UI_Lobby.instance.popup_Select, "--INVITE--", "join?");
		UI_Popup.instance.data = 77;
		UI_Popup.instance.yes.Tap();
		Assert.True(w.Until(() => UI_Popup.instance != null && UI_Popup.instance.txt_title.Text == "--INFO--" + Net.DF_S_ROOM_JOIN), w.Log);
	}

	[Fact]
	public void J32_ToastsTimeOut()
	{
		using var w = new World();
		w.Login();

		// MessageError shows its text for 3 s.
		MessageError.view(true, "hello");
		w.Frames(1);
		Assert.Equal("hello", MessageError.instance.txt.Text);
		w.Frames(80);
		Assert.NotNull(MessageError.instance);
		w.Frames(15);
		Assert.Null(MessageError.instance);

		// LoadingBar closes at its time limit without a popup; with none, the 20 s cutoff shows "network error".
		LoadingBar.view(1f);
		w.Frames(40);
		Assert.Null(LoadingBar.instance);
		Assert.Null(UI_Popup.instance);
		LoadingBar.view(true);
		w.Frames(590);
		Assert.NotNull(LoadingBar.instance);
		w.Frames(20);
		Assert.Null(LoadingBar.instance);
		Assert.True(PopupShows("-INFO-", Language.getStr("network error")));
	}

	[Fact]
	public void J33_EscapeOpensQuit_HiddenFieldSwitchesServers_YesQuits()
	{
		using var w = new World();
		w.Login();
		string ip = Net.IP_LOGIN;

		w.Tap("key Escape");
		Assert.NotNull(UI_Quit.instance);
		w.Frames(1);
		Assert.False(UI_Quit.instance.tf.gameObject.active);
		Assert.Equal(Language.getStr("TXT_EXIT_GAME_INFO"), UI_Quit.instance.txt_desc.Text);

		// Only "tdev" and "kdev" switch the list; the hidden field shows on the Title scene.
		w.Tap("UI_Quit.btn_Active");
		Assert.True(UI_Quit.instance.tf.gameObject.active);
		w.Tap("UI_Quit.tf = dev");
		w.Tap("UI_Quit.btn_Cheat");
		Assert.Equal(ip, Net.IP_LOGIN);
		w.Tap("UI_Quit.tf = tdev");
		w.Tap("UI_Quit.btn_Cheat");
		Assert.Same(Constant.Thi_Alpa, Constant.Servers);
		Assert.Equal(Constant.Thi_Alpa[0], Net.IP_LOGIN);
		w.Tap("UI_Quit.tf = kdev");
		w.Tap("UI_Quit.btn_Cheat");
		Assert.Same(Constant.Thi_Dev, Constant.Servers);
		Assert.Equal(Constant.Thi_Dev[0], Net.IP_LOGIN);

		w.Tap("UI_Quit.btn_Cancel");
		Assert.Null(UI_Quit.instance);
		w.Tap("key Escape");
		w.Tap("UI_Quit.btn_Yes");
		Assert.False(Engine.Frame(World.STEP));
		Assert.Equal(0, UserData.instance.net.isConnect());
	}

	[Fact]
	public void J34_OptionTabsSwitch_HelpListsItsPages()
	{
		using var w = new World();
		w.Login();

		w.Tap("UI_Channel.btn_Option");
		w.Frames(2);
		Assert.NotNull(UI_OptionGame.instance);
		Assert.Null(UI_OptionKakao.instance);
		Assert.Equal(Language.getStr("HELP_SOUND"), UI_OptionGame.instance.txt_sound.Text);
		w.Tap("UI_Option.btn_Kakao");
		w.Frames(1);
		Assert.Null(UI_OptionGame.instance);
		Assert.NotNull(UI_OptionKakao.instance);
		Assert.False(UI_Option.instance.btn_kakao.controlIsEnabled);
		w.Tap("UI_Option.btn_Game");
		w.Frames(1);
		Assert.NotNull(UI_OptionGame.instance);
		Assert.Null(UI_OptionKakao.instance);
		w.Tap("UI_Option.btn_Exit");
		Assert.Null(UI_Option.instance);
		Assert.Null(UI_OptionGame.instance);

		w.Tap("UI_Channel.btn_Help");
		w.Frames(1);
		UI_Help help = UI_Help.instance;
		Assert.Equal(Language.getStr("TXT_HELP"), help.title.Text);
		Assert.Equal(7, help.list.Count);
		Transform page(int i) { return ((Component)help.list.GetItem(i)).transform; }
		w.Frames(1);
		Assert.Equal(Language.getStr("uihelp11"), page(0).GetComponent<Help0>().txt11.Text);
		Assert.Equal(Language.getStr("help_shot"), page(1).GetComponent<Help1>().txt_shot.Text);
		Assert.Equal(Language.getStr("help_costume"), page(2).GetComponent<Help2>().txt_costume.Text);
		Assert.Equal(Constant.SUPPORT, page(3).GetComponent<Help3>().txt.Text);
		Assert.Equal(Language.getStr("help_skill"), page(4).GetComponent<Help4>().txt_skill.Text);
		Assert.Equal(Language.getStr("help_letter"), page(5).GetComponent<Help5>().txt_letter.Text);
		Assert.Equal(Language.getStr("help_clan"), page(6).GetComponent<Help6>().txt_clan.Text);
		w.Tap("UI_Help.btn_Exit");
		Assert.Null(UI_Help.instance);
	}

	[Fact]
	public void J35_ServerNoticeShowsTheBannerFor20s()
	{
		using var w = new World();
		w.EnterLobby();
		Assert.Equal("notice sent to 1", w.server.Command("notice Server check at noon"));
		Assert.True(w.Until(() => Notice.instance != null && Notice.instance.txt_notice.Text == "Server check at noon"), w.Log);
		w.Frames(580);
		Assert.NotNull(Notice.instance);
		w.Frames(30);
		Assert.Null(Notice.instance);
	}

	[Fact]
	public void J36_ErrorsShowTheirTexts_AndEachCaseRunsItsSideEffect()
	{
		using var w = new World();
		w.EnterLobby();
		int id = MyId;

		// A reason code: popup type 1 with the localized "#N" text.
		w.server.Command("error " + id + " " + Net.DF_MSG_ERR_INVALID_MONEY + " #5");
		Assert.True(w.Until(() => PopupShows("--INFO--" + Net.DF_MSG_ERR_INVALID_MONEY, Language.getStr("NET_ERR_05"))), w.Log);
		Assert.Equal(1, UI_Popup.instance.type);
		UI_Popup.view(false);

		// A failed letter claim asks the letter's detail again and forgets it. The welcome letter's
		// own claim must be over first, or its list reply would set LETTER_ID again.
		Assert.True(w.Until(() => w.server.LogSnapshot().Any(l => l.StartsWith("LETTER_DEL " + id))), w.Log);
		UI_Lobby.LETTER_ID = 4242;
		w.server.Command("error " + id + " " + Net.DF_S_LETTER_CONTENT_RECEIVE_ACK + " #4");
		Assert.True(w.Until(() => UI_Popup.instance != null), w.Log);
		Assert.Equal(-1, UI_Lobby.LETTER_ID);
		Assert.Equal(0, UI_Popup.instance.type);
		Assert.Equal(Language.getStr("NET_ERR_04"), UI_Popup.instance.txt_msg.Text);
		Assert.NotNull(w.server.WaitLog("ERROR " + id + " " + Net.PK_LETTER_DETAIL + " #4"));	// the asked letter is not there
		UI_Popup.view(false);

		// A failed quick join (its channel-step reset runs in the channel tests' bad session case).
		w.server.Command("error " + id + " " + Net.DF_S_ROOM_QUICK_JOIN + " #9");
		Assert.True(w.Until(() => PopupShows("--INFO--" + Net.DF_S_ROOM_QUICK_JOIN, Language.getStr("NET_ERR_09"))), w.Log);
		UI_Popup.view(false);

		// A failed V3 purchase is reported as the cash purchase.
		w.server.Command("error " + id + " " + Net.DF_A_IOS_PURCHASE_ERROR + " #5");
		Assert.True(w.Until(() => PopupShows("--INFO--" + Packet.DF_A_CASH_GOODS_BUY, Language.getStr("NET_ERR_05"))), w.Log);
		UI_Popup.view(false);

		// The kick: disconnected, the exit popup, and its ok quits.
		Assert.Equal("kicked " + id, w.server.Command("kick " + id));
		Assert.True(w.Until(() => PopupShows("--INFO--", Language.getStr("MSG_EXIT_APP"))), w.Log);
		Assert.Equal(0, UserData.instance.net.isConnect());
		w.Frames(5);
		Assert.Equal(Language.getStr("MSG_EXIT_APP"), UI_Popup.instance.txt_msg.Text);
		UI_Popup.instance.ok.Tap();
		Assert.False(Engine.Frame(World.STEP));
	}

	[Fact]
	public void J36_LostConnectionShowsNetworkError()
	{
		using var w = new World();
		w.EnterLobby();
		w.Tap("UI_Lobby.tutorial_Popup no");
		w.server.Stop();
		Assert.True(w.Until(() => PopupShows("--INFO--", Language.getStr("network error"))), w.Log);
		Assert.Equal(1, UI_Popup.instance.type);
	}

	[Fact]
	public void J37_TutorialAndLevelUpRewards_AskMyInfoAgain()
	{
		using var w = new World();
		w.EnterLobby();
		Assert.True(w.Until(() => GiftsClaimed(w)), w.Log);
		// each reward asks my info again, which brings the SP the server now holds
		lock (w.server.Sync) w.server.FindAccount(MyId).Sp = 4321;
		Assert.Equal("levelup sent to " + MyId, w.server.Command("levelup " + MyId));
		Assert.True(w.Until(() => MessageError.instance != null && MessageError.instance.send_msg == Language.getStr("TXT_MSG_LVUP_REWARD")), w.Log);
		Assert.True(w.Until(() => UserData.instance.my_data.sp == 4321), w.Log);
		MessageError.view(false, null);

		lock (w.server.Sync) w.server.FindAccount(MyId).Sp = 1234;
		w.Tap("Net.send_Tutorial");
		Assert.True(w.Until(() => MessageError.instance != null && MessageError.instance.send_msg == Language.getStr("TXT_MSG_TUTOR_SP_REWARD")), w.Log);
		Assert.True(w.Until(() => { lock (w.server.Sync) return UserData.instance.my_data.sp == w.server.FindAccount(MyId).Sp; }), w.Log);
	}

	[Fact]
	public void J40_RewardVideoGivesTheSpAsAGiftTheLobbyClaims()
	{
		using var w = new World();
		ProxyTo(w.server.WebPort);
		Constant.CONFIG_SHOW_AD = true;
		Constant.CONFIG_AD = new System.Collections.ArrayList { "", "", "ADMOB_PUBLISHER_ID" };
		PlayerPrefs.SetInt("SF_TUTORIAL", 1);
		w.EnterLobby();
		server::GameServer.Account me;
		lock (w.server.Sync) me = w.server.FindAccount(MyId);
		Assert.True(w.Until(() => GiftsClaimed(w)), w.Log);
		int sp = me.Sp;

		// Yes to the offer plays the video; its end sends the bonus request through the web port.
		Assert.True(PopupShows("--Reward SP--", "Can you recieve Reward SP Point?"), w.Log);
		UI_Popup.instance.yes.Tap();
		// The video ends on a later frame: one video, one bonus, and the thank-you stays up until OK.
		Assert.True(w.Until(() => PopupShows("--INFO--", "Thank you ,Recieved SP!")), w.Log);
		string gift = w.server.WaitLog("GIFT " + MyId + " ");
		Assert.NotNull(gift);
		int gifts = int.Parse(gift.Split(' ')[2]);
		w.Tap("UI_Popup.btn_Ok");
		Assert.Null(UI_Popup.instance);

		// The lobby claims the gifts from "solvilor" when it shows again.
		w.Tap("UI_Lobby.view false");
		w.Tap("UI_Lobby.view true");
		Assert.True(w.Until(() => GiftsClaimed(w) && UserData.instance.my_data.sp == me.Sp), w.Log);
		Assert.Equal(sp + gifts, me.Sp);
		Assert.Single(w.server.LogSnapshot(), l => l.StartsWith("GIFT "));

		// More games: the fourth shows the offer wall, which does not show, and nothing quits.
		for (int i = 0; i < 4; i++) w.Tap("MNG_Ad.showMoreGames");
		Assert.Contains("[MobileCore] would show the offer wall (finish: False)", w.Log);
		Assert.True(Engine.Frame(World.STEP));

		// The exit banner quits.
		w.Tap("MNG_Ad.showExitBanner");
		Assert.False(Engine.Frame(World.STEP));
	}

	[Fact]
	public void J40_AdsOff_NoAdPathRuns()
	{
		using var w = new World();
		ProxyTo(w.server.WebPort);
		PlayerPrefs.SetInt("SF_TUTORIAL", 1);
		w.EnterLobby();
		w.Frames(10);
		Assert.Null(UI_Popup.instance);
		Assert.False(MNG_Ad.Instance.isRewardVieo());
		w.Tap("MNG_Ad.showExitBanner");
		Assert.False(Engine.Frame(World.STEP));
	}

	[Fact]
	public void J41_ThaiEventPanelShowsTheAnswerOrTheError()
	{
		using var w = new World();
		ProxyTo(w.server.WebPort);
		Constant.CARRRIER_IS_TH = true;
		PlayerPrefs.SetInt("SF_TUTORIAL", 1);
		w.EnterLobby();
		Assert.NotNull(UI_TruEvent.instance);

		w.Tap("UI_TruEvent.btn_Click");
		Assert.True(PopupShows("-INFO-", Language.getStr("MSG_RATING")));
		UI_Popup.instance.yes.Tap();
		string name = UserData.instance.my_data.codename;
		Assert.True(w.Until(() => PopupShows("-INFO-", name + " joined the event.")), w.Log);
		Assert.Null(UI_TruEvent.instance);
		UI_Popup.view(false);

		// No web server behind the proxy: the error shows instead.
		using (var dead = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0))
		{
			dead.Start();
			ProxyTo(((System.Net.IPEndPoint)dead.LocalEndpoint).Port);
		}
		UI_TruEvent.view(true);
		w.Tap("UI_TruEvent.btn_Click");
		w.Tap("UI_TruEvent.popup_Select yes");
		Assert.True(w.Until(() => UI_TruEvent.instance == null), w.Log);
		Assert.NotEqual(Language.getStr("MSG_RATING"), UI_Popup.instance.txt_msg.Text);
		Assert.DoesNotContain("joined", UI_Popup.instance.txt_msg.Text);
	}

	[Fact]
	public void J42_TouchModeFollowsThePlayScene()
	{
		using var w = new World();
		w.EnterLobby();
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(LightProbeSet)));
		Assert.Equal(1, UIManager.instance.TouchNum);
		UI_Main menus = UI_Main.instance;
		Main.instance.set_Play();
		w.Frames(1);
		Assert.Equal(2, UIManager.instance.TouchNum);
		menus.set_On();
		w.Frames(1);
		Assert.Equal(1, UIManager.instance.TouchNum);
	}
}
