// The game-server stand-in for this project: channel requests (session, user info, prices, game data, inventory, chat address). A plain stand-in: no matchmaking, no simulation, no billing.
using System.Text;

namespace GameServer
{
    public partial class Server
    {
        public const int GAME_DATA_KEY = 32;        // PK_GAME_DATA key slot
        public const string KEY_WEAPON = "B_WEPON_DATA_P2";
        public const string KEY_EQUIP = "B_EQUIP_DATA_P1";

        bool Handle_Channel(Client c, int type, byte[] body)
        {
            switch (type)
            {
                case PK_SESSION: Session(c, body); return true;
                case PK_USERINFO: UserInfo(c, body); return true;
                case PK_SHOP_CODE: ShopCode(c); return true;
                case PK_GAME_DATA: GameData(c, body); return true;
                case PK_USER_INFO_INVENTORY: Inventory(c, body); return true;
                case PK_CH_CHANNEL: ChatAddress(c); return true;
            }
            return false;
        }

        // request: session(82) | reply: int id, codename(20); an unknown session gets PK_ERROR "#26" with
        // the failed-join code (Net.DF_S_ROOM_JOIN), on which the client resets its channel step
        void Session(Client c, byte[] body)
        {
            string session = readString(body, 0, SESSION_LEN);
            Account a = FindAccountBySession(session);
            if (a == null)
            {
                Record("SESSION " + session + " unknown");
                Error(c, PK_ROOMJOIN, "#26");
                return;
            }
            c.Account = a;
            c.InChannel = true;
            Record("SESSION " + a.Id + " " + a.Codename);
            Reply(c, PK_SESSION, new PacketWriter().Int(a.Id).Str(a.Codename, 20).ToArray());
        }

        // request: int id | reply: the 204-byte UserInfoRecord; an unknown id gets PK_ERROR 2001 "#0"
        void UserInfo(Client c, byte[] body)
        {
            int id = readInt(body, 0);
            Account a = FindAccount(id);
            if (a == null)
            {
                Error(c, ERR_INVALID_USER, "#0");
                return;
            }
            Reply(c, PK_USERINFO, UserInfoRecord(a));
        }

        /// <summary>
        /// ST_PLAYER.set_UserInfo's record: id 0, codename(20) 4, sp 24, win 28, lose 32, kill 36,
        /// death 40, score 44, weapons 4 ints 48, equipment 16 ints 64, rank 128, items 9 ints 132,
        /// guild id 168, guild mark 4 bytes 172, guild name(20) 176, grade 196, cash 200.
        /// </summary>
        public byte[] UserInfoRecord(Account a)
        {
            a.Rank = Accounts.Count(x => x.Score > a.Score || (x.Score == a.Score && x.Id < a.Id)) + 1;     // RankUser's order
            PacketWriter w = new PacketWriter();
            w.Int(a.Id).Str(a.Codename, 20).Int(a.Sp).Int(a.Win).Int(a.Lose).Int(a.Kill).Int(a.Death).Int(a.Score);
            for (int i = 0; i < 4; i++) w.Int(a.Weapons[i]);
            for (int i = 0; i < 16; i++) w.Int(a.Equips[i]);
            w.Int(a.Rank);
            for (int i = 0; i < 9; i++) w.Int(a.Items[i]);
            w.Int(a.GuildId);
            for (int i = 0; i < 4; i++) w.Byte(a.GuildMark[i]);
            w.Str(a.GuildName, 20).Int(a.Grade).Int(a.Cash);
            return w.ToArray();
        }

        // reply: 24-byte records: item_level, price code, game id, price, seconds, 0 (Net.set_ShopCode ->
        // UserData.set_PriceCode -> ST_PRICE.set(code, game_id, price, days, type_sale 0, item_level))
        void ShopCode(Client c)
        {
            PacketWriter w = new PacketWriter();
            foreach (PriceInfo p in Prices)
            {
                w.Int(p.Level).Int(p.Code).Int(p.GameId).Int(p.Price).Int(p.Seconds).Int(0);
            }
            Reply(c, PK_SHOP_CODE, w.ToArray());
        }

        // request: key(32) | reply: key(32), then the UTF-8 value (empty for an unknown key)
        void GameData(Client c, byte[] body)
        {
            string key = readString(body, 0, GAME_DATA_KEY);
            string value = GameDataValue(key);
            if (value == null)
            {
                Record("GAMEDATA " + key + " unknown");
                value = string.Empty;
            }
            Reply(c, PK_GAME_DATA, new PacketWriter().Str(key, GAME_DATA_KEY).Text(value).ToArray());
        }

        /// <summary>The value of a PK_GAME_DATA key: the two tables, one row a line, or a Config entry; null if none.</summary>
        public string GameDataValue(string key)
        {
            if (key == KEY_WEAPON) return string.Join("\n", Weapons.Select(x => x.ToLine()));
            if (key == KEY_EQUIP) return string.Join("\n", Costumes.Select(x => x.ToLine()));
            string v;
            return Config.TryGetValue(key, out v) ? v : null;
        }

        // request: int id, or nothing for the session's player | reply: weapon (id, seconds left) pairs,
        // then costume pairs, the shorter array padded with (0, 0) so both have the same length
        void Inventory(Client c, byte[] body)
        {
            Account a = body.Length >= 4 ? FindAccount(readInt(body, 0)) : c.Account;
            if (a == null)
            {
                Error(c, ERR_INVALID_USER, "#0");
                return;
            }
            DateTime now = DateTime.UtcNow;
            int n = Math.Max(1, Math.Max(a.OwnedWeapons.Count, a.OwnedCostumes.Count)); // never empty: the client reads a non-null payload
            PacketWriter w = new PacketWriter();
            foreach (List<OwnedItem> list in new[] { a.OwnedWeapons, a.OwnedCostumes })
            {
                for (int i = 0; i < n; i++)
                {
                    if (i < list.Count) w.Int(list[i].Id).Int(list[i].SecondsLeft(now));
                    else w.Int(0).Int(0);
                }
            }
            Reply(c, PK_USER_INFO_INVENTORY, w.ToArray());
        }

        // reply: chat server ip(20), int port
        void ChatAddress(Client c)
        {
            Reply(c, PK_CH_CHANNEL, new PacketWriter().Str(Host, 20).Int(ChatPort).ToArray());
        }
    }
}
