/*
 * Describes one game room: id, type, mode, state and map held in guarded properties, six seats
 * with user ids and statuses, and the ST_PLAYER objects of the occupants. init clears the room,
 * and init_Data refreshes it from a server packet and resets any ST_PLAYER whose id is no longer
 * seated. The lookup methods map between user ids, codenames, seat indexes and teams. In team and
 * clan rooms, seat order decides the team.
 */
using UnityEngine;

public class ST_ROOM : MonoBehaviour 
{
	public const int TYPE_NONE 			= 0;
	public const int TYPE_SINGLE 		= 1;
	public const int TYPE_TEAM			= 2;
	public const int TYPE_CLAN			= 3;	// 길드전
	public const int TYPE_PRACTICE		= 4;	// 연습모드
	
	public const int MODE_NORMAL		= 0;
	public const int MODE_SNIPER		= 1;
	public const int MODE_SHOTGUN 		= 2;
	public const int MODE_PISTOL		= 3;
	public const int MODE_KNIFE			= 4;
	public const int MODE_GRENADE		= 5;
	
	public const int STATE_READY		= 0;
	public const int STATE_PLAY			= 1;

	public const int MAP_FACTORY2		= 0;
	public const int MAP_NERVEGAS2		= 1;
	public const int MAP_SHANGHAI2		= 2;
	public const int MAP_SILO2			= 3;
	public const int MAP_TRAIN			= 4;
	public const int MAP_TUNNEL			= 5;
	public const int MAP_FORTRESS		= 6;
	public const int MAP_DATAROOM		= 7;
	public const int MAP_BUNKER			= 8;
	public const int MAP_PARK			= 9;
	public const int MAP_HARBOR			= 10;
	public const int MAP_FACTORY		= 11;
	public const int MAP_NERVEGAS		= 12;
	public const int MAP_SHANGHAI		= 13;
	public const int MAP_SILO			= 14;
	public const int MAP_RANDOM			= 100;

	public const int MAX_PLAYER 		= 6;

	public const int JOIN_IMPOSIBLE		= 0;
	public const int JOIN_POSIBLE		= 1;

	/// <summary>
	/// Each of these pairs with the float of the same name plus a leading underscore. Access them
	/// only through the upper-case properties, whose getters return 0 when check_GameData fails.
	/// </summary>
	private int id;
	private int type;
	private int mode;
	private int state;
	private int map;
	public int master;

	public int join_flag;
	public int[] user = new int[MAX_PLAYER];
	public int[] status = new int[MAX_PLAYER];
	public int hide;

	private float _id;
	private float _type;
	private float _mode;
	private float _state;
	private float _map;

	public string clan1 = string.Empty;
	public string clan2 = string.Empty;

	/// <summary>
	/// get_Data and get_BlankData read st.id or st.codename with foreach, so every slot must hold
	/// an ST_PLAYER before those methods are used.
	/// </summary>
	public ST_PLAYER[] player = new ST_PLAYER[MAX_PLAYER];

	/// <summary>
	/// Number of packets applied since init; is_ReceveData tests it.
	/// </summary>
	public int count_set;

	public int ID
	{
		get
		{
			if(UserData.instance.check_GameData(id, _id) == false)
				return 0;
			
			return id;
		}
		
		set
		{
			UserData.instance.set_GameData(ref id, ref _id, value);
		}
	}
	
	public int TYPE
	{
		get
		{
			if(UserData.instance.check_GameData(type, _type) == false)
				return 0;
			
			return type;
		}
		
		set
		{
			UserData.instance.set_GameData(ref type, ref _type, value);
		}
	}

	public int MODE
	{
		get
		{
			if(UserData.instance.check_GameData(mode, _mode) == false)
				return 0;
			
			return mode;
		}
		
		set
		{
			UserData.instance.set_GameData(ref mode, ref _mode, value);
		}
	}
	
	public int STATE
	{
		get
		{
			if(UserData.instance.check_GameData(state, _state) == false)
				return 0;
			
			return state;
		}
		
		set
		{
			UserData.instance.set_GameData(ref state, ref _state, value);
		}
	}
	
	public int MAP
	{
		get
		{
			if(UserData.instance.check_GameData(map, _map) == false)
				return 0;
			
			return map;
		}
		
		set
		{
			UserData.instance.set_GameData(ref map, ref _map, value);
		}
	}

	public void init()
	{
		ID = 0;
		// TYPE -1 matches none of the TYPE_ constants until a packet arrives.
		TYPE = -1;
		STATE = STATE_READY;
		MAP = MAP_FACTORY2;
		MODE = MODE_NORMAL;
		user = new int[MAX_PLAYER];
		status = new int[MAX_PLAYER];
		join_flag = 0;
		master = 0;
	
		for(int i=0;i<player.Length;i++)
		{
			// The player objects are kept and only their ids zeroed, so get_BlankData can hand
			// them out again.
			if(player[i] != null)
				player[i].id = 0;
		}

		count_set = 0;
	}

	public void init_Data(byte[] data)
	{
		// Byte layout: id 0, type 4, state 5, map 6, master 7, user ids 11-34, status bytes 35-40,
		// join flag 41, mode 45, clan names 46-65 and 66-85, pass 86.
		ID = Net.readInt(data, 0);

		switch(data[4])
		{
		case TYPE_SINGLE: TYPE = TYPE_SINGLE; break;
		case TYPE_TEAM: TYPE = TYPE_TEAM; break;
		default: TYPE = data[4]; break;
		}

		STATE = data[5];
		MAP = data[6];

		master = Net.readInt(data, 7);
		for(int i=0;i<MAX_PLAYER;i++)
		{
			user[i] = Net.readInt(data, 11+i*4);
			status[i] = data[35+i];
		}

		join_flag = Net.readInt(data, 41);
		MODE = data[45];

		clan1 = Net.readStringU(data, 46, 20);
		clan2 = Net.readStringU(data, 66, 20);

		int pass = Net.readInt(data, 86);		// PASS를 체크하는 중.... (0==Hide & 1==UnHide) , 2이상은 Pass 판단하자.
		// hide is 1 for any positive pass value and 0 otherwise.
		hide = (pass > 0 ? 1 : 0);
		if(pass > 1)
		{
			Debug.Log("Pass Data = "+pass);
		}

		count_set++;

		// Players whose id is no longer in user after this update are cleared with
		// set_UserInfo(null).
		for(int i=0;i<player.Length;i++)
		{
			if(player[i] == null || player[i].id == 0)
				continue;

			if(get_Index(player[i].id) < 0)
			{
				player[i].set_UserInfo(null);
			}
		}
	}

	public int get_Index(int _id)
	{
		for(int i=0;i<user.Length;i++)
		{
			if(_id == user[i])
				return i;
		}
		
		return -1;
	}
	
	/// <summary>
	/// Resolves the codename to a player and returns that player's seat; gives -1 when no player
	/// has the name or the player is not seated.
	/// </summary>
	public int get_Index(string _str)
	{
		for(int i=0;i<player.Length;i++)
		{
			if(player[i] == null)
				continue;
			
			if(_str == player[i].codename)
			{
				return get_Index(player[i].id);
			}
		}
		
		return -1;
	}

	public string get_PlayerName(int _id)
	{
		ST_PLAYER st_player = get_Data(_id);
		if(st_player != null)
			return st_player.codename;

		return null;
	}

	public ST_PLAYER get_Data(int pid)
	{
		// 0 marks an empty player object, so it is never matched.
		if(pid == 0)
			return null;
		
		foreach(ST_PLAYER st in player)
		{
			if(pid == st.id)
				return st;
		}		
		
		return null;
	}

	public ST_PLAYER get_Data(string codename)
	{
		foreach(ST_PLAYER st in player)
		{
			if(st.codename == codename)
				return st;
		}

		return null;
	}

	/// <summary>
	/// Returns the first player object with id 0, or null when every one is taken.
	/// </summary>
	public ST_PLAYER get_BlankData()
	{
		foreach(ST_PLAYER st in player)
		{
			if(st.id == 0)
				return st;
		}
		
		return null;
	}

	public int get_CountGamePlayers()
	{
		int result = 0;
		
		for(int i=0;i<user.Length;i++)
		{
			if(user[i] == 0)
				continue;
			
			// 5 == PLAY 중인 상태만 인원이 체크해서 반환.
			if(status[i] == 5)
			{
				result++;
			}
		}
		
		return result;
	}

	public int get_CountRoomPlayers()
	{
		int result = 0;
		
		for(int i=0;i<user.Length;i++)
		{
			if(user[i] == 0)
				continue;
			
			result++;
		}
		
		return result;
	}

	/// <summary>
	/// Team 0 always counts as 1, matching get_Team's result in single rooms. Empty seats make
	/// get_Team return -1, so they never match a team.
	/// </summary>
	public int get_CountTeamPlayer(int team)
	{
		int result = 0;
		if(team == 0)
		{
			return 1;
		}

		for(int i=0;i<user.Length;i++)
		{
			if(team == get_Team(user[i]))
			{
				// 5 == PLAY 중인 상태만 인원이 체크해서 반환.
				if(status[i] == 5)
				{
					result++;
				}
			}
		}
		
		return result;
	}

	public bool is_TeamRoom()
	{
		return (TYPE == TYPE_TEAM || TYPE == TYPE_CLAN) ? true : false;
	}

	/// <summary>
	/// Single rooms return 0 for any seated id. Team and clan rooms return 1 for even seats and 2
	/// for odd ones; e.g. seat 3 gives team 2. An id of 0, or one that holds no seat, gives -1.
	/// </summary>
	public int get_Team(int _id)
	{
		// 개인전에서는 무조건 0반환
		if(is_TeamRoom() == false)
		{
			for(int i=0;i<user.Length;i++)
			{
				if( _id == 0 || _id != user[i])
					continue;

				// 팀전이 아닐경우.
				return 0;
			}
		}
		else
		{
			for(int i=0;i<user.Length;i++)
			{
				if( _id == 0 || _id != user[i])
					continue;
				
				return (i%2 == 0 ? 1 : 2);
			}
		}

		return -1;
	}

	public Transform get_Player(int _id)
	{
		ST_PLAYER st_player = get_Data(_id);
		if(st_player == null)
			return null;
		
		return st_player.t_player;
	}

	public void set_ResetPlayer()
	{
		for(int i=0;i<MAX_PLAYER;i++)
		{
			if(player[i].t_player != null)
			{
				player[i].t_player = null;
				Debug.Log("t_player reset !!!!"); 
			}
		}
	}

	public bool is_ReceveData()
	{
		if(count_set > 0)
			return true;

		return false;
	}

	/// <summary>
	/// Returns -1 when the id holds no seat; an id of 0 matches the first empty seat.
	/// </summary>
	public int get_PlayerStatus(int _id)
	{
		for(int i=0;i<MAX_PLAYER;i++)
		{
			if(user[i] != _id)
				continue;

			return status[i];
		}

		return -1;
	}
}
