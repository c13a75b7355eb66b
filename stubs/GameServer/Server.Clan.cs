// The game-server stand-in for this project: clan requests (create, detail, members, board, rankings). A plain stand-in: no matchmaking, no simulation, no billing.
namespace GameServer
{
    /// <summary>A clan; its members are the accounts whose GuildId is its Id.</summary>
    public class Clan
    {
        public int Id;
        public string Name = string.Empty;
        public int[] Mark = new int[4];
        public int MasterId;
        public int MaxMembers = 10;
        public string Info = string.Empty;
        public int NoticeId;
        public string Notice = string.Empty;
        public List<ClanPost> Board = new List<ClanPost>();   // oldest first
    }

    public class ClanPost
    {
        public string Sender = string.Empty;
        public DateTime Date;
        public string Text = string.Empty;
    }

    public partial class Server
    {
        public readonly List<Clan> Clans = new List<Clan>();
        int nextClanId = 1;

        bool Handle_Clan(Client c, int type, byte[] body)
        {
            switch (type)
            {
                case PK_CLAN_CREAT: ClanCreate(c, body); return true;
                case PK_CLAN_DETAIL: ClanDetail(c, body); return true;
                case PK_CLAN_USERADD: ClanUserAdd(c, body); return true;
                case PK_CLAN_DESTROY: ClanDestroy(c, body); return true;
                case PK_BOARD_LIST: BoardList(c, body); return true;
                case PK_BOARD_ADD: BoardAdd(c, body); return true;
                case PK_RANK_USER: RankUser(c, body); return true;
                case PK_RANK_CLAN: RankClan(c, body); return true;
            }
            return false;
        }

        public Clan FindClan(int id) { return Clans.FirstOrDefault(x => x.Id == id); }

        /// <summary>A new clan with the account as master (no SP charged); for tests and the admin.</summary>
        public Clan CreateClan(int masterId, string name)
        {
            lock (Sync)
            {
                Clan k = new Clan { Id = nextClanId++, Name = name, MasterId = masterId };
                Clans.Add(k);
                JoinClan(masterId, k.Id);
                return k;
            }
        }

        /// <summary>Puts the account in the clan (0: out of any clan), as a claimed clan letter does.</summary>
        public void JoinClan(int accountId, int clanId)
        {
            lock (Sync)
            {
                Account a = FindAccount(accountId);
                Clan k = FindClan(clanId);
                if (a == null) return;
                a.GuildId = k != null ? k.Id : 0;
                a.GuildName = k != null ? k.Name : string.Empty;
                for (int i = 0; i < 4; i++) a.GuildMark[i] = k != null ? k.Mark[i] : 0;
            }
        }

        int ClanMembers(Clan k) { return Accounts.Count(a => a.GuildId == k.Id); }

        int ConfigInt(string key)
        {
            string v;
            int n;
            return Config.TryGetValue(key, out v) && int.TryParse(v, out n) ? n : 0;
        }

        /// <summary>The clan of the request's player when it is the clan asked for; else PK_ERROR "#0".</summary>
        Clan MyClan(Client c, int type, int clanId)
        {
            Clan k = FindClan(clanId);
            if (c.Account == null || k == null || c.Account.GuildId != k.Id)
            {
                Error(c, type, "#0");
                return null;
            }
            return k;
        }

        // request: name(20) | reply: int clan id; the player pays SC_CLAN_CREAT SP (short: 2004 "#5"),
        // must be in no clan and the name free and not empty ("#0", "#3")
        void ClanCreate(Client c, byte[] body)
        {
            Account a = c.Account;
            string name = readString(body, 0, 20).Trim();
            int price = ConfigInt("SC_CLAN_CREAT");
            if (a == null || a.GuildId != 0 || name.Length == 0) { Error(c, PK_CLAN_CREAT, "#0"); return; }
            if (Clans.Any(x => x.Name == name)) { Error(c, PK_CLAN_CREAT, "#3"); return; }
            if (a.Sp < price) { Error(c, ERR_INVALID_MONEY, "#5"); return; }
            a.Sp -= price;
            Clan k = CreateClan(a.Id, name);
            Record("CLAN_CREATE " + a.Id + " " + k.Id + " " + name);
            Reply(c, PK_CLAN_CREAT, new PacketWriter().Int(k.Id).ToArray());
        }

        // request: int clan id | reply: ST_GUILD's layout: id, name(20), mark 4 bytes, master id,
        // master name(20), members, max members, info(200); an unknown clan gets "#0"
        void ClanDetail(Client c, byte[] body)
        {
            Clan k = FindClan(readInt(body, 0));
            if (k == null) { Error(c, PK_CLAN_DETAIL, "#0"); return; }
            Account m = FindAccount(k.MasterId);
            PacketWriter w = new PacketWriter().Int(k.Id).Str(k.Name, 20);
            for (int i = 0; i < 4; i++) w.Byte(k.Mark[i]);
            w.Int(k.MasterId).Str(m != null ? m.Codename : string.Empty, 20).Int(ClanMembers(k)).Int(k.MaxMembers).Str(k.Info, 200);
            Reply(c, PK_CLAN_DETAIL, w.ToArray());
        }

        // request: int clan id | reply: int clan id, int max members; a member pays SC_CLAN_USERADD SP
        // for one more place (short: 2004 "#5")
        void ClanUserAdd(Client c, byte[] body)
        {
            Clan k = MyClan(c, PK_CLAN_USERADD, readInt(body, 0));
            if (k == null) return;
            int price = ConfigInt("SC_CLAN_USERADD");
            if (c.Account.Sp < price) { Error(c, ERR_INVALID_MONEY, "#5"); return; }
            c.Account.Sp -= price;
            k.MaxMembers++;
            Record("CLAN_USERADD " + c.Account.Id + " " + k.Id + " " + k.MaxMembers);
            Reply(c, PK_CLAN_USERADD, new PacketWriter().Int(k.Id).Int(k.MaxMembers).ToArray());
        }

        // request: int clan id | reply: int clan id; the master breaks the clan up (every member
        // leaves), a member leaves it
        void ClanDestroy(Client c, byte[] body)
        {
            Clan k = MyClan(c, PK_CLAN_DESTROY, readInt(body, 0));
            if (k == null) return;
            if (k.MasterId == c.Account.Id)
            {
                foreach (Account a in Accounts.Where(x => x.GuildId == k.Id).ToList()) JoinClan(a.Id, 0);
                Clans.Remove(k);
                Record("CLAN_DESTROY " + c.Account.Id + " " + k.Id);
            }
            else
            {
                JoinClan(c.Account.Id, 0);
                Record("CLAN_LEAVE " + c.Account.Id + " " + k.Id);
            }
            Reply(c, PK_CLAN_DESTROY, new PacketWriter().Int(k.Id).ToArray());
        }

        // request: int clan id, int start, int num | reply: int notice id, int count, notice(200),
        // then count posts of 230 bytes (sender(20), date(10) yyyy-MM-dd, text(200)), newest first
        void BoardList(Client c, byte[] body)
        {
            Clan k = MyClan(c, PK_BOARD_LIST, readInt(body, 0));
            if (k == null) return;
            int start = Math.Max(0, readInt(body, 4));
            int num = Math.Max(0, readInt(body, 8));
            List<ClanPost> posts = Enumerable.Reverse(k.Board).Skip(start).Take(num).ToList();
            PacketWriter w = new PacketWriter().Int(k.NoticeId).Int(posts.Count).Str(k.Notice, 200);
            foreach (ClanPost p in posts) w.Str(p.Sender, 20).Str(p.Date.ToString("yyyy-MM-dd"), 10).Str(p.Text, 200);
            Reply(c, PK_BOARD_LIST, w.ToArray());
        }

        // request: int clan id, int type (0 post, 1 notice), text(200) | reply: int type; the notice
        // is the master's only, an empty text or another's notice gets "#0"
        void BoardAdd(Client c, byte[] body)
        {
            Clan k = MyClan(c, PK_BOARD_ADD, readInt(body, 0));
            if (k == null) return;
            int kind = readInt(body, 4);
            string text = readString(body, 8, 200);
            if (text.Length == 0 || (kind == 1 && k.MasterId != c.Account.Id)) { Error(c, PK_BOARD_ADD, "#0"); return; }
            if (kind == 1)
            {
                k.Notice = text;
                k.NoticeId++;
            }
            else k.Board.Add(new ClanPost { Sender = c.Account.Codename, Date = DateTime.Now, Text = text });
            Record("BOARD " + c.Account.Id + " " + k.Id + " " + kind + " " + text);
            Reply(c, PK_BOARD_ADD, new PacketWriter().Int(kind).ToArray());
        }

        // request: int start, int num | reply: int count, then 52-byte records by score: ranking,
        // id, codename(20), score, clan name(20); each account's Rank is set to its place
        void RankUser(Client c, byte[] body)
        {
            int start = Math.Max(0, readInt(body, 0));
            int num = Math.Max(0, readInt(body, 4));
            List<Account> order = Accounts.OrderByDescending(a => a.Score).ThenBy(a => a.Id).ToList();
            for (int i = 0; i < order.Count; i++) order[i].Rank = i + 1;
            List<Account> page = order.Skip(start).Take(num).ToList();
            PacketWriter w = new PacketWriter().Int(page.Count);
            foreach (Account a in page) w.Int(a.Rank).Int(a.Id).Str(a.Codename, 20).Int(a.Score).Str(a.GuildName, 20);
            Reply(c, PK_RANK_USER, w.ToArray());
        }

        // request: int start, int num | reply: int count, then 36-byte records by the members' total
        // score: ranking, clan id, name(20), point, members
        void RankClan(Client c, byte[] body)
        {
            int start = Math.Max(0, readInt(body, 0));
            int num = Math.Max(0, readInt(body, 4));
            var order = Clans.Select(k => new { k, point = Accounts.Where(a => a.GuildId == k.Id).Sum(a => a.Score) })
                .OrderByDescending(x => x.point).ThenBy(x => x.k.Id).ToList();
            PacketWriter w = new PacketWriter().Int(Math.Max(0, Math.Min(num, order.Count - start)));
            for (int i = start; i < order.Count && i < start + num; i++)
                w.Int(i + 1).Int(order[i].k.Id).Str(order[i].k.Name, 20).Int(order[i].point).Int(ClanMembers(order[i].k));
            Reply(c, PK_RANK_CLAN, w.ToArray());
        }
    }
}
