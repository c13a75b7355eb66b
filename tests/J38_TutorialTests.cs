using UnityEngine;
using Xunit;

/// <summary>J38 the tutorial (offer, play, steps, exit, reward); J39 the play packets.</summary>
public class J38_TutorialTests
{
	// From the lobby's offer into play: the practice room opens and its start enters play.
	static void StartTutorial(World w)
	{
		w.EnterLobby();
		Assert.Equal(Constant.TXT("TXT_QES_TUTORIAL"), UI_Popup.instance.txt_msg.Text);
		w.Tap("UI_Lobby.tutorial_Popup yes");
		Assert.True(w.Until(() => UI_Room.instance != null && UI_Room.instance.isActive()), "no practice room\n" + w.Log);
		w.Tap("UI_Room.btn_Start");
	}

	// The step panel on show: title|info of the one active clone under the tutorial panel.
	static string Shown()
	{
		string shown = null;
		foreach (Transform t in Tutorial.instance.panel.transform)
		{
			if (!t.gameObject.active || !t.name.EndsWith("(Clone)")) continue;
			Assert.Null(shown);
			SpriteText[] txt = t.GetComponentsInChildren<SpriteText>(false);
			shown = txt[0].Text + "|" + txt[1].Text;
		}
		return shown;
	}

	// Shows the step's text, takes the line as play delivers it, and runs until the next step.
	static void Step(World w, string key, string line, int next)
	{
		Assert.Equal(Constant.TXT(key), Shown());
		w.Tap(line);
		Assert.True(w.Until(() => Tutorial.instance.TUTO_INDEX == next, 60), key + " did not advance\n" + w.Log);
		w.Frames(1);	// a timed step advances after this frame's display
	}

	[Fact]
	public void J38_Tutorial_from_offer_to_reward()
	{
		using var w = new World();
		StartTutorial(w);
		Assert.True(Main.instance.active && !UI_Main.instance.gameObject.active);
		Assert.Equal(Main.DP_PLAY, Main.instance.DEPTH);
		s_Player p = Main.instance.get_Player();
		Assert.Same(UserData.instance.my_data, p.player_data);
		Assert.Equal(10001, p.get_Weapon().id);

		// the move stick must be held past half deflection for over a second
		Assert.Equal(Constant.TXT("TXT_MSG_TUTOR_MOVE_LEFT"), Shown());
		w.Tap("UI_Control.set_Input 1 0 0 0 false");
		w.Frames(20);
		Assert.Equal(Tutorial.T_MOVE_LEFT, Tutorial.instance.TUTO_INDEX);
		Assert.True(w.Until(() => Tutorial.instance.TUTO_INDEX == Tutorial.T_MOVE_RIGHT, 30));
		w.Frames(1);
		Step(w, "TXT_MSG_TUTOR_MOVE_RiGHT", "UI_Control.set_Input 0 0 1 0 false", Tutorial.T_FIRE);

		// fire advances only on the shot that empties the clip; calls out of order are ignored
		for (int i = 0; i < 29; i++)
			w.Tap("UI_Control.btn_Fire");
		foreach (string early in new[] { "Tutorial.check_Reload", "Tutorial.check_Menu", "Tutorial.check_Stand 0", "Tutorial.check_Jump" })
			w.Tap(early);
		Assert.Equal(Tutorial.T_FIRE, Tutorial.instance.TUTO_INDEX);
		Step(w, "TXT_MSG_TUTOR_FIRE", "UI_Control.btn_Fire", Tutorial.T_RELOAD);
		Assert.Equal(0, p.get_Weapon().BULLETS_CLIP_CNT);

		Step(w, "TXT_MSG_TUTOR_RELOAD", "Tutorial.check_Reload", Tutorial.T_CHANGE);
		Step(w, "TXT_MSG_TUTOR_CHANGE", "Tutorial.check_ChangeWeapon", Tutorial.T_THROW);
		Step(w, "TXT_MSG_TUTOR_THROW", "Tutorial.check_Grenade", Tutorial.T_DOWN);
		w.Tap("Tutorial.check_Stand 0");
		Assert.Equal(Tutorial.T_DOWN, Tutorial.instance.TUTO_INDEX);
		Step(w, "TXT_MSG_TUTOR_DOWN", "Tutorial.check_Stand 1", Tutorial.T_UP);
		Step(w, "TXT_MSG_TUTOR_UP", "Tutorial.check_Stand 0", Tutorial.T_JUMP);
		Step(w, "TXT_MSG_TUTOR_JUMP", "Tutorial.check_Jump", Tutorial.T_RUN_MOVE);
		Step(w, "TXT_MSG_TUTOR_RUN", "UI_Control.set_Input 1 0 0 0 true", Tutorial.T_QUICK_ROTATE);
		Step(w, "TXT_MSG_TUTOR_ROTATE", "Tutorial.check_QTurn", Tutorial.T_MENU);
		Step(w, "TXT_MSG_TUTOR_MENU", "Tutorial.check_Menu", Tutorial.T_QUIT);
		Assert.Equal(Constant.TXT("TXT_MSG_TUTOR_QUIT"), Shown());

		// the exit popup's yes at the last step: PK_TUTORIAL, the key, back to the menus, the reward
		w.Tap("Tutorial.set_Tutorial_Popup");
		Assert.Equal(Constant.TXT("TXT_MSG_TUTOR_SUCCESS"), UI_Popup.instance.txt_msg.Text);
		w.Tap("UI_Control.popup_Select yes");
		Assert.Null(Tutorial.instance);
		Assert.Equal(0, PlayerPrefs.GetInt("SF_TUTORIAL", -1));
		Assert.True(!Main.instance.active && UI_Main.instance.gameObject.active);
		Assert.NotNull(w.server.WaitLog("TUTORIAL 1 "));
		Assert.True(w.Until(() => MessageError.instance != null
			&& MessageError.instance.send_msg == Constant.TXT("TXT_MSG_TUTOR_SP_REWARD")), "no reward message\n" + w.Log);
		// my info asked again shows the server's SP (a welcome gift may land meanwhile)
		Assert.True(w.Until(() => { lock (w.server.Sync) return UserData.instance.my_data.sp == w.server.FindAccount(1).Sp; }), "no reward\n" + w.Log);
	}

	[Fact]
	public void J38_Quitting_early_sends_nothing()
	{
		using var w = new World();
		StartTutorial(w);
		w.Tap("Tutorial.set_Tutorial_Popup");
		w.Tap("UI_Control.popup_Select no");	// no: the popup closes, play goes on
		Assert.True(UI_Popup.instance == null && Tutorial.instance != null && Main.instance.active);
		w.Tap("Tutorial.set_Tutorial_Popup");
		Assert.Equal(Constant.TXT("TXT_QES_TUTOR_EXIT"), UI_Popup.instance.txt_msg.Text);
		w.Tap("UI_Control.popup_Select yes");
		Assert.Null(UI_Popup.instance);
		Assert.Null(Tutorial.instance);
		Assert.True(!Main.instance.active && UI_Main.instance.gameObject.active);
		Assert.False(PlayerPrefs.HasKey("SF_TUTORIAL"));
	}

	[Fact]
	public void J39_Play_frame_and_score_read_by_the_server()
	{
		using var w = new World();
		w.EnterLobby();
		Main.instance.set_Play();
		s_Player p = Main.instance.get_Player();
		PlayerBuffer b = p.state;
		Net net = UserData.instance.net;
		net.send_Game(p);	// no position yet: nothing goes out

		b.into_hp = 87.5f;
		b.info_position = new Vector3(1, 2, 3);
		b.info_sight = new Vector3(0.5f, -1, 9);
		b.btn_Stand = b.btn_Fire = b.btn_Run = true;
		b.sel_weapon = 1;
		b.BULLETS_W1 = 29;
		b.BULLETS_W2 = 15;
		p.info.CNT_KILL = 2;
		p.info.CNT_DEATH = 1;
		p.info.CNT_TEAM_RED = 3;
		p.info.CNT_TEAM_BLUE = 4;
		UI_Control.instance.PLAY_TIME = 95.5f;
		net.send_Game(p);
		Assert.Equal("PLAY 1 hp 87.5 pos 1,2,3 sight 0.5,-1 keys 101001 weapon 1 bullets 29/15 knife 0 kill 2 death 1 team 3/4 time 95.5",
			w.server.WaitLog("PLAY"));

		net.send_GameScore_Ex(0, 300, 1, 0, 2, 4, 4, 0, 1, p.info);
		Assert.StartsWith("SCORE 1 result 2 kill 2 death 1 ", w.server.WaitLog("SCORE"));
		Assert.Single(w.server.LogSnapshot(), l => l.StartsWith("PLAY"));
	}
}
