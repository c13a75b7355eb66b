// The game-server stand-in for this project: letter requests (list, detail, write, delete, claim). A plain stand-in: no matchmaking, no simulation, no billing.
namespace GameServer
{
    public partial class Server
    {
        public const int LETTER_RECORD = 42;        // UI_Lobby 161 record
        public const int LETTER_SP = 2;             // letter types UI_Lobby 164 claims: SP, item (Data: price code)
        public const int LETTER_ITEM = 3;
        public const string ADMIN = "solvilor";     // the sender whose gifts the lobby claims at once
        public int WelcomeSp = 1000;                // the SP of a new account's welcome letter

        bool Handle_Letters(Client c, int type, byte[] body)
        {
            if (type != PK_LETTER_LIST && type != PK_LETTER_GET && type != PK_LETTER_DEL)
                return false;
            Account a = c.Account;
            if (a == null)
            {
                Error(c, ERR_INVALID_USER, "#2");
                return true;
            }
            switch (type)
            {
                // reply: 42-byte records: int id, int type, sender(20), int state (0 unread), date "yyyy-MM-dd"(10)
                case PK_LETTER_LIST:
                {
                    PacketWriter w = new PacketWriter();
                    foreach (Letter l in a.Letters)
                        w.Int(l.Id).Int(l.Type).Str(l.Sender, 20).Int(l.Read ? 1 : 0).Str(l.Date.ToString("yyyy-MM-dd"), 10);
                    Reply(c, PK_LETTER_LIST, w.ToArray());
                    break;
                }
                // request: int letter id | reply: int id, int type, int data; SP added or the item's price given;
                // a missing, claimed or giftless letter gets PK_ERROR 164 "#4"
                case PK_LETTER_GET:
                {
                    Letter l = a.Letters.FirstOrDefault(x => x.Id == readInt(body, 0));
                    bool gift = l != null && !l.Claimed && (l.Type == LETTER_SP || (l.Type == LETTER_ITEM && GiveItem(a, l.Data)));
                    if (!gift)
                    {
                        Error(c, PK_LETTER_GET, "#4");
                        break;
                    }
                    if (l.Type == LETTER_SP) a.Sp += l.Data;
                    l.Claimed = true;
                    l.Read = true;
                    Record("LETTER_GET " + a.Id + " " + l.Id + " " + l.Type + " " + l.Data);
                    Reply(c, PK_LETTER_GET, new PacketWriter().Int(l.Id).Int(l.Type).Int(l.Data).ToArray());
                    break;
                }
                // request: int letter id | reply: int letter id; a missing letter gets PK_ERROR 163 "#4"
                case PK_LETTER_DEL:
                {
                    int id = readInt(body, 0);
                    if (a.Letters.RemoveAll(x => x.Id == id) == 0)
                    {
                        Error(c, PK_LETTER_DEL, "#4");
                        break;
                    }
                    Record("LETTER_DEL " + a.Id + " " + id);
                    Reply(c, PK_LETTER_DEL, new PacketWriter().Int(id).ToArray());
                    break;
                }
            }
            return true;
        }

        /// <summary>Puts a letter in the account's mailbox (type 2 SP / 3 item price code in data).</summary>
        public Letter AddLetter(Account to, int senderId, string sender, int type, int data, string text)
        {
            lock (Sync)
            {
                Letter l = new Letter { Id = NextLetterId++, Type = type, Data = data, SenderId = senderId, Sender = sender, Text = text, Date = DateTime.UtcNow };
                to.Letters.Add(l);
                Record("LETTER " + l.Id + " " + sender + " -> " + to.Id + " " + type + " " + data);
                return l;
            }
        }

        /// <summary>The welcome SP gift a new account gets from the admin.</summary>
        public Letter WelcomeLetter(Account a)
        {
            return AddLetter(a, 0, ADMIN, LETTER_SP, WelcomeSp, "Welcome!");
        }

        /// <summary>Gives the item of a price code (weapon or costume, for its days); false when there is none.</summary>
        bool GiveItem(Account a, int priceCode)
        {
            PriceInfo p = FindPrice(priceCode);
            if (p == null) return false;
            List<OwnedItem> list = FindWeapon(p.GameId) != null ? a.OwnedWeapons : FindCostume(p.GameId) != null ? a.OwnedCostumes : null;
            if (list == null) return false;
            DateTime? end = p.Seconds >= OwnedItem.UNLIMITED_SECONDS ? (DateTime?)null : DateTime.UtcNow.AddSeconds(p.Seconds);
            OwnedItem o = list.FirstOrDefault(x => x.Id == p.GameId);
            if (o == null) list.Add(new OwnedItem { Id = p.GameId, Expires = end });
            else if (o.Expires != null) o.Expires = end == null ? null : o.Expires.Value.AddSeconds(p.Seconds);
            return true;
        }
    }
}
