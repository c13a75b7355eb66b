/*
 * A Unity TCP client for the game server: each send_ method packs its arguments into a
 * fixed-layout byte array, and write() frames it with a six-byte header, passes it through
 * MPNetwork.Encrypt and starts an asynchronous send. Incoming bytes pile up in rbuffer from a
 * socket callback thread; each complete frame is decrypted by MPNetwork.Decrypt and queued on the
 * synchronized rcv_list. Game code on the main thread polls get_ReceiveFlag for the type of the
 * oldest frame and then calls get_ReceiveData to take its payload. Update drives a heartbeat after
 * 30 seconds with no write, and request_id keeps user-info requests from being repeated while one
 * is pending.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// All integers and floats go over the wire in BitConverter's machine byte order, and the write and
/// read helpers below are the only places that convert between values and bytes.
/// </summary>
public class Net : MonoBehaviour
{
    /// <summary>
    /// Message types, written as a 16-bit value into bytes 4 and 5 of every frame and read back
    /// from the same place by get_ReceiveFlag.
    /// </summary>
    public const int PK_ACCOUNT = 1; // 계정등록
    public const int PK_LOGIN = 2; // 로그인
    public const int PK_CHANNEL = 3; // 채널접속 
    public const int PK_NOTICE = 4; // 공지사항
    public const int PK_PUSH = 5; // 푸시보내기
    public const int PK_CERTIFY = 6; // 인증
    public const int PK_CH_CHANNEL = 9; // 채팅 서버 주소 얻기
    public const int PK_VERSION = 16; // 버전체크
    public const int PK_SESSION = 17; // 재접속
    public const int PK_USERINFO_SEMI = 22; // 유저정보(약식)
    public const int PK_ROOMLIST = 32; // 방리스트
    public const int PK_ROOMJOIN = 35; // 방접속
    public const int PK_LOBBY_QUICK = 36; // 퀵조인

    public const int PK_ROOM_EXIT = 49; // 방나가기
    public const int PK_ROOMCHAT = 50; // 방채팅메세지
    public const int PK_USER_LIST = 51; // 방유저리스트
    public const int PK_ROOM_INVITE = 52; // 방초대하기

    public const int PK_PLAY = 64; // 게임진행 

    public const int PK_FRIEND_ADD = 101; // 친구추가
    public const int PK_FRIEND_DEL = 98; // 친구삭제
    public const int PK_KAKAO_ADD = 100; // 친구추가

    public const int PK_NOTICE_CHANNEL = 128; // 공지보내기

    public const int PK_ROOMCREAT_EX = 144; // 방만들기
    public const int PK_ROOMINFOCHANGE_EX = 145; // 방정보변경
    public const int PK_ROOMINFO_EX = 146; // 방정보
    public const int PK_PLAY_SCORE_EX = 147; // 점수기록
    public const int PK_USERINFO_CHANGE_EX = 148; // 장비및 캐릭터 아이템 변경
    public const int PK_LOBBY_QUICK_MAKE = 149; // 퀵매이크
    public const int PK_ITEM_GAME = 151; // 아이템 인벤정보 구매 (보유중인 정보만)
    public const int PK_ITEM_INIT = 152; // 아이템 초기화
    public const int PK_ITEM_CODENAME = 153; // 닉네임변경하기

    public const int PK_LETTER_WRITE = 160; // 편지보내기
    public const int PK_LETTER_LIST = 161; // 편지리스트
    public const int PK_LETTER_DETAIL = 162; // 편지내용
    public const int PK_LETTER_DEL = 163; // 편지삭제
    public const int PK_LETTER_GET = 164; // 아이템받기

    public const int PK_CLAN_CREAT = 176; // 클랜만들기
    public const int PK_CLAN_DETAIL = 177; // 클랜정보
    public const int PK_CLAN_MARK = 180; // 클랜마크변경
    public const int PK_CLAN_INFO = 181; // 클랜안내문변경
    public const int PK_CLAN_CLASS = 182; // 클랜계급변경 
    public const int PK_CLAN_USERADD = 183; // 클랜유저 가입
    public const int PK_CLAN_DESTROY = 184; // 클랜파괴
    public const int PK_CLAN_RENAME = 185; // 클랜이름변경

    public const int PK_BOARD_LIST = 192; // 게시판 목록
    public const int PK_BOARD_ADD = 193; // 게시판 글등록

    public const int PK_GAME_DATA = 208; // 게임데이터요청
    public const int PK_RANK_USER = 209; // 유저 랭킹
    public const int PK_RANK_CLAN = 210; // 클랜 랭킹
    public const int PK_LIST_CLAN = 213; // 클랜 검색

    public const int PK_LIST_ROOM_FRIEND = 218; // 친구리스트
    public const int PK_LIST_ROOM_LOBBY = 219; // lobby 리스트
    public const int PK_LIST_ROOM_CLAN = 220; // 클랜 리스트
    public const int PK_LIST_KAKAO = 221; // 카카오 리스트

    public const int PK_RECOMMEND = 222; // 추천인 입력

    public const int PK_USERINFO = 224; // 유저 정보
    public const int PK_USER_INFO_INVENTORY = 225; // 보유아이템 요청

    public const int PK_SHOP_CODE = 226; // 샵API 코드 가져오기 (PriceCode)
    public const int PK_BUY_ITEM = 227; // 아이템 구매하기 (무기,방어구, 모자)
    public const int PK_BUY_BOMB = 228; // 폭탄구매

    public const int PK_TUTORIAL = 229; // 튜토리얼 보상 

    public const int PK_LEVELUP = 230; // 레벨 업 보상 

    public const int PK_BUY_ITEM_V3 = 243; // 아이템 구매하기 (무기,방어구, 모자) 75골드지급

   
    /// <summary>
    /// Key strings for PK_GAME_DATA requests; send_GameData writes one into a 32-byte field, and
    /// send_GameData_Weapon sends SPK_DATA_WEPON that way.
    /// </summary>
    public const string SPK_DATA_OPEN = "GAME_SHOP_CONFIG2"; // 추가아이템 오픈설정
    public const string SPK_DATA_WEPON = "B_WEPON_DATA_P2"; // 무기사양 
    public const string SPK_DATA_EQUIP = "B_EQUIP_DATA_P1"; // 방어구,모자사양 
    public const string SPK_DATA_SC_CODENAME = "SC_CODENAME"; // 코드네임컬러 사양
    public const string SPK_DATA_SC_INIT = "SC_INIT"; // 초기화비용
    public const string SPK_DATA_SC_ITEM = "SC_ITEM"; // 아이템비용
    public const string SPK_DATA_CLAN_USERADD = "SC_CLAN_USERADD"; // 클랜초대비용
    public const string SPK_DATA_CLAN_CREAT = "SC_CLAN_CREAT"; // 클랜만들기비용
    public const string SPK_DATA_CLAN_MARK = "SC_MARK"; // 클랜마크비용
    public const string SPK_DATA_CLAN_RENAME = "SC_CLANNAME"; // 클랜이름변경비용
    public const string SPK_DATA_CHATTING_IP = "CHAT_SERVER_IP"; // 채팅서버 IP
    public const string SPK_DATA_CHATTING_PORT = "CHAT_SERVER_PORT"; // 채팅서버 Port
    public const string SPK_DATA_KAKAO_SP = "KAKAO_GIFT_REWORD_SP"; // 카카오SP
    public const string SPK_DATA_KAKAO_MSG = "KAKAO_MESSAGE"; // 카카오메세지
    public const string SPK_DATA_GAME_CONFIG = "GAME_CONFIG"; // GAME_CONFIG.ini
    
    /// <summary>
    /// Sent by heartBeat and left out of _dbg_write_count in SendComplete.
    /// </summary>
    public const int PK_HEAATBEAT = 238; // heartbeat
    public const int PK_QUIT = 254; // quit
    /// <summary>
    /// write puts this value (255) into both result-code bytes at the start of every outgoing
    /// frame.
    /// </summary>
    public const int PK_ERROR = 255; // error message

    /// <summary>
    /// Sub-types carried in the second int (offset 4) of PK_ROOMCHAT payloads, after the target id
    /// at offset 0.
    /// </summary>
    public const int SPK_PLAY = 0; // 게임진행
    public const int SPK_ROOM_REFRESH = 1; // KICK,SWAP 새로고침
    public const int SPK_ROOM_BAN_PLAYER = 3; // 강퇴
    public const int SPK_ROOM_CLAN_INVITE = 4; // 클랜원 초대?
    public const int SPK_GAME_HIT = 20; // 피격전달
    public const int ERROR_LOGIN = 1;
    public const int ERROR_DISCONNECT = 2;
    /// <summary>
    /// Every frame also starts with a two-byte result code before these four bytes, so payloads
    /// begin at offset HEADER_SIZE + 2 = 6.
    /// </summary>
    public const int HEADER_SIZE = 4; // length(2) + type(2)
    /// <summary>
    /// 46 = id 4 + hp 4 + position 12 + sight 8 + six flags + eight counters, plus the 4-byte play
    /// time that send_Game writes only when player.main is set.
    /// </summary>
    public const int PK_PLAY_LEN = 46;
    public const int M_SOCKET_NOT_RECEIVE = 0; // get_ReceiveFlag on an empty queue
    public const int M_SOCKET_IS_DISCONNECT = 0; // isConnect when not connected
    public const int DF_S_ROOM_JOIN = 35; // = PK_ROOMJOIN, failed room join
    public const int DF_S_ROOM_QUICK_JOIN = 36; // = PK_LOBBY_QUICK, failed quick join
    public const int DF_S_LETTER_CONTENT_RECEIVE_ACK = 164; // = PK_LETTER_GET, failed letter claim
    public const int DF_A_IOS_PURCHASE_ERROR = 243; // = PK_BUY_ITEM_V3, failed purchase
    public const int DF_MSG_ERR_INVALID_USER = 2001; // error reasons
    public const int DF_MSG_ERR_INVALID_PASSWORD = 2002;
    public const int DF_MSG_ERR_INVALID_AUTH = 2003;
    public const int DF_MSG_ERR_INVALID_MONEY = 2004;

    /// <summary>
    /// Written into the 82-byte PK_SESSION payload by send_Session, so it must be set before that
    /// call.
    /// </summary>
    public string str_session = null;
    public string str_notice = null;
    /// <summary>
    /// Defaults for a login connection; Connect itself takes the address and port as arguments.
    /// </summary>
    public static string IP_LOGIN = Constant.IP_SERVER;
    public static int PORT_LOGIN = 35000;
    /// <summary>
    /// The current socket. Connect replaces it, and the send and receive callbacks compare against
    /// it to ignore sockets that have since been replaced.
    /// </summary>
    Socket sock = null;
    /// <summary>
    /// Count of raw, still-encrypted bytes held at the front of rbuffer; ReceiveComplete raises it
    /// and ReceiveProcess lowers it by each frame it takes off.
    /// </summary>
    public int rbuffer_cnt = 0;
    public byte[] rbuffer = null;
    /// <summary>
    /// Decrypted frames, oldest first; each entry still holds its result code, length and type
    /// before the payload.
    /// </summary>
    public ArrayList rcv_list;
    /// <summary>
    /// Five slots of user ids with a PK_USERINFO request in flight; a slot holding 0 is free.
    /// </summary>
    public int[] request_id = new int[5];

    /// <summary>
    /// Statistics only: frames read and written and bytes received and sent, none of which steer
    /// any logic here.
    /// </summary>
    public int _dbg_read_count = 0;
    public int _dbg_write_count = 0;
    public int _dbg_cnt_send = 0;
    public int _dgb_cnt_receive = 0;
    /// <summary>
    /// Seconds since the last write on a connected socket; heartBeat compares it with 30 and write
    /// sets it back to 0.
    /// </summary>
    float _time_heartbeat = 0;
    /// <summary>
    /// Set by send_FriendAdd and used by send_Letter_AddFriendNoti as the letter's recipient.
    /// </summary>
    public string receiveFriend = null;

    /// <summary>
    /// Largest length field seen by get_ReceiveData so far, with the first byte of that frame's
    /// type field in _Ptype.
    /// </summary>
    public int _Pcount = 0;
    public int _Ptype = 0;
    /// <summary>
    /// Code page 65001 is UTF-8, so writeStringU and writeString produce the same bytes; this
    /// instance is shared by every U helper and get_Encoding.
    /// </summary>
    private static Encoding enc = Encoding.GetEncoding(65001);
    public Net()
    {
    }
    /// <summary>
    /// reset runs here so rcv_list and rbuffer exist before any poll, even if Connect is never
    /// called; get_ReceiveFlag reads rcv_list.Count without a null check.
    /// </summary>
    void Awake()
    {
        reset();
    }
    void reset()
    {
        // Holds undecrypted input, up to 20480 bytes at a time, until a whole frame is present.
        rbuffer = new byte[20480];
        rcv_list = ArrayList.Synchronized(new ArrayList());    // filled by the receive callback thread, emptied by the frame
        rbuffer_cnt = 0;
        request_id = new int[5];    // no reply to an earlier connection's request comes on a new one
    }
    void Start()
    {

    }

    /// <summary>
    /// Returns early when a socket is already connected. Otherwise it resets the receive state and
    /// blocks in a synchronous connect, then posts the first asynchronous receive. Any exception is
    /// logged, closes the new socket and is reported as false.
    /// </summary>
    public bool Connect(string ip, int port)
    {
        Debug.Log("Connect(" + ip + "," + port + "," + isConnect());

        // Only a socket that reports Connected counts; a closed socket left in sock falls through
        // and is replaced.
        if (isConnect() == 1) return true;
        try
        {
            // The buffers are reset before the new socket exists, so bytes left from a previous
            // connection can't be glued onto the first frame of this one.
            reset();

            if (sock != null) Debug.Log("Connect @@@:" + sock.Connected);
            sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            if (sock == null)
            {
                Debug.Log("Connect - Sock null");
                return false;
            }

            // Blocks the calling thread until the TCP handshake ends or fails; a failure raises an
            // exception and is handled in the catch below.
            sock.Connect(ip, port);
            Debug.Log("Socket Connect Success !!!!" + sock.Connected);
            // The socket itself is the async state, so ReceiveComplete can tell a callback for
            // this socket from one for a socket opened later.
            sock.BeginReceive(rbuffer, 0, rbuffer.Length, SocketFlags.None, ReceiveComplete, sock);
            return true;
        }
        catch (Exception e)
        {
            Debug.Log("Socket Connect Fail !!!!" + e.Message);
            if (sock != null) sock.Close();
        }
        return false;
    }

    /// <summary>
    /// Returns 1 or 0 rather than bool; 0 is the same value as M_SOCKET_IS_DISCONNECT.
    /// </summary>
    public int isConnect()
    {
        if (sock == null) return 0;
        if (!sock.Connected) return 0;
        return 1;
    }

    void Update()
    {
        // Called every frame; heartBeat returns at once when there is no connected socket.
        heartBeat();
    }

    /// <summary>
    /// Builds the 104-byte PK_ACCOUNT payload from fixed fields: type byte at 0, app type at 1-2,
    /// UDID from 3 (40 bytes), Kakao id from 43 (40 bytes), push flag at 83 and the value from
    /// Popup_Cash.getMin() from 84 (20 bytes). Bytes not written stay zero.
    /// </summary>
    public void send_Account()
    {
        // Type is 2 when Constant.is_Kakao() is true, otherwise 1; send_Login uses the same rule.
        int type = Constant.is_Kakao() ? 2 : 1;
        string UDID = Constant.get_UDID();
        string KAKAO_ID = Constant.get_KakaoID();

        byte[] data = new byte[104];
        {
            data[0] = (byte)type;
            writeString(data, 1, "KA");  //App Type
            writeString(data, 3, UDID); //UDID

            if (KAKAO_ID != null && KAKAO_ID != string.Empty)
                writeString(data, 43, KAKAO_ID);

            writeString(data, 83, "N"); //PermissionPush
            // Array.Copy throws when a string's UTF-8 bytes run past the end of data, so this
            // field must encode to at most 20 bytes.
            writeStringU(data, 84, Popup_Cash.getMin()); //Pkey
        }
        write(PK_ACCOUNT, data);
        Debug.Log("[SEND] PK_ACCOUNT flag = " + PK_ACCOUNT + " TYPE = " + type + " UDID = " + UDID + "  kakao = " + KAKAO_ID);
    }

    /// <summary>
    /// 81-byte PK_LOGIN payload: type byte at 0, UDID from 1 up to 40 bytes, Kakao id from 41 up to
    /// 40 bytes; an empty or null Kakao id leaves its field zero.
    /// </summary>
    public void send_Login()
    {
        int type = Constant.is_Kakao() ? 2 : 1;
        string UDID = Constant.get_UDID();
        string KAKAO_ID = Constant.get_KakaoID();

        byte[] data = new byte[81];
        {
            data[0] = (byte)type;
            writeString(data, 1, UDID); //UDID
            if (KAKAO_ID != null && KAKAO_ID != string.Empty)
                writeString(data, 41, KAKAO_ID);
        }
        write(PK_LOGIN, data);
        Debug.Log("[SEND] PK_LOGIN flag = " + PK_LOGIN + " TYPE = " + type + " UDID = " + UDID + "  kakao = " + KAKAO_ID);
    }

    /// <summary>
    /// No payload; write sends just the six-byte header.
    /// </summary>
    public void send_Channel()
    {
        // N채널/G채널
        write(PK_CHANNEL, null);
    }

    public void send_Channel_Lobby()
    {
        // 채팅서버 주소 받기
        write(PK_CH_CHANNEL, null);
    }

    /// <summary>
    /// Payload is only the two app-type bytes at offset 0.
    /// </summary>
    public void send_Notice()
    {
        byte[] data = new byte[2];
        {
            writeString(data, 0, "KA");
        }
        write(PK_NOTICE, data);
    }

    /// <summary>
    /// The buffer is sized by the key's character count, which matches its UTF-8 byte count only
    /// when every character is ASCII.
    /// </summary>
    public void send_Push_C2DM(string _key)
    {
        byte[] data = new byte[_key.Length];
        {
            writeString(data, 0, _key);
        }
        write(PK_PUSH, data);
        Debug.Log("[SEND] PK_PUSH = " + _key);
    }

    /// <summary>
    /// 61 bytes: a type byte at 0, the id from 1 and the password from 31, each in a 30-byte field.
    /// </summary>
    public void send_Certify(int type, string _id, string _pass)
    {
        byte[] data = new byte[61];
        {
            type = 0;
            // type(1) + account name/email(30) + password(30)
            writeByte(data, 0, type);
            writeStringU(data, 1, _id);
            writeStringU(data, 31, _pass);
        }
        write(PK_CERTIFY, data);
    }

    /// <summary>
    /// Sends a fixed version number as an int at offset 0 followed by two app-type bytes at offset
    /// 4.
    /// </summary>
    public void send_Version()
    {
        byte[] data = new byte[6];
        {
            writeInt(data, 0, 103);
            writeStringU(data, 4, "KA");
        }
        write(PK_VERSION, data);
        Debug.Log("[SEND] PK_VERSION flag = " + PK_VERSION + "," + 103);
    }

    /// <summary>
    /// str_session must be non-null: Encoding.GetBytes throws ArgumentNullException on null, and
    /// that would surface from writeString here.
    /// </summary>
    public void send_Session()
    {
        byte[] data = new byte[82];
        {
            writeString(data, 0, str_session);
        }
        write(PK_SESSION, data);
    }

    /// <summary>
    /// At most one request per id is in flight: a pending id returns without sending, and
    /// get_ReceiveFlag clears the slot when the PK_USERINFO reply arrives.
    /// </summary>
    public void send_UserInfo(int id)
    {
        if (is_Requesting(id) == true)
            return;

        // When all five slots are taken the id is not recorded, but the request is still sent
        // below.
        add_RequestInfo(id);

        byte[] data = new byte[4];
        {
            writeInt(data, 0, id);
        }
        write(PK_USERINFO, data);
    }

    /// <summary>
    /// Linear scan over the five slots; true when any slot holds id.
    /// </summary>
    public bool is_Requesting(int id)
    {
        for (int i = 0; i < request_id.Length; i++)
        {
            if (request_id[i] == id)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Stores id in the first slot holding 0 and stops, so one id takes at most one slot per call;
    /// a full table is left unchanged.
    /// </summary>
    private void add_RequestInfo(int id)
    {
        for (int i = 0; i < request_id.Length; i++)
        {
            if (request_id[i] == 0)
            {
                request_id[i] = id;
                break;
            }
        }
    }

    /// <summary>
    /// Frees only the first slot holding id, which is enough because add_RequestInfo is called only
    /// after is_Requesting has found no existing slot.
    /// </summary>
    public void del_RequestInfo(int id)
    {
        for (int i = 0; i < request_id.Length; i++)
        {
            if (request_id[i] == id)
            {
                request_id[i] = 0;
                break;
            }
        }
    }

    /// <summary>
    /// Unlike send_UserInfo, this request is not tracked in request_id and can be repeated freely.
    /// </summary>
    public void send_UserInfoSemi(int id)
    {
        byte[] data = new byte[4];
        {
            writeInt(data, 0, id);
        }
        write(PK_USERINFO_SEMI, data);
    }

    /// <summary>
    /// Writes the weapon ids from get_Wlist, then ELIST, as consecutive ints from offset 0 into an
    /// 80-byte buffer.
    /// </summary>
    public void send_UserInfoChange_Ex(ST_PLAYER pinfo)
    {
        // 80 bytes hold 20 ints, so wlist.Length plus ELIST.Length must not exceed 20 or
        // writeInt's Array.Copy throws; unused trailing ints stay 0.
        byte[] data = new byte[80];
        int index = 0;

        for (int i = 0; i < pinfo.wlist.Length; i++)
        {
            writeInt(data, index, pinfo.get_Wlist(i));
            index += 4;
        }

        for (int i = 0; i < pinfo.ELIST.Length; i++)
        {
            writeInt(data, index, pinfo.ELIST[i]);
            index += 4;
        }
        write(PK_USERINFO_CHANGE_EX, data);
    }

    public void send_UserInfoInventory()
    {
        write(PK_USER_INFO_INVENTORY, null);
    }

    /// <summary>
    /// 12 bytes: user id int at 0, type at 4, state fixed at 0 at 5, map at 6, mode at 7, hide int
    /// at 8. Note map goes before mode even though mode comes first in the argument list.
    /// </summary>
    public void send_RoomCreat_Ex(int id, int type, int mode, int map, int hide)
    {
        byte[] data = new byte[12];
        {
            writeInt(data, 0, id); // User id
            data[4] = (byte)type; // Room type
            data[5] = 0; // Room state
            data[6] = (byte)map; // map index
            data[7] = (byte)mode; // mode (0:tdm,1:dm)
            writeInt(data, 8, hide); // hide
        }
        write(PK_ROOMCREAT_EX, data);
    }

    public void send_RoomJoin(int room_key)
    {
        byte[] data = new byte[4];
        {
            writeInt(data, 0, room_key);
        }
        write(PK_ROOMJOIN, data);
        Debug.Log("---send room join----"+room_key);
    }

    public void send_Lobby_Quick()
    {
        write(PK_LOBBY_QUICK, null);
    }

    public void send_Lobby_QuickMake()
    {
        write(PK_LOBBY_QUICK_MAKE, null);
        Debug.Log("SEND Quck make!!!!");
    }

    public void send_BuyItem_Buf()
    {
        write(PK_ITEM_GAME, null);
    }

    public void send_BuyItem_Init()
    {
        write(PK_ITEM_INIT, null);
    }

    public void send_BuyItem_Nick(string _name)
    {
        byte[] data = new byte[20];
        {
            writeStringU(data, 0, _name);
        }
        write(PK_ITEM_CODENAME, data);
    }

    public void send_RoomList(int start, int num)
    {
        byte[] data = new byte[8];
        {
            writeInt(data, 0, start);
            writeInt(data, 4, num);
        }
        write(PK_ROOMLIST, data);
    }

    public void send_RoomInfo_Ex(int room_key)
    {
        byte[] data = new byte[4];
        {
            writeInt(data, 0, room_key);
        }
        write(PK_ROOMINFO_EX, data);
    }

    /// <summary>
    /// 18-byte layout: room key int 0-3, five single bytes 4-8, isJoin int 9-12, mode byte 13, hide
    /// int 14-17.
    /// </summary>
    public void send_RoomInfoChange_Ex(int room_key, int type, int state, int map, int ind, int status, int isJoin, int mode, int hide)
    {
        // The (byte) casts keep only the low 8 bits, so for example a map value of 300 arrives as
        // 44.
        byte[] data = new byte[18];
        {
            writeInt(data, 0, room_key);
            data[4] = (byte)type;  // 방 공개설정
            data[5] = (byte)state;  // 방 상태
            data[6] = (byte)map;    // 맵
            data[7] = (byte)ind;    // 인원
            data[8] = (byte)status; // 인원 상태값 요청(0x64) 을 보내면, 현재방의 인원상태값 리턴
            writeInt(data, 9, isJoin);   // 개인 설정 설정값.
            data[13] = (byte)mode; // 게임모드 [0:TDM, 1:DM] 
            writeInt(data,14, hide);
        }
        write(PK_ROOMINFOCHANGE_EX, data);
    }

    public void send_RoomExit(int id)
    {
        byte[] data = new byte[4];
        {
            writeInt(data, 0, id);
        }
        write(PK_ROOM_EXIT, data);
    }

    /// <summary>
    /// Sent as a PK_ROOMCHAT packet whose second int is 0, the same value as SPK_PLAY; layout is
    /// two zero ints, hitter id at 8, kill type byte at 12 and weapon int at 13, 17 bytes in all.
    /// </summary>
    public void send_GameKillType(int wid, int hitter, int hit_type)
    {
        byte[] data = new byte[17];
        {
            writeInt(data, 0, 0); // 강퇴유저 : 사용안함.
            writeInt(data, 4, 0); // 강퇴사유 : 사용안함.
            writeInt(data, 8, hitter); // 적 유저아이디
            data[12] = (byte)hit_type; // 킬타입 [0:kill, 1:multi_kill, 2:big_kill, 3:center_kill, 4:double_kill, 5:headshot] 
            writeInt(data, 13, wid); // 현재 사용중인 무기번호 
        }
        write(PK_ROOMCHAT, data);
    }

    public void send_PlayerRefresh(int id)
    {
        byte[] data = new byte[8];
        {
            writeInt(data, 0, id); // Target id
            writeInt(data, 4, SPK_ROOM_REFRESH); // type
        }
        write(PK_ROOMCHAT, data);
    }

    /// <summary>
    /// 33 bytes: target 0, SPK_GAME_HIT 4, shooter 8, head flag byte 12, remaining hp float 13,
    /// position floats 17-28, weapon int 29-32.
    /// </summary>
    public void send_GameHIt(int wid, int id_target, int id_shooter, bool isHead, float hp, Vector3 pos)
    {
        byte[] data = new byte[33];
        {
            writeInt(data, 0, id_target); // Target id
            writeInt(data, 4, SPK_GAME_HIT); // type
            writeInt(data, 8, id_shooter); // Shooter id
            writeByte(data, 12, (isHead == true) ? 1 : 0); // Bullet type
            writeFloat(data, 13, hp); // Target 남은체력량
            writeVector3(data, 17, pos);
            writeInt(data, 29, wid);
        }
        write(PK_ROOMCHAT, data);
    }

    /// <summary>
    /// Same 8-byte PK_ROOMCHAT shape as send_PlayerRefresh and send_RoomClanInvite; only the
    /// sub-type int at offset 4 differs.
    /// </summary>
    public void send_RoomBanPlayer(int id)
    {
        byte[] data = new byte[8];
        {
            writeInt(data, 0, id); // Target id
            writeInt(data, 4, SPK_ROOM_BAN_PLAYER); // type
        }
        write(PK_ROOMCHAT, data);
    }

    public void send_RoomClanInvite(int id)
    {
        byte[] data = new byte[8];
        {
            writeInt(data, 0, id); // Target id
            writeInt(data, 4, SPK_ROOM_CLAN_INVITE); // type
        }
        write(PK_ROOMCHAT, data);
    }

    public void send_RoomInvite(int id)
    {
        byte[] data = new byte[4];
        {
            writeInt(data, 0, id); // Target id
        }
        write(PK_ROOM_INVITE, data);
        Debug.Log("Invite user id = " + id);
    }

    /// <summary>
    /// The buffer is sized by the encoded byte count, so a notice with multi-byte characters fits
    /// exactly; for example "공지" is 6 bytes.
    /// </summary>
    public void send_NoticeChannel(string str)
    {
        int size = enc.GetByteCount(str);
        byte[] data = new byte[size];
        {
            writeStringU(data, 0, str); // 공지내용(한글)
        }
        write(PK_NOTICE_CHANNEL, data);
        Debug.Log("SEND Notice Channel = " + str);
    }

    /// <summary>
    /// Packs one snapshot of the local player into the fixed PK_PLAY_LEN layout, advancing pos by
    /// each field's width.
    /// </summary>
    public void send_Game(s_Player player)
    {
        s_Player_Info info = player.info;
        PlayerBuffer buf = player.state;
        // Nothing is sent while either part of the player is missing.
        if (info == null || buf == null) return;
        // A position still exactly at Vector3.zero is treated as not yet placed, so no PK_PLAY
        // frame goes out.
        if (buf.info_position == Vector3.zero) return;

        // Before the optional play time, pos reaches 42; with player.main set it ends at 46,
        // otherwise bytes 42-45 stay zero and the frame length stays 46.
        byte[] data = new byte[PK_PLAY_LEN];
        int pos = 0;
        {
            writeInt(data, pos, player.player_data.id);
            pos += 4;
            writeFloat(data, pos, buf.into_hp);
            pos += 4;
            writeVector3(data, pos, buf.info_position);
            pos += 12;
            writeVector2(data, pos, buf.info_sight);
            pos += 8;
            writeBool(data, pos, buf.btn_Stand);
            pos += 1;
            writeBool(data, pos, buf.btn_Jump);
            pos += 1;
            writeBool(data, pos, buf.btn_Fire);
            pos += 1;
            writeBool(data, pos, buf.btn_Throw);
            pos += 1;
            writeBool(data, pos, buf.btn_Reload);
            pos += 1;
            writeBool(data, pos, buf.btn_Run);
            pos += 1;
            writeByte(data, pos, buf.sel_weapon);
            pos += 1;
            writeByte(data, pos, buf.BULLETS_W1);
            pos += 1;
            writeByte(data, pos, buf.BULLETS_W2);
            pos += 1;
            writeByte(data, pos, buf.isKnife);
            pos += 1;
            writeByte(data, pos, info.CNT_KILL);
            pos += 1;
            writeByte(data, pos, info.CNT_DEATH);
            pos += 1;
            writeByte(data, pos, info.CNT_TEAM_RED);
            pos += 1;
            writeByte(data, pos, info.CNT_TEAM_BLUE);
            pos += 1;

            // UI_Control.instance must exist whenever player.main is set, since its PLAY_TIME is
            // read here.
            if (player.main != null)
            {
                writeFloat(data, pos, UI_Control.instance.PLAY_TIME);
                pos += 4;
            }
        }
        write(PK_PLAY, data);
    }

    /**
	 * 게임승리시 정보 업로드
	 * @param lev
	 * @param time_play
	 * @param type
	 * @param mode
	 * @param win
	 * @param num_player
	 * @param num_enemy
	 * @param buy_item
	 * @param rank
	 * @param info
	 */
    public void send_GameScore_Ex(int lev, int time_play, int type, int mode, int win, int num_player, int num_enemy, int buy_item, int rank, s_Player_Info info)
    {
        // Eighteen consecutive ints, 4 bytes each, at offsets 0 to 68, for 72 bytes.
        byte[] data = new byte[72];
        {
            writeInt(data, 0, lev); // [play] user level
            writeInt(data, 4, time_play); // [play] play time
            writeInt(data, 8, type); // [play] play type : 0(게스트), 1(랜덤매치), 2(방들어옴), 3(방만듬)
            writeInt(data, 12, mode); // [play] game mode : 0(tdm), 1(dm)
            writeInt(data, 16, win); // game result(2:win,3:lose,4:draw)
            writeInt(data, 20, num_player); // play user
            writeInt(data, 24, num_enemy); // play enemy
            writeInt(data, 28, buy_item);
            writeInt(data, 32, rank);
            writeInt(data, 36, info.CNT_KILL); // 킬수
            writeInt(data, 40, info.CNT_HEADSHOT); // 헤드샷수
            writeInt(data, 44, info.CNT_DOUBLE); // 더블킬수
            writeInt(data, 48, info.CNT_MULTI); // 멀티킬수
            writeInt(data, 52, info.CNT_SPECIAL); // 특수무기킬수
            writeInt(data, 56, info.CNT_GRENADE); // 수류탄킬수
            writeInt(data, 60, info.CNT_DEATH); // 데스수
            writeInt(data, 64, info.CNT_SUISIDE); // 자살수
            writeInt(data, 68, info.CNT_TEAMKILL); // 팀킬수
        }
        write(PK_PLAY_SCORE_EX, data);
    }

    /// <summary>
    /// An empty PK_HEAATBEAT frame; like any write on a connected socket, it resets
    /// _time_heartbeat.
    /// </summary>
    public void send_HeartBeat()
    {
        write(PK_HEAATBEAT, null);
    }

    /// <summary>
    /// Flag byte 1 then the id as decimal text from offset 1, up to 20 bytes; for example 12345
    /// goes out as the five bytes of "12345".
    /// </summary>
    public void send_FriendAdd(int id, string codename)
    {
        byte[] data = new byte[21];
        {
            data[0] = 1;
            writeString(data, 1, "" + id);
        }
        write(PK_FRIEND_ADD, data);
        Debug.Log("friend add id == " + "" + id);
        // Kept so send_Letter_AddFriendNoti can address the follow-up letter to this friend.
        receiveFriend = codename;
    }

    /// <summary>
    /// Flag byte 2 marks this overload; the string is both sent and remembered as receiveFriend.
    /// </summary>
    public void send_FriendAdd(string str)
    {
        byte[] data = new byte[21];
        {
            data[0] = 2;
            writeString(data, 1, str);
        }
        write(PK_FRIEND_ADD, data);
        receiveFriend = str;
    }

    public void send_FriendDel(int id)
    {
        byte[] data = new byte[4];
        {
            writeInt(data, 0, id);
        }
        write(PK_FRIEND_DEL, data);
    }

    /// <summary>
    /// One 8-byte long per ST_PLAYER component on kakao_app_list, so three friends give a 24-byte
    /// payload; nothing is sent for an empty list.
    /// </summary>
    public void send_KakaoAdd()
    {
        ST_PLAYER[] list = UserData.instance.kakao_app_list.GetComponents<ST_PLAYER>();
        if (list == null || list.Length == 0) return;

        byte[] data = new byte[list.Length * 8];
        for (int i = 0; i < list.Length; i++)
        {
            // long.Parse throws FormatException on a non-numeric id or ArgumentNullException on
            // null, and the method stops before anything is sent.
            long kakao_id = long.Parse(list[i].kakao_id);
            writeLong(data, i * 8, kakao_id);
        }
        write(PK_KAKAO_ADD, data);
    }

    /// <summary>
    /// 328 bytes: type int at 0, data int at 4, sender from 8 (20 bytes), info text from 28 (up to
    /// 300 bytes).
    /// </summary>
    public void send_Letter_Add(ST_LETTER letter)
    {
        string from = UserData.instance.my_data.codename;
        byte[] data = new byte[328];
        {
            writeInt(data, 0, letter.type);
            writeInt(data, 4, letter.data);
            writeStringU(data, 8, letter.sender);
            writeStringU(data, 28, letter.info);
        }
        write(PK_LETTER_WRITE, data);
        Debug.Log("[SEND] PK_LETTER_WRITE:" + letter.type + ":" + letter.data + ":" + letter.sender + ":" + letter.info);
    }

    /// <summary>
    /// Needs a prior send_FriendAdd, because receiveFriend supplies the recipient field at offset
    /// 8.
    /// </summary>
    public void send_Letter_AddFriendNoti()
    {
        string from = UserData.instance.my_data.codename;
        byte[] data = new byte[328];
        writeInt(data, 0, 0x00); // type
        writeInt(data, 4, 0x00); // data
        writeStringU(data, 8, receiveFriend);
        // The info text is the sender's codename, "::", then the localized "friend add" string.
        string str = from + "::"+Constant.TXT("friend add");
        writeStringU(data, 28, str); // info
        write(PK_LETTER_WRITE, data);
        Debug.Log("[SEND] PK_LETTER_WRITE" + str);
    }

    public void send_Letter_List()
    {
        write(PK_LETTER_LIST, null);
    }

    /// <summary>
    /// Only the letter's id is sent; send_Letter_DetailID does the same from a bare id.
    /// </summary>
    public void send_Letter_Detail(ST_LETTER letter)
    {
        byte[] data = new byte[4];
        {
            writeInt(data, 0, letter.id);
        }
        write(PK_LETTER_DETAIL, data);
    }

    public void send_Letter_DetailID(int letter)
    {
        byte[] data = new byte[4];
        {
            writeInt(data, 0, letter);
        }
        write(PK_LETTER_DETAIL, data);
    }

    public void send_Letter_Delete(ST_LETTER letter)
    {
        byte[] data = new byte[4];
        {
            writeInt(data, 0, letter.id);
        }
        write(PK_LETTER_DEL, data);
    }

    public void send_Letter_DeleteID(int letter)
    {
        byte[] data = new byte[4];
        {
            writeInt(data, 0, letter);
        }
        write(PK_LETTER_DEL, data);
    }

    public void send_Letter_Get(ST_LETTER letter)
    {
        byte[] data = new byte[4];
        {
            writeInt(data, 0, letter.id);
        }
        write(PK_LETTER_GET, data);
    }

    public void send_Letter_GetID(int letterid)
    {
        byte[] data = new byte[4];
        {
            writeInt(data, 0, letterid);
        }
        write(PK_LETTER_GET, data);
    }

    /// <summary>
    /// Clan name in a 20-byte field; a longer UTF-8 encoding makes Array.Copy throw.
    /// </summary>
    public void send_Clan_Creat(string _name)
    {
        byte[] data = new byte[20];
        {
            writeStringU(data, 0, _name);
        }
        write(PK_CLAN_CREAT, data);
    }

    public void send_Clan_Detail(int _id)
    {
        byte[] data = new byte[4];
        {
            writeInt(data, 0, _id);
        }
        write(PK_CLAN_DETAIL, data);
    }

    /// <summary>
    /// 8 bytes: clan id then three mark bytes at 4-6; byte 7 stays zero.
    /// </summary>
    public void send_Clan_Mark(int _id, int _type1, int _type2, int _type3)
    {
        byte[] data = new byte[8];
        {
            writeInt(data, 0, _id);
            writeByte(data, 4, _type1);
            writeByte(data, 5, _type2);
            writeByte(data, 6, _type3);
        }
        write(PK_CLAN_MARK, data);
    }

    /// <summary>
    /// Clan id int, then up to 200 bytes of text from offset 4.
    /// </summary>
    public void send_Clan_Info(int _id, string _txt)
    {
        byte[] data = new byte[204];
        {
            writeInt(data, 0, _id);
            writeStringU(data, 4, _txt);
        }
        write(PK_CLAN_INFO, data);
    }

    public void send_Clan_Class(int _id, int _src, int _tgt, int _type)
    {
        byte[] data = new byte[16];
        {
            writeInt(data, 0, _id);
            writeInt(data, 4, _src);
            writeInt(data, 8, _tgt);
            writeInt(data, 12, _type);
        }
        write(PK_CLAN_CLASS, data);
    }

    public void send_Clan_UserAdd(int clan_id)
    {
        byte[] data = new byte[4];
        {
            writeInt(data, 0, clan_id);
        }
        write(PK_CLAN_USERADD, data);
    }

    public void send_Clan_Destroy(int _id)
    {
        byte[] data = new byte[4];
        {
            writeInt(data, 0, _id);
        }
        write(PK_CLAN_DESTROY, data);
    }

    /// <summary>
    /// Clan id int at 0 and the new name from offset 4 in 20 bytes.
    /// </summary>
    public void send_Clan_Rename(int _id, string _name)
    {
        byte[] data = new byte[24];
        {
            writeInt(data, 0, _id);
            writeStringU(data, 4, _name);
        }
        write(PK_CLAN_RENAME, data);
    }

    public void send_Board_List(int _id, int _start, int _num)
    {
        byte[] data = new byte[12];
        {
            writeInt(data, 0, _id);
            writeInt(data, 4, _start);
            writeInt(data, 8, _num);
        }
        write(PK_BOARD_LIST, data);
    }

    public void send_Board_Add(int _id, int _type, string _msg)
    {
        byte[] data = new byte[208];
        {
            writeInt(data, 0, _id); // 게시자
            writeInt(data, 4, _type); // 게이타입(0:일반메세지,1:축하)
            writeStringU(data, 8, _msg); // 게시메세지
        }
        write(PK_BOARD_ADD, data);
    }

    /// <summary>
    /// The key is written from offset 0 into a 32-byte field, zero-padded.
    /// </summary>
    public void send_GameData(string skey)
    {
        byte[] data = new byte[32];
        {
            writeStringU(data, 0, skey);
        }
        write(PK_GAME_DATA, data);
    }

    /// <summary>
    /// Same frame as send_GameData(SPK_DATA_WEPON).
    /// </summary>
    public void send_GameData_Weapon()
    {
        byte[] data = new byte[32];
        {
            writeStringU(data, 0, SPK_DATA_WEPON);
        }
        write(PK_GAME_DATA, data);
    }

    public void send_ListRankUser(int start, int num)
    {
        byte[] data = new byte[8];
        {
            writeInt(data, 0, start);
            writeInt(data, 4, num);
        }
        write(PK_RANK_USER, data);
    }

    public void send_ListRankClan(int start, int num)
    {
        byte[] data = new byte[8];
        {
            writeInt(data, 0, start);
            writeInt(data, 4, num);
        }
        write(PK_RANK_CLAN, data);
    }

    public void send_ListClan(int start, int num)
    {
        byte[] data = new byte[8];
        {
            writeInt(data, 0, start);
            writeInt(data, 4, num);
        }
        write(PK_LIST_CLAN, data);
    }

    public void send_ListRoomFriend()
    {
        write(PK_LIST_ROOM_FRIEND, null);
    }

    public void send_ListRoomLobby()
    {
        write(PK_LIST_ROOM_LOBBY, null);
    }

    public void send_ListRoomClan()
    {
        write(PK_LIST_ROOM_CLAN, null);
    }

    public void send_ListKakao()
    {
        write(PK_LIST_KAKAO, null);
    }

    /// <summary>
    /// The Kakao id string is parsed to a long and sent as 8 bytes, so it must be numeric.
    /// </summary>
    public void send_Recommend(string kakao_id)
    {
        byte[] data = new byte[8];
        {
            writeLong(data, 0, long.Parse(kakao_id));
        }
        write(PK_RECOMMEND, data);
    }

    #region ShopAPI

    public void send_ShopCode()
    {
        write(PK_SHOP_CODE, null);
    }

    /// <summary>
    /// 26-byte head: buy code int 0-3, app type 4-5 and the Popup_Cash.getMin() value in 20 bytes
    /// from 6; the bill string, when given, follows from offset 26.
    /// </summary>
    public void send_Buy_Item(int buy_code, string str_bill)
    {
        // With a null bill only the 26-byte head is sent; otherwise the buffer grows by the bill's
        // character count.
        byte[] data;
        if (str_bill == null)
            data = new byte[26];
        else
            data = new byte[26 + str_bill.Length];

        writeInt(data, 0, buy_code);
        writeStringU(data, 4, "KA");
        writeStringU(data, 6, Popup_Cash.getMin());
        if (str_bill != null)
            writeStringU(data, 26, str_bill);

        write(PK_BUY_ITEM, data);
        Debug.Log("[SEND] send_Buy_Item item V2 = " + buy_code + " bill = " + str_bill);
    }

    /// <summary>
    /// Same layout as send_Buy_Item; only the message type differs.
    /// </summary>
    public void send_Buy_ItemV3(int buy_code, string str_bill)
    {
        byte[] data;
        if (str_bill == null)
            data = new byte[26];
        else
            data = new byte[26 + str_bill.Length];

        writeInt(data, 0, buy_code);
        writeStringU(data, 4, "KA");
        writeStringU(data, 6, Popup_Cash.getMin());
        if (str_bill != null)
            writeStringU(data, 26, str_bill);

        write(PK_BUY_ITEM_V3, data);
        Debug.Log("[SEND] send_Buy_Item item v3= " + buy_code + " bill = " + str_bill);
    }

    public void send_Buy_Item_test(int buy_code, string str_bill,string service)
    {
        byte[] data;
        if (str_bill == null)
            data = new byte[26];
        else
            data = new byte[26 + str_bill.Length];

        writeInt(data, 0, buy_code);
        // The caller's service string takes the two bytes at offset 4 that the other purchase
        // methods fill with "KA".
        writeStringU(data, 4,service);
        writeStringU(data, 6, Popup_Cash.getMin());
        if (str_bill != null)
            writeStringU(data, 26, str_bill);

        write(PK_BUY_ITEM, data);
        Debug.Log("[SEND] send_Buy_Item TEST item = " + buy_code + " bill = " + str_bill);
    }

    public void send_Buy_Bomb(int price_code)
    {
        byte[] data = new byte[4];
        {
            writeInt(data, 0, price_code);
        }
        write(PK_BUY_BOMB, data);
        Debug.Log("[SEND] send_Buy_Bomb item = " + price_code);
    }

    public void send_Tutorial()
    {
        write(PK_TUTORIAL, null);
    }

    public void send_LevelUp(int my_rank)
    {
        byte[] data = new byte[4];
        {
            writeInt(data, 0, my_rank);
        }
        write(PK_LEVELUP, data);
    }

    #endregion

    /// <summary>
    /// Runs on a socket callback thread once an asynchronous send ends; the packet type passed by
    /// write arrives as ar.AsyncState.
    /// </summary>
    void SendComplete(IAsyncResult ar)
    {
        try
        {
            if (sock == null) return;
            int sent = sock.EndSend(ar);
            // write passes the type as a boxed int, so this recovers the message type of the
            // finished send.
            int flag = Convert.ToInt32(ar.AsyncState);
            // Heartbeats are left out of the written-frame count but their bytes still go into
            // _dbg_cnt_send.
            if (flag != PK_HEAATBEAT) { _dbg_write_count++; }
            _dbg_cnt_send += sent;
        }
        catch (Exception e)
        {
            Debug.Log("ERR = " + e.Message);
        }
    }
    /// <summary>
    /// Write helpers store a value at ind in ary and throw when it would run past the end; ints and
    /// floats take 4 bytes, longs 8, shorts 2.
    /// </summary>
    public static void writeBool(byte[] ary, int ind, bool val) { ary[ind] = (val == true) ? (byte)1 : (byte)0; }
    /// <summary>
    /// The cast keeps only 16 bits, so a value of 40000 is written as -25536; frame lengths above
    /// 32767 wrap this way.
    /// </summary>
    public static void writeShort(byte[] ary, int ind, int val) { byte[] de = BitConverter.GetBytes((short)val); Array.Copy(de, 0, ary, ind, 2); }
    public static void writeByte(byte[] ary, int ind, int val) { ary[ind] = (byte)val; }
    public static void writeInt(byte[] ary, int ind, int val) { byte[] de = BitConverter.GetBytes(val); Array.Copy(de, 0, ary, ind, 4); }
    public static void writeLong(byte[] ary, int ind, long val) { byte[] de = BitConverter.GetBytes(val); Array.Copy(de, 0, ary, ind, 8); }
    /// <summary>
    /// Copies all the encoded bytes with no terminator and no length prefix; the caller's fixed
    /// field size is the only limit, and zero bytes left after the text mark its end for readers.
    /// </summary>
    public static void writeString(byte[] ary, int ind, string val) { byte[] de = Encoding.UTF8.GetBytes(val); Array.Copy(de, 0, ary, ind, de.Length); }
    public static void writeStringU(byte[] ary, int ind, string val) { byte[] de = enc.GetBytes(val); Array.Copy(de, 0, ary, ind, de.Length); }
    public static void writeFloat(byte[] ary, int ind, float val) { byte[] de = BitConverter.GetBytes(val); Array.Copy(de, 0, ary, ind, 4); }
    /// <summary>
    /// Takes a Vector3, so a Vector2 argument converts implicitly with z = 0; only x and y are
    /// written, 8 bytes in all.
    /// </summary>
    public static void writeVector2(byte[] ary, int ind, Vector3 val) { writeFloat(ary, ind + 0, val.x); writeFloat(ary, ind + 4, val.y); }
    public static void writeVector3(byte[] ary, int ind, Vector3 val) { writeFloat(ary, ind + 0, val.x); writeFloat(ary, ind + 4, val.y); writeFloat(ary, ind + 8, val.z); }
    /// <summary>
    /// Averages the UTF-8 and ASCII byte counts. For "ab가": UTF-8 gives 1 + 1 + 3 = 5, ASCII gives
    /// 3, so the result is (5 + 3) / 2 = 4.
    /// </summary>
    public static int get_StringLen(string str) { return (enc.GetByteCount(str) + Encoding.ASCII.GetByteCount(str)) / 2; }
    #region Receive

    /// <summary>
    /// Peeks at the oldest queued frame and returns its type without removing it, or 0 when the
    /// queue is empty; the caller is expected to follow with get_ReceiveData to consume it.
    /// </summary>
    public int get_ReceiveFlag()
    {
        // 0 is M_SOCKET_NOT_RECEIVE, returned both for an empty queue and for a malformed head
        // that gets dropped.
        int type = 0;
        if (rcv_list.Count > 0)
        {
            byte[] data = (byte[])rcv_list[0];

            // A frame needs at least the 6 header bytes to have a type at offset 4; a shorter or
            // null entry is removed so it can't block the queue, and 0 is returned for this call.
            if (data != null && data.Length >= HEADER_SIZE + 2)
                type = readShort(data, 4);
            else /* If error, remove first index */
                rcv_list.RemoveAt(0);
        }

        // Channel notices are consumed here: get_ReceiveData removes the frame and the text is
        // shown for 20 through Notice.view. The type is still returned, but the frame is already
        // gone from the queue.
        if (type == Net.PK_NOTICE_CHANNEL)
        {
            byte[] data = get_ReceiveData();
            Notice.view(true, readStringU(data, 0, data.Length), 20);
        }

        // The first payload int (offset 6) of a user-info reply is the requested id; clearing it
        // lets send_UserInfo request that id again. The frame stays queued for the caller.
        if (type == PK_USERINFO)
        {
            byte[] data = (byte[])rcv_list[0];
            if (data.Length >= HEADER_SIZE + 2 + 4)
            {
                int id = readInt(data, 6);
                del_RequestInfo(id);
            }
        }

        return type;
    }

    /// <summary>
    /// Removes the oldest frame and returns its payload without the 6 header bytes, or null when
    /// the queue is empty, the head is malformed or the payload is empty.
    /// </summary>
    public byte[] get_ReceiveData()
    {
        if (rcv_list.Count > 0)
        {
            byte[] data = (byte[])rcv_list[0];
            if (data == null || data.Length < HEADER_SIZE + 2)
            {
                rcv_list.RemoveAt(0);
                return null;
            }
            // The length field counts the whole frame including the 6 header bytes.
            int size = readShort(data, 2);
            int data_size = size - Net.HEADER_SIZE - 2; //HEADER(4) + ERR_CODE(2)
            // The declared size is clamped to the bytes actually present; for example a frame
            // claiming 20 bytes but holding 10 yields a 4-byte payload.
            if (data_size > data.Length - HEADER_SIZE - 2)
                data_size = data.Length - HEADER_SIZE - 2;
            // Tracks the largest frame seen so far, for diagnostics only.
            if (size > _Pcount)
            {
                _Pcount = size;
                _Ptype = data[4];
            }
            byte[] rdata = null;

            // A frame exactly 6 bytes long gives data_size 0 and returns null after removal.
            if (data_size > 0)
            {
                rdata = new byte[data_size];
                Array.Copy(data, 2 + HEADER_SIZE, rdata, 0, data_size);
            }
            // Removal happens only after the copy, so a payload is never lost between peek and
            // return.
            rcv_list.RemoveAt(0);
            return rdata;
        }
        return null;
    }

    #endregion

    /// <summary>
    /// Adds each frame's delta time; once more than 30 seconds pass, a heartbeat goes out every
    /// frame until a successful write resets the timer, which send_HeartBeat itself does on a
    /// connected socket.
    /// </summary>
    public void heartBeat()
    {
        if (sock == null) return;
        if (!sock.Connected) return;

        _time_heartbeat += Time.deltaTime;
        if (_time_heartbeat > 30)
        {
            send_HeartBeat();
        }
    }

    /// <summary>
    /// True when rbuffer already holds at least one complete encrypted frame, whose total size is
    /// the length MPNetwork.getLength reports plus 4; for example a reported 96 needs 100 buffered
    /// bytes.
    /// </summary>
    bool is_Read()
    {
        int pacetlen = MPNetwork.getLength(rbuffer);
        int tlen = pacetlen + 4; //유효패킷 총 size
        if (tlen > 0)
        {
            // A non-positive total never counts as complete, so the while loop in ReceiveComplete
            // can't spin on a cleared buffer.
            if (rbuffer_cnt >= tlen) return true;
        }
        return false;
    }

    /// <summary>
    /// Read helpers mirror the write helpers, with the same byte order and widths; readString and
    /// readStringU stop at the first zero byte within len, so bytes 'A','B',0,'C' with len 4 give
    /// "AB".
    /// </summary>
    public static byte readByte(byte[] ary, int ind) { return ary[ind]; }
    /*short*/
    public static short readShort(byte[] ary, int ind) { return BitConverter.ToInt16(ary, ind); }
    /*Integer*/
    public static int readInt(byte[] ary, int ind) { return BitConverter.ToInt32(ary, ind); }
    public static long readLong(byte[] ary, int ind) { return BitConverter.ToInt64(ary, ind); }
    /*float */
    public static float readFloat(byte[] ary, int ind) { return BitConverter.ToSingle(ary, ind); }
    /// <summary>
    /// Reads two floats into a Vector3 with z = 0 and drops z in the cast to Vector2.
    /// </summary>
    public static Vector2 readVector2(byte[] ary, int ind) { return (Vector2)new Vector3(readFloat(ary, ind + 0), readFloat(ary, ind + 4)); }
    public static Vector3 readVector3(byte[] ary, int ind) { return new Vector3(readFloat(ary, ind + 0), readFloat(ary, ind + 4), readFloat(ary, ind + 8)); }
    /* string */
    public static string readString(byte[] ary, int ind, int len) { int end = len; for (int i = 0; i < len; i++) { if (ary[ind + i] == 0x00) { end = i; break; } } return Encoding.UTF8.GetString(ary, ind, end); }
    /// <summary>
    /// Same zero-terminated scan as readString but decoded with the shared enc instance.
    /// </summary>
    public static string readStringU(byte[] ary, int ind, int len) { int end = len; for (int i = 0; i < len; i++) { if (ary[ind + i] == 0x00) { end = i; break; } } return enc.GetString(ary, ind, end); }

    /// <summary>
    /// Shutdown, disconnect and close run in order. An exception partway is logged and the socket
    /// is still closed. sock is left non-null, so isConnect relies on Connected going false.
    /// </summary>
    public void Shutdown(string msg)
    {
        // The socket is taken once: a receive callback may call this while Connect puts a new
        // socket in its place, and that new one must not be closed here.
        Socket s = sock;
        // s is checked inside the try, so an empty sock returns quietly without logging msg.
        try
        {
            if (s == null) return;
            s.Shutdown(SocketShutdown.Both);
            s.Disconnect(false);
            s.Close();
            Debug.Log(msg);
        }
        catch (Exception e)
        {
            Debug.Log("Shutdown = " + e.Message);
            s.Close();
        }
    }

    /// <summary>
    /// Four 8-byte records (buy int and date int) make up each 16 bytes, split into two halves: the
    /// first cnt pairs fill wbuy and wdate, the next cnt pairs fill ebuy and edate. For 64 bytes,
    /// cnt is 4, weapons take offsets 0-31 and equipment 32-63.
    /// </summary>
    public void set_UserInventory(byte[] data, ST_PLAYER st)
    {
        // Integer division drops any trailing bytes that don't make a full 16-byte unit.
        int cnt = data.Length / 16;
        int index = 0;
        for (int i = 0; i < cnt; i++)
        {
            // Entries beyond an array's length are skipped but index still advances, so later
            // records stay aligned.
            if (i < st.wbuy.Length) st.wbuy[i] = readInt(data, index);
            index += 4;
            if (i < st.wdate.Length) st.wdate[i] = readInt(data, index);
            index += 4;
        }


        for (int i = 0; i < cnt; i++)
        {
            if (i < st.ebuy.Length) st.ebuy[i] = readInt(data, index);
            index += 4;
            if (i < st.edate.Length) st.edate[i] = readInt(data, index);
            index += 4;
        }
    }

    /// <summary>
    /// Each 24-byte record holds five ints at offsets 0, 4, 8, 12 and 16; the last 4 bytes are not
    /// read. A 50-byte payload gives 2 records and leaves 2 bytes unread.
    /// </summary>
    public void set_ShopCode(byte[] data)
    {
        int cnt = data.Length / 24;
        int index = 0;
        for (int i = 0; i < cnt; i++)
        {
            int id = readInt(data, index);
            int buy_code = readInt(data, index + 4);
            int gold_give = readInt(data, index + 8);
            int time = readInt(data, index + 12);
            int mopub = readInt(data, index + 16);
            // attach is always passed as 0 here.
            int attach = 0;
            UserData.instance.set_PriceCode(buy_code, gold_give, time, mopub, attach, id);
            index += 24;
        }
    }

    /// <summary>
    /// Maps "#0" to "#32" to the localized string NET_ERR_00 to NET_ERR_32, with two-digit keys, so
    /// "#7" gives NET_ERR_07; any other code and null give null.
    /// </summary>
    public static string get_ErrorMsg(string code)
    {
        if (code == null) return null;
        if (code.Equals("#0")) return Language.getStr("NET_ERR_00");
        if (code.Equals("#1")) return Language.getStr("NET_ERR_01");
        if (code.Equals("#2")) return Language.getStr("NET_ERR_02");
        if (code.Equals("#3")) return Language.getStr("NET_ERR_03");
        if (code.Equals("#4")) return Language.getStr("NET_ERR_04");
        if (code.Equals("#5")) return Language.getStr("NET_ERR_05");
        if (code.Equals("#6")) return Language.getStr("NET_ERR_06");
        if (code.Equals("#7")) return Language.getStr("NET_ERR_07");
        if (code.Equals("#8")) return Language.getStr("NET_ERR_08");
        if (code.Equals("#9")) return Language.getStr("NET_ERR_09");
        if (code.Equals("#10")) return Language.getStr("NET_ERR_10");
        if (code.Equals("#11")) return Language.getStr("NET_ERR_11");
        if (code.Equals("#12")) return Language.getStr("NET_ERR_12");
        if (code.Equals("#13")) return Language.getStr("NET_ERR_13");
        if (code.Equals("#14")) return Language.getStr("NET_ERR_14");
        if (code.Equals("#15")) return Language.getStr("NET_ERR_15");
        if (code.Equals("#16")) return Language.getStr("NET_ERR_16");
        if (code.Equals("#17")) return Language.getStr("NET_ERR_17");
        if (code.Equals("#18")) return Language.getStr("NET_ERR_18");
        if (code.Equals("#19")) return Language.getStr("NET_ERR_19");
        if (code.Equals("#20")) return Language.getStr("NET_ERR_20");
        if (code.Equals("#21")) return Language.getStr("NET_ERR_21");
        if (code.Equals("#22")) return Language.getStr("NET_ERR_22");
        if (code.Equals("#23")) return Language.getStr("NET_ERR_23");
        if (code.Equals("#24")) return Language.getStr("NET_ERR_24");
        if (code.Equals("#25")) return Language.getStr("NET_ERR_25");
        if (code.Equals("#26")) return Language.getStr("NET_ERR_26");
        if (code.Equals("#27")) return Language.getStr("NET_ERR_27");
        if (code.Equals("#28")) return Language.getStr("NET_ERR_28");
        if (code.Equals("#29")) return Language.getStr("NET_ERR_29");
        if (code.Equals("#30")) return Language.getStr("NET_ERR_30");
        if (code.Equals("#31")) return Language.getStr("NET_ERR_31");
        if (code.Equals("#32")) return Language.getStr("NET_ERR_32");
        return null;
    }

    /// <summary>
    /// Hands out the same encoder the U read and write helpers use, so callers encode and decode
    /// strings the same way.
    /// </summary>
    public static Encoding get_Encoding()
    {
        return enc;
    }

    /// <summary>
    /// Builds the frame as two result bytes, a 16-bit total length, the 16-bit type and the
    /// payload. With no connected socket the frame is built and dropped, and nothing signals the
    /// caller.
    /// </summary>
    public void write(int type, byte[] data)
    {
        int dlen = (data != null) ? data.Length : 0;
        // Total size is payload plus 6; a 4-byte payload such as send_RoomJoin's gives a 10-byte
        // frame whose length field reads 10.
        byte[] trans_data = new byte[dlen + 2 + HEADER_SIZE];

        // Outgoing frames always carry 255 in both result bytes; on received frames these two
        // bytes are the ones get_ReceiveData skips as the error code.
        trans_data[0] = PK_ERROR; // RESULT CODE
        trans_data[1] = PK_ERROR; // RESULT CODE
        // The length field covers the plaintext frame, header included, before encryption.
        writeShort(trans_data, 2, trans_data.Length);
        writeShort(trans_data, 4, type);

        if (data != null) Array.Copy(data, 0, trans_data, HEADER_SIZE + /*ERROR_CODE(2)*/2, dlen);
        if (sock != null && sock.Connected)
        {
            // Only a write that actually starts a send postpones the next heartbeat.
            _time_heartbeat = 0;
            byte[] enc_packet;
            // The whole frame, header included, goes through MPNetwork.Encrypt, and only its
            // output enc_packet is sent.
            MPNetwork.Encrypt(trans_data, trans_data.Length, out enc_packet);
            // The type travels as the async state so SendComplete can tell heartbeats from other
            // packets.
            sock.BeginSend(enc_packet, 0, enc_packet.Length, SocketFlags.None, SendComplete, type);
        }
    }

    private void ReceiveComplete(IAsyncResult ar) //recevie 콜백 함수
    {
        try
        {
            // A receive posted on a socket closed since ends here: it must not touch a newer one.
            Socket s = (Socket)ar.AsyncState;
            if (sock == null || s != sock) return;
            int result = s.EndReceive(ar);
            // A read of 0 bytes means the peer closed the connection.
            if (result == 0)
            {
                if (s == sock) Shutdown("[CLOSED] ReceiveComplete");
                return;
            }
            // New bytes were received directly after any partial frame already held, so the count
            // simply grows.
            rbuffer_cnt += result;
            // Several complete frames can arrive in one read, so frames are taken off until only a
            // partial one or nothing is left.
            while (is_Read())
            {
                ReceiveProcess(result);
            }
            // The next read fills the free tail of rbuffer after the retained partial frame, so a
            // frame split across reads is put back together in place.
            s.BeginReceive(rbuffer, rbuffer_cnt, rbuffer.Length - rbuffer_cnt, SocketFlags.None, ReceiveComplete, s);
        }
        catch (Exception e)
        {
            // A failure while receiving closes the socket it came from, when that is still the
            // current one, instead of retrying; a newer socket is left alone. After that isConnect
            // reports 0 and Connect can open a fresh socket.
            if (ar.AsyncState == sock) Shutdown("[ERROR] ReceiveComplete = " + e.Message);
        }
    }


    /// <summary>
    /// Runs on the receive callback thread with rbuffer holding at least one complete frame; rsize
    /// appears only in the error log.
    /// </summary>
    private void ReceiveProcess(int rsize)
    {
        byte[] data;
        int buffcnt;
        // buffcnt is the number of encrypted bytes the decrypted frame used from the front of
        // rbuffer; a non-zero rtn means the frame could not be decrypted.
        int rtn = MPNetwork.Decrypt(rbuffer, rbuffer_cnt, out data, out buffcnt);
        if (rtn != 0)
        {
            Debug.Log("MPNETWORK ERR  rtn = " + rtn + "," + rsize + "," + rbuffer_cnt + "," + rbuffer.Length);
            // After a failed decryption every buffered byte is discarded, since the frame boundary
            // can no longer be found; is_Read then returns false and the loop in ReceiveComplete
            // ends.
            Array.Clear(rbuffer, 0, rbuffer.Length);
            rbuffer_cnt = 0;
            return;
        }

        // rcv_list is synchronized, so adding here while the main thread polls it does not corrupt
        // the list.
        rcv_list.Add(data);
        // Moves the leftover bytes to the front; with 100 buffered and 60 used, bytes 60-99 move
        // to 0-39 and rbuffer_cnt becomes 40.
        Array.Copy(rbuffer, buffcnt, rbuffer, 0, rbuffer_cnt - buffcnt);
        rbuffer_cnt -= buffcnt;
        // Zeroes the vacated region (40-99 in that example) so MPNetwork.getLength sees no stale
        // bytes past the retained data.
        Array.Clear(rbuffer, rbuffer_cnt, buffcnt);
        _dbg_read_count++;
        _dgb_cnt_receive += buffcnt;
    }

    static Dictionary<string, int> bw = null;
}
