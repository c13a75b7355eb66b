/*
 * Shows a cash-charge panel as one static instance. view(true) loads the panel prefab, finds this
 * script on its "script" child, fills the buttons through init and brings the panel in;
 * view(false) dismisses and destroys it. init attaches each price to its button, so btn_Select can
 * read it back and open Popup_Cash. set_Receive closes the panel after a matching purchase result.
 */
using UnityEngine;

public class UI_Item_Cash : MonoBehaviour
{
	public UIPanel panel;
	public UIButton[] btn;
	public SpriteText txt_title;
	
	
	
	// Use this for initialization
	void Awake()
	{
		txt_title.Text = Constant.TXT("TXT_CASH_TITLE");
	}
	
	void Start () {
		
	}	

	/// <summary>
	/// Non-null only while a panel is open; btn_Select and btn_Exit ignore input once it is
	/// cleared.
	/// </summary>
	public static UI_Item_Cash instance = null;
	public static void view(bool isflag)
	{		
		if(isflag == true){
			if(instance != null) return;
			GameObject obj = viewPanelCash();
			instance = obj.transform.Find("script").GetComponent< UI_Item_Cash > ();
			instance.init();
			instance.panel.BringIn();
		}else{
			if(instance != null){				
				instance.panel.Dismiss();
				DestroyImmediate(instance.panel.gameObject);
				instance = null;
			}
		}
	}
	
	public static GameObject viewPanelCash()
	{
		return (GameObject)Instantiate(Resources.Load("panel/lobby_itembuy_cash"));
	}
	
	public void init()
	{
		ST_PRICE[] price = UserData.instance.get_ShopList_CashCharge();
		int def_days = 0;
		int def_cash = 0;
		for(int i=0; i<price.Length; i++)
		{
			// btn needs at least as many entries as the price list. The first price is the base
			// rate: with a first entry of 99 days and 100 cash, an entry of 499 days and 550 cash
			// shows price 4.99, sell 499/99*100 = 500 by integer division, and bonus 50.
			Transform btn_form = btn[ i ].transform; 
			ST_PRICE data =  btn[ i ].gameObject.AddComponent<ST_PRICE>();
			data.set(price[ i ]);
			
			if( i == 0){
				def_days = data.days;
				def_cash = data.cash;
			}
			
			btn_form.Find("img_back").GetComponent<PackedSprite>().PlayAnim(i);
			
			btn_form.Find("txt_price").GetComponent< SpriteText >().Text = string.Format("{0:F2}", data.days / 100F);
			btn_form.Find("icon").GetComponent< PackedSprite >().PlayAnim(1);
			btn_form.Find("txt_sell").GetComponent< SpriteText >().Text = "" + (data.days / def_days * def_cash);
			btn_form.Find("txt_bonus").GetComponent< SpriteText >().Text = "" + (data.cash - (data.days / def_days * def_cash)); 
			
			btn[ i ].SetValueChangedDelegate(btn_Select);
		}
	}
	
	public  ST_PRICE get_PriceData(int item_id)
	{
		ST_PRICE[] prices = UserData.instance.price_cash_item.GetComponents<ST_PRICE>();	
		foreach(ST_PRICE data in prices){
			if(data.id == item_id) return data;
		}
		return null;
	}
	
	public string get_Sale(int id , int ind)
	{
		string sales = "";
		ST_PRICE data_fix = Constant.get_DataPrice(id*10);
		ST_PRICE data = Constant.get_DataPrice(id*10 + ind);
	
		if(data == null){
			Debug.Log("ERROR DATA NOT FOUND!!!");
			return "ERROR";
		}
		
		// Scales the id's base entry (index 0) to this entry's days: base 100 days and 1000 cash
		// with entry 500 days and 5500 cash give fix 5000, then percent round(550000/5000) - 100 =
		// 10, label "+10%". Results outside 1 to 999 give an empty string.
		int fix = (data_fix.cash * (data.days / data_fix.days));

		int percent = Mathf.RoundToInt((float)(100 * data.cash) / fix) - 100;
		if(percent < 1000 && percent > 0){
			sales = "+" + percent + "%";
		}
		
		return sales;
	}
	
	
	public void btn_Select(IUIObject obj)
	{
		if(instance == null) return;
		UI_Main.instance.snd_check.Play();
		UI_Main m = UI_Main.instance;
		Net net = UserData.instance.net;
		ST_PLAYER my = UserData.instance.my_data;
		UIButton btn = (UIButton)obj;
		
		ST_PRICE data = btn.GetComponent< ST_PRICE >();
		Popup_Cash.view(true , data );
	}
	
	public void btn_Exit()
	{		
		if(instance == null) return;
		UI_Main.instance.snd_no.Play();
		view(false);
	}
	
	public void set_Receive(int flag , byte[] data)
	{
		switch(flag)
		{			
			case (int)PROTOCOL.BUY_CREDIT_RSLT:
			case (int)PROTOCOL.BUY_CAL_RSLT:
			{	
				ST_PRICE price = Constant.get_DataPrice( Net.readInt(data, 0));
				LoadingBar.view(false);
				// Only game_id values from 90000 to 99999 finish here: the pending-buy keys are
				// cleared, fresh user info is requested and the panel closes.
				if(price.game_id / 10000 == 9){				
					UI_Popup.view(UI_Popup.TYPE_INFO, "Success" , Language.getStr("BUY_CASH"));
					PlayerPrefs.SetInt("BUYITEM" , 0);
					PlayerPrefs.SetString("BUYITEM_BILL" , null);
					UserData.instance.net.send_UserInfo( UserData.instance.my_data.id );								
					view(false);				
				}				
				break;
			}
		}
	}
}
