/*
 * Shows one letter's details in a single shared panel and handles claiming or deleting it. view()
 * creates or destroys the panel and keeps the one live component in instance. Update copies the
 * letter's fields onto the labels every frame. The buttons send network requests, and set_Receive
 * applies the server replies: it fills the letter from a detail packet, removes a deleted letter
 * and closes the panel, or marks a letter received and adds its item to the inventory.
 */
using UnityEngine;

public class Info_Letter_Detail : MonoBehaviour
{
	public UIPanel	panel;
	
	public ST_LETTER	letter;
	public SpriteText	txt_sender;
	public SpriteText	txt_date;
	public SpriteText	txt_info;
	
	public PackedSprite		img_type;
	public UIButton			btn_attach;
	public SpriteText		txt_attach;
	public SpriteText		txt_from;
	public SpriteText		txt_title;
	
	
	public static Info_Letter_Detail	instance	= null;
	/// <summary>
	/// view(true) does nothing while instance exists, so the panel is loaded once. view(false)
	/// destroys the panel and clears instance, so the next view(true) loads a new copy.
	/// </summary>
	public static void view(bool isflag)
	{
        if (isflag)
        {
			if(instance != null)				return;
			
			GameObject obj = Instantiate(Resources.Load("panel/info_letter_detail")) as GameObject;
			instance = obj.transform.Find("script").GetComponent<Info_Letter_Detail>();
			instance.panel.BringIn();
		}
        else if (instance != null)
        {
			instance.panel.Dismiss();
			DestroyImmediate(instance.panel.gameObject);
			instance = null;
		}
	}
	
	
	void Awake()
	{
		// Stays disabled until the first Update, where set_Display enables it for every type
		// except 0.
		btn_attach.controlIsEnabled = false;
		
		txt_title.Text = Language.getStr("TXT_LETTER_DETAIL_TITLE");
		txt_from.Text = Language.getStr("TXT_LETTER_DETAIL_FROM");
	}
	
	
	void Update()
	{
		// Redrawing every frame shows changes made by set_Receive, such as type becoming 0 after a
		// claim, without a separate refresh call.
		set_Display();
	}
	
	void set_Display()
	{
		txt_sender.Text = letter.sender;
		txt_date.Text = letter.date;
		txt_info.Text = letter.info;
		
		// Types 0 and 1 leave txt_attach as it was.
		switch(letter.type)
		{
		case 0: img_type.PlayAnim(0);		break;
		case 1: img_type.PlayAnim(1);		break;
		case 2: img_type.PlayAnim(2);	
				txt_attach.Text = string.Format(Constant.TXT("MSG_RECEIVE_ITEM_SP", "[수령물품 : {0} SP]"), letter.data);
				break;
		case 3: img_type.PlayAnim(3);		
				txt_attach.Text = get_AttachMessage();
				break;
		}
		
		// Type 0 is what PK_LETTER_GET sets after a claim, so a received letter cannot be claimed
		// again.
		btn_attach.controlIsEnabled = (letter.type == 0) ? false : true;
	}
	
	/// <summary>
	/// letter.data / 100000 picks the list (1 sp_weapon, 2 sp_equip, 5 cash_weapon), and data / 10
	/// is the item id. For example, 123456 gives prefix 1 and id 12345. Any other prefix, or no
	/// match, leaves itemName null and returns an empty string.
	/// </summary>
	string get_AttachMessage()
	{
		string	itemName	= null;
		
		if(letter.data / 100000 == 1)	{
			foreach(ST_WEAPON w in UserData.instance.sp_weapon)	{
				if(w.id == letter.data / 10)	{
					itemName = w.name;
					break;
				}
			}
		}
		if(letter.data / 100000 == 2)	{
			foreach(Costume e in UserData.instance.sp_equip)	{
				if(e.id == letter.data / 10)	{
					if(Constant.LANGUAGE == 1)		itemName = e.name_han;
					else							itemName = e.name;
					break;
				}
			}
		}
		if(letter.data / 100000 == 5)	{
			foreach(ST_WEAPON w in UserData.instance.cash_weapon)	{
				if(w.id == letter.data / 10)	{
					itemName = w.name;
					break;
				}
			}
		}
		
		ST_PRICE	price		= UserData.instance.get_Price(letter.data);
		// price.days holds seconds, so 604800 / 86400 gives 7. Values of 100 days or more show the
		// UNLIMITED text.
		int		 days		= price.days / (24*60*60);
		string	 dayStr		= (days < 100 ) ? string.Format(Constant.TXT("MSG_RECEIVE_ITEM_DAY", "{0}일권"), days) : Constant.TXT("UNLIMITED");
		
		if(dayStr != null && itemName != null)	{
			return string.Format(Constant.TXT("MSG_RECEIVE_ITEM", "[수령물품 : {0}({1})]"), itemName, dayStr);
		}
		return string.Empty;
	}
	
	
	public void btn_Receipt()
	{
		UI_Main.instance.snd_yes.Play();
		// Nothing changes here; the result arrives later as PK_LETTER_GET in set_Receive.
		UserData.instance.net.send_Letter_Get(letter);
	}
	
	public void btn_Delete()
	{
        UI_Main.instance.snd_check.Play();
		UI_Popup.view(popup_Select, "--INFO--", Language.getStr("LETTER_DEL_NOTICE"));
	}
	
	public void popup_Select(IUIObject obj)
	{
		UIBtnChangePanel	btn = (UIBtnChangePanel)obj;
		// Only the button named "yes" sends the delete. Any other button just closes the popup.
		if(btn.name == "yes")	{
			UI_Main.instance.snd_yes.Play();
			UserData.instance.net.send_Letter_Delete(letter);
		}
		else	UI_Main.instance.snd_no.Play();
		UI_Popup.view(false);
	}
	
	public void btn_Exit()
	{
		UI_Main.instance.snd_no.Play();
		view(false);
	}
	
	public void set_Receive(int flag, byte[] data)
	{
		switch(flag)
		{
		case Net.PK_LETTER_DETAIL:
			Debug.Log("[RCV] PK_LETTER_DETAIL");
			// Fields are read at fixed, back-to-back offsets: sender starts at 12 and runs 20
			// long, info starts at 32 and runs 300, so check follows at 332 and date at 336.
			letter.id		= Net.readInt(data, 0);
			letter.type		= Net.readInt(data, 4);
			letter.data		= Net.readInt(data, 8);
			letter.sender	= Net.readStringU(data, 12, 20);
			letter.info		= Net.readStringU(data, 32, 300);
			letter.check	= Net.readInt(data, 332);
			letter.date		= Net.readStringU(data, 336, 10);
			
			Info_Letter.instance.set_Check(letter.id);
			break;
			
		case Net.PK_LETTER_DEL:
			Debug.Log("[RCV] PK_LETTER_DEL ind = " + Net.readInt(data, 0));
			int		id	= Net.readInt(data, 0);
			
			Info_Letter.instance.set_Delete(id);
			// Closes this panel before showing the confirmation message.
			btn_Exit();
			MessageError.view(true, Language.getStr("LETTER_DEL"));
			break;
			
		case Net.PK_LETTER_GET:
			int		letterId	= Net.readInt(data, 0);
			int		letterType	= Net.readInt(data, 4);
			int		letterData	= Net.readInt(data, 8);
			
			Debug.Log("[RCV] PK_LETTER_GET type = " + letterType + "  data = " + letterData);
			// Marks this panel's copy as received. The loop below marks the matching list entry
			// too, so both stay in step.
			letter.type = 0;		// 수령 완료
			
			//1> 편지 정보 갱신
			UserData.instance.net.send_UserInfo(UserData.instance.my_data.id);	// 유저 정보
			
			UIScrollList	listScript = Info_Letter.instance.list;
			
			for(int i = 0; i < listScript.Count; i++)
			{
				UIListItemContainer	cont = listScript.GetItem(i) as UIListItemContainer;
				ST_LETTER				item = cont.GetComponent<ST_LETTER>();
				
				if(letterId != item.id)			continue;
				
				item.type = 0;		// 수령 완료
				break;
			}
			
			//2> 선물 받기
			switch (letterType)
			{
				case 1:		// 길드 (-)
					MessageError.view(true, Language.getStr("LETTER_GET_GUILD"));
					break;
					
				case 2:		// SP (O)
					MessageError.view(true, Language.getStr("LETTER_GET_SP"));
					break;
					
				case 3:		// 아이템 (o)
					MessageError.view(true, Language.getStr("LETTER_GET_ITEM"));
					set_AddInventory(letterData);		// 유저 보유량 증가
					break;
			}
			break;
		}
	}
	
	
	
	/// <summary>
	/// Adds the item to the buy list. Then game_id / 10000 decides the inventory list: 2 goes to
	/// the equipment list (false), 1 or 5 goes to the weapon list (true), and any other value skips
	/// the inventory.
	/// </summary>
	public void set_AddInventory(int _item)
    {
		ST_PRICE	item	= Constant.get_DataPrice(_item);
		
		UserData.instance.my_data.add_BuyList(item);
		
        if (item.game_id / 10000 == 2)		// 장비(방어구) 추가 체크
		{
            UI_Inventory.instance.add_List(false, item.game_id);
        }
        else if (item.game_id / 10000 == 1 || item.game_id / 10000 == 5)		// 무기 추가 체크
		{
            UI_Inventory.instance.add_List(true, item.game_id);
        }
    }
}
