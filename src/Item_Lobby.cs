using UnityEngine;

/*
	[Lobby Room Item]
	* one row of the lobby room list: shows its st_room
*/

public class Item_Lobby : MonoBehaviour
{
	public ST_ROOM		st_room;
	public SpriteText	txt_id;				/* room number						*/
	public SpriteText	txt_type;			/* single, team, clan, practice		*/
	public SpriteText	txt_mode;			/* game mode						*/
	public SpriteText	txt_count;			/* players in the room				*/
	public PackedSprite	img_map;			/* map image, clip named by map number	*/
	public PackedSprite	img_hide;			/* hidden room mark					*/

	// An empty slot (type 0) shows only its number.
	void Update()
	{
		bool is_room = st_room.TYPE > 0;
		// ID 0 shows blank.
		txt_id.Text		= (st_room.ID > 0) ? string.Empty+st_room.ID : string.Empty;
		txt_type.Text	= get_TypeName(st_room.TYPE);
		txt_mode.Text	= is_room ? get_ModeName(st_room.MODE) : string.Empty;
		txt_count.Text	= is_room ? st_room.get_CountRoomPlayers()+"/"+ST_ROOM.MAX_PLAYER : string.Empty;
		// The map clip is named by the map number as text; an empty slot plays "NONE".
		img_map.PlayAnim(is_room ? string.Empty+st_room.MAP : "NONE");
		img_hide.PlayAnim(st_room.hide > 0 ? "ON" : "OFF");
	}

	public static string get_TypeName(int type)
	{
		switch(type)
		{
		case ST_ROOM.TYPE_SINGLE:	return Language.getStr("TXT_BATTLE_SINGLE");
		case ST_ROOM.TYPE_TEAM:		return Language.getStr("TXT_BATTLE_TEAM");
		case ST_ROOM.TYPE_CLAN:		return Language.getStr("TXT_BATTLE_CLAN");
		case ST_ROOM.TYPE_PRACTICE:	return Language.getStr("TXT_BATTLE_PRACTICE");
		}
		// An unknown type shows blank, as for an empty slot.
		return string.Empty;
	}

	public static string get_ModeName(int mode)
	{
		switch(mode)
		{
		case ST_ROOM.MODE_SNIPER:	return Language.getStr("TXT_BATTLE_SNIPER");
		case ST_ROOM.MODE_SHOTGUN:	return Language.getStr("TXT_BATTLE_SHOTGUN");
		case ST_ROOM.MODE_PISTOL:	return Language.getStr("TXT_BATTLE_PISTOL");
		case ST_ROOM.MODE_KNIFE:	return Language.getStr("TXT_BATTLE_MELEE");
		case ST_ROOM.MODE_GRENADE:	return Language.getStr("TXT_BATTLE_GRENADE");
		}
		// Any unlisted mode, including 0, shows as normal.
		return Language.getStr("TXT_BATTLE_NORMAL");
	}
}
