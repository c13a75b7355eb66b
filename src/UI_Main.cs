/*
 * Acts as the lobby-side root. On start it creates helper objects from Resources/Lib, opens the
 * login screen and deactivates the in-game Main object. Every frame Update drains the network
 * receive queue into set_Packet. set_Packet routes each packet flag to whichever screen instance
 * is open, often in a fixed priority order, and handles a few packets itself, such as room join,
 * purchases, kickout and error results. set_Rcv_Myinfo and set_Rcv_MyInfoClan keep UserData's
 * player and clan records in step with the server, and the remaining helpers answer item and
 * input-length questions for other screens.
 */
using UnityEngine;

public class UI_Main : MonoBehaviour {
	
	public UI_Main			main;
	
	public Main				main_play;
	
	public Transform		player_prefab;
	public Camera			camera_lobby;
	
	public AudioSource		snd_check;
	public AudioSource		snd_equip;
	public AudioSource		snd_yes;
	public AudioSource		snd_no;
	public AudioSource		snd_bu;
	public AudioSource		snd_typing;
	public AudioSource		snd_typing_err;

	static UI_Main			s_Instance				=null;
	/// <summary>
	/// Found with FindObjectOfType on first access and cached; returns null if no UI_Main exists in
	/// the scene.
	/// </summary>
	public static UI_Main	instance
	{
		get
		{
	        if (s_Instance == null)
            {
	            s_Instance = FindObjectOfType(typeof(UI_Main)) as UI_Main;
            }
	
	        return s_Instance;
		}
	}
	
	//===================================================
	//
	//===================================================
	
	void Start()
	{
		// Push setup runs only when is_PushRegist reports false, and set_PushInit is called right
		// after it.
		if(UI_Login.is_PushRegist()==false){
			// Each helper gets a fixed name in place of the "(Clone)" suffix that Instantiate
			// adds.
			GameObject				solvilor		=Instantiate(Resources.Load("Lib/SolvilorGCM")) as GameObject;
			solvilor.name			="SolvilorGCM";						
			UI_Login.set_PushInit();
		}
		
		GameObject				fb			=Instantiate(Resources.Load("Lib/FacebookControl")) as GameObject;
		fb.name							="FacebookControl";						
		
		GameObject				inAppBilling=Instantiate(Resources.Load("Lib/StoreKitGoogle")) as GameObject;
		inAppBilling.name				="StoreKitGoogle";						

		GameObject				akakao		=Instantiate(Resources.Load("Lib/SolvilorKakaoAndroid")) as GameObject;
		akakao.name						="AndroidKakao";	
		
		UI_Login.view(true);	
		set_On();
		
		Sensor.Activate(Sensor.Type.Gyroscope);
		
		Popup_Cash.init_Charge();
	}
	
    void OnEnable()
    {
        Resources.UnloadUnusedAssets();
    }
	
	/// <summary>
	/// Switches from play to the lobby UI by activating this object tree and deactivating Main's.
	/// </summary>
	public void set_On()
	{	
		this.gameObject.SetActiveRecursively(true);	
		Main.instance.gameObject.SetActiveRecursively(false);			
	}

	//===================================================
	//	네트워크 처리 부분
	//===================================================
	void Update()
	{
		Net						net					=UserData.instance.net;
		// Keeps reading until the receive flag equals M_SOCKET_NOT_RECEIVE, so every packet
		// pending this frame is handled before the disconnect check.
		while(net.get_ReceiveFlag() != Net.M_SOCKET_NOT_RECEIVE				) 
		{                
		   	int     flag = net.get_ReceiveFlag();                
		   	byte[]  data = net.get_ReceiveData();                
		    set_Packet(flag , data ) ;                
		}
		set_CheckDisconnect();
		
		// Escape opens the quit panel only when none is open, so repeated presses don't stack
		// panels.
		if(UI_Quit.instance==null)
		{			
			if (Input.GetKeyDown(KeyCode.Escape))
			{				
				UI_Quit.view(true);
			}			
		}
	}
	
	/// <summary>
	/// Checks for a lost connection only once a channel screen exists and isn't active. The popup
	/// is skipped while any popup is up, so it isn't reopened every frame.
	/// </summary>
	public void set_CheckDisconnect()
	{
		if(UI_Channel.instance==null)
			return;
		
		if(UI_Channel.instance!=null &&UI_Channel.instance.isActive())
		{
			return;	
		}	
		
		Net						net					=UserData.instance.net;
		
		if(net.isConnect() == Net.M_SOCKET_IS_DISCONNECT && UI_Popup.instance==null)
		{
			UI_Popup.view(Constant.POPUP_OK,"--INFO--" ,Language.getStr( "network error" )); 
		}
		
	}
	
	///=========================================================================	
	//	수신 패킷을 처리한다.
	///=========================================================================		
	public void set_Packet(int flag , byte[] data )
	{
		// Where an else-if chain is used below, only the first open screen in that order gets the
		// packet; where separate ifs are used, every open screen gets it.
		switch(flag)
		{
			case Packet.DF_S_SEND_ROOM_EX:
				Debug.Log("ROOM Change EX Success !!!"+data.Length);
				break;
				
			case Packet.DF_S_LOGIN_ACK:
			case Packet.DF_S_LOGIN_SELECT_ACK:
			case Packet.DF_S_LOGIN_SELECT_AUTH_ACK:
			case Packet.DF_S_LOGIN_SELECT_JOIN_ACK:
			case Packet.DF_S_LOGIN_SELECT_CHECK_ACK:
			case Packet.DF_S_USER_INFO_PASS_WORD_CHANGE_ACK:
			case Packet.DF_S_USER_RECONNECT_ACK:	
				if(UI_Login.instance!=null )
				{					
					UI_Login.instance.set_Receive(flag , data);			
				}
				break;
				
			case Packet.DF_S_LOGIN_CHANNEL_PERSON_ACK:		
			case Packet.DF_S_LOGIN_CHANNEL_ACK:
			case Packet.DF_S_DELETE_ACK:				
			case Packet.DF_S_LOGIN_SELECT_CEHCK_NAME_ACK:
			case Packet.DF_S_MAIL_CONV_ACK:	
				if(UI_Channel.instance!=null )
				{
					UI_Channel.instance.set_Receive(flag , data);			
				}
				break;
			//==========================================================
				
			case Net.PK_ROOMCREAT_EX:	
			case Net.PK_LOBBY_QUICK_MAKE:	
			case Net.PK_ROOMLIST:	
			case Net.PK_LOBBY_QUICK:	
			case Net.PK_ROOM_EXIT:	
				if(UI_Lobby.instance.isActive())
					UI_Lobby.instance.set_Receive(flag , data);			
				break;


			case Packet.DF_S_ROOM_INVITE:	
				if(is_Invite())
				{				
					// Invite payload: the inviter id as a 20-byte string at offset 0, then the
					// room id as an int at offset 20.
					string		_id		=Net.readString(data,  0					, 20);  
					int 		roomid	=Net.readInt(data, 20);  						
					string		msg		=string.Format(Language.getStr( "invite request" ),_id);
					UI_Alarm.view(true,roomid,msg);					
				}
				break;							
				
			case Packet.DF_S_ROOM_JOIN_ACK:
				//방
				int			rid			=Net.readInt(data, 0);
				// The joined room id comes from offset 0. After the room settings go to chat,
				// every lobby-side screen is closed and the room screen opened with its chat
				// cleared.
				UI_Lobby.instance.set_RoomInit(rid);

				Debug.Log("0x23 [ Room Join ]");
                Room_Chatting.instance.script_chat.send_SettingRoom();
				UI_Lobby.view(false);
                UI_Inventory.view(false,false);	
                UI_Shop.view(false,false,0);	
				UI_Room.view(true,true);						
				Room_Chatting.clear();									
				UI_Cash.view(false,false,0);	
				Info_Idcard.view(null);	
				Info_Rank.view(false);
				Info_Friend.view(false, 0);					
				Info_Guild.view(false);
				Info_Guild_None.view(false);	
				Info_Letter.view(false);									
				break;							
				
			// Rank info goes to each open receiver in turn, not only the first.
			case Packet.DF_S_RANK_INFO_ACK:				
				if(Info_Rank.instance!=null)
					Info_Rank.instance.set_Receive(flag , data);		
		
				if(Info_Letter.instance!=null)
					Info_Letter.instance.set_Receive(flag , data);
				
				if(UI_Room.instance.gameObject.active)
					UI_Room.instance.set_Receive(flag , data);		
					
				break;			
				
			case Packet.DF_S_LETTER_CONTENT_RECEIVE_ACK:	
			case Packet.DF_S_LETTER_CONTENT_SEND_ACK:	
			case Packet.DF_S_LETTER_LIST_USER_ACK:	
			case Packet.DF_S_LETTER_DELETE_ACK:	
				if(Info_Letter.instance!=null)
					Info_Letter.instance.set_Receive(flag , data);							
				else if(UI_Lobby.instance!=null)
					UI_Lobby.instance.set_Receive(flag , data);						
				break;
				
			case Packet.DF_S_GUILD_NONE:
				if(Info_Guild_None.instance!=null)
					Info_Guild_None.instance.set_Receive(flag , data);							
				break;

			case Packet.DF_S_GUILD_CREATE_ACK:
			case Packet.DF_S_GUILD_MEMBER_ACK:
			case Packet.DF_S_GUILD_DELETE_ACK:
			case Packet.DF_S_GUILD_ADMIT_ACK:			
			case Packet.DF_S_GUILD_SECESSION_ACK:	
			case Packet.DF_S_GUILD_JOIN_ACK:	
			case Packet.DF_S_GUILD_MEMBER_NOTICE_ACK:			
			case Packet.DF_S_GUILD_INFO_ACK:	
				if(Info_Guild.instance!=null)
					Info_Guild.instance.set_Receive(flag , data);							
				break;
				
			case Packet.DF_S_MYINFO_CLAN_GRP_ACK:
				set_Rcv_MyInfoClan(data);
				if(Info_Guild.instance!=null)
				{
					Info_Guild.instance.set_Receive(flag , data);	
				}
				else if(Info_Rank.instance!=null)
				{
					Info_Rank.instance.set_Receive(flag , data);	
				}
				else if(Info_Guild_None.instance!=null)
					Info_Guild_None.instance.set_Receive(flag , data);							
				
				break;


			case Packet.DF_S_GUILD_LIST_ACK:
			case Packet.DF_S_GUILD_SEARCH_ACK:
			case Packet.DF_S_GUILD_RANK_ACK:
				if(Info_Guild.instance!=null)
					Info_Guild.instance.set_Receive(flag , data);							

				if(Info_Rank.instance!=null)
					Info_Rank.instance.set_Receive(flag , data);	
				break;				
			
				//캐쉬 상품 코드 네임
			case Packet.DF_A_CASH_GOODS_CODE_ACK:			
				if(Info_Shop_Codename.instance!=null)
					Info_Shop_Codename.instance.set_Receive(flag , data);
				break;
				//catalog update
			case Packet.DF_S_CATALOG_UPDATE:
				if(Info_Shop_Init.instance!=null)
					Info_Shop_Init.instance.set_Receive(flag , data);							
					
				break;
			//gold buy
			case Packet.DF_S_USER_BUY_ACK:
				if(Info_Shop_ItemBuy.instance!=null)
					Info_Shop_ItemBuy.instance.set_Receive(flag , data);							
				break;
			//cash buy
			case Packet.DF_S_BUY_CASH_GOODS_ACK:
			case Packet.DF_S_TEMP_BUY_CASH_GOODS_ACK:
				// The temporary buy ack is rewritten to the normal buy ack, so receivers handle
				// one flag for both.
				flag				=Packet.DF_S_BUY_CASH_GOODS_ACK;

				// The price entry is looked up from the int at offset 0. Its game_id divided by
				// 10000 is 9 for cash goods; for example 90012 / 10000 = 9 in integer division,
				// which covers ids 90000 to 99999.
				ST_PRICE		so	=Constant.get_DataPrice(Net.readInt(data,0));
				
				if(UI_Item.instance !=null)
				{					
					UI_Item.instance.set_Receive(flag , data);							
				}			
				else if(UI_Item_CashWeapon.instance !=null)
				{					
					UI_Item_CashWeapon.instance.set_Receive(flag , data);							
				}							
				else if(UI_Item_Cash.instance !=null)
				{					
					UI_Item_Cash.instance.set_Receive(flag , data);							
				}							
				else if(Info_Shop_Skill.instance !=null)
				{					
					Info_Shop_Skill.instance.set_Receive(flag , data);							
				}							
				else {
					LoadingBar.view(false);
					if(so.game_id/10000 == 9){  //캐쉬
						UI_Popup.view(UI_Popup.TYPE_INFO, "Success", Language.getStr("BUY_CASH"));
						
						PlayerPrefs.SetInt("BUYITEM",0);
						PlayerPrefs.SetString("BUYITEM_BILL",null);

						UserData.instance.net.send_UserInfo(UserData.instance.my_data.id);
					}			
				}
				// delete_BillCheck(0, empty) runs for every cash-goods ack, whichever screen
				// received it.
				if(so.game_id/10000 == 9){  //캐쉬
					Popup_Cash.delete_BillCheck(0, string.Empty);
				}				
				break;
			//backup bomb
			case Packet.DF_S_BUY_CASH_GOODS_BACKUP_BOMB_ACK:
				if(Info_Shop_Bomb.instance !=null)
				{					
					Info_Shop_Bomb.instance.set_Receive(flag , data);							
				}											
				break;
			case Packet.DF_S_TUTORIAL_LEVELUP_ACK:
				MessageError.view(true, Constant.TXT("TXT_MSG_TUTOR_SP_REWARD","튜토리얼 완료 보상으로 SP가 지급 되었습니다."));
				UserData.instance.net.send_UserInfo(UserData.instance.my_data.id);
				break;

			case Packet.DF_S_LEVELUP_REWARD_ACK:
				MessageError.view(true, Constant.TXT("TXT_MSG_LVUP_REWARD","레벨업 축하 보상이 지급 되었습니다."));
				UserData.instance.net.send_UserInfo(UserData.instance.my_data.id);
				break;

			case Packet.DF_S_ROOM_READY_ACK:
				UI_Room.instance.set_Receive(flag , data);			
				break;				
				
			//NG기능 Friend	
			case Packet.DF_S_FRIEND_LIST_ACK :
			case Packet.DF_S_FRIEND_SEARCH_ACK:
			case Packet.DF_S_FRIEND_REQUEST_ACK:
			case Packet.DF_S_FRIEND_NOTICE_ACK:
			if(UI_Friend.instance!=null)
				UI_Friend.instance.set_Receive(flag , data);	
			else if(Info_Friend.instance != null)
				Info_Friend.instance.set_Receive(flag , data);
			else if(Info_Rank.instance != null)
				Info_Rank.instance.set_Receive(flag , data);	
				
			break;
			//유저 환경저장
			case Packet.DF_S_USER_OPTION_SAVE_ACK:
				Info_Friend.instance.set_Receive(flag , data);	
			break;	
			case Net.PK_FRIEND_DEL:
				if(Info_Friend.instance!=null)
				{
					Info_Friend.instance.set_Receive(flag , data);						
				}else if(UI_Friend.instance!=null)
				{
					UI_Friend.instance.set_Receive(flag , data);									
				}
					
				break;						
			case Packet.DF_S_FRIEND_INFO_ACK:				
				MessageError.view(true, Language.getStr( "friend add" ));
				if(Info_Friend.instance!=null)
				{
					Info_Friend.instance.set_Receive(flag , data);						
				}
				
			break;
			
		//===============================================	

			//각종 정보
			case Packet.DF_S_USER_INFO_ACK:					
				if(UI_Lobby.instance.isActive())
					UI_Lobby.instance.set_Receive(flag , data);			
				else if(UI_Room.instance.isActive())
					UI_Room.instance.set_Receive(flag , data);			
				break;
				
			case Packet.DF_S_MYINFO_GRP_ACK:
				set_Rcv_Myinfo(data);

				if(UI_Channel.instance!=null && UI_Channel.instance.isActive())
				{
					UI_Channel.instance.set_Receive(flag , data);			
				}				
				else if(Info_Rank.instance!=null)
				{
					Info_Rank.instance.set_Receive(flag , data);								
				}				
				else if(Info_Friend.instance!=null)
				{
					Info_Friend.instance.set_Receive(flag , data);								
				}				
				else if(Info_Guild_List.instance!=null)
				{
					Info_Guild_List.instance.set_Receive(flag , data);								
				}				
				else if(UI_Room.instance!=null && UI_Room.instance.isActive())
				{
					UI_Room.instance.set_Receive(flag , data);								
				}					
				else if(UI_Friend.instance!=null)
				{
					UI_Friend.instance.set_Receive(flag , data);
				}
				
				break;	
			
			
			case Packet.DF_S_USER_INFO_CHG_ACK:
				Debug.Log("user info change success !!");
				break;
				
				
			// The connection is shut down before the exit popup is shown.
			case Packet.DF_S_KICKOUT_ACK :                
				UserData.instance.net.Shutdown("!!!!!!!!!");            
				UI_Popup.view(UI_Popup.TYPE_EXIT,"--INFO--"  ,Constant.TXT("MSG_EXIT_APP","게임을 종료합니다")); 
				break;
			
			case  Packet.DF_S_ERROR_RESULT_ACK:       				
				LoadingBar.view(false);
				// Error payload: a short error code at offset 0, then the message string from
				// offset 2 to the end. A message mapped by Net.get_ErrorMsg replaces it when one
				// exists.
				int	error_flag			= Net.readShort(data, 0);
				string error_msg 		= Net.readString(data,2 , data.Length-2);
				if(Net.get_ErrorMsg(error_msg)!=null)
				{
					error_msg			=Net.get_ErrorMsg(error_msg);
				}
				
				int 		type		=UI_Popup.TYPE_INFO;
				// Only the invalid-user, password, auth and money errors use POPUP_OK; the
				// other cases run side effects and keep TYPE_INFO.
				switch(error_flag)
				{
					case Net.DF_MSG_ERR_INVALID_USER:  					
					case Net.DF_MSG_ERR_INVALID_PASSWORD:  					
					case Net.DF_MSG_ERR_INVALID_AUTH:  					
					case Net.DF_MSG_ERR_INVALID_MONEY:  					
						type		=Constant.POPUP_OK;
						break;		
						
						case Net.DF_S_LETTER_CONTENT_RECEIVE_ACK:
							// A pending letter id is requested again and reset to -1, so it is
							// sent only once.
							if(UI_Lobby.LETTER_ID!=-1)
							{
								UserData.instance.net.send_Letter_DetailID(UI_Lobby.LETTER_ID);
								UI_Lobby.LETTER_ID =-1;
							}
							break;
							
						
						case Net.DF_S_ROOM_JOIN: 
						case Net.DF_S_ROOM_QUICK_JOIN:  						
							UI_Channel.instance.SET_DEPTH(0);
							break;

						case Packet.DF_A_CASH_GOODS_BUY:  
						case Net.DF_A_IOS_PURCHASE_ERROR:						
							// Both purchase error codes reach the bill check as
							// DF_A_CASH_GOODS_BUY, and the popup title then shows that code.
							error_flag			=Packet.DF_A_CASH_GOODS_BUY;
							Popup_Cash.delete_BillCheck(error_flag, error_msg);										
							break;
				}
				Debug.Log("-- INFO -- "+error_msg+","+flag);
				UI_Popup.view(type, "--INFO--"+error_flag ,error_msg);
				break;
		//===============================================	
				
				
			case 0:
				break;

			// Flag 0 is ignored quietly by the case above; any other unhandled flag is only
			// logged.
			default:
				if(flag!=0)
				{
					Debug.Log("[PACKET] Not Used UI_Main set_Packet = "+flag);				
				}
				
				break;
		}
	}
	/// <summary>
	/// Reads the user id at offset 0 and applies the record only when it is this player's. When the
	/// stored guild id no longer matches the cached clan, a guild id of 0 clears the clan and any
	/// other id requests its details.
	/// </summary>
	public void set_Rcv_Myinfo( byte[] data) 
	{
		int 		uid		=Net.readInt(data,  0  							); 	
		
		if(uid == UserData.instance.my_data.id){
			Net					net	=UserData.instance.net;
			ST_PLAYER		my_data =UserData.instance.my_data;	
			ST_GUILD		my_clan =UserData.instance.my_clan;				
			my_data.set_UserInfo(data);
			
			//길드 정보 갱신
			if(my_data.guild_id != my_clan.id)
			{
				if(my_data.guild_id ==0)
				{
					my_clan.set_ClanInfo(null);					
				}
				else
				{
					net.send_Clan_Detail(my_data.guild_id);
				}					
			}
			
				//서버 전송
			if( my_data.is_NameChange() && Room_Chatting.instance !=null)
			{
				Room_Chatting.instance.script_chat.send_SettingName();
			}
			// A clan change requests the new clan's details when the id isn't 0 and then updates
			// the room chat's clan setting. This and the name update above run only while
			// Room_Chatting exists.
			if(my_data.is_ClanChange() && Room_Chatting.instance !=null)
			{
				if(my_data.guild_id !=0)
				{
					net.send_Clan_Detail(my_data.guild_id);
				}
				Room_Chatting.instance.script_chat.send_SettingClan();
			}			
		}		
	}


	/// <summary>
	/// Clan info is stored only when its guild id, read at offset 0, is the player's own guild.
	/// </summary>
	public void set_Rcv_MyInfoClan( byte[] data) 
	{
		ST_PLAYER		my_data =UserData.instance.my_data;	
		ST_GUILD		my_clan =UserData.instance.my_clan;	
		
		int				gid		=Net.readInt(data,0  );
		if(gid == my_data.guild_id)
		{
			my_clan.set_ClanInfo(data);	
		}
	}	
	
	/// <summary>
	/// Invites are offered only outside the room: not in the room screen, nor in the inventory or
	/// shop when they were opened from the room panel.
	/// </summary>
	public bool		is_Invite()
	{
		if(UI_Room.instance!=null && UI_Room.instance.isActive())
		{
			return false;
		}
		
		if(UI_Inventory.instance.isActive() && UI_Inventory.instance.panel_pre == UI_Room.instance.panel)
		{
			return false;
		}
		
		if(UI_Shop.instance.isActive() && UI_Shop.instance.panel_pre == UI_Room.instance.panel)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Linear search: true if the id is in wlist or in ELIST, checked in that order.
	/// </summary>
	public bool is_UseItem(int id){
		ST_PLAYER		my_data	=UserData.instance.my_data;
		int[]			weapons	=my_data.wlist;
		
		for(int i =0 ; i < weapons.Length; i ++){
			if(weapons[i] == id)
			{
				return true;	
			}
		}
		
		int[]			equips	=my_data.ELIST;
		for(int i =0; i < equips.Length; i ++)
		{
			if(equips[i] == id)
			{
				return true;	
			}
		}		
		return false;
	}
	
	/// <summary>
	/// Same search over wbuy and then ebuy.
	/// </summary>
	public bool is_BuyItem(int id){
		ST_PLAYER		my_data	=UserData.instance.my_data;
		int[]			weapons	=my_data.wbuy;
		for(int i =0 ; i < weapons.Length; i ++){
			if(weapons[i] == id)
			{
				return true;	
			}
		}
		
		int[]			equips	=my_data.ebuy;
		for(int i =0; i < equips.Length; i ++)
		{
			if(equips[i] == id)
			{
				return true;	
			}
		}		
		return false;
	}
	/// <summary>
	/// Returns a localized error for input longer than _len or empty, and null otherwise. With _len
	/// 12, a length of 13 from Net.get_StringLen gives LONG_ID and a length of 0 gives NONE_INPUT.
	/// </summary>
	public string  get_ErrType(string str, int _len)
	{
		int		len				=Net.get_StringLen(str);
		if(len >_len)
		{
			return Language.getStr( "LONG_ID" );
		}

		if(len ==0)
		{
			return Language.getStr( "NONE_INPUT" );
		}				
		return null;
	}
	
	/// <summary>
	/// Button handler: the sender is cast to UIBtnChangePanel and its name decides the action;
	/// "yes" swaps the item screen for the cash item screen. The popup closes for either answer.
	/// </summary>
	public void popup_CashWindow(IUIObject obj)
	{				
		UIBtnChangePanel   chg	=(UIBtnChangePanel) obj;
		
		if(chg.name == "yes")
		{
			UI_Item.view(false,false,0);
			UI_Item_Cash.view(true);
			UI_Main.instance.snd_yes.Play();
		}else{
			UI_Main.instance.snd_no.Play();
		}
		UI_Popup.view(false);
	}
}
