/*
 * Holds game-wide settings and helpers as static members of Constant: store service codes, server
 * address tables, gameplay codes kept as int constants, network time stamps, and lookups for text,
 * prices, device ids and data paths. Static initializers run top to bottom, so Servers is chosen
 * before IP_SERVER and the WWW_* URLs read it. Those values are built only once, and reassigning
 * Servers later leaves them unchanged. Grade and Costume are data records whose display names
 * depend on Constant.LANGUAGE. UI_Util sorts a string's length against a limit using
 * Net.get_StringLen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Utility;
public class Constant : Data
{
    public const string SERVICE_SK = "SK";
    public const string SERVICE_KT = "KT";
    public const string SERVICE_LG = "LG";
    public const string SERVICE_GOOGLE_KR = "KG";
    public const string SERVICE_GOOGLE_TH = "KA";
    public const string SERVICE_SAMSUNG = "SS";
    public const string SERVICE_APPLE = "AP";
    public const string SERVICE_APPLE_KR = "AK";
    public const string SERVICE_APPLE_TH = "AT";

    public static int FACEBOOK_INFO = 0;
    public static int FBOOK_FRIENDS_MAX = 10;
    public static int FBOOK_FRIENDS = FBOOK_FRIENDS_MAX;

    public static string GCM_CODE = string.Empty;

    public static bool CONFIG_SHOW_AD = false;
    public static ArrayList CONFIG_AD = null;

    public static bool EXPAND_DOWNLOAD = false;

    public static int PLAYER_CASH = 0;

    /// <summary>
    /// Each server table has three entries: index 0 is the value copied into IP_SERVER, index 1 is
    /// the base that the WWW_* URLs are joined to, and index 2 is a short tag. Kor_Real's index 1
    /// is empty, so URLs built on it would begin directly with the path.
    /// </summary>
    public static string[] Thi_Real = {"203.0.113.1", "http://203.0.113.2", "TR"};
    public static string[] Thi_Alpa = { "203.0.113.3", "http://203.0.113.3", "TA" };
    public static string[] Thi_Dev = { "203.0.113.4", "http://203.0.113.4", "TD" };
    public static string[] Kor_Real = { "203.0.113.5", string.Empty, "KR" };
    /// <summary>
    /// Servers is read only by the static initializers below, so choosing another table here
    /// changes both IP_SERVER and every WWW_* URL.
    /// </summary>
    public static string[] Servers = Thi_Real;

    public static string[] iap_code = { "0", "1", "2", "3", "4", "5" };
    /// <summary>
    /// In each entry the cash value equals price plus bonus: 50+0=50, 150+10=160, 300+30=330.
    /// </summary>
    public static string[] pp_code = { "50,50,0", "150,160,10", "300,330,30" };   // price (baht), cash, bonus

    // FOR MACHINE ENVIRONMENT{
    public const int DEV_MODE_NORMAL = 0;
    public const int DEV_MODE_DEVELOPE = 1;
    /// <summary>
    /// Unlike the two mode constants, DEV_MODE is a mutable static, so it can be switched between
    /// them at runtime.
    /// </summary>
    public static int DEV_MODE = DEV_MODE_NORMAL;
    public const bool GCM_DEBUG = false;
    // }

    public const int DEV_DEBUG = 0;
    public const int PLAFORM_WINDOW = 1;
    public const int PLAFORM_IPHONE = 2;
    public const bool USE_KAKAO = false;
    public const bool USE_FACEBOOK = true;
    public const string FBOOK_APPID_REAL = "FACEBOOK_APP_ID_REAL";
    public const string FBOOK_APPID_DEMO = "FACEBOOK_APP_ID_DEMO";
    public const string SERVICE = Constant.SERVICE_GOOGLE_TH;
    public const bool IS_DOWNLOAD = true;
    /// <summary>
    /// LANGUAGE indexes Grade's seven-slot name array and picks Costume.Name. Value 1 selects the
    /// Korean names, and the default 6 selects the last slot, which the short Grade constructor
    /// fills with the English name.
    /// </summary>
    public static int LANGUAGE = 6;
    /// <summary>
    /// This copies Servers[0] once at type initialization; with Thi_Real selected that is its first
    /// entry.
    /// </summary>
    public static string IP_SERVER = Servers[0];
    public const int PLAFORM = PLAFORM_IPHONE;

	public static bool CARRRIER_IS_TH = false;

    public static string WWW_UPDATE_APP = string.Empty;

    public const string VER = "0.0.3";
    public const int NET_VERSION = 103;
    public const bool TEST_INAPP = false;
    public const string FACEBOOK_APPID = Constant.FBOOK_APPID_REAL;
    public static bool TEST_FACEBOOK = false;


    //인앱구매
    public const int ANDROID_MARKET = 1;

    public const bool USE_MINCHECK = false;

    public static string SUPPORT = "เมื่อเข้าไปเยี่ยมชมเว็บเพจของ GameStudio สามารถพบข้อมูลต่างๆของเกมมากมาย    " +
                                    "VISIT: http://www.gamesupport.example"+
                                    "\tหากมีข้อสงสัย กรุณาส่งอีเมล์มาตามที่อยู่อีเมล์ด้านล่าง"+
                                    "\tE-MAIL: gm@gamesupport.example";


    public const int COIN_VALUE = 1;
    public const string GCM_PN = "GCM_SENDER_ID";

    #region Define

    public const int WEAPON_GRENADE = 10029;

    //Kill Type
    public const int KILL_BULLET = 0;
    public const int KILL_HEADSHOT = 1;
    public const int KILL_GRENADE = 2;
    public const int KILL_SUICIDE = 3;
    public const int KILL_TEAM = 4;

    //HIT TYPE
    public const int HIT_NORMAL = 1;
    public const int HIT_GRENADE = 2;
    public const int HIT_HEADSHOT = 3;

    //Depth
    public const int DEPTH_READY = 0;
    public const int DEPTH_PLAY = 1;
    public const int DEPTH_RESULT = 2;
    public const int DEPTH_DIE = 3;
    public const int DEPTH_RESPAWN = 4;

    //MOTION_TYPE
    public const int MOTION_NORMAL = 0;
    public const int MOTION_SHOT_GRENADE = 4;

    //TEAM
    public const int TEAM_FREE = 0;
    public const int TEAM_RED = 1;
    public const int TEAM_BLUE = 2;

    //POPUP
    public const int POPUP_OK = 1;
    public const int POPUP_OK_CANCLE = 2;

    public const int POPUP_SELECT_NONE = 0;
    public const int POPUP_SELECT_OK = 1;
    public const int POPUP_SELECT_CANCEL = 2;

    //ITEM_TYPE
    public const int ITEM_NORMAL = 0;
    public const int ITEM_NEW = 1;
    public const int ITEM_HOT = 2;
    public const int ITEM_SALE = 3;

    //WEAPON TYPE
    public const int TYPE_RIFLE = 0;
    public const int TYPE_MACHINE = 1;
    public const int TYPE_SNIPER = 2;
    public const int TYPE_PISTOL = 3;
    public const int TYPE_SHOTGUN = 4;
    public const int TYPE_KNIFE = 5;
    public const int TYPE_GRENADE = 6;

    //Slot Position
    public const int SLOT_PRIMARY = 0;
    public const int SLOT_SECONDARY = 1;
    public const int SLOT_THIRD = 2;
    public const int SLOT_FOURTH = 3;
    /// <summary>
    /// SLOT_CASH has the same value, 11, as C_TYPE_CASH below.
    /// </summary>
    public const int SLOT_CASH = 11;

    public const int C_TYPE_0 = 0;
    public const int C_TYPE_1 = 1;
    public const int C_TYPE_2 = 2;
    public const int C_TYPE_3 = 3;
    public const int C_TYPE_4 = 4;
    public const int C_TYPE_5 = 5;
    public const int C_TYPE_6 = 6;
    public const int C_TYPE_7 = 7;
    public const int C_TYPE_8 = 8;
    public const int C_TYPE_9 = 9;
    public const int C_TYPE_10 = 10;
    public const int C_TYPE_CASH = 11;


    public const int CASH = 99;

    //SPECIAL
    public const int SS_PRIMARY_BULLET_UP = 0; //주무기 총알 추가
    public const int SS_SECONDARY_BULLET_UP = 1; //보조무기 총알 추가
    public const int SS_POINT_UP = 2; //점수획득 증가 
    public const int SS_GRENADE_B_UP = 3; //수류탄 갯수 증가 
    public const int SS_GRENADE_POWER_UP = 4; //수류탄 데미지 증가 
    public const int SS_HP_UP = 5; //체력증가 
    public const int SS_KNIFE_POWER_UP = 6; //칼 데미지 증가 
    public const int SS_FAST_RESPAWN = 7; //빠른 부활 
    public const int SS_AVOID_TEAMKILL = 8; //아군 공격방지 

    public const float ABILITY_SPEED = 0.1f;
    public const float ABILITY_DEFENSE = 3.0f;
    public const float ABILITY_HEADSHOT = 3.0f;

    public const float SPEED_UP = 1.0f;
    public const float SPEED_DOWN = 0.3f;

    public const float SPEED_RUN = 3.0f;

    //VIEW
    public const int VIEW_DEFAULT = 60;
    public const int VIEW_SNIPER = 5;
    public const int VIEW_SNIPER_HALF = 30;

    //GAME
    public static int TIME_PLAY = 300;
    public static float TIME_RESPAWN = 5.0f;

    //Save 
    public const string FILE_SAVE = "OPTION";

    //etc
    public const int LEN_CODENAME = 10;
    public const int LEN_CHAT = 30;

    /// <summary>
    /// The debug argument is not passed on in any overload, so only the key and, where given, the
    /// language code decide the text returned by Language.getStr.
    /// </summary>
    public static string TXT(string key, string debug, LanguageCode code)
    {
        return Language.getStr(key, code);
    }
    public static string TXT(string key, LanguageCode code)
    {
        return Language.getStr(key, code);
    }
    public static string TXT(string key, string debug)
    {
        return TXT(key);
    }
    public static string TXT(string key)
    {
        return Language.getStr(key);
    }

    // change font size
    public static float GetFontAutoSize(SpriteText text, string str, int max)
    {
        // Shrinks the size one step at a time until the string fits within max, or the size is 1.
        while (true)
        {
            // The width is measured again on each pass because it depends on the size set in the
            // previous step.
            float width = text.GetWidth(str);
            if (width > max && text.characterSize > 1)
            {
                text.SetCharacterSize(text.characterSize - 1);
            }
            else
                break;
        }
        // Text is assigned only after the size is settled, so the string is never shown at the
        // oversized setting.
        text.Text = str;
        return text.characterSize;
    }


    #endregion
    // DB Save {
    // network time stamps
    public static int SC_CODENAME = 0;
    public static int SC_INIT = 0;
    public static int SC_ITEM = 0; // item time stamp all in one
    public static int SC_CLAN_CREAT = 0;
    public static int SC_CLAN_USERADD = 0;
    public static int SC_CLAN_MARK_CHANGE = 0;
    public static int SC_CLAN_RENAME = 0;
    public static int SC_KAKAO_REWORD_SP = 0;

    public static string SC_KAKAO_MSG = string.Empty;

    /// <summary>
    /// SC_NEW_MAP_LIST starts as an empty array, but SC_OPEN_MAP_LIST stays null until it is
    /// assigned, so a reader that runs first gets null.
    /// </summary>
    public static int[] SC_NEW_MAP_LIST = new int[0];
    public static int[] SC_OPEN_MAP_LIST;

    // } end DB

    private static string UDID = string.Empty;
    private static string KAKAO_ID = string.Empty;

    /// <summary>
    /// These URLs are joined to Servers[1] once at initialization. The ones ending in "uid=" or
    /// "ID=" expect the caller to append an id.
    /// </summary>
    public static string WWW_VERSION = Servers[1] + "/evt/version.php?VENDER=KA&key=SERVICE_CONFIG";
    public static string WWW_FRIEND_DENY = Servers[1] + "/kakao/denylist.php?gid=sforce&uid=";
    public static string WWW_FRIEND_RECOM = Servers[1] + "/kakao/recommend.php?gid=sforce&uid=";
    public static string WWW_EVENT = Servers[1] + "/evt/20120605.php";
    public static string WWW_PROMOTION = Servers[1] + "/evt/version.php?VENDER=KA&key=SERVICE_PROMOTION";
	public static string WWW_EVENT_TH = Servers[1] + "/evt/th_event.php?VENDER=TH&ID=";

    public static bool is_Gyro()
    {
        return Input.isGyroAvailable;
    }

    /// <summary>
    /// Returns Sensor.gyroscope with every component's sign flipped.
    /// </summary>
    public static Vector3 get_Gyro()
    {
        return -Sensor.gyroscope;
    }


    /// <summary>
    /// The id is read from SystemInfo on the first call and cached after that. The cache is only
    /// skipped while the stored value is still the empty string.
    /// </summary>
    public static string get_UDID()
    {
        if (Constant.UDID == string.Empty)
        {
            Constant.UDID = SystemInfo.deviceUniqueIdentifier;
        }
        return Constant.UDID;
    }

    public static string get_KakaoID()
    {
        return Constant.KAKAO_ID;
    }

    /// <summary>
    /// The id is stored exactly as given, and get_KakaoID returns it unchanged.
    /// </summary>
    public static void set_KakaoID(string id)
    {
        Constant.KAKAO_ID = id;
    }

    public static bool is_Kakao()
    {
        return true;
    }

    /// <summary>
    /// The integer division keeps the digits above the lowest five, and that prefix picks the price
    /// list. For example, 512345 / 100000 = 5 selects price_cash_weapon, which is then scanned in
    /// order for an entry with id 512345. Prefixes other than 1, 2, 5, 7 and 9 return null, as does
    /// a code with no matching id. The component array is fetched again on each call.
    /// </summary>
    public static ST_PRICE get_DataPrice(int price_code)
    {
        int pp = price_code / 100000;

        ST_PRICE[] price_list = null;

        switch (pp)
        {
            case 1: price_list = UserData.instance.price_sp_weapon.GetComponents<ST_PRICE>(); break;
            case 2: price_list = UserData.instance.price_sp_equip.GetComponents<ST_PRICE>(); break;
            case 5: price_list = UserData.instance.price_cash_weapon.GetComponents<ST_PRICE>(); break;
            case 7: price_list = UserData.instance.price_cash_etc.GetComponents<ST_PRICE>(); break;
            case 9: price_list = UserData.instance.price_cash_item.GetComponents<ST_PRICE>(); break;
        }

        if (price_list == null)
        {
            return null;
        }

        foreach (ST_PRICE ss in price_list)
        {
            if (price_code == ss.id)
            {
                return ss;
            }
        }

        return null;
    }

    /// <summary>
    /// Reads the named asset through AndroidLib and returns its contents as a string.
    /// </summary>
    public static string getAssetsFile2String(string fname)
    {
        // Android
        return AndroidLib.getAssetData(fname);
    }


    /// <summary>
    /// ary must be an ArrayList of Hashtables whose keys and values are strings, otherwise the
    /// casts throw. A null ary fails at the first log line. One matching pair is enough to return
    /// the table. For example, _key {"id":"7"} against [{id:"3"}, {id:"7", name:"a"}] returns the
    /// second table.
    /// </summary>
    public static object getAry2Hsh(object ary, Dictionary<string, string> _key)
    {
        Debug.Log("getAry2Hsh:" + ary.GetType());
        var arys = (ArrayList)ary;
        foreach (Hashtable vv in arys)
        {
            foreach (DictionaryEntry d_vv in vv)
            {
                Debug.Log("=====" + d_vv.Key + "," + d_vv.Value);
                // A pair matches when its key is in _key with that same value. The first match
                // ends the search.
                if (_key.ContainsKey((string)(d_vv.Key)) && _key[(string)(d_vv.Key)] == (string)(d_vv.Value))
                {
                    return vv;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The list is read as alternating key and value. For example, ["3","a","5","b"] becomes
    /// {3:"a", 5:"b"}. An odd count throws at arys[i + 1], a non-numeric key throws in int.Parse,
    /// and a repeated key throws in Dictionary.Add.
    /// </summary>
    public static object getPids(object al)
    {
        Debug.Log("getAry2Hsh:" + al.GetType());
        var dic = new Dictionary<int, string>();
        var arys = (ArrayList)al;
        for (int i = 0; i < arys.Count; i += 2)
        {
            dic.Add(int.Parse(arys[i].ToString()), (string)arys[i + 1]);
        }
        return dic;
    }	
	
	/// <summary>
	/// EXPAND_DOWNLOAD is checked on every call, so changing the flag changes the path returned by
	/// later calls.
	/// </summary>
	public static string defaultDataFilePath()
	{ 
		string filePath = null;
         
        if(Constant.EXPAND_DOWNLOAD)
		{ 
			  filePath = AndroidLib.getExternalStorageDirectory(); 
		}
		else 
		{	
			  filePath = Application.persistentDataPath;
		}   
		
		return filePath; 
	}
}

/// <summary>
/// Stores a rank's index, score and sub_class together with seven names, one for each LANGUAGE
/// value.
/// </summary>
public class Grade
{
    public int index;
    public int score;
    private string[] rank;
    private string rank_hangul;
    public int sub_class;

    public Grade(int _index, int _score, string name_eng, string name_han, int _sub_class)
    {
        this.index = _index;
        this.score = _score;
        // Index 0 holds the English name and index 1 the Korean one; the other LANGUAGE values that
        // getName reads (2 to 6) get the English name.
        rank = new string[7] { name_eng, name_han, name_eng, name_eng, name_eng, name_eng, name_eng };
        sub_class = _sub_class;
    }

    /// <summary>
    /// This constructor fills all seven slots directly, with name_lang1 to name_lang5 going into
    /// slots 2 to 6.
    /// </summary>
    public Grade(int _index, int _score, string name_eng, string name_han, string name_lang1, string name_lang2, string name_lang3, string name_lang4, string name_lang5, int _sub_class)
    {
        this.index = _index;
        this.score = _score;
        rank = new string[7] { name_eng, name_han, name_lang1, name_lang2, name_lang3, name_lang4, name_lang5 };
        sub_class = _sub_class;
    }

    public string getName()
    {
        // LANGUAGE indexes the rank array directly: both constructors fill indices 0 to 6, so any
        // other value throws IndexOutOfRangeException.
        return rank[Constant.LANGUAGE];
    }
}

public class UI_Util
{
    public const int EMPTY = 0;
    public const int OVER = 1;
    public const int NORMAL = 2;

    /// <summary>
    /// The length from Net.get_StringLen must be strictly greater than len to count as OVER. With
    /// len 10, a length of 10 gives NORMAL and a length of 11 gives OVER. Null and "" both give
    /// EMPTY before Net is called.
    /// </summary>
    public static int check_StringLen(string str, int len)
    {
        if (str == null || str.Equals(string.Empty))
        {
            return EMPTY;
        }

        if (Net.get_StringLen(str) > len)
        {
            return OVER;
        }

        return NORMAL;
    }

}

public class Costume
{
    public int sorting;
    public int id;
    public int type;
    public string name;
    public string name_han;
    public float speed;
    public int head_decrease;
    public int defense;
    public int[] mesh_id;
    public int special;
    public int limit_rank;

    /// <summary>
    /// The mesh_id array reference is stored as it is, so later changes to the caller's array show
    /// through this Costume.
    /// </summary>
    public Costume(int _sorting, int _id, int _type, string _name, string _name_han, float _speed, int _head_decrease, int _defense, int[] _mesh_id, int _special, int limit)
    {
        this.sorting = _sorting;
        this.id = _id;
        this.type = _type;
        this.name = _name;
        this.name_han = _name_han;
        this.speed = _speed;
        this.head_decrease = _head_decrease;
        this.defense = _defense;
        this.mesh_id = _mesh_id;
        this.special = _special;
        this.limit_rank = limit;

    }

    /// <summary>
    /// LANGUAGE 1 returns name_han, and every other value, including the default 6, returns name.
    /// Because no array is indexed, an out-of-range LANGUAGE cannot throw here the way it can in
    /// Grade.getName.
    /// </summary>
    public string Name
    {
        get
        {
            switch (Constant.LANGUAGE)
            {
                case 1:
                    return this.name_han;
            }
            return this.name;
        }
    }
}
