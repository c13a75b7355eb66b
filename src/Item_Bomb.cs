using UnityEngine;

/// <summary>
/// A bomb row of the cash shop's ETC list; its price stays on the row for UI_Cash.btn_Etc.
/// </summary>
public class Item_Bomb : MonoBehaviour
{
	public ST_PRICE st_price;		/* on the row object */
	public SpriteText txt_name;
	public SpriteText txt_price;
	public PackedSprite img_icon;

	public void set(ST_PRICE price)
	{
		st_price.set(price);
		// S, M, L by the code's tens digit: 700000, 700010, 700020
		int size = (price.id % 100) / 10;
		img_icon.PlayAnim(size);
		txt_name.Text = Language.getStr("TXT_SHOP_BOMB_TITLE") + " " + "SML"[Mathf.Clamp(size, 0, 2)];
		txt_price.Text = "" + price.cash;
	}
}
