using UnityEngine;

/// <summary>
/// The clan screen of a member: name, mark, master and members from PK_CLAN_DETAIL; opens the board,
/// the leave dialog and the extension dialog.
/// </summary>
public class Info_Guild : MonoBehaviour
{
	public static Info_Guild instance = null;

	public UIPanel panel;
	public SpriteText txt_title;
	public SpriteText txt_name;
	public SpriteText txt_master;
	public SpriteText txt_member;
	public SpriteText txt_info;
	public Clan_Mark mark;

	/// <summary>
	/// True opens the screen and asks my clan's detail; false closes it with the dialogs it opened.
	/// </summary>
	public static void view(bool isflag)
	{
		if(isflag){
			if(instance != null) return;
			GameObject pn = (GameObject)Instantiate( Resources.Load("panel/info_guild") );
			instance = pn.transform.Find("script").GetComponent<Info_Guild>();
			instance.panel.BringIn();
			instance.set_Display();
			UserData.instance.net.send_Clan_Detail(UserData.instance.my_data.guild_id);
		}else{
			Info_Guild_Board.view(null);
			Info_Guild_Destroy.view(false);
			Info_Guild_Detail_Add.view(false);
			if(instance != null){
				instance.panel.Dismiss();
				DestroyImmediate(instance.panel.gameObject);
				instance = null;
			}
		}
	}

	void Awake()
	{
		txt_title.Text = Constant.TXT("TXT_TITLE_CLAN", "CLAN");
	}

	public void set_Display()
	{
		ST_GUILD clan = UserData.instance.my_clan;
		txt_name.Text = clan.name_clan;
		txt_master.Text = clan.master_name;
		txt_member.Text = clan.user_cnt + "/" + clan.user_max;
		txt_info.Text = clan.info;
		mark.draw(UserData.instance.my_data);
	}

	// button-------------------------------------------
	public void btn_Board()
	{
		UI_Main.instance.snd_check.Play();
		Info_Guild_Board.view(UserData.instance.my_clan);
	}

	public void btn_Destroy()
	{
		UI_Main.instance.snd_check.Play();
		Info_Guild_Destroy.view(true);
	}

	public void btn_UserAdd()
	{
		UI_Main.instance.snd_check.Play();
		Info_Guild_Detail_Add.view(true);
	}

	public void btn_Exit()
	{
		UI_Main.instance.snd_check.Play();
		view(false);
		UI_Lobby.view(true);
	}

	public void set_Receive(int flag, byte[] data)
	{
		switch(flag){
			case Net.PK_CLAN_DETAIL:
				set_Display();
				break;
			// The clan grew by one member: my SP and the clan's count are asked again.
			case Net.PK_CLAN_USERADD:
				UserData.instance.net.send_UserInfo(UserData.instance.my_data.id);
				UserData.instance.net.send_Clan_Detail(UserData.instance.my_clan.id);
				break;
			case Net.PK_CLAN_DESTROY:
				if(Info_Guild_Destroy.instance != null)
					Info_Guild_Destroy.instance.set_Receive(flag, data);
				break;
			case Net.PK_BOARD_LIST:
			case Net.PK_BOARD_ADD:
				if(Info_Guild_Board.instance != null)
					Info_Guild_Board.instance.set_Receive(flag, data);
				break;
		}
	}
}
