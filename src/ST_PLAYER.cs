/*
 * Holds one player's profile, loadout and purchase records, filled from a fixed-layout server
 * packet by set_UserInfo and read by room and game code for rank, equipment bonuses and mode
 * checks. Item counts, weapon slots and costume slots live in int arrays paired with float arrays
 * of the same length. Their accessors write both through UserData.instance.set_GameData and read 0
 * whenever check_GameData rejects the pair. The purchase arrays are allocated in Awake, so the
 * reset branch of set_UserInfo and the buy-list methods rely on Awake having run. The
 * social-profile fields are filled separately, by kakao_init or by copying with kakao_set_Data.
 */
using System.Collections;
using UnityEngine;
using System;

public class ST_PLAYER : MonoBehaviour 
{
	// USER STATE
	public const int USER_STATE_NONE = 0;
	public const int USER_STATE_CHANNEL = 1;
	public const int USER_STATE_LOBBY = 2;
	public const int USER_STATE_ROOM = 3;

	public int id;
	public string codename;
	public int sp;
	public int cnt_win;
	public int cnt_lose;
	public int cnt_kill;
	public int cnt_death;
	public int score;
	public int rank;
	public int cash;
	public int state;
	public string state_info;
	public int i_grade;

	public int[] item;
	/// <summary>
	/// _item[i] is the paired check value for item[i]; the ITEM_n setters write the two together
	/// through set_GameData.
	/// </summary>
	public float[] _item;

	public int guild_id = 100;
	public int[] guild_mark = new int[4];
	public string guild_name = string.Empty;

	public int[] wlist;
	public float[] _wlist_check;

	public int[] elist;
	public float[] _elist_check;

	public Transform t_player;
	/// <summary>
	/// wbuy and ebuy hold purchased game ids, and wdate and edate hold the days at the same index;
	/// 0 marks a free slot.
	/// </summary>
	public int[] wbuy;
	public int[] ebuy; 
	public int[] wdate;
	public int[] edate;

	// KAKAO
	public string kakao_url;
	public string kakao_name;
	public string kakao_id;
	public string kakao_friend_name;
	public bool kakao_blocked;
	public bool kakao_is_invite;
	public bool kakao_is_download;

	/// <summary>
	/// Set by set_UserInfo by comparing the names held before a packet with the names read from it.
	/// </summary>
	private bool is_change_name;
	private bool is_change_clan;

	public int refresh;

	// top
	public ST_PLAYER()
	{
		item = new int[9];
		_item = new float[9];

		wlist = new int[4];
		_wlist_check = new float[4];

		elist = new int[16];
		_elist_check = new float[16];
	}

	void Awake()
	{
		// Allocated here rather than in the constructor; until Awake runs these are null, and the
		// reset loops and buy-list methods would throw.
		wbuy = new int[100];
		ebuy = new int[100];
		wdate = new int[100];
		edate = new int[100];
	}

	public void set_UserInfo(byte[] data)
	{
		// A null packet clears the player, as ST_ROOM.init_Data does for players who are no longer
		// seated; the name and clan change flags keep their last values.
		if(data == null)
		{
			id = 0;
			codename = string.Empty;
			sp = 0;
			cnt_win = 0;
			cnt_lose = 0;
			cnt_kill = 0;
			cnt_death = 0;
			score = 0;
			rank = 0;
			
			for(int i=0;i<item.Length;i++)
			{
				set_Item(i, 0);
			}
			
			guild_id = 0;
			for(int i=0;i<guild_mark.Length;i++)
			{
				guild_mark[i] = 0;
			}
			guild_name = string.Empty;
			t_player = null;

			for(int  i=0;i<wlist.Length;i++)
			{
				set_Wlist(i, 0);
			}

			for(int  i=0;i<ELIST.Length;i++)
			{
				set_Elist(i, 0);
			}

			for(int i=0;i<wbuy.Length;i++)
			{
				wbuy[i] = 0;
			}
			for(int i=0;i<ebuy.Length;i++)
			{
				ebuy[i] = 0;
			}
			for(int i=0;i<wdate.Length;i++)
			{
				wdate[i] = 0;
			}
			for(int i=0;i<edate.Length;i++)
			{
				edate[i] = 0;
			}
			i_grade = 0;
			cash = 0;
			state = USER_STATE_NONE;
			return;
		}

		// 이전 닉네임체크.
		string check_codename = codename;
		string check_guild_name = guild_name;

		// Byte layout: id 0, codename 4-23, sp 24, win/lose/kill/death 28-43, score 44, weapon
		// slots 48-63, costume slots 64-127, rank 128, items 132-167, guild id 168, mark bytes
		// 172-175, guild name 176-195, grade 196, cash 200.
		int idx = 0;
		id = Net.readInt(data, idx+0);
		codename = Net.readStringU(data, idx+4, 20);
		sp = Net.readInt(data, idx+24);
		cnt_win = Net.readInt(data, idx+28);
		cnt_lose = Net.readInt(data, idx+32);
		cnt_kill = Net.readInt(data, idx+36);
		cnt_death = Net.readInt(data, idx+40);
		score = Net.readInt(data, idx+44);

		for(int i=0;i<4;i++)
		{
			set_Wlist(i, Net.readInt(data, idx+48+i*4));
		}

		for(int i=0;i<16;i++)
		{
			set_Elist(i, Net.readInt(data, idx+64+i*4));
		}

		// state and state_info are not part of this packet.
		rank = Net.readInt(data, idx+128);

		for(int i=0;i<9;i++)
		{
			set_Item(i, Net.readInt(data, idx+132+i*4));
		}

		guild_id = Net.readInt(data, idx+168);
		guild_mark[0] = Net.readByte(data, idx+172);
		guild_mark[1] = Net.readByte(data, idx+173);
		guild_mark[2] = Net.readByte(data, idx+174);
		guild_mark[3] = Net.readByte(data, idx+175);
		guild_name = Net.readStringU(data, idx+176, 20);

		i_grade = Net.readInt(data, idx+196);
		cash = Net.readInt(data, idx+200);

		//닉네임 변경확인.
		is_change_name = (check_codename != codename ? true : false);
		is_change_clan = (check_guild_name != guild_name ? true : false);
	}

	public bool is_NameChange()
	{
		return is_change_name;
	}

	public bool is_ClanChange()
	{
		return is_change_clan;
	}

	public void add_BuyList(ST_PRICE st_price)
	{
		// The category is game_id/10000. Categories 1 and 5 go to the weapon lists, 2 to the
		// costume lists, and 7 and 9 are not recorded. Any other category falls through with
		// is_weapon false and lands in the costume lists; for example game_id 50012 gives 5 and is
		// stored in wbuy.
		bool is_weapon = false;

		switch(st_price.game_id/10000)
		{
		case 1:
		case 5:
			is_weapon = true;
			break;
			
		case 2:
			is_weapon = false;
			break;

		// 선택구매 안함.
		case 7:
		case 9:
			return;
		}

		int[] ary_buy = (is_weapon ? wbuy : ebuy);
		int[] ary_date = (is_weapon ? wdate : edate);
		// Fills the first zero slot without checking for duplicates; when all 100 slots are taken,
		// nothing is recorded.
		for(int i=0;i<ary_buy.Length;i++)
		{
			if(ary_buy[i] == 0)
			{
				ary_buy[i] = st_price.game_id;
				ary_date[i] = st_price.days;
				break;
			}
		}
	}
	public int get_WeaponBuyNum()
	{
		int result = 0;
		for(int i=0;i<wbuy.Length;i++)
		{
			if(wbuy[i] != 0)
				result++;
		}
		return result;
	}

	/// <summary>
	/// Acts as a yes/no flag: returns 1 when cash is positive or any owned weapon id has category
	/// id/10000 of 5 or more (e.g. 50012), otherwise 0.
	/// </summary>
	public int get_CashItemBuyNum()
	{
		if(cash > 0)
			return 1;

		for(int i=0;i<wbuy.Length;i++)
		{
			if(wbuy[i]/10000 >= 5)
				return 1;
		}

		return 0;
	}

	public int get_CostumeBuyNum()
	{
		int result = 0;
		for(int i=0;i<ebuy.Length;i++)
		{
			if(ebuy[i] != 0)
				result++;
		}
		return result;
	}

	/// <summary>
	/// Uses the current score, not the rank field read from the packet.
	/// </summary>
	public int get_Rank()
	{
		return get_Rank(score);
	}

	/// <summary>
	/// Binary search over Data.grade, which must be sorted by ascending score. It returns the index
	/// of the highest grade whose score is at or below player_score. For example, with thresholds
	/// {0, 100, 300}, a score of 150 returns 1.
	/// </summary>
	public int get_Rank(int player_score)
	{
		// 직급정보.
		Grade[] ary = Data.grade;
		int start = 0;
		int end = ary.Length;
		int mid = 0;

		// start always stays on a grade whose score is at or below player_score (or on 0), and end
		// is exclusive. With at least two grades, a score below every threshold narrows end to 1
		// and returns 0.
		while(true)
		{
			mid = (start+end) / 2;
			if( player_score < ary[mid].score)
			{
				// mid - end
				end = mid;
			}
			else
			{
				// start - mid
				start = mid;
			}

			if(start+1 == end)
			{
				break;
			}
		}
	
		return start;
	}

	/// <summary>
	/// Sums the speed of each equipped costume; slots holding 0 are empty and skipped. Reading
	/// through ELIST also runs the check on entries 1-4.
	/// </summary>
	public float get_SpeedAdd()
	{
		float speed = 0;
		for(int i=0;i<ELIST.Length;i++)
		{
			if(ELIST[i] == 0)
				continue;

			Costume st_equip = UserData.get_CostumeId(ELIST[i]);
			if(st_equip.speed == 0)
				continue;

			speed += st_equip.speed;
		}

		return speed;
	}

	/// <summary>
	/// Same walk as get_SpeedAdd, summing defense.
	/// </summary>
	public float get_DefenseAdd()
	{
		float defense = 0;
		for(int i=0;i<ELIST.Length;i++)
		{
			if(ELIST[i] == 0)
				continue;
			
			Costume st_equip = UserData.get_CostumeId(ELIST[i]);
			defense += st_equip.defense;
		}
		
		return defense;
	}

	/// <summary>
	/// Same walk as get_SpeedAdd, summing head_decrease.
	/// </summary>
	public float get_HeadshotAdd()
	{
		float head = 0;
		for(int i=0;i<ELIST.Length;i++)
		{
			if(ELIST[i] == 0)
				continue;
			
			Costume st_equip = UserData.get_CostumeId(ELIST[i]);
			head += st_equip.head_decrease;
		}
		
		return head;
	}

	/// <summary>
	/// Returns the days of the first matching entry, or 0 when the id is not in the chosen list.
	/// </summary>
	public int get_ExpireDay(bool isWeapon, int id)
	{
		int result = 0;
		
		int[] ary_buy = (isWeapon ? wbuy : ebuy);
		int[] ary_date = (isWeapon ? wdate : edate);
		for(int i=0;i<ary_buy.Length;i++)
		{
			if(id == ary_buy[i])
			{
				result = ary_date[i];
				break;
			}
		}
		
		return result;
	}

	/// <summary>
	/// Items never count as special in practice rooms. Otherwise any positive count does; get_Item
	/// reads 0 for indexes outside 0-8 or on a failed check.
	/// </summary>
	public bool is_Special(int ind)
	{
		int world = UserData.instance.room_data.TYPE;
		int mode = UserData.instance.room_data.MODE;
		
		if(world == ST_ROOM.TYPE_PRACTICE)
			return false;
		
		return get_Item(ind) > 0 ? true : false;
	}

	/// <summary>
	/// Returns a fixed value per type 0-8; type 8 and anything outside the range give 0.
	/// </summary>
	public float get_SpecialAbility(int type)
	{
		switch(type)
		{
		case 0:	return ( 0.3f );
		case 1:	return ( 0.5f );
		case 2: return ( 200 );
		case 3: return ( 1 );
		case 4: return ( 0.2f );
		case 5: return ( 0.2f );
		case 6: return ( 0.5f );
		case 7: return ( 0.5f );
		case 8: return ( 0 );
		default: return 0;
		}
	}

	/// <summary>
	/// Normal and knife modes accept any loadout. Sniper checks the primary slot, shotgun and
	/// pistol check the secondary slot, and grenade requires the fourth slot to hold
	/// WEAPON_GRENADE. Any other mode, or a slot that fails its check, gives false.
	/// </summary>
	public bool is_ModeCheck(int mode)
	{
		// mode 0은 무조건 장착
		if (mode == ST_ROOM.MODE_NORMAL)
		{
			return true;
		}
		// 스나이퍼 모드에서는 슬롯0이 스나이퍼이어야 한다. (메인 웨폰)
		else if (mode == ST_ROOM.MODE_SNIPER)
		{
			ST_WEAPON wp = UserData.get_WeaponId(get_Wlist(Constant.SLOT_PRIMARY));
			if (wp.type_weapon == Constant.TYPE_SNIPER)
				return true;
		}
		else if (mode == ST_ROOM.MODE_SHOTGUN)
		{
			ST_WEAPON wp = UserData.get_WeaponId(get_Wlist(Constant.SLOT_SECONDARY));
			if (wp.type_weapon == Constant.TYPE_SHOTGUN)
				return true;
		}
		else if (mode == ST_ROOM.MODE_PISTOL)
		{
			ST_WEAPON wp = UserData.get_WeaponId(get_Wlist(Constant.SLOT_SECONDARY));
			if (wp.type_weapon == Constant.TYPE_PISTOL)
				return true;
		}
		else if (mode == ST_ROOM.MODE_KNIFE)
		{
			return true;
		}
		// 수류탄 모드에서는 보조무기로 수류탄를 사용해야한다.
		else if (mode == ST_ROOM.MODE_GRENADE)
		{
			if (get_Wlist(Constant.SLOT_FOURTH) == Constant.WEAPON_GRENADE)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Casts each Hashtable entry in turn. message_blocked must be present as a boxed bool, since
	/// unboxing null throws, while a missing string entry just yields null. The invite flag is
	/// reset to false.
	/// </summary>
	public void kakao_init(System.Collections.Hashtable data, bool _is_Downlaod)
	{
		kakao_url = (string)data["profile_image_url"];
		kakao_name = (string)data["nickname"];
		kakao_id = (string)data["user_id"];
		kakao_friend_name = (string)data["friend_nickname"];
		kakao_blocked = (bool)data["message_blocked"];
		kakao_is_download = _is_Downlaod;
		kakao_is_invite = false;
	}

	/// <summary>
	/// Copies the social fields plus id, codename, clan mark, clan name and score; stats, slots and
	/// purchases are not copied.
	/// </summary>
	public void kakao_set_Data(ST_PLAYER st)
	{
		kakao_url = st.kakao_url;
		kakao_name = st.kakao_name;
		kakao_id = st.kakao_id;
		kakao_friend_name = st.kakao_friend_name;
		kakao_blocked = st.kakao_blocked;
		kakao_is_download = st.kakao_is_download;
		kakao_is_invite = st.kakao_is_invite;

		id = st.id;
		codename = st.codename;
		guild_mark[0] = st.guild_mark[0];
		guild_mark[1] = st.guild_mark[1];
		guild_mark[2] = st.guild_mark[2];
		guild_mark[3] = st.guild_mark[3];
		guild_name = st.guild_name;
		score = st.score;

		//RUN_TIME
		if(codename != null)
		{
			kakao_is_download = true;
			kakao_is_invite = false;
		}
	}

	/// <summary>
	/// True for codenames that begin with the literal prefix user; codename must not be null.
	/// </summary>
	public bool is_FirstUser()
	{
		if(codename.Length >= 4 && codename.Substring(0, 4) == "user")
			return true;

		return false;
	}
	

	/***************/
	public int get_Item(int ind)
	{
		switch(ind)
		{
		case 0:
			return ITEM_0;
		case 1:
			return ITEM_1;
		case 2:
			return ITEM_2;
		case 3:
			return ITEM_3;
		case 4:
			return ITEM_4;
		case 5:
			return ITEM_5;
		case 6:
			return ITEM_6;
		case 7:
			return ITEM_7;
		case 8:
			return ITEM_8;
		}

		return 0;
	}

	public void set_Item(int ind, int item_cnt)
	{
		switch(ind)
		{
		case 0:
			ITEM_0 = item_cnt;
			break;
		case 1:
			ITEM_1 = item_cnt;
			break;
		case 2:
			ITEM_2 = item_cnt;
			break;
		case 3:
			ITEM_3 = item_cnt;
			break;
		case 4:
			ITEM_4 = item_cnt;
			break;
		case 5:
			ITEM_5 = item_cnt;
			break;
		case 6:
			ITEM_6 = item_cnt;
			break;
		case 7:
			ITEM_7 = item_cnt;
			break;
		case 8:
			ITEM_8 = item_cnt;
			break;
		}
	}

	/// <summary>
	/// Each ITEM_n getter yields 0 when check_GameData rejects the pair at index n. The setter
	/// passes both array cells by ref, so set_GameData updates them together.
	/// </summary>
	public int ITEM_0
	{
		get
		{
			if(UserData.instance.check_GameData(item[0], _item[0]) == false)
				return 0;

			return item[0];
		}
		
		set
		{
			UserData.instance.set_GameData(ref item[0], ref _item[0], value);
		}
	}	
	
	public int ITEM_1
	{
		get
		{
			if(UserData.instance.check_GameData(item[1], _item[1]) == false)
				return 0;
			
			return item[1];
		}
		
		set
		{
			UserData.instance.set_GameData(ref item[1], ref _item[1], value);
		}
	}	
	
	public int ITEM_2
	{
		get
		{
			if(UserData.instance.check_GameData(item[2], _item[2]) == false)
				return 0;
			
			return item[2];
		}
		
		set
		{
			UserData.instance.set_GameData(ref item[2], ref _item[2], value);
		}
	}	
	
	public int ITEM_3
	{
		get
		{
			if(UserData.instance.check_GameData(item[3], _item[3]) == false)
				return 0;
			
			return item[3];
		}
		
		set
		{
			UserData.instance.set_GameData(ref item[3], ref _item[3], value);
		}
	}	

	public int ITEM_4
	{
		get
		{
			if(UserData.instance.check_GameData(item[4], _item[4]) == false)
				return 0;
			
			return item[4];
		}
		
		set
		{
			UserData.instance.set_GameData(ref item[4], ref _item[4], value);
		}
	}	

	public int ITEM_5
	{
		get
		{
			if(UserData.instance.check_GameData(item[5], _item[5]) == false)
				return 0;
			
			return item[5];
		}
		
		set
		{
			UserData.instance.set_GameData(ref item[5], ref _item[5], value);
		}
	}	
	
	public int ITEM_6
	{
		get
		{
			if(UserData.instance.check_GameData(item[6], _item[6]) == false)
				return 0;
			
			return item[6];
		}
		
		set
		{
			UserData.instance.set_GameData(ref item[6], ref _item[6], value);
		}
	}	
	
	public int ITEM_7
	{
		get
		{
			if(UserData.instance.check_GameData(item[7], _item[7]) == false)
				return 0;
			
			return item[7];
		}
		
		set
		{
			UserData.instance.set_GameData(ref item[7], ref _item[7], value);
		}
	}	
	
	public int ITEM_8
	{
		get
		{
			if(UserData.instance.check_GameData(item[8], _item[8]) == false)
				return 0;
			
			return item[8];
		}
		
		set
		{
			UserData.instance.set_GameData(ref item[8], ref _item[8], value);
		}
	}

	/// <summary>
	/// Index 0-3 maps onto WLIST_0..WLIST_3; other indexes read 0, and set_Wlist ignores them.
	/// </summary>
	public int get_Wlist(int ind)
	{
		switch(ind)
		{
		case 0:
			return WLIST_0;
		case 1:
			return WLIST_1;
		case 2:
			return WLIST_2;
		case 3:
			return WLIST_3;
		}
		
		return 0;
	}
	
	public void set_Wlist(int ind, int i_value)
	{
		switch(ind)
		{
		case 0:
			WLIST_0 = i_value;
			break;
		case 1:
			WLIST_1 = i_value;
			break;
		case 2:
			WLIST_2 = i_value;
			break;
		case 3:
			WLIST_3 = i_value;
			break;
		}
	}		

	// 메인무기
	public int WLIST_0
	{
		get
		{
			if(UserData.instance.check_GameData(wlist[0], _wlist_check[0]) == false)
				return 0;
			
			return wlist[0];
		}
		
		set
		{
			UserData.instance.set_GameData(ref wlist[0], ref _wlist_check[0], value);
		}
	}
	// 서브무기
	public int WLIST_1
	{
		get
		{
			if(UserData.instance.check_GameData(wlist[1], _wlist_check[1]) == false)
				return 0;
			
			return wlist[1];
		}
		
		set
		{
			UserData.instance.set_GameData(ref wlist[1], ref _wlist_check[1], value);
		}
	}

	// 3번째 보조무기
	public int WLIST_2
	{
		get
		{
			if(UserData.instance.check_GameData(wlist[2], _wlist_check[2]) == false)
				return 0;
			
			return wlist[2];
		}
		
		set
		{
			UserData.instance.set_GameData(ref wlist[2], ref _wlist_check[2], value);
		}
	}

	// 4번째 보조무기
	public int WLIST_3
	{
		get
		{
			if(UserData.instance.check_GameData(wlist[3], _wlist_check[3]) == false)
				return 0;
			
			return wlist[3];
		}
		
		set
		{
			UserData.instance.set_GameData(ref wlist[3], ref _wlist_check[3], value);
		}
	}

	/// <summary>
	/// Unlike get_Wlist, the index is used directly, so values outside 0-15 throw
	/// IndexOutOfRangeException.
	/// </summary>
	public int get_Elist(int ind)
	{
		if(UserData.instance.check_GameData(elist[ind], _elist_check[ind]) == false)
			return 0;
		
		return elist[ind];
	}
	
	public void set_Elist(int ind, int i_value)
	{
		UserData.instance.set_GameData(ref elist[ind], ref _elist_check[ind], i_value);
	}	

	/// <summary>
	/// Runs check_GameData on entries 1-4 and discards the results, then returns the backing array
	/// itself. Callers therefore see raw values, and writes to the array bypass set_Elist.
	/// </summary>
	public int[] ELIST
	{
		// RUN_TIME_CHECK
		get 
		{
			UserData.instance.check_GameData(elist[1], _elist_check[1]);
			UserData.instance.check_GameData(elist[2], _elist_check[2]);
			UserData.instance.check_GameData(elist[3], _elist_check[3]);
			UserData.instance.check_GameData(elist[4], _elist_check[4]);

			return elist;
		}
	}

	/// <summary>
	/// Matches on kakao_id only; kakao_id must already be set, because calling Equals on null
	/// throws.
	/// </summary>
	public bool Equls(string id)
	{
		if (kakao_id.Equals(id))
		{
			return true;
		}
		
		return false;
	}
}
