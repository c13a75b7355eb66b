/*
 * Asks the player to pay SP for a clan extension. Start shows the player's SP and the price.
 * btn_Ok sends the request only when the SP covers the price. Otherwise it shows how much is
 * missing.
 */
using UnityEngine;

public class Info_Guild_Detail_Add : MonoBehaviour {

	public static Info_Guild_Detail_Add instance = null;
	public static void view(bool isflag){
		if(isflag){
			if(instance != null) return;
			GameObject pn = (GameObject)Instantiate( Resources.Load("panel/info_guild_detail_add") );
			instance = pn.transform.Find("script").GetComponent<Info_Guild_Detail_Add>();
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

	public SpriteText txt_title;
	public SpriteText txt_price;
	public SpriteText txt_my_sp;
	public SpriteText txt_clan_extension;

	void Start () {
		txt_my_sp.Text = "" + UserData.instance.my_data.sp;
		txt_price.Text = "" + Constant.SC_CLAN_USERADD;

		txt_clan_extension.Text = Language.getStr("CLAN_USERADD");
		txt_title.Text = Constant.TXT("TXT_CLAN_EXTENSION", "CLAN EXTENSION");
	}

	void Update () {
	}

	// button-------------------------------------------
	public void btn_Ok(){
		UI_Main.instance.snd_yes.Play();

		int mysp = UserData.instance.my_data.sp;
		int price = Constant.SC_CLAN_USERADD;
		if(price > mysp){
			// The popup shows the shortfall. For example, with a price of 500 and 300 SP it shows
			// 200.
			string msg = string.Format(Language.getStr("SP_NOT_ENNOUGH"), "" + (price - mysp));
			UI_Popup.view(UI_Popup.TYPE_INFO, "-NOTICE-", msg);
			return;
		}

		UserData.instance.net.send_Clan_UserAdd( UserData.instance.my_data.guild_id );
		// The panel closes right after the request is sent, without waiting for a reply.
		view(false);

	}
	public void btn_Exit(){
		view(false);
		UI_Main.instance.snd_no.Play();
	}

}
