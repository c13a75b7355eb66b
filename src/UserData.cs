using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene singleton holding the network object, the local player, the room, the clan, the channel,
/// the price tables and the weapon and costume tables.
/// </summary>
public class UserData : MonoBehaviour
{
	public static UserData	instance = null;

	public Net				net;
	public ST_PLAYER		my_data;
	public ST_ROOM			room_data;
	public ST_GUILD			my_clan;
	public ST_CHANNEL		channel;

	// Price tables: one ST_PRICE component per price code, on the object of its group
	// (price_code / 100000, see Constant.get_DataPrice).
	public GameObject		price_sp_weapon;		// 1
	public GameObject		price_sp_equip;			// 2
	public GameObject		price_cash_weapon;		// 5
	public GameObject		price_cash_etc;			// 7
	public GameObject		price_cash_item;		// 9

	public GameObject		kakao_app_list;
	public UIPanel			panel_display;
	public float			refresh_lobby;

	// Weapon and costume tables, filled from the game data replies.
	public ST_WEAPON[]		sp_weapon = new ST_WEAPON[0];
	public ST_WEAPON[]		cash_weapon = new ST_WEAPON[0];
	public Costume[]		sp_equip = new Costume[0];

	// The TDP charge options use these codes inside the cash etc group.
	const int				TDP_FIRST = 700220;
	const int				TDP_LAST = 700222;

	void Awake()
	{
		instance = this;
	}

	//===================================================
	//	game data check values
	//===================================================

	static float get_Check(int value)
	{
		return value * 3.0f + 17.0f;
	}

	/// <summary>
	/// Stores the value together with a check value derived from it.
	/// </summary>
	public void set_GameData(ref int value, ref float check, int newValue)
	{
		value = newValue;
		check = get_Check(newValue);
	}

	/// <summary>
	/// False, and a report, when the value no longer matches its check value.
	/// </summary>
	public bool check_GameData(int value, float check)
	{
		if(get_Check(value) != check)
		{
			Debug.Log("[CHECK] game data mismatch " + value);
			return false;
		}
		return true;
	}

	//===================================================
	//	prices
	//===================================================

	GameObject get_PriceGroup(int price_code)
	{
		switch(price_code / 100000)
		{
			case 1: return price_sp_weapon;
			case 2: return price_sp_equip;
			case 5: return price_cash_weapon;
			case 7: return price_cash_etc;
			case 9: return price_cash_item;
		}
		return null;
	}

	/// <summary>
	/// Adds the price, or replaces the one with the same code, in its group; the arguments are
	/// those of ST_PRICE.set in the same order.
	/// </summary>
	public void set_PriceCode(int buy_code, int gold_give, int time, int mopub, int attach, int id)
	{
		GameObject group = get_PriceGroup(buy_code);
		if(group == null)
		{
			Debug.Log("[PRICE] no group for " + buy_code);
			return;
		}

		ST_PRICE price = Constant.get_DataPrice(buy_code);
		if(price == null)
			price = group.AddComponent<ST_PRICE>();
		price.set(buy_code, gold_give, time, mopub, attach, id);
	}

	public ST_PRICE get_Price(int price_code)
	{
		return Constant.get_DataPrice(price_code);
	}

	public ST_PRICE[] get_ShopList_CashCharge()
	{
		return price_cash_item.GetComponents<ST_PRICE>();
	}

	public ST_PRICE[] get_ShopList_CashChargeTDP()
	{
		List<ST_PRICE> list = new List<ST_PRICE>();
		foreach(ST_PRICE p in price_cash_etc.GetComponents<ST_PRICE>())
		{
			if(p.id >= TDP_FIRST && p.id <= TDP_LAST)
				list.Add(p);
		}
		return list.ToArray();
	}

	public ST_PRICE[] get_ShopList_CashEtc()
	{
		List<ST_PRICE> list = new List<ST_PRICE>();
		foreach(ST_PRICE p in price_cash_etc.GetComponents<ST_PRICE>())
		{
			if(p.id < TDP_FIRST || p.id > TDP_LAST)
				list.Add(p);
		}
		return list.ToArray();
	}

	/// <summary>
	/// The cash weapons that have a price in the cash weapon group.
	/// </summary>
	public ST_WEAPON[] get_ShopList_CashWeapon()
	{
		List<ST_WEAPON> list = new List<ST_WEAPON>();
		ST_PRICE[] prices = price_cash_weapon.GetComponents<ST_PRICE>();
		foreach(ST_WEAPON w in cash_weapon)
		{
			foreach(ST_PRICE p in prices)
			{
				if(p.game_id == w.id)
				{
					list.Add(w);
					break;
				}
			}
		}
		return list.ToArray();
	}

	//===================================================
	//	weapon and costume tables
	//===================================================

	public static ST_WEAPON get_WeaponId(int id)
	{
		foreach(ST_WEAPON w in instance.sp_weapon)
		{
			if(w.id == id) return w;
		}
		foreach(ST_WEAPON w in instance.cash_weapon)
		{
			if(w.id == id) return w;
		}
		return null;
	}

	public static Costume get_CostumeId(int id)
	{
		foreach(Costume c in instance.sp_equip)
		{
			if(c.id == id) return c;
		}
		return null;
	}

	/// <summary>
	/// Closes the connection and ends the application.
	/// </summary>
	public void Quit()
	{
		net.Shutdown("[QUIT]");
		Application.Quit();
	}
}
