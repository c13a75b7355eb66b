/*
 * Shows a second cash-charge panel with the same single-instance open and close pattern. Before
 * reading the shop list, init registers three price codes taken from Constant.pp_code. Selecting a
 * button opens an external web view whose query carries the device id, player id, the entry's days
 * value and an MD5 digest from getMD5Hash, then closes the panel.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

public class UI_Item_CashTDP : MonoBehaviour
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

	public static UI_Item_CashTDP instance = null;
	public static void view(bool isflag)
	{		
		if(isflag == true){
			if(instance != null) return;
			GameObject obj = viewPanelCash();	
			instance = obj.transform.Find("script").GetComponent< UI_Item_CashTDP > ();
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
		return (GameObject)Instantiate(Resources.Load("panel/lobby_itembuy_cashTDP"));		
	}
	
	public void init()
	{
		string[] splitvalue_;
		
		// Each pp_code entry must hold at least three comma-separated integers, or int.Parse or
		// the indexing throws. Fields are passed in the order second, first, third, so "a,b,c"
		// becomes set_PriceCode(id, 100000, b, a, c, 0).
		splitvalue_ = Constant.pp_code[0].Split(',');
		UserData.instance.set_PriceCode(700220, 100000, int.Parse(splitvalue_[1]), int.Parse(splitvalue_[0]), int.Parse(splitvalue_[2]), 0);
		
		splitvalue_ = Constant.pp_code[1].Split(',');
		UserData.instance.set_PriceCode(700221, 100000, int.Parse(splitvalue_[1]), int.Parse(splitvalue_[0]), int.Parse(splitvalue_[2]), 0);
		
		splitvalue_ = Constant.pp_code[2].Split(',');
		UserData.instance.set_PriceCode(700222, 100000, int.Parse(splitvalue_[1]), int.Parse(splitvalue_[0]), int.Parse(splitvalue_[2]), 0);
		
		ST_PRICE[] price = UserData.instance.get_ShopList_CashChargeTDP();
		
		
		
		int def_days = 0;
		int def_cash = 0;
		for(int i=0; i<price.Length; i++)
		{
			Transform btn_form = btn[ i ].transform; 
			ST_PRICE data =  btn[ i ].gameObject.AddComponent<ST_PRICE>();
			data.set(price[ i ]);
			
			if( i == 0){
				def_days = data.days;
				def_cash = data.cash;
			}
			
			btn_form.Find("img_back").GetComponent<PackedSprite>().PlayAnim(i);
			
			// Here days is shown as the price with a " B" suffix, and cash and type_sale appear as
			// they are, with no base-rate arithmetic.
			btn_form.Find("txt_price").GetComponent< SpriteText >().Text = string.Format("{0} B", data.days);
			btn_form.Find("txt_sell").GetComponent< SpriteText >().Text = "" + data.cash;
			btn_form.Find("txt_bonus").GetComponent< SpriteText >().Text = "" + data.type_sale;
			
			btn[ i ].SetValueChangedDelegate(btn_Select);
		}
	}
	
	public  ST_PRICE get_PriceData(int item_id)
	{
		return null;
	}
	
	public string get_Sale(int id , int ind)
	{
		return null;
	}
	
	
	public void btn_Select(IUIObject obj)
	{		
		Net net = UserData.instance.net;
		ST_PLAYER my = UserData.instance.my_data;
		UIButton btn = (UIButton)obj;
		
		ST_PRICE data = btn.GetComponent< ST_PRICE >();
		
		string webURL = string.Format("http://charging.example/MobileCharging/ProfileAuthen.aspx?AppID=YOUR_APP_ID&EncryptSecret={3}&DeviceID={0}&MobileAccountID={1}&Price={2}", Constant.get_UDID(), my.id+"", data.days, getMD5Hash("YOUR_APP_ID"+"|"+"YOUR_SECRET_KEY"));
		// Saves the current cash in Constant.PLAYER_CASH before the web view opens; btn_Exit then
		// closes the panel right after the view is shown.
		Constant.PLAYER_CASH = UserData.instance.my_data.cash;
		Debug.Log("MC: price " + data.days);
		EtceteraAndroid.showCustomWebView(webURL, true, false);
		btn_Exit();
	}
	
	public void btn_Exit()
	{		
		if(instance == null) return;
		UI_Main.instance.snd_no.Play();
		view(false);
	}
	
	public void set_Receive(int flag , byte[] data)
	{
	}
	
	
	
	public static string getMD5Hash(string input)
	{
		MD5 md5Hash = MD5.Create();
		// UTF8Encoding.Default resolves to the inherited Encoding.Default property. Each of the 16
		// hash bytes becomes two lowercase hex digits, giving a 32-character string.
		byte[] data = md5Hash.ComputeHash(UTF8Encoding.Default.GetBytes(input));
		StringBuilder sBuilder = new StringBuilder();
		for (int i = 0; i < data.Length; i++)
		{
			sBuilder.Append(data[i].ToString("x2"));
		}
		return sBuilder.ToString();
	}
	
}
