using UnityEngine;

/// <summary>
/// The clan screen of a player without a clan: create one by name.
/// </summary>
public class Info_Guild_None : MonoBehaviour
{
	public static Info_Guild_None instance = null;

	public UIPanel panel;
	public SpriteText txt_title;
	public SpriteText txt_price;
	public SpriteText txt_my_sp;
	public UITextField input_name;

	public static void view(bool isflag)
	{
		if(isflag){
			if(instance != null) return;
			GameObject pn = (GameObject)Instantiate( Resources.Load("panel/info_guild_none") );
			instance = pn.transform.Find("script").GetComponent<Info_Guild_None>();
			instance.input_name.Text = string.Empty;
			instance.panel.BringIn();
		}else{
			if(instance != null){
				instance.panel.Dismiss();
				DestroyImmediate(instance.panel.gameObject);
				instance = null;
			}
		}
	}

	void Start()
	{
		txt_title.Text = Constant.TXT("TXT_GUILD_CREATE_TITLE", "CLAN CREATE");
		txt_price.Text = "" + Constant.SC_CLAN_CREAT;
	}

	void Update()
	{
		txt_my_sp.Text = "" + UserData.instance.my_data.sp;
	}

	// button-------------------------------------------
	public void btn_Create()
	{
		// A clan name is at most 6 units of Net.get_StringLen (3 Korean letters).
		int rs = UI_Util.check_StringLen(input_name.Text, 6);
		if(rs == UI_Util.EMPTY){
			UI_Popup.view(UI_Popup.TYPE_INFO, "--INFO--", Language.getStr("CLAN_NAME_EMPTY"));
			return;
		}else if(rs == UI_Util.OVER){
			UI_Popup.view(UI_Popup.TYPE_INFO, "--INFO--", Language.getStr("CLAN_NAME_OVER"));
			return;
		}
		UI_Main.instance.snd_yes.Play();
		UserData.instance.net.send_Clan_Creat(input_name.Text);
		LoadingBar.view(3f, panel.transform);
	}

	public void btn_Exit()
	{
		UI_Main.instance.snd_check.Play();
		view(false);
		UI_Lobby.view(true);
	}

	/// <summary>
	/// 176: the clan is made; my info is asked again, which brings my new clan id and then its
	/// detail (UI_Main.set_Rcv_Myinfo). 177: that detail is in my_clan, so the clan screen replaces
	/// this one.
	/// </summary>
	public void set_Receive(int flag, byte[] data)
	{
		switch(flag){
			case Net.PK_CLAN_CREAT:
				UserData.instance.net.send_UserInfo(UserData.instance.my_data.id);
				break;
			case Net.PK_CLAN_DETAIL:
				if(UserData.instance.my_clan.id == 0) break;
				LoadingBar.view(false);
				view(false);
				Info_Guild.view(true);
				break;
		}
	}
}
