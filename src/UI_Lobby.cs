/*
 * Drives the lobby screen: a singleton panel holding a scroll list of MAX_ROOM room slots, the
 * player's name, rank, clan and unread-letter badge, and buttons that hand off to other panels.
 * Each frame it refreshes the profile, eases the menu and list toward their active or inactive
 * anchors, requests the room id list once, and then polls visible rooms for details on a timer.
 * Server replies arrive through set_Receive, which fills slot ids, enters a room on create or
 * join, and claims letter rewards. Most buttons refuse to act while is_DisplayPanel reports
 * another panel open.
 */
using UnityEngine;

/*
	[Lobby Main]
	* lobby screen creator
*/

public class UI_Lobby : MonoBehaviour
{
    /// <summary>
    /// Sets both the number of list items built in Start and the count asked for by send_RoomList.
    /// </summary>
    public const int		MAX_ROOM = 50;			/* the number of room (widget object)	*/

	//widget data
	public UIPanel			panel;					/* current panel for script manage		*/
	public UIScrollList		room_list;				/* room widget with UIScrollList		*/
	public Transform		room_item;				/* room widget prefab					*/
	/// <summary>
	/// Indexed by slot: item i is named i+1, and set_Receive writes server ids at index start_id+i,
	/// so those indexes must stay within 0..MAX_ROOM-1.
	/// </summary>
	public UIListItem[]		room_objects;			/* manage room widget					*/
	public SpriteText		txt_name;				/* user name text						*/
	public PackedSprite		img_rank;				/* rank image							*/
	public SpriteText		txt_clan;				/* clan name text						*/
	public SpriteText[]		txt_clan_outline;		/* clan name text for outine			*/
	public Clan_Mark		script_clan_mark;		/* clan mark								*/
	public Transform		t_active;				/* using transform for control a position of room list	*/
	public Transform		t_deactive;				/* using transform for control a position of room list	*/
	public SpriteText		txt_filter;				/* the name of room filter selection	*/
	public SpriteText		txt_title;				/* channel name text					*/

	/// <summary>
	/// When false, set_Screen snaps the menu and list to their inactive anchors and UI_TruEvent
	/// closes itself.
	/// </summary>
	public bool				is_active = true;
	/// <summary>
	/// Seconds added each time set_RequestRoomInfo runs; reset to zero after each poll.
	/// </summary>
	public float			refresh_time;			/* refresh time for room state reload	*/

	public Transform		t_active_menu;			/* using transform for control a position of button list	*/
	public Transform		t_deactive_menu;		/* using transform for control a position of button list	*/
	public Transform		t_ui_left;

	public UIPanel			panel_chat_small;		/* chatting mode panel for display size <small>			*/
	public UIPanel			panel_chat_big;			/* chatting mode panel for display size <big>			*/
	public Transform		t_kakao_btn;			/* kakao button, hidden when kakao is not supported		*/
	public SpriteText		txt_msgs;
	public Transform		t_letter;

	public static UI_Lobby	instance = null;
	/// <summary>
	/// Id of the last letter claimed automatically in set_Receive; -1 until one is found.
	/// </summary>
	public static int LETTER_ID = -1;
	/// <summary>
	/// Set true when the letter list is requested and cleared when the letter panel opens.
	/// </summary>
	public static bool		IS_GET_MESSAGES		= false;
	/// <summary>
	/// Unread letters counted from the last list reply; shown by setMessages and lowered by one per
	/// claimed reward.
	/// </summary>
	public static int		LETTER_LIST			= 0;

	/// <summary>
	/// view(true) builds the panel only the first time; later calls reuse it, because view(false)
	/// only dismisses it and never destroys it. Each show refreshes the channel title and registers
	/// the panel as the display panel. It then offers at most one of these: the tutorial, a reward
	/// video, or loading banners.
	/// </summary>
	public static void view(bool isflag)
	{
		if (isflag == true)
		{
			if (instance == null)
			{
				GameObject inst = (GameObject)GameObject.Instantiate(Resources.Load("panel/lobby_lobby"));
				instance = inst.transform.Find("script").GetComponent<UI_Lobby>();
			}			
			instance.txt_title.Text = "["+UserData.instance.channel.ch_name+"]";
			instance.panel.BringIn();
			UserData.instance.panel_display = instance.panel;
			instance.is_active = true;

			if(Constant.is_Kakao() == false)
			{
				instance.t_kakao_btn.gameObject.SetActiveRecursively(false);
			}

			// Offered only to rank 0 players with no SF_TUTORIAL pref who have not been asked this
			// session. Setting is_Tuto_check stops the question from repeating when the lobby is
			// shown again.
			if(UserData.instance.my_data.get_Rank() == 0 && !PlayerPrefs.HasKey("SF_TUTORIAL") && !Tutorial.is_Tuto_check)
			{
				UI_Popup.view(instance.tutorial_Popup, "--INFO--", Constant.TXT("TXT_QES_TUTORIAL", "튜토리얼을 진행 하시겠습니까?\n\n(튜토리얼 완료시 SP와 경험치를 선물로 지급해 드립니다.)"));
				Tutorial.is_Tuto_check = true;
			}
			else if(MNG_Ad.Instance.isRewardVieo())
			{
				UI_Popup.view(instance.Reward_Popup, "--Reward SP--", "Can you recieve Reward SP Point?");
			}
			else
			{
				MNG_Ad.Instance.showLoadingBanners();
			}
		}
		else
		{
			if (instance != null)
			{
				instance.panel.Dismiss();
				instance.is_active = false;
			}
		}
	}

    void Awake()
    {
    }

    void OnEnable()
    {
        // On each enable the menu jumps to its inactive anchor and the list moves halfway to its
        // inactive anchor, so set_Screen's easing slides them back in.
        t_ui_left.position = t_deactive_menu.position;
        room_list.transform.position = Vector3.Lerp(room_list.transform.position,t_deactive.position,0.5f);
        UI_Comment.view(true);
        if(Constant.CARRRIER_IS_TH) UI_TruEvent.view(true);

        // Asked each time the lobby is enabled; send_getMessages resets the letter count first.
        send_getMessages();
        MNG_Ad.Instance.showAdMobBanner(true, 0);
    }

    void OnDisable()
    {       
        LoadingBar.view(false);
        MNG_Ad.Instance.showAdMobBanner(false, 0);
    }

	public bool isActive()
	{
		return this.gameObject.active;
	}

    void Start()
    {
        // Clears the list, then creates MAX_ROOM items named "1".."50" with reset room data.
        // get_ItemScript finds slots by these names.
        room_list.ScrollListTo(0);
        set_RoomAllClear();
        room_list.ClearList(true);
        
        //making room widget
        room_objects = new UIListItem[MAX_ROOM];
        Debug.Log("=== make room s:" + Time.deltaTime);
        for (int i = 0; i < MAX_ROOM; ++i)
        {
            Transform item = room_list.CreateItem(room_item.gameObject).transform;
            // Names start at 1: index 0 is named "1" and index 49 is named "50".
            item.name		= string.Empty + (i+1);
            room_objects[i]	= item.GetComponent<UIListItem>();

            Item_Lobby room_item_script	= item.Find("script").GetComponent<Item_Lobby>();
            room_item_script.st_room.init();
        }
        Debug.Log("=== make room :" + Time.deltaTime);
    }

    void Update()
    {
        MNG_Ad.Instance.showAdMobBanner(true, 0);
        
        UI_Main	main_script = UI_Main.instance;

        //profile data setting
        set_Info();
        set_Clan();

        //screen animation setting
        set_Screen();

        //get room info setting
        set_SendRoomList();

        // Polling stops only while the rank, friend and idcard panels all exist.
        if(Info_Rank.instance == null || Info_Friend.instance == null || Info_Idcard.instance == null)
        {
            set_RequestRoomInfo();
        }
    }

	//profile data setting
	public void set_Info()
	{
		txt_name.Text	= UserData.instance.my_data.codename;
		img_rank.PlayAnim(UserData.instance.my_data.get_Rank());
	}

	//profile clan mark & clan name setting
	public void set_Clan()
	{
		txt_clan.Text	= UserData.instance.my_data.guild_name;
        script_clan_mark.draw(UserData.instance.my_data);
		foreach(SpriteText outline in txt_clan_outline)
			outline.Text = txt_clan.Text;
	}

	private void set_Screen()
	{
		// The Lerp factor of 0.2 closes 20% of the remaining gap each frame, so movement eases out
		// and depends on frame rate: 100 units away becomes 80 after one frame and about 10.7
		// after ten.
		float speed = 0.2f;
		if(is_active == true)
		{
			t_ui_left.position = Vector3.Lerp(t_ui_left.position,t_active_menu.position,speed);
			room_list.transform.position = Vector3.Lerp(room_list.transform.position,t_active.position,speed);
		}
		else
		{
			t_ui_left.position = t_deactive_menu.position;
			room_list.transform.position = t_deactive.position;
		}
	}

    private void set_SendRoomList()
    {
        // Slot 0's ST_ROOM ID doubles as a flag: 0 means the list has not been requested. Setting
        // it to 1 after sending stops repeats until a PK_ROOMLIST reply overwrites slot 0. If the
        // server's id for slot 0 is 0, the request goes out again next frame.
        ST_ROOM room_key = room_objects[0].GetComponent<ST_ROOM>();
        if (room_key.ID != 0)
            return;

        UI_Main	main_script	= UI_Main.instance;
        Net		net			= UserData.instance.net;
        net.send_RoomList(0, MAX_ROOM);
        room_key.ID = 1;
    }

	public void set_Receive(int flag, byte[] data)
	{
		UI_Main main_script = UI_Main.instance;
		Net		net			= UserData.instance.net;

		if(flag == Net.PK_ROOMLIST)
		{
			// Layout: start index at byte 0, count at 4, then count 4-byte ids from byte 8. Start
			// 0 with count 3 fills slots 0–2 from bytes 8, 12 and 16.
			int start_id = Net.readInt(data,0);
			int count = Net.readInt(data,4);
			for(int i=0; i<count; ++i)
			{
				int key = start_id+i;
				ST_ROOM room_data = room_objects[key].GetComponent<ST_ROOM>();
				room_data.ID = Net.readInt(data,8+(i*4));
			}
		}
		else if(flag == Net.PK_ROOMCREAT_EX)
		{
			// Create and join take the same path: reset UserData.room_data to the new key in the
			// ready state, update room chat settings, hide the lobby, open the room panel, and
			// clear the chat.
			int room_key = Net.readInt(data,0);
			set_RoomInit(room_key);

			Debug.Log("0x22 [ Room Creat ]");
			Room_Chatting.instance.script_chat.send_SettingRoom();
			view(false);
			UI_Room.view(true, true);		
			Room_Chatting.clear();
		}
		else if(flag == Net.PK_ROOMJOIN)
		{
			int room_key = Net.readInt(data,0);
			set_RoomInit(room_key);          

			Debug.Log("0x23 [ Room Join ]");
			Room_Chatting.instance.script_chat.send_SettingRoom();
			view(false);
			UI_Room.view(true, true);		
			Room_Chatting.clear();
		}
		else if(flag == Net.PK_LOBBY_QUICK)
		{
			int room_key = Net.readInt(data,0);
			// A positive key is a room the server found, which is joined at once; 0 or below shows
			// the no-room popup.
			if(room_key > 0)
				net.send_RoomJoin(room_key);
			else
				UI_Popup.view(UI_Popup.TYPE_INFO,"--INFO--", Constant.TXT("MSG_NO_ADMISSION", "입장가능한 방이 없습니다"));

			Debug.Log("0x24 [ Qucik Room Join ] id = "+room_key);
		}
		else if(flag == Net.PK_LOBBY_QUICK_MAKE)
		{
			// The reply goes to the make-room panel if one is open. Otherwise, during the
			// tutorial, it creates a practice room in the returned slot with a fixed mode and map.
			// In any other case it is ignored.
			if(UI_MakeRoom.instance != null)
			{
				UI_MakeRoom.instance.set_Receive(flag,data);
			}
			else if(Tutorial.instance != null && Tutorial.instance.IS_TUTO)
			{
				int slot_id		= Net.readInt(data,0);
				net.send_RoomCreat_Ex(slot_id,ST_ROOM.TYPE_PRACTICE,ST_ROOM.MODE_NORMAL,ST_ROOM.MAP_FACTORY2,1);
			}
		}
		else if(flag == Net.PK_ROOM_EXIT)
		{
            net.get_ReceiveData();

			Debug.Log("0x31 [ Romm Exit ]");
			Room_Chatting.instance.script_chat.send_SettingRoom();
		}
		else if(flag == Net.PK_ROOMINFO_EX)
		{
			int room_id = Net.readInt(data,0);
			// Details are matched to a slot by name, so info for id 7 lands on the item named "7";
			// ids with no matching item are dropped.
			Item_Lobby script = get_ItemScript(room_id);
			if(script != null)
			{
				script.st_room.init_Data(data);
			}
		}
		else if(flag == Net.PK_LETTER_LIST)//우편함 리스트
		{            
            if(data != null)
            {
				// Records are 42 bytes: letter id at 0, type at 4, a 20-byte sender at 8, state at
				// 28. Bytes left over after the last whole record are ignored, so 90 bytes gives 2
				// records.
				int size = 42;
                for(int i=0; i<data.Length/size; ++i)
                {
                    int start = i*size;
                    long state = Net.readInt(data,start+28);
                    // Only state 0 counts as unread. Each unread type 2 or 3 letter from one fixed
                    // sender name is claimed at once, one request per letter, and LETTER_ID keeps
                    // the last.
                    if(state == 0)
                    {
						LETTER_LIST++;
						string sender = Net.readStringU(data,start+8,20);
						int type = Net.readInt(data,start+4);

						Debug.Log("PK_LETTER_LIST:"+sender+","+type);
                        if(sender.Equals("solvilor"))
                        {
							if(type == 2 || type == 3)
							{
	                            LETTER_ID = Net.readInt(data,start+0);
	                            UserData.instance.net.send_Letter_GetID(LETTER_ID);
							}
                        }
                    }
                }                
            }
			// The badge is updated even when data is null, showing whatever count has built up
			// since send_getMessages.
			instance.setMessages(LETTER_LIST);
		}
		else if(flag == Net.PK_LETTER_GET)
		{
			// Reply layout: letter index at 0, type at 4, and at 8 an SP amount or an item price
			// key. User info is re-requested either way. Types other than 2 and 3 are only
			// deleted.
			int index = Net.readInt(data, 0);
			int post_type = Net.readInt(data,4);
			int post_price = Net.readInt(data,8);
            
            Debug.Log("[RCV] PK_LETTER_GET type = "+post_type+"  data = "+post_price);
			
            UserData.instance.net.send_UserInfo(UserData.instance.my_data.id);

			switch(post_type)
			{
			case 2:		//sp case
				MessageError.view(true, Language.getStr("LETTER_GET_SP"), 0);
				// `LETTER_LIST -= 1` lowers the static count and passes the new value, so 3 unread
				// becomes "(2)"; at 0 the badge goes blank.
				instance.setMessages(LETTER_LIST -= 1);
				Info_Shop_Bomb_Effect.view(true, 100, post_price);
				break;
			case 3:		//item case
				MessageError.view(true, Language.getStr("LETTER_GET_ITEM"), 0);
				set_AddInventory(post_price);
				instance.setMessages(LETTER_LIST -= 1);
				Info_Shop_Bomb_Effect.view(true, 200, post_price);
				break;
			}

			// delete letter
			UserData.instance.net.send_Letter_DeleteID(index);

		}
	}

	//add a item in inventory
    void set_AddInventory(int _item)
    {
        // The category is game_id / 10000 using integer division: 20123 gives 2 and is listed with
        // false, 10123 or 50123 is listed with true, and any other value is only added to the buy
        // list.
        ST_PRICE item		= Constant.get_DataPrice(_item);
        UserData.instance.my_data.add_BuyList(item);

        //item type : 2 => 총기류
        if (item.game_id / 10000 == 2)
            UI_Inventory.instance.add_List(false,item.game_id);
        //item type : 1=> facture, 5 => weapon
        else if (item.game_id / 10000 == 1 || item.game_id / 10000 == 5)
            UI_Inventory.instance.add_List(true,item.game_id);
    }

	//get room script by room id
	private Item_Lobby get_ItemScript(int _id)
	{		
		// Scans every slot comparing names and returns null when no slot matches.
		foreach(UIListItem item in room_objects)
		{
			if(item.transform.name == (string.Empty+_id))
			{
				return item.transform.Find("script").GetComponent<Item_Lobby>();
			}
		}
		return null;
	}

    public void set_RequestRoomInfo()
    {
        UI_Main		main_script	= UI_Main.instance;
        Net		    net			= UserData.instance.net;
		// The interval comes from UserData.refresh_lobby. With 3 seconds, once summed frame times
		// pass 3, every shown slot with a non-zero ID is sent send_RoomInfo_Ex, then the timer
		// restarts.
		refresh_time += Time.deltaTime;
		float max_time = UserData.instance.refresh_lobby;
		if(refresh_time > max_time)
		{
            foreach(UIListItem item in room_objects)
            {
				ST_ROOM room_data = item.GetComponent<ST_ROOM>();
				// A slot with ID 0 has no server room yet; of the rest, only items that are not
				// hidden are asked for.
				if(room_data == null || room_data.ID == 0)
					continue;

				if(!item.IsHidden())
				{
					net.send_RoomInfo_Ex(room_data.ID);
				}
			}
			refresh_time = 0;
		}
    }

    public void btn_Room()
    {
        if(is_DisplayPanel())
            return;

        UI_Main		main_script	= UI_Main.instance;
		Net		    net			= UserData.instance.net;
		// Reads the list's current selection and deselects it before acting on its room.
		UIListItem	item		= (UIListItem)room_list.SelectedItem;
		item.selected = false;

		Item_Lobby script 	= item.transform.Find("script").GetComponent<Item_Lobby>();

		int room_id =  script.st_room.ID;
		int room_type = script.st_room.TYPE;

		// An empty slot opens room creation; single, team and clan rooms are joinable unless hidden;
		// a practice room does nothing.
		switch(room_type)
		{
		case ST_ROOM.TYPE_NONE:					//make room
			main_script.snd_equip.Play();
			// An empty slot passes its own id to the make-room panel with single as the starting
			// type.
			UI_MakeRoom.view(true,room_id,ST_ROOM.TYPE_SINGLE);
			break;
		case ST_ROOM.TYPE_SINGLE:
		case ST_ROOM.TYPE_TEAM:
		case ST_ROOM.TYPE_CLAN:
			if(script.st_room.hide > 0)
				break;

			// The PK_ROOMJOIN reply in set_Receive moves to the room panel.
			LoadingBar.view(0.5f);
			main_script.snd_equip.Play();
			net.send_RoomJoin(room_id);
			break;
		case ST_ROOM.TYPE_PRACTICE:
			break;
		}
    }

    public void btn_Quick()
    {
		if(is_DisplayPanel())
			return;

		UI_Main		main_script	= UI_Main.instance;
        Net		    net			= UserData.instance.net;

		LoadingBar.view(1.0f);//config default time
		// Answered by PK_LOBBY_QUICK in set_Receive, which joins the found room or shows the
		// no-room popup.
		net.send_Lobby_Quick();
		main_script.snd_check.Play();
    }

    public void btn_QuickMake()
    {
		// Unlike btn_Quick, no is_DisplayPanel check is made; it passes -1 as the slot with
		// TYPE_NONE.
		UI_MakeRoom.view(true,-1,ST_ROOM.TYPE_NONE);
        UI_Main		main_script	= UI_Main.instance;
		main_script.snd_check.Play();
    }

    public void btn_Manager()
    {
    }

    public void btn_Info()
    {
		UI_Main.instance.snd_equip.Play();
		view(false);
		Info_Idcard.view(UserData.instance.my_data);
    }

    public void btn_Friend()
    {
		UI_Main.instance.snd_equip.Play();
		view(false);
		Info_Friend.view(true, 0);
		captureScreen();
    }

    public void btn_Ranking()
    {
		UI_Main.instance.snd_equip.Play();
		view(false);
		Info_Rank.view(true);
    }

    public void btn_Guild()
    {
		view(false);
		if(UserData.instance.my_data.guild_id != 0)
		{
			UI_Main.instance.snd_equip.Play();
			Info_Guild.view(true);
		}
		else
		{
			UI_Main.instance.snd_equip.Play();
			Info_Guild_None.view(true);
		}
    }

	public void btn_Letter()
	{
		IS_GET_MESSAGES = false;
		UI_Main.instance.snd_equip.Play();
		view(false);

		Info_Letter.view(true);
	}

	public void btn_Inventory()
	{
		// Refused while a lobby modal, the shop or the inventory is displayed. Otherwise the lobby
		// goes inactive and is recorded as the inventory's panel_pre before the inventory opens.
		bool is_ok = true;
		UI_Main	main_script = UI_Main.instance;
		if(is_DisplayPanel() == true) is_ok = false;
		if(UI_Shop.instance.is_DisplayPanel() == true) is_ok = false;
		if(UI_Inventory.instance.is_DisplayPanel() == true) is_ok = false;
		if(is_ok == false) return;

		is_active = false;
		UI_Inventory.instance.panel_pre = instance.panel;
		main_script.snd_equip.Play();		
		view(false);
		UI_Inventory.view(true, true);
		UI_Inventory.instance.set_Init();
	}

	public void btn_Shop()
	{
		bool is_ok = true;
		UI_Main main_script = UI_Main.instance;
		if(is_DisplayPanel() == true) is_ok = false;
		if(UI_Shop.instance.is_DisplayPanel() == true) is_ok = false;
		if(UI_Inventory.instance.is_DisplayPanel() == true) is_ok = false;
		if(is_ok == false) return;
		
		is_active = false;
        UI_Shop.instance.panel_pre = instance.panel;
		main_script.snd_equip.Play();
		view(false);
        UI_Shop.view(true, true, -1);
        UI_Shop.instance.set_Init();
	}

	public void btn_Cash()
	{
		UI_Main main_script = UI_Main.instance;
		main_script.snd_equip.Play();
		view(false);
		UI_Cash.view(true, true, -1);
		// No open-panel checks here; panel_pre is set after the cash panel is shown.
		UI_Cash.instance.panel_pre = instance.panel;
		UI_Cash.instance.set_Init();
	}

	public void btn_Exit()
	{
		UI_Main main_script = UI_Main.instance;
		// Refused while the inventory, shop or a lobby modal is displayed. Otherwise it stops the
		// channel alarm, returns to the channel screen, tells the server, and destroys the room
		// chat.
		if(UI_Inventory.instance.is_DisplayPanel() == true)	return;
        if(UI_Shop.instance.is_DisplayPanel() == true) return;
		if(is_DisplayPanel() == true) return;

		LoadingBar.view(0.2f);
		UI_Alarm.view(false, 0, null);		//for channel timer end
		main_script.snd_check.Play();
        view(false);        
        UI_Channel.view(true);
		UserData.instance.net.send_Channel_Lobby();
        Room_Chatting.instance.setDestroy();
	}

    public void btn_MoveCodename()
    {
        UI_Popup.view(popup_MoveCodename, "--INFO--", Constant.TXT("MSG_CHANGE_CODENAME", "코드네임 변경 화면으로 이동하시겠습니까?"));
    }

	public void btn_Kakao()
	{
    	UI_Main.instance.snd_equip.Play();
		view(false);
		Info_Friend.view(true,1);
	}


    //[popup] move change codename panel by codename btn(codename btn call this fuction)    
    public void popup_MoveCodename(IUIObject obj)
    {
        // Popup callbacks cast the clicked object to UIBtnChangePanel. Only the name "yes"
        // confirms; any other name counts as no, and the popup closes either way.
        UIBtnChangePanel btn = (UIBtnChangePanel)obj;
        if(btn.name == "yes")
        {
            view(false);
            UI_Shop.view(true, true, UI_Shop.TYPE_ETC);
            UI_Shop.instance.panel_pre = instance.panel;
        }
        else
        {
            UI_Main.instance.snd_no.Play();
        }
        UI_Popup.view(false);
    }

	public void popup_Select(IUIObject obj)
	{
		UIBtnChangePanel btn = (UIBtnChangePanel)obj;
		UI_Main	main_script	= UI_Main.instance;
		Net		net			= UserData.instance.net;
		if(btn.name == "yes")
		{
            // The popup's stored data is used as the room id to join.
            int key = UI_Popup.instance.get_Data();
            net.send_RoomJoin(key);            

			UI_Main.instance.snd_yes.Play();
			Debug.Log("invite request access");
		}
		else
		{
			UI_Main.instance.snd_no.Play();
		}
		UI_Popup.view(false);
	}

	public void set_RoomAllClear()
	{
		// Resets the room data of every item already in the list; in Start this runs before the
		// new slots are created.
		for(int i=0; i<(room_list.Count);i++)
		{
			UIListItem item = (UIListItem)room_list.GetItem(i);		
			Item_Lobby room_item_script	= item.transform.Find("script").GetComponent<Item_Lobby>();
			room_item_script.st_room.init();
		}
	}

	public void set_RoomInit(int room_key)
	{
		// room_data is reinitialized first so no fields from the previous room remain when ID and
		// STATE are set.
		UserData.instance.room_data.init();
		
		UI_Main		main_script	= UI_Main.instance;
		ST_ROOM room_data = UserData.instance.room_data;
		
		room_data.ID		= room_key;
		room_data.STATE		= ST_ROOM.STATE_READY;
	}

	/// <summary>
	/// Returns true while any of the detail, friend, make-room or loading-bar singletons exists.
	/// </summary>
	private bool is_DisplayPanel()
	{
		if(UI_Detail.instance != null)
			return true;

		if(UI_Friend.instance != null)
			return true;


		if(UI_MakeRoom.instance != null)
			return true;

		if(LoadingBar.instance != null)
			return true;

		return false;
	}

	public void tutorial_Popup(IUIObject obj)
	{
		UIBtnChangePanel btn = (UIBtnChangePanel)obj;
		if(btn.name == "yes")
		{
			Tutorial.view(true);
			// IS_TUTO is set before the quick-make request so its reply, with no make-room panel
			// open, creates the tutorial practice room.
			Tutorial.instance.IS_TUTO	= true;
			UserData.instance.net.send_Lobby_QuickMake();
		}
		else
		{

		}
		UI_Popup.view(false);
	}

	public void Reward_Popup (IUIObject obj)
	{
		UIBtnChangePanel btn = (UIBtnChangePanel)obj;
		if(btn.name == "yes")
		{
			MNG_Ad.Instance.showRewardVideo();
		}
		else
		{
		}
		UI_Popup.view(false);
	}

	void send_getMessages()
	{
		// The counters are reset first because PK_LETTER_LIST adds to LETTER_LIST rather than
		// replacing it.
		IS_GET_MESSAGES = true;
		LETTER_LIST = 0;
		LETTER_ID = -1;
		UserData.instance.net.send_Letter_List();
	}

	public void setMessages(int msgs)
	{
		// Cleared first, so a count of zero or below shows nothing; 4 shows "(4)".
		instance.txt_msgs.Text = string.Empty;
		if(msgs > 0)
		{
			instance.txt_msgs.Text = string.Format("({0})", msgs);
		}
	}

	public void captureScreen()
	{
		// Writes capture.png to the folder above Application.dataPath; btn_Friend calls this after
		// opening the friend panel.
		string folderPath = Application.dataPath + "/../";
		Application.CaptureScreenshot(folderPath+"capture.png");
	}
}
