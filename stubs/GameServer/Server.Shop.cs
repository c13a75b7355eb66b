// The game-server stand-in for this project: shop requests (buy, bombs, item init, codename, equipment change). A plain stand-in: no matchmaking, no simulation, no billing.
namespace GameServer
{
    public partial class Server
    {
        public const int CODENAME_MAX = 20;             // bytes of the codename slot

        readonly Random shopRandom = new Random();

        bool Handle_Shop(Client c, int type, byte[] body)
        {
            if (c.Account == null) return false;
            switch (type)
            {
                case PK_BUY_ITEM:
                case PK_BUY_ITEM_V3: BuyItem(c, type, body); return true;
                case PK_BUY_BOMB: BuyBomb(c, body); return true;
                case PK_ITEM_CODENAME: Codename(c, body); return true;
                case PK_ITEM_INIT: ItemInit(c); return true;
                case PK_ITEM_GAME: ItemGame(c); return true;
                case PK_USERINFO_CHANGE_EX: EquipChange(c, body); return true;
            }
            return false;
        }

        /// <summary>Takes the price in SP (groups 1, 2) or cash (5, 7); false, and PK_ERROR 2004 "#5", when short.</summary>
        bool Pay(Client c, PriceInfo p)
        {
            Account a = c.Account;
            bool sp = p.Group == 1 || p.Group == 2;
            if ((sp ? a.Sp : a.Cash) < p.Price)
            {
                Error(c, ERR_INVALID_MONEY, "#5");
                return false;
            }
            if (sp) a.Sp -= p.Price; else a.Cash -= p.Price;
            return true;
        }

        /// <summary>Owns the priced weapon or costume for its time; a timed one owned already gets the time added.</summary>
        void Own(Account a, PriceInfo p)
        {
            List<OwnedItem> list = (p.GameId / 10000 == 2) ? a.OwnedCostumes : a.OwnedWeapons;
            OwnedItem o = list.FirstOrDefault(x => x.Id == p.GameId);
            if (o == null) list.Add(o = new OwnedItem { Id = p.GameId, Expires = DateTime.UtcNow });
            if (p.Seconds >= OwnedItem.UNLIMITED_SECONDS) o.Expires = null;
            else if (o.Expires != null) o.Expires = (o.Expires.Value > DateTime.UtcNow ? o.Expires.Value : DateTime.UtcNow).AddSeconds(p.Seconds);
        }

        // request: int price code, app tag(2) 4, number key(20) 6, bill (to the end) 26 | reply: int code, int sp, int cash.
        // SP weapons/costumes, cash weapons and skill sets (7001x0: every skill +10/50/100 and SP); a charge (9xxxxx)
        // carries a store bill this stand-in cannot verify (it takes no payment): PK_ERROR with the request's type.
        void BuyItem(Client c, int type, byte[] body)
        {
            Account a = c.Account;
            int code = readInt(body, 0);
            PriceInfo p = FindPrice(code);
            bool skill = p != null && p.Group == 7 && code % 1000 >= 100 && code % 1000 < 200;
            if (p != null && p.Group == 9)
            {
                Record("BILL " + a.Id + " " + code + " rejected");
                Error(c, type, "#0");
                return;
            }
            if (p == null || (p.Group == 7 && !skill))
            {
                Error(c, type, "#4");
                return;
            }
            if (!Pay(c, p)) return;

            if (skill)
            {
                int size = (code % 100) / 10;
                for (int i = 0; i < a.Items.Length; i++) a.Items[i] += new[] { 10, 50, 100 }[size];
                a.Sp += new[] { 1000, 7000, 20000 }[size];
            }
            else Own(a, p);
            Record("BUY " + a.Id + " " + code + " " + a.Sp + " " + a.Cash);
            Reply(c, type, new PacketWriter().Int(code).Int(a.Sp).Int(a.Cash).ToArray());
        }

        // request: int price code (bomb 7000x0) | reply: int code, int kind (100 SP, 200 item), int value (SP, or the
        // price code of a timed SP weapon or costume now owned)
        void BuyBomb(Client c, byte[] body)
        {
            Account a = c.Account;
            int code = readInt(body, 0);
            PriceInfo p = FindPrice(code);
            if (p == null || p.Group != 7 || code % 1000 >= 100)
            {
                Error(c, PK_BUY_BOMB, "#4");
                return;
            }
            if (!Pay(c, p)) return;

            List<PriceInfo> items = Prices.Where(x => (x.Group == 1 || x.Group == 2) && x.Seconds < OwnedItem.UNLIMITED_SECONDS).ToList();
            int kind = 100, value = p.Price * 10;
            if (items.Count > 0 && shopRandom.Next(3) > 0)
            {
                PriceInfo item = items[shopRandom.Next(items.Count)];
                Own(a, item);
                kind = 200;
                value = item.Code;
            }
            else a.Sp += value;
            Record("BOMB " + a.Id + " " + code + " " + kind + " " + value);
            Reply(c, PK_BUY_BOMB, new PacketWriter().Int(code).Int(kind).Int(value).ToArray());
        }

        // request: codename(20) | reply: the new codename(20). Empty or too long "#16", taken "#3", SC_CODENAME SP.
        void Codename(Client c, byte[] body)
        {
            Account a = c.Account;
            string name = readString(body, 0, CODENAME_MAX).Trim();
            if (name.Length == 0 || System.Text.Encoding.UTF8.GetByteCount(name) > CODENAME_MAX)
            {
                Error(c, PK_ITEM_CODENAME, "#16");
                return;
            }
            if (FindAccountByName(name) != null)
            {
                Error(c, PK_ITEM_CODENAME, "#3");
                return;
            }
            if (!PaySp(c, "SC_CODENAME")) return;
            a.Codename = name;
            Record("CODENAME " + a.Id + " " + name);
            Reply(c, PK_ITEM_CODENAME, new PacketWriter().Str(name, CODENAME_MAX).ToArray());
        }

        /// <summary>Takes the SP a Config cost key names; false, and PK_ERROR 2004 "#5", when short.</summary>
        bool PaySp(Client c, string key)
        {
            string v;
            int cost = Config.TryGetValue(key, out v) ? int.Parse(v) : 0;
            if (c.Account.Sp < cost)
            {
                Error(c, ERR_INVALID_MONEY, "#5");
                return false;
            }
            c.Account.Sp -= cost;
            return true;
        }

        // request: nothing | reply: nothing. Clears the record for SC_INIT SP.
        void ItemInit(Client c)
        {
            Account a = c.Account;
            if (!PaySp(c, "SC_INIT")) return;
            a.Win = a.Lose = a.Kill = a.Death = a.Score = a.Rank = 0;
            Record("INIT " + a.Id);
            Reply(c, PK_ITEM_INIT, null);
        }

        // request: nothing | reply: the 9 skill counts. 20 random skills for SC_ITEM SP.
        void ItemGame(Client c)
        {
            Account a = c.Account;
            if (!PaySp(c, "SC_ITEM")) return;
            for (int i = 0; i < 20; i++) a.Items[shopRandom.Next(a.Items.Length)]++;
            PacketWriter w = new PacketWriter();
            foreach (int n in a.Items) w.Int(n);
            Record("ITEMS " + a.Id + " " + string.Join(",", a.Items));
            Reply(c, PK_ITEM_GAME, w.ToArray());
        }

        // request: 4 weapon ids, 16 costume ids (slots) | reply: nothing. Only owned ids (or 0) are taken.
        void EquipChange(Client c, byte[] body)
        {
            Account a = c.Account;
            for (int i = 0; i < a.Weapons.Length; i++)
            {
                int id = readInt(body, i * 4);
                if (id == 0 || a.OwnedWeapons.Any(x => x.Id == id)) a.Weapons[i] = id;
            }
            for (int i = 0; i < a.Equips.Length; i++)
            {
                int id = readInt(body, 16 + i * 4);
                if (id == 0 || a.OwnedCostumes.Any(x => x.Id == id)) a.Equips[i] = id;
            }
            Record("EQUIP " + a.Id + " " + string.Join(",", a.Weapons) + " " + string.Join(",", a.Equips));
            Reply(c, PK_USERINFO_CHANGE_EX, null);
        }
    }
}
