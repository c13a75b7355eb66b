/// <summary>
/// Reply type numbers as UI_Main.set_Packet routes them. Several names come from an older protocol
/// and do not match their request; the value is the Net.PK_* number the reply carries.
/// </summary>
public class Packet
{
	public const int DF_S_LOGIN_SELECT_JOIN_ACK				= 1;	// = PK_ACCOUNT
	public const int DF_S_LOGIN_ACK							= 2;	// = PK_LOGIN
	public const int DF_S_LOGIN_SELECT_ACK					= 3;	// = PK_CHANNEL
	public const int DF_S_USER_RECONNECT_ACK				= 4;	// = PK_NOTICE
	public const int DF_S_USER_INFO_PASS_WORD_CHANGE_ACK	= 5;	// = PK_PUSH
	public const int DF_S_LOGIN_SELECT_AUTH_ACK				= 6;	// = PK_CERTIFY
	public const int DF_S_LOGIN_SELECT_CHECK_ACK			= 16;	// = PK_VERSION
	public const int DF_S_LOGIN_CHANNEL_PERSON_ACK			= 9;	// = PK_CH_CHANNEL
	public const int DF_S_LOGIN_CHANNEL_ACK					= 17;	// = PK_SESSION
	public const int DF_S_DELETE_ACK						= 208;	// = PK_GAME_DATA
	public const int DF_S_LOGIN_SELECT_CEHCK_NAME_ACK		= 225;	// = PK_USER_INFO_INVENTORY
	public const int DF_S_MAIL_CONV_ACK						= 226;	// = PK_SHOP_CODE
	public const int DF_S_SEND_ROOM_EX						= 145;	// = PK_ROOMINFOCHANGE_EX
	public const int DF_S_ROOM_INVITE						= 52;	// = PK_ROOM_INVITE
	public const int DF_S_ROOM_JOIN_ACK						= 35;	// = PK_ROOMJOIN
	public const int DF_S_RANK_INFO_ACK						= 162;	// = PK_LETTER_DETAIL
	public const int DF_S_LETTER_CONTENT_SEND_ACK			= 160;	// = PK_LETTER_WRITE
	public const int DF_S_LETTER_LIST_USER_ACK				= 161;	// = PK_LETTER_LIST
	public const int DF_S_LETTER_DELETE_ACK					= 163;	// = PK_LETTER_DEL
	public const int DF_S_LETTER_CONTENT_RECEIVE_ACK		= 164;	// = PK_LETTER_GET
	public const int DF_S_GUILD_NONE						= 176;	// = PK_CLAN_CREAT
	public const int DF_S_MYINFO_CLAN_GRP_ACK				= 177;	// = PK_CLAN_DETAIL
	public const int DF_S_GUILD_CREATE_ACK					= 180;	// = PK_CLAN_MARK
	public const int DF_S_GUILD_INFO_ACK					= 181;	// = PK_CLAN_INFO
	public const int DF_S_GUILD_ADMIT_ACK					= 182;	// = PK_CLAN_CLASS
	public const int DF_S_GUILD_JOIN_ACK					= 183;	// = PK_CLAN_USERADD
	public const int DF_S_GUILD_DELETE_ACK					= 184;	// = PK_CLAN_DESTROY
	public const int DF_S_GUILD_SECESSION_ACK				= 185;	// = PK_CLAN_RENAME
	public const int DF_S_GUILD_MEMBER_NOTICE_ACK			= 192;	// = PK_BOARD_LIST
	public const int DF_S_GUILD_MEMBER_ACK					= 193;	// = PK_BOARD_ADD
	public const int DF_S_GUILD_LIST_ACK					= 209;	// = PK_RANK_USER
	public const int DF_S_GUILD_RANK_ACK					= 210;	// = PK_RANK_CLAN
	public const int DF_S_GUILD_SEARCH_ACK					= 213;	// = PK_LIST_CLAN
	public const int DF_S_USER_BUY_ACK						= 151;	// = PK_ITEM_GAME
	public const int DF_S_CATALOG_UPDATE					= 152;	// = PK_ITEM_INIT
	public const int DF_A_CASH_GOODS_CODE_ACK				= 153;	// = PK_ITEM_CODENAME
	public const int DF_S_BUY_CASH_GOODS_ACK				= 227;	// = PK_BUY_ITEM
	public const int DF_S_TEMP_BUY_CASH_GOODS_ACK			= 243;	// = PK_BUY_ITEM_V3
	public const int DF_A_CASH_GOODS_BUY					= 227;	// = PK_BUY_ITEM (inner error switch only)
	public const int DF_S_BUY_CASH_GOODS_BACKUP_BOMB_ACK	= 228;	// = PK_BUY_BOMB
	public const int DF_S_TUTORIAL_LEVELUP_ACK				= 229;	// = PK_TUTORIAL
	public const int DF_S_LEVELUP_REWARD_ACK				= 230;	// = PK_LEVELUP
	public const int DF_S_ROOM_READY_ACK					= 51;	// = PK_USER_LIST
	public const int DF_S_FRIEND_LIST_ACK					= 218;	// = PK_LIST_ROOM_FRIEND
	public const int DF_S_FRIEND_SEARCH_ACK					= 219;	// = PK_LIST_ROOM_LOBBY
	public const int DF_S_FRIEND_NOTICE_ACK					= 220;	// = PK_LIST_ROOM_CLAN
	public const int DF_S_FRIEND_REQUEST_ACK				= 221;	// = PK_LIST_KAKAO
	public const int DF_S_USER_OPTION_SAVE_ACK				= 222;	// = PK_RECOMMEND
	public const int DF_S_FRIEND_INFO_ACK					= 101;	// = PK_FRIEND_ADD
	public const int DF_S_USER_INFO_ACK						= 146;	// = PK_ROOMINFO_EX
	public const int DF_S_MYINFO_GRP_ACK					= 224;	// = PK_USERINFO
	public const int DF_S_USER_INFO_CHG_ACK					= 148;	// = PK_USERINFO_CHANGE_EX
	public const int DF_S_KICKOUT_ACK						= 254;	// = PK_QUIT
	public const int DF_S_ERROR_RESULT_ACK					= 255;	// = PK_ERROR
}
