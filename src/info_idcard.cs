/*
 * Shows the player's own profile card. The static view() creates or tears down a single panel, and
 * Update refreshes it every frame from UserData.instance.my_data through set_Detail. set_Detail
 * fills the localized labels, item counts, rank, clan and the computed win and kill/death ratios.
 * One button closes the card and returns to the lobby. Another opens a confirmation popup whose
 * callback closes the card and opens the shop's etc tab, with the lobby panel stored as the shop's
 * previous panel.
 */
using UnityEngine;

public class Info_Idcard : MonoBehaviour
{
	/// <summary>
	/// The single open card; null means none is shown, and view() uses it to choose between
	/// creating and tearing down.
	/// </summary>
	public static Info_Idcard instance = null;		
	
	public UIPanel panel;
	public UIPanel panel_right;
	public UIPanel panel_left;
	public PackedSprite rank_icon;
	public SpriteText txt_sp;	
	public SpriteText txt_cash;
	
	public SpriteText str_codename;
	public SpriteText str_rank;
	public SpriteText str_clan;
	public SpriteText str_win_point;
	public SpriteText str_kill_death;
	public SpriteText str_kill;
	public SpriteText str_death;
	public SpriteText str_win;
	public SpriteText str_score;
	public SpriteText str_ranking;
	public SpriteText[] txt_subject;
	
	public SpriteText txt_item_primary;
	public SpriteText txt_item_secondary;
	public SpriteText txt_item_exp;
	public SpriteText txt_item_g_plus;
	public SpriteText txt_item_g_up;
	public SpriteText txt_item_hp;
	public SpriteText txt_item_knife;
	public SpriteText txt_item_respawn;
	public SpriteText txt_item_teamkill;
	public ST_PLAYER player_info;
	
	/// <summary>
	/// Rank index written by set_Detail and replayed each frame as the rank icon's animation.
	/// </summary>
	int rank_grade = 0;
	
	public Info_Idcard_Item _Info_Idcard_Item;
	public Clan_Mark _Clan_Mark;
	
	public SpriteText txt_title;

	/// <summary>
	/// A non-null st with no open card loads the prefab and finds the component on its "script"
	/// child. A null st with an open card dismisses and destroys it. Any other combination does
	/// nothing. The st value is not otherwise read, because Update always shows my_data.
	/// </summary>
	public static void view(ST_PLAYER st)
	{
		if(instance == null && st != null){
			GameObject panel = (GameObject)Instantiate(Resources.Load("panel/info_idcard"));
			instance = panel.transform.Find("script").GetComponent<Info_Idcard>();
			
			instance.panel.BringIn();
			// Starts with the item tooltip hidden.
			instance._Info_Idcard_Item.panel_info.Dismiss();
		}
		else if(st == null && instance != null)
		{
			instance.panel.Dismiss();
			DestroyImmediate(instance.panel.gameObject);
			instance = null;
		}
	}
	
	void Awake()
	{
		panel_left.BringIn();
		panel_right.BringIn();
		txt_title.Text = Constant.TXT("TXT_MYINFO");
		
		// Hides the btn_naver button, found by name under the left panel.
		if(panel_left)
		{
			UIButton btn = panel_left.transform.Find("btn_naver").GetComponent<UIButton>();
			btn.Hide(true);
		}
	}
	
	void Start()
	{
		
	}
	
	void Update()
	{
		// Re-reads my_data every frame, so the card follows later changes to it. This must run
		// before PlayAnim so that rank_grade is current.
		set_Detail(UserData.instance.my_data);
		rank_icon.PlayAnim(rank_grade);
		
		if(!this.gameObject.active){
			DestroyImmediate(panel.gameObject);
		}
		
		txt_cash.Text = string.Empty + UserData.instance.my_data.cash;
		txt_sp.Text = string.Empty + UserData.instance.my_data.sp;
	}
	
	public void set_Detail(ST_PLAYER info)
	{
		player_info = info;
		
		txt_subject[0].Text = Language.getStr("TXT_CODENAME");
		txt_subject[1].Text = Language.getStr("TXT_RANK");
		txt_subject[2].Text = Language.getStr("TXT_CLAN");
		txt_subject[3].Text = Language.getStr("TXT_WIN_PCT");
		txt_subject[4].Text = Language.getStr("TXT_K_D");
		txt_subject[5].Text = Language.getStr("TXT_KILL");
		txt_subject[6].Text = Language.getStr("TXT_DEATH");
		txt_subject[7].Text = Language.getStr("TXT_WIN");
		txt_subject[8].Text = Language.getStr("TXT_SCORE");
		txt_subject[9].Text = Language.getStr("TXT_RANKING");
		
		txt_item_primary.Text = string.Empty + info.get_Item(Constant.SS_PRIMARY_BULLET_UP);
		txt_item_secondary.Text = string.Empty + info.get_Item(Constant.SS_SECONDARY_BULLET_UP);
		txt_item_exp.Text = string.Empty + info.get_Item(Constant.SS_POINT_UP);
		txt_item_g_plus.Text = string.Empty + info.get_Item(Constant.SS_GRENADE_B_UP);
		txt_item_g_up.Text = string.Empty + info.get_Item(Constant.SS_GRENADE_POWER_UP);
		txt_item_hp.Text = string.Empty + info.get_Item(Constant.SS_HP_UP);
		txt_item_knife.Text = string.Empty + info.get_Item(Constant.SS_KNIFE_POWER_UP);
		txt_item_respawn.Text = string.Empty + info.get_Item(Constant.SS_FAST_RESPAWN);
		txt_item_teamkill.Text = string.Empty + info.get_Item(Constant.SS_AVOID_TEAMKILL);
		
		int rank = info.get_Rank();
		
		// The divisor is clamped to at least 1, so zero games gives 0 instead of dividing by zero.
		// For example, 3 wins and 1 loss gives 0.75, which becomes 75 after scaling, and Min caps
		// the result at 100.
		float win_point = (float)info.cnt_win/(float)Mathf.Max(1, info.cnt_win + info.cnt_lose);
		win_point = Mathf.Min(100.0f, win_point * 100.0f);
		
		// Deaths are clamped to at least 1, so 10 kills and 0 deaths shows 10.000.
		float k_d_point = (float)info.cnt_kill/(float)Mathf.Max(1, info.cnt_death);
		
		
		_Clan_Mark.draw(info);
		
		str_codename.Text = info.codename;
		rank_grade = rank;
		// rank indexes Data.grade directly, so get_Rank must return a valid index into that table.
		str_rank.Text = Data.grade[rank].getName();
		
		// A guild_id of 0 means no clan, shown as "---".
		if(info.guild_id == 0){
			str_clan.Text = "---";
		}else{
			str_clan.Text = info.guild_name;
		}
		
		// "##0.##" keeps at most two decimals and drops trailing zeros: 66.666 becomes "66.67%"
		// and 75 becomes "75%".
		str_win_point.Text = win_point.ToString("##0.##") + "%";
		str_kill_death.Text = k_d_point.ToString("0.000");
		str_kill.Text = string.Empty + info.cnt_kill;
		str_death.Text = string.Empty + info.cnt_death;
		str_win.Text = string.Empty+ info.cnt_win;
		str_score.Text = string.Empty + info.score;
		str_ranking.Text = string.Empty + info.rank;
	}
	
	public void btn_MoveCodename()
	{
		UI_Popup.view(this.popup_MoveCodename, "--INFO--",Constant.TXT("MSG_CHANGE_CODENAME", "코드네임 변경 화면으로 이동하시겠습니까?"));
	}
	
	/// <summary>
	/// Popup callback that branches on the pressed button's name. "yes" plays the equip sound,
	/// closes the card and opens the shop on its etc tab. Any other button only plays the refusal
	/// sound. The popup is closed in both cases.
	/// </summary>
	public void popup_MoveCodename(IUIObject obj)
	{
		UIBtnChangePanel btn = (UIBtnChangePanel)obj;
		
		if(btn.name == "yes"){
			UI_Main.instance.snd_equip.Play();
		
			view(null);
			UI_Shop.view(true, true, UI_Shop.TYPE_ETC);
			UI_Shop.instance.panel_pre = UI_Lobby.instance.panel;
		}else{
			UI_Main.instance.snd_no.Play();
		}

		UI_Popup.view(false);
	}
	
	public void btn_Exit()
	{	
		UI_Main.instance.snd_check.Play();
		
		// Closes the card before bringing the lobby back.
		view(null);
		UI_Lobby.view(true);
	}
	
	public void btn_Naver()
	{
		UI_Main.instance.snd_check.Play();
		// Opens a fixed community web page through the platform's browser.
		Application.OpenURL("http://community.example/game");
	}
}
