/*
 * Shows briefly what a bomb gave: SP for kind 100, otherwise the item named by its price code. A
 * view while the popup is open reuses it and restarts its timer. After TIME_SHOW seconds it closes
 * itself through close.
 */
using UnityEngine;

/*
	[Gift Effect]
	* shows what was received for a moment: 100 SP (value: the SP), 200 item (value: price code)
*/

public class Info_Shop_Bomb_Effect : MonoBehaviour
{
	public static Info_Shop_Bomb_Effect instance = null;

	public UIPanel		panel;
	public SpriteText	txt_msg;
	public PackedSprite	img_effect;

	public const float	TIME_SHOW = 2.0f;

	public static void view(bool isflag, int type, int value)
	{
		if(isflag == true)
		{
			if(instance == null)
			{
				GameObject inst = (GameObject)Instantiate(Resources.Load("panel/shop_bomb_effect"));
				instance = inst.transform.Find("script").GetComponent<Info_Shop_Bomb_Effect>();
			}
			// Kind 100 plays the SP animation; any other kind plays ITEM.
			instance.img_effect.PlayAnim(type == 100 ? "SP" : "ITEM");
			if(type == 100)
			{
				instance.txt_msg.Text = "+"+value+" SP";
			}
			else
			{
				ST_PRICE price = Constant.get_DataPrice(value);
				// An unknown price code leaves the message empty.
				instance.txt_msg.Text = (price != null) ? "+"+get_Name(price.game_id) : string.Empty;
			}
			instance.panel.BringIn();
			// Cancelling first makes a repeated view restart the 2-second countdown instead of
			// queueing several closes.
			instance.CancelInvoke("close");
			instance.Invoke("close", TIME_SHOW);
			Debug.Log("[EFFECT] "+instance.txt_msg.Text);
		}
		else
		{
			if(instance != null)
			{
				instance.panel.Dismiss();
				DestroyImmediate(instance.panel.gameObject);
				instance = null;
			}
		}
	}

	/// <summary>
	/// Searches SP weapons, then cash weapons, then SP equipment; with no match the id itself is
	/// shown.
	/// </summary>
	static string get_Name(int game_id)
	{
		foreach(ST_WEAPON w in UserData.instance.sp_weapon)		if(w.id == game_id) return w.name;
		foreach(ST_WEAPON w in UserData.instance.cash_weapon)	if(w.id == game_id) return w.name;
		foreach(Costume c in UserData.instance.sp_equip)		if(c.id == game_id) return c.name;
		return string.Empty+game_id;
	}

	/// <summary>
	/// Called by name through Invoke.
	/// </summary>
	void close()
	{
		view(false, 0, 0);
	}
}
