using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

public class J28_ShopTests
{
	// The lobby without the tutorial offer (it would be the first popup).
	static void Lobby(World w)
	{
		PlayerPrefs.SetInt("SF_TUTORIAL", 1);
		w.EnterLobby();
		// a welcome gift, claimed at once in the lobby, asks my info again: let that come first
		Wait(w, () => { lock (w.server.Sync) { var me = w.server.FindAccount(UserData.instance.my_data.id);
			return me.Letters.Count == 0 && UserData.instance.my_data.sp == me.Sp; } });
	}

	// Server replies can be slow on a loaded machine.
	static void Wait(World w, Func<bool> cond)
	{
		// The wait is capped at 3000, and a timeout fails with the world's log as the message, so
		// a failure shows what happened.
		Assert.True(w.Until(cond, 3000), w.Log);
	}

	static string Msg()
	{
		// This is null while no popup is up, so waits can poll it before one appears.
		return UI_Popup.instance == null ? null : UI_Popup.instance.txt_msg.Text;
	}

	// Index of the row with that object name.
	static int Row(UIScrollList list, string name)
	{
		// Returns -1 when no row has that name.
		for (int i = 0; i < list.Count; i++)
			if (((UIListItemContainer)list.GetItem(i)).gameObject.name == name) return i;
		return -1;
	}

	static Item_Weapon RowWeapon(UIScrollList list, string name)
	{
		// Each row keeps its Item_Weapon on the child named "script".
		return ((UIListItemContainer)list.GetItem(Row(list, name))).transform.Find("script").GetComponent<Item_Weapon>();
	}

	static int Cash(World w)
	{
		// Server accounts are read only under the server's lock, as everywhere else in these
		// tests.
		lock (w.server.Sync) return w.server.FindAccount(UserData.instance.my_data.id).Cash;
	}

	[Fact]
	public void J28_CashShop_WeaponListMarksRankLock_EtcList_CashWeaponBoughtAndEquipped()
	{
		using (var w = new World())
		{
			w.server.StartCash = 1000;
			w.server.StartWeapons = new[] { 50001, 10001, 10011, 10021, 10029 };	// owns a cash weapon; 10001 equipped
			Lobby(w);
			w.Tap("UI_Lobby.btn_Cash");
			Wait(w, () => UI_Cash.instance != null && UI_Cash.instance.isActive());
			w.Frames(2);
			UIScrollList list = UI_Cash.instance.list_weapon;
			Assert.Equal(6, list.Count);
			Assert.Equal("CASH", ((UIListItemContainer)list.GetItem(0)).gameObject.name);
			Assert.Equal("CASH_MC", ((UIListItemContainer)list.GetItem(1)).gameObject.name);
			Assert.Equal("ON", RowWeapon(list, "M16_Gold").img_soldout.GetCurAnim().name);			// owned
			Assert.Equal(Language.getStr("MSG_NO_BUYABLE"), RowWeapon(list, "Barrett").txt_day.Text);	// rank 5 item
			Item_Weapon eagle = RowWeapon(list, "Desert_Eagle");
			Assert.Equal("OFF", eagle.img_soldout.GetCurAnim().name);
			Assert.Equal("250", eagle.txt_cash_price.Text);

			// an owned weapon opens nothing; a rank-locked one is refused; another one is bought and
			// offered to equip
			w.Tap("UI_Cash.list_weapon[" + Row(list, "M16_Gold") + "]/btn");
			Assert.Null(UI_Item_CashWeapon.instance);
			w.Tap("UI_Cash.list_weapon[" + Row(list, "Barrett") + "]/btn");
			w.Tap("UI_Item_CashWeapon.btn_Buy");
			// The refusal names the grade the item needs, here grade 5.
			Assert.Equal(string.Format(Language.getStr("MSG_SHOP_UNABLE_TO_BUY"), Data.grade[5].getName()), Msg());
			w.Tap("UI_Popup.btn_Ok");
			w.Tap("UI_Item_CashWeapon.btn_Exit");
			w.Tap("UI_Cash.list_weapon[" + Row(list, "Desert_Eagle") + "]/btn");
			Assert.NotNull(UI_Item_CashWeapon.instance);
			w.Tap("UI_Item_CashWeapon.btn_Buy");
			Wait(w, () => Msg() == Language.getStr("SHOP_USE"));
			Assert.Null(UI_Item_CashWeapon.instance);
			// 1000 start cash minus the 250 price leaves 750.
			Assert.Equal(750, Cash(w));
			w.Tap("UI_Cash.popup_Select yes");
			// The server logs the new equip set for account 1, with 10001 still in the first slot.
			Assert.NotNull(w.server.WaitLog("EQUIP 1 10001,50011,"));
			w.Frames(2);
			// The bought row is now marked as owned.
			Assert.Equal("ON", eagle.img_soldout.GetCurAnim().name);

			// ETC: bombs then skill sets, each opening its popup
			w.Tap("UI_Cash.btn_Etc_Change");
			Wait(w, () => UI_Cash.instance.list_etc.gameObject.active);
			// Rows used below: 0 charge, 3 and 4 bombs, 6 and 8 skill sets.
			Assert.Equal(9, UI_Cash.instance.list_etc.Count);
			w.Tap("UI_Cash.list_etc[4]/btn");
			Assert.Equal("120", Info_Shop_Bomb.instance.txt_price.Text);
			w.Tap("Info_Shop_Bomb.btn_Exit");
			w.Tap("UI_Cash.list_etc[6]/btn");
			Assert.NotNull(Info_Shop_Skill.instance);
			w.Tap("Info_Shop_Skill.btn_Exit");

			// the CASH row opens the charge screen; exit returns to the lobby
			w.Tap("UI_Cash.list_etc[0]/btn");
			Assert.NotNull(UI_Item_Cash.instance);
			w.Tap("UI_Item_Cash.btn_Exit");
			w.Tap("UI_Cash.btn_Exit");
			Wait(w, () => UI_Lobby.instance.isActive() && !UI_Cash.instance.isActive());
		}
	}

	[Fact]
	public void J28_BombAndSkillPurchases_TakeCash_ShortCashOffersTheChargeScreen()
	{
		using (var w = new World())
		{
			w.server.StartCash = 200;
			Lobby(w);
			w.Tap("UI_Lobby.btn_Cash");
			w.Tap("UI_Cash.btn_Etc_Change");
			w.Tap("UI_Cash.list_etc[3]/btn");								// bomb S, 50
			w.Tap("Info_Shop_Bomb.btn_Buy");
			Wait(w, () => Info_Shop_Bomb.instance == null);
			// 200 start cash minus the 50 bomb leaves 150.
			Assert.Equal(150, Cash(w));
			Wait(w, () => UserData.instance.my_data.cash == 150);	// my info asked again
			// the reward shown, SP or an item, whichever the bomb gave
			Wait(w, () => Info_Shop_Bomb_Effect.instance != null);
			bool sp = Info_Shop_Bomb_Effect.instance.img_effect.GetCurAnim().name == "SP";
			// An SP reward reads "+<digits> SP"; an item reward is "+" followed by a non-digit.
			Assert.Matches(sp ? @"^\+\d+ SP$" : @"^\+\D", Info_Shop_Bomb_Effect.instance.txt_msg.Text);

			w.Tap("UI_Cash.list_etc[8]/btn");								// skill set L, 250: too little cash
			w.Tap("Info_Shop_Skill.btn_Buy");
			// The message carries the shortfall: the 250 price minus 150 cash gives 100.
			Assert.Equal(string.Format(Language.getStr("MOVE_CASH"), 100), Msg());
			w.Tap("UI_Main.popup_CashWindow yes");
			Assert.NotNull(UI_Item_Cash.instance);
			w.Tap("UI_Item_Cash.btn_Exit");
			w.Tap("Info_Shop_Skill.btn_Exit");

			w.Tap("UI_Cash.list_etc[6]/btn");								// skill set S, 80
			w.Tap("Info_Shop_Skill.btn_Buy");
			Wait(w, () => Info_Shop_Skill.instance == null);
			// 150 minus the 80 skill set leaves 70.
			Assert.Equal(70, Cash(w));
			Wait(w, () => UserData.instance.my_data.get_Item(0) >= 10);
		}
	}

	[Fact]
	public void J29_StorePurchaseEndsUnpaid_SavedBillIsReplayedAndCleared()
	{
		using (var w = new World())
		{
			Lobby(w);
			w.Tap("UI_Lobby.btn_Cash");
			w.Tap("UI_Cash.list_weapon[0]/btn");
			Assert.NotNull(UI_Item_Cash.instance);
			Assert.Equal("2.99", UI_Item_Cash.instance.btn[1].transform.Find("txt_price").GetComponent<SpriteText>().Text);
			w.Tap("UI_Item_Cash.btn_Select cash1");
			Wait(w, () => Msg() == Language.getStr("TXT_MSG_INAPP_FAIL"));
			Assert.Contains("[IAB] purchaseProduct " + Constant.iap_code[1], w.Log);
			// Forty frames give a late credit time to land; a failed store purchase must leave
			// cash at zero on both server and client.
			w.Frames(40);
			Assert.Equal(0, Cash(w));
			Assert.Equal(0, UserData.instance.my_data.cash);
			w.Tap("UI_Popup.btn_Ok");

			// a bill the store reported earlier (saved as the listener saves it) goes to the server,
			// which cannot verify it: it answers with an error and the bill is dropped
			Popup_Cash.setSaveBillJson(Constant.iap_code[2], "{\"Result\":\"1\",\"Pname\":\"" + Constant.iap_code[2] + "\",\"Signature\":\"sig\"}");
			// The saved bill's product code is returned while one is pending, null once none is.
			Assert.Equal(Constant.iap_code[2], Popup_Cash.isSavedBillCheck());
			w.Tap("IABGoogle.checkBill");
			Assert.NotNull(w.server.WaitLog("BILL 1 900002 rejected"));
			// A rejected bill is still dropped, so it is not replayed again, and no cash is
			// granted for it.
			Wait(w, () => Popup_Cash.isSavedBillCheck() == null);
			Assert.Null(Popup_Cash.getSavedBillJson(Constant.iap_code[2]));
			Assert.Equal(0, Cash(w));
		}
	}

	[Fact]
	public void J30_CarrierCharge_ThreeOptions_SignedUrl()
	{
		using (var w = new World())
		{
			Lobby(w);
			w.Tap("UI_Lobby.btn_Cash");
			w.Tap("UI_Cash.list_weapon[1]/btn");
			UIButton[] btn = UI_Item_CashTDP.instance.btn;
			// Each option's cash is price plus bonus: 150 + 10 = 160, 300 + 30 = 330.
			string[] price = { "50 B", "150 B", "300 B" }, cash = { "50", "160", "330" }, bonus = { "0", "10", "30" };
			for (int i = 0; i < 3; i++)
			{
				Assert.Equal(price[i], btn[i].transform.Find("txt_price").GetComponent<SpriteText>().Text);
				Assert.Equal(cash[i], btn[i].transform.Find("txt_sell").GetComponent<SpriteText>().Text);
				Assert.Equal(bonus[i], btn[i].transform.Find("txt_bonus").GetComponent<SpriteText>().Text);
			}
			w.Tap("UI_Item_CashTDP.btn_Select tdp1");
			// EncryptSecret is the lowercase hex MD5 of the UTF-8 app id and secret joined by "|".
			string md5 = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("YOUR_APP_ID|YOUR_SECRET_KEY"))).ToLowerInvariant();
			// tdp1 is the middle option, so the URL carries Price=150.
			Assert.Contains("[WebView] http://charging.example/MobileCharging/ProfileAuthen.aspx?AppID=YOUR_APP_ID&EncryptSecret=" + md5
				+ "&DeviceID=" + Constant.get_UDID() + "&MobileAccountID=" + UserData.instance.my_data.id + "&Price=150", w.Log);
			// The option popup closes once the web view is opened.
			Assert.Null(UI_Item_CashTDP.instance);

			// the prepaid-card row opens the refill page for this player
			w.Tap("UI_Cash.list_weapon[2]/btn");
			// The trailing "&" checks that the id is the whole parameter value, not just its
			// start.
			Assert.Contains("[WebView] https://billing.example/mobile/ppcardrefill.asp?guserno=" + UserData.instance.my_data.id + "&", w.Log);
		}
	}

	[Fact]
	public void J31_Inventory_ListsOwned_EquipSendsTheChange_ExitReturns()
	{
		using (var w = new World())
		{
			w.server.StartWeapons = new[] { 10002, 10001, 10011, 10021, 10029 };	// 10002 owned, 10001 equipped
			Lobby(w);
			w.Tap("UI_Lobby.btn_Inventory");
			Wait(w, () => UI_Inventory.instance.isActive());
			w.Frames(2);
			UIScrollList list = UI_Inventory.instance.list;
			// The list holds the five owned weapons plus the two costume rows.
			Assert.Equal(7, list.Count);
			Assert.Equal("ON", RowWeapon(list, "10001").img_check.GetCurAnim().name);
			Assert.Equal("OFF", RowWeapon(list, "10002").img_check.GetCurAnim().name);
			Assert.Equal(Language.getStr("UNLIMITED"), RowWeapon(list, "10002").txt_day.Text);
			// This row has no Item_Weapon script, so its check sprite is read directly.
			Transform cap = ((UIListItemContainer)list.GetItem(Row(list, "20001"))).transform;
			Assert.Equal("ON", cap.Find("check").GetComponent<PackedSprite>().GetCurAnim().name);

			w.Tap("UI_Inventory.list[" + Row(list, "10002") + "]/btn");
			// Tapping an owned weapon puts it in the first slot in place of 10001; the other slots
			// keep their order.
			Assert.NotNull(w.server.WaitLog("EQUIP 1 10002,10011,10021,10029 "));
			// The client updates its own first slot as well.
			Assert.Equal(10002, UserData.instance.my_data.get_Wlist(0));
			w.Frames(2);
			Assert.Equal("OFF", RowWeapon(list, "10001").img_check.GetCurAnim().name);

			w.Tap("UI_Inventory.btn_Exit");
			Wait(w, () => UI_Lobby.instance.isActive() && !UI_Inventory.instance.isActive());
		}
	}

	[Fact]
	public void J31_SpShop_TooLittleSpRefused_NewPlayerBuysWeaponAndCostume_EquipsThem()
	{
		using (var w = new World())
		{
			Lobby(w);
			w.Tap("UI_Lobby.btn_Shop");
			Wait(w, () => UI_Shop.instance.isActive());
			UIScrollList list = UI_Shop.instance.list_weapon;
			w.Tap("UI_Shop.list_weapon[" + Row(list, "AK47") + "]/btn");
			Assert.Equal("2000 SP", UI_Item.instance.txt_price.Text);
			// SP is cut below the 2000 price only after the popup shows it, so it is the server
			// that refuses.
			lock (w.server.Sync) w.server.FindAccount(1).Sp = 100;
			w.Tap("UI_Item.btn_Buy");
			// The error popup's title joins "--INFO--" with the error code.
			Wait(w, () => UI_Popup.instance != null && UI_Popup.instance.txt_title.Text == "--INFO--" + Net.DF_MSG_ERR_INVALID_MONEY);
			Assert.Equal(Net.get_ErrorMsg("#5"), Msg());
			// The item popup stays open after a refusal, so Buy can be tapped again.
			Assert.NotNull(UI_Item.instance);
			w.Tap("UI_Popup.btn_Ok");

			lock (w.server.Sync) w.server.FindAccount(1).Sp = 10000;
			w.Tap("UI_Item.btn_Buy");
			Wait(w, () => UI_Item.instance == null && UI_Main.instance.is_BuyItem(10002));
			w.Tap("UI_Shop.btn_Equip_Change");
			w.Tap("UI_Shop.list_equip[" + Row(UI_Shop.instance.list_equip, "20002") + "]/btn");
			w.Tap("UI_Item.btn_Buy");
			// the info asked after the buy must be in before a tap equips, or it would undo the tap
			Wait(w, () => UI_Item.instance == null && UI_Main.instance.is_BuyItem(20002) && UserData.instance.my_data.sp == w.server.FindAccount(1).Sp);

			// both are listed in the inventory and equipped from there
			w.Tap("UI_Shop.btn_Exit");
			w.Tap("UI_Lobby.btn_Inventory");
			UIScrollList inv = UI_Inventory.instance.list;
			w.Tap("UI_Inventory.list[" + Row(inv, "10002") + "]/btn");
			w.Tap("UI_Inventory.list[" + Row(inv, "20002") + "]/btn");
			// Weapons come first, then a space and the costume set.
			Assert.NotNull(w.server.WaitLog("EQUIP 1 10002,10011,10021,10029 20002,20011"));
		}
	}

	[Fact]
	public void J31_Codename_EmptyAndTooLongRefused_TakenRefused_Changed()
	{
		using (var w = new World())
		{
			w.server.AddAccount("someone else");										// "user1"; mine is user2
			Lobby(w);
			w.Tap("UI_Lobby.btn_MoveCodename");
			w.Tap("UI_Lobby.popup_MoveCodename yes");
			Assert.True(UI_Shop.instance.isActive());
			Assert.NotNull(Info_Shop_Codename.instance);

			// Both are refused on the client, each with its own message; eleven letters is already
			// too long.
			string[] names = { "", "abcdefghijk" }, errs = { "NONE_INPUT", "LONG_ID" };
			for (int i = 0; i < 2; i++)
			{
				w.Tap("Info_Shop_Codename.input_name = " + names[i]);
				w.Tap("Info_Shop_Codename.btn_Ok");
				Assert.Equal(Language.getStr(errs[i]), Msg());
				w.Tap("UI_Popup.btn_Ok");
			}

			w.Tap("Info_Shop_Codename.input_name = user1");
			w.Tap("Info_Shop_Codename.btn_Ok");
			w.Tap("Info_Shop_Codename.popup_Change yes");
			// A taken name passes the local checks and is refused by the server only after
			// confirmation.
			Wait(w, () => Msg() == Net.get_ErrorMsg("#3"));
			w.Tap("UI_Popup.btn_Ok");

			w.Tap("Info_Shop_Codename.input_name = Ghost");
			w.Tap("Info_Shop_Codename.btn_Ok");
			Assert.Equal(string.Format(Language.getStr("CODENAME"), 3000), Msg());			// the cost the server told at channel entry
			w.Tap("Info_Shop_Codename.popup_Change yes");
			Wait(w, () => UserData.instance.my_data.codename == "Ghost");
			// The popup closes once the change is in.
			Assert.Null(Info_Shop_Codename.instance);
		}
	}
}
