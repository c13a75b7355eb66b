using UnityEngine;

/// <summary>
/// Bomb purchase popup of the cash shop: shows the bomb and its cash price; buying sends
/// PK_BUY_BOMB and the reply (code, kind, value) shows what the bomb gave.
/// </summary>
public class Info_Shop_Bomb : MonoBehaviour
{
	public static Info_Shop_Bomb instance = null;

	public UIPanel panel;
	public SpriteText txt_title;
	public SpriteText txt_name;
	public SpriteText txt_price;
	public SpriteText txt_desc;

	ST_PRICE price;

	/* a price opens the popup, null closes it */
	public static void view(ST_PRICE price)
	{
		if(price != null){
			if(instance != null) return;
			GameObject pn = (GameObject)Instantiate(Resources.Load("panel/info_shop_bomb"));
			instance = pn.transform.Find("script").GetComponent<Info_Shop_Bomb>();
			instance.price = price;
			instance.txt_title.Text = Language.getStr("TXT_SHOP_BOMB_TITLE");
			instance.txt_name.Text = Language.getStr("TXT_SHOP_BOMB_TITLE") + " " + "SML"[Mathf.Clamp((price.id % 100) / 10, 0, 2)];
			instance.txt_price.Text = "" + price.cash;
			instance.txt_desc.Text = Language.getStr("TXT_SHOP_BOMB_NOTICE");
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
		ST_PLAYER my = UserData.instance.my_data;
		if(my.cash < price.cash)
		{
			UI_Popup.view(UI_Main.instance.popup_CashWindow, "--INFO--", string.Format(Language.getStr("MOVE_CASH"), price.cash - my.cash));
			return;
		}
		UI_Main.instance.snd_yes.Play();
		UserData.instance.net.send_Buy_Bomb(price.id);
	}

	public void btn_Exit()
	{
		UI_Main.instance.snd_no.Play();
		view(null);
	}

	/// <summary>
	/// 228: price code 0, kind 4 (100 SP, 200 an item), value 8 (the SP, or the item's price code).
	/// </summary>
	public void set_Receive(int flag, byte[] data)
	{
		int kind = Net.readInt(data, 4);
		int value = Net.readInt(data, 8);
		Debug.Log("[RCV] PK_BUY_BOMB kind = " + kind + " value = " + value);

		if(kind == 200)
		{
			ST_PRICE item = Constant.get_DataPrice(value);
			if(item != null)
			{
				UserData.instance.my_data.add_BuyList(item);
				UI_Inventory.instance.add_List(item.game_id / 10000 != 2, item.game_id);
			}
		}
		Info_Shop_Bomb_Effect.view(true, kind, value);
		UserData.instance.net.send_UserInfo(UserData.instance.my_data.id);
		view(null);
	}
}
