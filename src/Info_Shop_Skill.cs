using UnityEngine;

/// <summary>
/// Skill item purchase popup of the cash shop: shows the set and its cash price; buying sends
/// PK_BUY_ITEM and the reply is the success message.
/// </summary>
public class Info_Shop_Skill : MonoBehaviour
{
	public static Info_Shop_Skill instance = null;

	public UIPanel panel;
	public SpriteText txt_title;
	public SpriteText txt_price;
	public SpriteText txt_desc;

	ST_PRICE price;

	/* a price opens the popup, null closes it */
	public static void view(ST_PRICE price)
	{
		if(price != null){
			if(instance != null) return;
			GameObject pn = (GameObject)Instantiate(Resources.Load("panel/info_shop_skill"));
			instance = pn.transform.Find("script").GetComponent<Info_Shop_Skill>();
			instance.price = price;
			instance.txt_title.Text = Language.getStr("TXT_SHOP_ITEMBUY_TITLE");
			instance.txt_price.Text = "" + price.cash;
			// TXT_MSG_SKILL_ITEMS, _ITEMM, _ITEML by size
			instance.txt_desc.Text = Language.getStr("TXT_MSG_SKILL_ITEM" + "SML"[Mathf.Clamp((price.id % 100) / 10, 0, 2)]);
			instance.panel.BringIn();
		}else{
			if(instance != null){
				instance.panel.Dismiss();
				DestroyImmediate(instance.panel.gameObject);
				instance = null;
			}
		}
	}

	public void btn_Buy()
	{
		UI_Item.send_Buy(price);
	}

	public void btn_Exit()
	{
		UI_Main.instance.snd_no.Play();
		view(null);
	}

	public void set_Receive(int flag, byte[] data)
	{
		MessageError.view(true, Language.getStr("BUY_CASH"));
		UserData.instance.net.send_UserInfo(UserData.instance.my_data.id);
		view(null);
	}
}
