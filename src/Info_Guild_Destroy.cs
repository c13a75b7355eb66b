/*
 * Handles leaving the clan through a confirmation step. btn_Destroy opens a warning popup whose
 * buttons call popup_Select, and only "yes" sends the destroy request. When the server confirms,
 * set_Receive closes this dialog and posts a room chat message. It then asks for fresh user info,
 * clears the clan data and swaps the clan panel for the no-clan panel.
 */
using UnityEngine;

public class Info_Guild_Destroy : MonoBehaviour {
	
	public static Info_Guild_Destroy instance = null;
	public static void view(bool isflag){
		if(isflag){
			if(instance != null) return;
			GameObject pn = (GameObject)Instantiate( Resources.Load("panel/info_guild_destroy") );
			instance = pn.transform.Find("script").GetComponent<Info_Guild_Destroy>();
			instance.panel.BringIn();
		}else{
			if(instance != null){
				instance.panel.Dismiss();
				DestroyImmediate(instance.panel.gameObject);
				instance = null;
			}
		}
	}
	
	public UIPanel panel;

	public SpriteText txt_btn_title;
	public SpriteText txt_title;
	public SpriteText txt_titleSub;
	public SpriteText txt_desc;
	public SpriteText txt_descSub;
	
	void Awake () {
		txt_btn_title.Text = Constant.TXT("TXT_GUILD_NEXT", "Next");
		txt_title.Text = Constant.TXT("TXT_TITLE_GUILD_DESTROY", "ABOUT BREAK AWAY");
		txt_titleSub.Text = Constant.TXT("TXT_TITLE_GUILD_DESTROY_SUB", "탈퇴에 대하여");
		txt_desc.Text = Constant.TXT("TXT_DESC_GUILD_DESTROY");
		txt_descSub.Text = Constant.TXT("TXT_DESC_GUILD_DESTROY_SUB");
	}
	
	// button-------------------------------------------
	public void btn_Destroy(){
		UI_Popup.view( popup_Select, "-WARNING-", Language.getStr("CLAN_BREAKOUT") );
		UI_Main.instance.snd_equip.Play();
	}

	public void set_Receive(int flag, byte[] data){
		switch(flag){
			// PK_CLAN_DESTROY confirms the leave. The dialog closes before the clan data is cleared below.
			case Net.PK_CLAN_DESTROY:{
				Info_Guild_Destroy.view(false);

				Debug.Log("클랜탈퇴");
				NetChat chat = Room_Chatting.instance.script_chat;
				ST_GUILD clan = UserData.instance.my_clan;
				ST_PLAYER player = UserData.instance.my_data;
				// This check has to run before set_ClanInfo(null) below, while the clan still
				// knows its master. The master gets the destroy message; any other member gets the
				// withdraw message.
				if(clan.is_Master( player.id )){
					chat.send_Chat("R", player.codename, Language.getStr("CLAN_DESTROY"));
				}else{
					chat.send_Chat("R", player.codename, Language.getStr("CLAN_WITHDRAW"));
				}

				UserData.instance.net.send_UserInfo( player.id );

				clan.set_ClanInfo( null );

				Info_Guild.view(false);
				Info_Guild_None.view(true);
			}
			break;
		}
	}

	public void popup_Select(IUIObject obj){
		UIBtnChangePanel target = (UIBtnChangePanel)obj;
		// Only a button named "yes" sends the request. Any other button counts as no, and the
		// popup closes in both cases.
		if(target.name == "yes"){
			UserData.instance.net.send_Clan_Destroy( UserData.instance.my_clan.id );
			UI_Main.instance.snd_yes.Play();
		}else{
			UI_Main.instance.snd_no.Play();
		}
		UI_Popup.view(false);
	}
}
