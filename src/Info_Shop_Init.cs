/*
 * A single-instance confirm popup for the SP record reset. view(true) loads the panel and fills in
 * the title, the description and the Constant.SC_INIT price. Yes sends the request, and
 * set_Receive handles the reply: it shows the result message, asks for fresh user info and closes
 * the popup.
 */
using UnityEngine;

/// <summary>
/// SP shop: record reset for SP (Constant.SC_INIT); yes sends the request and the reply shows the result.
/// </summary>
public class Info_Shop_Init : MonoBehaviour
{
	public static Info_Shop_Init instance = null;

	public UIPanel panel;
	public SpriteText txt_title;
	public SpriteText txt_desc;
	public SpriteText txt_price;

	public static void view(bool isflag)
	{
		if(isflag){
			// A second open while one is shown does nothing, so only one panel ever exists and
			// instance points at it.
			if(instance != null) return;
			GameObject pn = (GameObject)Instantiate(Resources.Load("panel/info_shop_init"));
			instance = pn.transform.Find("script").GetComponent<Info_Shop_Init>();
			instance.txt_title.Text = Language.getStr("TXT_SHOP_INIT_TITLE");
			instance.txt_desc.Text = Language.getStr("TXT_SHOP_INIT_DESC");
			instance.txt_price.Text = Constant.SC_INIT + " SP";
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
		UI_Main.instance.snd_yes.Play();
		UserData.instance.net.send_BuyItem_Init();
	}

	public void btn_Exit()
	{
		UI_Main.instance.snd_no.Play();
		view(false);
	}

	public void set_Receive(int flag, byte[] data)
	{
		MessageError.view(true, Language.getStr("BUY_SHOP_INIT"));
		UserData.instance.net.send_UserInfo(UserData.instance.my_data.id);
		view(false);
	}
}
