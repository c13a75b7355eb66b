using UnityEngine;

/// <summary>
/// SP shop purchase popup: a weapon or costume with its price options (price codes id*10 + n);
/// buying sends PK_BUY_ITEM and the reply puts the item in the inventory.
/// </summary>
public class UI_Item : MonoBehaviour
{
	public static UI_Item instance = null;

	public UIPanel panel;
	public SpriteText txt_name;
	public SpriteText txt_price;
	public UIButton[] btn;				/* one a price option; each gets its ST_PRICE */

	ST_PRICE price;						/* the chosen option */

	public static void view(bool isflag, bool isBring, int id)
	{
		if(isflag){
			if(instance != null) return;
			GameObject pn = (GameObject)Instantiate(Resources.Load("panel/lobby_itembuy"));
			instance = pn.transform.Find("script").GetComponent<UI_Item>();
			instance.set_Item(id);
			if(isBring) instance.panel.BringIn();
		}else{
			if(instance != null){
				instance.panel.Dismiss();
				DestroyImmediate(instance.panel.gameObject);
				instance = null;
			}
		}
	}

	void set_Item(int id)
	{
		ST_WEAPON w = UserData.get_WeaponId(id);
		Costume c = UserData.get_CostumeId(id);
		// Weapon name first, then costume name, else the id itself.
		txt_name.Text = (w != null) ? w.name : (c != null ? c.Name : "" + id);

		price = null;
		for(int i=0; i<btn.Length; i++)
		{
			// Price codes are id * 10 + i; id 1203 with button 2 asks for 12032. A missing code
			// hides its button.
			ST_PRICE p = UserData.instance.get_Price(id * 10 + i);
			btn[i].Hide(p == null);
			if(p == null) continue;
			// Each button carries its own copy, so a tap reports its own option.
			ST_PRICE data = btn[i].gameObject.AddComponent<ST_PRICE>();
			data.set(p);
			// days holds seconds: 2592000 shows 30 days. Above 10,000,000 it shows as unlimited.
			btn[i].Text = (p.days > 10000000) ? Language.getStr("UNLIMITED") : (p.days / 86400) + Language.getStr("Days");
			btn[i].SetValueChangedDelegate(btn_Select);
			// The first available option is chosen up front.
			if(price == null) set_Price(data);
		}
	}

	void set_Price(ST_PRICE p)
	{
		price = p;
		// A cash price shows as cash; otherwise the SP price is shown.
		txt_price.Text = (p.cash > 0) ? p.cash + " " + Language.getStr("NAME_CASH") : p.sp + " SP";
	}

	public void btn_Select(IUIObject obj)
	{
		UI_Main.instance.snd_check.Play();
		set_Price(((UIButton)obj).GetComponent<ST_PRICE>());
	}

	/* the rank lock; the server checks and takes the SP; short cash goes to the charge screen first */
	public void btn_Buy()
	{
		if(price == null) return;
		send_Buy(price);
	}

	public static void send_Buy(ST_PRICE price)
	{
		ST_PLAYER my = UserData.instance.my_data;
		if(my.get_Rank() < price.item_level)
		{
			UI_Popup.view(UI_Popup.TYPE_INFO, "--INFO--", string.Format(Language.getStr("MSG_SHOP_UNABLE_TO_BUY"), Data.grade[price.item_level].getName()));
			return;
		}
		if(price.cash > my.cash)
		{
			// The popup shows the shortfall: a 500 price with 300 cash shows 200.
			UI_Popup.view(UI_Main.instance.popup_CashWindow, "--INFO--", string.Format(Language.getStr("MOVE_CASH"), price.cash - my.cash));
			return;
		}
		UI_Main.instance.snd_yes.Play();
		UserData.instance.net.send_Buy_Item(price.id, null);
	}

	public void btn_Exit()
	{
		UI_Main.instance.snd_no.Play();
		view(false, false, 0);
	}

	/* 227: the bought price code at 0 */
	public void set_Receive(int flag, byte[] data)
	{
		ST_PRICE p = Constant.get_DataPrice(Net.readInt(data, 0));
		if(p != null)
		{
			UserData.instance.my_data.add_BuyList(p);
			// game_id / 10000 == 2 goes to the other inventory list; 20015 gives false, 10015
			// true.
			UI_Inventory.instance.add_List(p.game_id / 10000 != 2, p.game_id);
		}
		// The message and refresh happen even for an unknown price code.
		MessageError.view(true, Language.getStr("BUY_SHOP_ITEM"));
		UserData.instance.net.send_UserInfo(UserData.instance.my_data.id);
		view(false, false, 0);
	}
}
