/*
 * Checks the typed code name locally, asks the player to confirm the SP cost, and only a "yes"
 * sends the change. The server's reply shows a notice, asks for my info again to refresh my SP,
 * and closes the popup. The name that was checked is stored in new_name between the check and the
 * confirmation.
 */
using UnityEngine;

/// <summary>
/// Code name change of the SP shop: the new name is checked (UI_Main.get_ErrType), its SP cost
/// confirmed, and PK_ITEM_CODENAME sent; the server checks the name is free and the SP.
/// </summary>
public class Info_Shop_Codename : MonoBehaviour
{
	public const int MAX_LEN = 10;		/* Net.get_StringLen: 10 letters, 5 Hangul */

	public static Info_Shop_Codename instance = null;

	public UIPanel panel;
	public SpriteText txt_title;
	public SpriteText txt_desc;
	public UITextField input_name;

	/// <summary>
	/// The name as it was when checked, so edits made while the confirmation is open are not sent.
	/// </summary>
	string new_name;

	public static void view(bool isflag)
	{
		if(isflag){
			if(instance != null) return;
			GameObject pn = (GameObject)Instantiate(Resources.Load("panel/info_shop_codename"));
			instance = pn.transform.Find("script").GetComponent<Info_Shop_Codename>();
			instance.txt_title.Text = Language.getStr("TXT_CHANGE_CODENAME_TITLE");
			instance.txt_desc.Text = Language.getStr("TXT_CHANGE_CODENAME");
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

	public void btn_Ok()
	{
		// A null result means the name passed; otherwise it is the message to show.
		string err = UI_Main.instance.get_ErrType(input_name.Text, MAX_LEN);
		if(err != null)
		{
			UI_Main.instance.snd_typing_err.Play();
			UI_Popup.view(UI_Popup.TYPE_INFO, "--INFO--", err);
			return;
		}
		new_name = input_name.Text;
		// popup_Change receives the answer; the message shows the SC_CODENAME cost.
		UI_Popup.view(popup_Change, "--INFO--", string.Format(Language.getStr("CODENAME"), Constant.SC_CODENAME));
	}

	public void popup_Change(IUIObject obj)
	{
		UIBtnChangePanel btn = (UIBtnChangePanel)obj;
		// Only the button named "yes" sends; any other button just closes the popup.
		if(btn.name == "yes")
		{
			UI_Main.instance.snd_yes.Play();
			UserData.instance.net.send_BuyItem_Nick(new_name);
		}
		else
		{
			UI_Main.instance.snd_no.Play();
		}
		UI_Popup.view(false);
	}

	public void btn_Exit()
	{
		UI_Main.instance.snd_no.Play();
		view(false);
	}

	public void set_Receive(int flag, byte[] data)
	{
		// Neither the flag nor the data is read: any reply shows the success notice.
		MessageError.view(true, Language.getStr("BUY_SHOP_CODENAME"));
		UserData.instance.net.send_UserInfo(UserData.instance.my_data.id);
		view(false);
	}
}
