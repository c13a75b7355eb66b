// The game-server stand-in for this project: in-memory state (accounts, channels, prices, weapon and costume tables, config). A plain stand-in: no matchmaking, no simulation, no billing.
using System.Globalization;

namespace GameServer
{
    /// <summary>An owned weapon or costume; Expires null means unlimited.</summary>
    public class OwnedItem
    {
        public int Id;
        public DateTime? Expires;

        public const int UNLIMITED_SECONDS = 999999999; // the client shows anything above 10000000 s as unlimited

        /// <summary>Seconds left, as the inventory reply carries them (0 once expired).</summary>
        public int SecondsLeft(DateTime now)
        {
            if (Expires == null) return UNLIMITED_SECONDS;
            double s = (Expires.Value - now).TotalSeconds;
            if (s <= 0) return 0;
            return s > UNLIMITED_SECONDS ? UNLIMITED_SECONDS : (int)s;
        }
    }

    public class Letter
    {
        public int Id;
        public int Type;            // letter type (0 text, others carry Data: item price code or SP)
        public int Data;
        public string Sender = string.Empty;
        public string Text = string.Empty;
        public DateTime Date;
        public bool Read;
        public bool Claimed;
    }

    public class Account
    {
        public int Id;
        public string Udid = string.Empty;
        public string KakaoId = string.Empty;
        public string Session = string.Empty;       // issued by PK_LOGIN

        public string Codename = string.Empty;
        public int Sp;
        public int Cash;
        public int Win, Lose, Kill, Death, Score, Rank, Grade;

        public int GuildId;
        public string GuildName = string.Empty;
        public int[] GuildMark = new int[4];

        public int[] Weapons = new int[4];          // equipped, by slot (ST_WEAPON.type_slot)
        public int[] Equips = new int[16];          // equipped, by costume type
        public int[] Items = new int[9];            // item counts

        public List<OwnedItem> OwnedWeapons = new List<OwnedItem>();
        public List<OwnedItem> OwnedCostumes = new List<OwnedItem>();
        public List<Letter> Letters = new List<Letter>();
        public List<int> Friends = new List<int>();

        public bool TutorialDone;
        public int RoomId;                          // 0 = not in a room
    }

    /// <summary>A channel of the PK_CHANNEL list; Port 0 means this server's own port.</summary>
    public class ChannelInfo
    {
        public string Name = string.Empty;
        public string Ip = "127.0.0.1";
        public int Port;
        public int Max = 200;
        public int LimitMin;                        // rank range; 0..0 = no limit
        public int LimitMax;

        public bool Admits(int rank)
        {
            if (LimitMin == 0 && LimitMax == 0) return true;
            return rank >= LimitMin && rank <= LimitMax;
        }
    }

    /// <summary>
    /// A shop price. Code is the price code (group = Code / 100000: 1 SP weapon, 2 SP costume,
    /// 5 cash weapon, 7 cash etc, 9 cash charge); Price is SP or cash (for a charge: the cash given);
    /// Seconds the duration (for a charge: the money price in cents); Level the rank lock.
    /// </summary>
    public class PriceInfo
    {
        public int Code;
        public int GameId;
        public int Price;
        public int Seconds;
        public int Level;
        public int Group { get { return Code / 100000; } }
    }

    /// <summary>A weapon row of B_WEPON_DATA_P2: the 16 fields of ST_WEAPON.init, then sell_type.</summary>
    public class WeaponInfo
    {
        public int Sorting, Id;
        public string Name = string.Empty;
        public int Slot, Kind, ClipMax, ClipCnt, ClipTotal;
        public float SpeedShot, SpeedReload, DamageMin, DamageMax, SpeedAim, AimInit, SpeedAdd;
        public string OriName = string.Empty;
        public int SellType;                        // 0 SP, 1 cash

        public string ToLine()
        {
            return string.Join(",", new string[] {
                I(Sorting), I(Id), Name, I(Slot), I(Kind), I(ClipMax), I(ClipCnt), I(ClipTotal),
                F(SpeedShot), F(SpeedReload), F(DamageMin), F(DamageMax), F(SpeedAim), F(AimInit), F(SpeedAdd),
                OriName, I(SellType) });
        }

        internal static string I(int v) { return v.ToString(CultureInfo.InvariantCulture); }
        internal static string F(float v) { return v.ToString("0.###", CultureInfo.InvariantCulture); }
    }

    /// <summary>A costume row of B_EQUIP_DATA_P1, the Costume constructor's 11 fields.</summary>
    public class CostumeInfo
    {
        public int Sorting, Id, Type;
        public string Name = string.Empty, NameHan = string.Empty;
        public float Speed;
        public int HeadDecrease, Defense;
        public int[] Mesh = new int[0];
        public int Special, LimitRank;

        public string ToLine()
        {
            string mesh = string.Join("|", Mesh.Select(m => WeaponInfo.I(m)));
            return string.Join(",", new string[] {
                WeaponInfo.I(Sorting), WeaponInfo.I(Id), WeaponInfo.I(Type), Name, NameHan, WeaponInfo.F(Speed),
                WeaponInfo.I(HeadDecrease), WeaponInfo.I(Defense), mesh, WeaponInfo.I(Special), WeaponInfo.I(LimitRank) });
        }
    }

    public partial class Server
    {
        // All state below is read and changed under Sync.
        public readonly List<Account> Accounts = new List<Account>();
        /// <summary>PK_CERTIFY id -> password; tests add pairs with SetCredential.</summary>
        public readonly Dictionary<string, string> Credentials = new Dictionary<string, string>();
        public string Notice = "Welcome";
        public readonly List<ChannelInfo> Channels = new List<ChannelInfo>();
        public readonly List<PriceInfo> Prices = new List<PriceInfo>();
        public readonly List<WeaponInfo> Weapons = new List<WeaponInfo>();
        public readonly List<CostumeInfo> Costumes = new List<CostumeInfo>();
        /// <summary>Plain PK_GAME_DATA keys (the two tables are built from Weapons and Costumes).</summary>
        public readonly Dictionary<string, string> Config = new Dictionary<string, string>();

        public int StartSp = 10000;
        public int StartCash = 0;
        public int[] StartWeapons = { 10001, 10011, 10021, 10029 };
        public int[] StartEquips = { 20001, 20011 };    // put in the slot of each costume's type

        int nextAccountId = 1;
        public int NextLetterId = 1;

        void InitState()
        {
            SetCredential("tester", "1234");

            Channels.Add(new ChannelInfo { Name = "Channel 1", Max = 200 });
            Channels.Add(new ChannelInfo { Name = "Beginner", Max = 100, LimitMin = 0, LimitMax = 10 });

            // sorting,id,name,slot,kind,clip max,clip,total,shot,reload,dmg min,dmg max,aim speed,aim init,speed add,ori name,sell type
            AddWeapon(1, 10001, "M4A1", 0, 1, 30, 30, 120, 0.1f, 2.5f, 25, 33, 1.0f, 2.0f, 0f, "M4A1", 0);
            AddWeapon(2, 10002, "AK47", 0, 1, 30, 30, 120, 0.12f, 2.7f, 30, 38, 0.9f, 2.5f, -0.02f, "AK47", 0);
            AddWeapon(3, 10003, "AWP", 0, 2, 10, 10, 30, 1.3f, 3.5f, 80, 100, 0.5f, 1.0f, -0.1f, "AWP", 0);
            AddWeapon(4, 10011, "Glock", 1, 4, 15, 15, 60, 0.2f, 1.8f, 15, 20, 1.2f, 1.5f, 0.05f, "Glock", 0);
            AddWeapon(5, 10012, "M870", 1, 3, 8, 8, 32, 0.9f, 3.0f, 40, 90, 0.8f, 4.0f, 0f, "M870", 0);
            AddWeapon(6, 10021, "Knife", 2, 5, 0, 0, 0, 0.5f, 0f, 40, 55, 1.0f, 0f, 0.1f, "Knife", 0);
            AddWeapon(7, 10029, "M67_Grenade", 3, 6, 1, 1, 2, 1.0f, 1.0f, 90, 100, 1.0f, 0f, 0f, "M67_Grenade", 0);
            AddWeapon(8, 50001, "M16_Gold", 0, 1, 30, 30, 150, 0.09f, 2.3f, 30, 38, 1.1f, 1.8f, 0f, "M16", 1);
            AddWeapon(9, 50002, "Barrett", 0, 2, 5, 5, 25, 1.5f, 4.0f, 95, 120, 0.45f, 1.0f, -0.15f, "Barrett", 1);
            AddWeapon(10, 50011, "Desert_Eagle", 1, 4, 7, 7, 35, 0.35f, 2.0f, 30, 45, 1.0f, 2.0f, 0.03f, "DesertEagle", 1);

            // sorting,id,type,name,name_han,speed,head decrease,defense,mesh ids,special,limit rank
            AddCostume(1, 20001, 0, "Basic Cap", "기본 모자", 0f, 0, 0, new[] { 1 }, 0, 0);
            AddCostume(2, 20002, 0, "Helmet", "헬멧", 0f, 10, 5, new[] { 2 }, 0, 0);
            AddCostume(3, 20011, 1, "Basic Vest", "기본 조끼", 0f, 0, 5, new[] { 11, 12 }, 0, 0);
            AddCostume(4, 20012, 1, "Heavy Armor", "중갑", -0.05f, 0, 25, new[] { 13, 14 }, 0, 10);
            AddCostume(5, 20021, 2, "Boots", "부츠", 0.1f, 0, 0, new[] { 21 }, 1, 5);

            // price code, game id, price, days (0 = unlimited), rank lock
            AddPrice(100010, 10001, 500, 0, 0);
            AddPrice(100011, 10001, 100, 7, 0);
            AddPrice(100020, 10002, 2000, 0, 0);
            AddPrice(100030, 10003, 5000, 0, 3);
            AddPrice(100031, 10003, 1200, 7, 3);
            AddPrice(100110, 10011, 300, 0, 0);
            AddPrice(100120, 10012, 1500, 0, 2);
            AddPrice(100210, 10021, 200, 0, 0);
            AddPrice(100290, 10029, 300, 0, 0);
            AddPrice(200010, 20001, 200, 0, 0);
            AddPrice(200020, 20002, 1500, 30, 0);
            AddPrice(200110, 20011, 300, 0, 0);
            AddPrice(200120, 20012, 4000, 30, 10);
            AddPrice(200210, 20021, 2500, 30, 5);
            AddPrice(500010, 50001, 300, 30, 0);
            AddPrice(500011, 50001, 900, 0, 0);
            AddPrice(500020, 50002, 500, 30, 5);
            AddPrice(500110, 50011, 250, 30, 0);
            AddPrice(700000, 70000, 50, 0, 0);      // bombs S, M, L
            AddPrice(700010, 70001, 120, 0, 0);
            AddPrice(700020, 70002, 200, 0, 0);
            AddPrice(700100, 70010, 80, 0, 0);      // skill items S, M, L
            AddPrice(700110, 70011, 150, 0, 0);
            AddPrice(700120, 70012, 250, 0, 0);
            // charge: cash given, money price in cents (in the seconds field)
            AddCharge(900000, 90000, 100, 99);
            AddCharge(900001, 90001, 330, 299);
            AddCharge(900002, 90002, 600, 499);
            AddCharge(900003, 90003, 1300, 999);
            AddCharge(900004, 90004, 2800, 1999);

            Config["SC_CLAN_USERADD"] = "1000";
            Config["SC_CLAN_CREAT"] = "5000";
            Config["SC_CODENAME"] = "3000";
            Config["SC_INIT"] = "2000";
            Config["SC_ITEM"] = "500";
            Config["SC_MARK"] = "1000";
            Config["SC_CLANNAME"] = "2000";
            Config["CHAT_SERVER_IP"] = Host;        // both chat keys are set again by Start
            Config["CHAT_SERVER_PORT"] = "0";
            Config["GAME_SHOP_CONFIG2"] = "1";
            Config["KAKAO_GIFT_REWORD_SP"] = "100";
            Config["KAKAO_MESSAGE"] = "Come and play with me!";
            Config["GAME_CONFIG"] = "AD=0";
        }

        //===================================================
        //	seeding helpers (public so tests can add rows)
        //===================================================

        public void SetCredential(string id, string password)
        {
            lock (Sync) { Credentials[id] = password; }
        }

        public WeaponInfo AddWeapon(int sorting, int id, string name, int slot, int kind, int clipMax, int clip, int total,
            float shot, float reload, float dmgMin, float dmgMax, float aimSpeed, float aimInit, float speedAdd, string ori, int sellType)
        {
            WeaponInfo w = new WeaponInfo
            {
                Sorting = sorting, Id = id, Name = name, Slot = slot, Kind = kind, ClipMax = clipMax, ClipCnt = clip,
                ClipTotal = total, SpeedShot = shot, SpeedReload = reload, DamageMin = dmgMin, DamageMax = dmgMax,
                SpeedAim = aimSpeed, AimInit = aimInit, SpeedAdd = speedAdd, OriName = ori, SellType = sellType
            };
            lock (Sync) { Weapons.Add(w); }
            return w;
        }

        public CostumeInfo AddCostume(int sorting, int id, int type, string name, string nameHan, float speed,
            int headDecrease, int defense, int[] mesh, int special, int limitRank)
        {
            CostumeInfo c = new CostumeInfo
            {
                Sorting = sorting, Id = id, Type = type, Name = name, NameHan = nameHan, Speed = speed,
                HeadDecrease = headDecrease, Defense = defense, Mesh = mesh, Special = special, LimitRank = limitRank
            };
            lock (Sync) { Costumes.Add(c); }
            return c;
        }

        /// <summary>An item price; days 0 = unlimited.</summary>
        public PriceInfo AddPrice(int code, int gameId, int price, int days, int level)
        {
            int seconds = days > 0 ? days * 86400 : OwnedItem.UNLIMITED_SECONDS;
            PriceInfo p = new PriceInfo { Code = code, GameId = gameId, Price = price, Seconds = seconds, Level = level };
            lock (Sync) { Prices.Add(p); }
            return p;
        }

        /// <summary>A cash charge option: cash given for a money price in cents.</summary>
        public PriceInfo AddCharge(int code, int gameId, int cashGiven, int cents)
        {
            PriceInfo p = new PriceInfo { Code = code, GameId = gameId, Price = cashGiven, Seconds = cents };
            lock (Sync) { Prices.Add(p); }
            return p;
        }

        //===================================================
        //	lookups (call under Sync)
        //===================================================

        public Account FindAccount(int id) { return Accounts.FirstOrDefault(a => a.Id == id); }
        public Account FindAccountByUdid(string udid) { return Accounts.FirstOrDefault(a => a.Udid == udid); }
        public Account FindAccountByName(string codename) { return Accounts.FirstOrDefault(a => a.Codename == codename); }
        public Account FindAccountBySession(string session)
        {
            if (string.IsNullOrEmpty(session)) return null;
            return Accounts.FirstOrDefault(a => a.Session == session);
        }
        public PriceInfo FindPrice(int code) { return Prices.FirstOrDefault(p => p.Code == code); }
        public WeaponInfo FindWeapon(int id) { return Weapons.FirstOrDefault(w => w.Id == id); }
        public CostumeInfo FindCostume(int id) { return Costumes.FirstOrDefault(c => c.Id == id); }

        /// <summary>
        /// Creates the account for a device: "user&lt;id&gt;", StartSp, StartCash, the start weapons and
        /// costumes owned without limit and equipped.
        /// </summary>
        public Account AddAccount(string udid)
        {
            lock (Sync)
            {
                Account a = new Account();
                a.Id = nextAccountId++;
                a.Udid = udid ?? string.Empty;
                a.Codename = "user" + a.Id;
                a.Sp = StartSp;
                a.Cash = StartCash;
                foreach (int wid in StartWeapons)
                {
                    a.OwnedWeapons.Add(new OwnedItem { Id = wid });
                    WeaponInfo w = FindWeapon(wid);
                    int slot = w != null ? w.Slot : Array.IndexOf(StartWeapons, wid);
                    if (slot >= 0 && slot < a.Weapons.Length) a.Weapons[slot] = wid;
                }
                foreach (int cid in StartEquips)
                {
                    a.OwnedCostumes.Add(new OwnedItem { Id = cid });
                    CostumeInfo c = FindCostume(cid);
                    if (c != null && c.Type >= 0 && c.Type < a.Equips.Length) a.Equips[c.Type] = cid;
                }
                Accounts.Add(a);
                return a;
            }
        }
    }
}
