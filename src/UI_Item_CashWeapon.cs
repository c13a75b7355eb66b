using UnityEngine;

/// <summary>
/// Cash weapon purchase popup of the cash shop: the weapon with its cash price options (price
/// codes id*10 + n); buying sends PK_BUY_ITEM, and the reply offers to equip it (UI_Cash.popup_Select).
/// </summary>
public class UI_Item_CashWeapon : MonoBehaviour
{
	public static UI_Item_CashWeapon instance = null;

	public UIPanel panel;
	public SpriteText txt_name;
	public SpriteText txt_price;
	public UIButton[] btn;				/* one a price option; each gets its ST_PRICE */

	ST_PRICE price;						/* the chosen option */

	public static void view(bool isflag, bool isBring, int weapon_id)
	{
		if(isflag){
			if(instance != null) return;
			GameObject pn = (GameObject)Instantiate(Resources.Load("panel/lobby_itembuy_cashweapon"));
			instance = pn.transform.Find("script").GetComponent<UI_Item_CashWeapon>();
			// Same price code scheme as UI_Item: weapon_id * 10 + button index.
			instance.set_Weapon(weapon_id);
			if(isBring) instance.panel.BringIn();
		}else{
			if(instance != null){
				instance.panel.Dismiss();
				DestroyImmediate(instance.panel.gameObject);
				instance = null;
			}
		}
	}

	void set_Weapon(int weapon_id)
	{
		ST_WEAPON w = UserData.get_WeaponId(weapon_id);
		txt_name.Text = (w != null) ? w.name : "" + weapon_id;

		price = null;
		for(int i=0; i<btn.Length; i++)
		{
			ST_PRICE p = UserData.instance.get_Price(weapon_id * 10 + i);
			btn[i].Hide(p == null);
			if(p == null) continue;
			ST_PRICE data = btn[i].gameObject.AddComponent<ST_PRICE>();
			data.set(p);
			btn[i].Text = (p.days > 10000000) ? Language.getStr("UNLIMITED") : (p.days / 86400) + Language.getStr("Days");
			btn[i].SetValueChangedDelegate(btn_Select);
			if(price == null) set_Price(data);
		}
	}

	void set_Price(ST_PRICE p)
	{
		price = p;
		// Only the cash price is shown here.
		txt_price.Text = "" + p.cash;
	}

	public void btn_Select(IUIObject obj)
	{
		UI_Main.instance.snd_check.Play();
		set_Price(((UIButton)obj).GetComponent<ST_PRICE>());
	}

	public void btn_Buy()
	{
		if(price == null) return;
		// This goes through the same rank and cash checks as the SP shop.
		UI_Item.send_Buy(price);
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
		// The panel closes before the code is checked, so an unknown code ends with no popup.
		view(false, false, 0);
		if(p == null) return;

		UserData.instance.my_data.add_BuyList(p);
		// Always added to the weapon list (true).
		UI_Inventory.instance.add_List(true, p.game_id);
		UserData.instance.net.send_UserInfo(UserData.instance.my_data.id);

		// UI_Cash.popup_Select equips this price if yes is chosen.
		UI_Cash.instance._buy_price = p;
		UI_Popup.view(UI_Cash.instance.popup_Select, "--INFO--", Language.getStr("SHOP_USE"));
	}
}
