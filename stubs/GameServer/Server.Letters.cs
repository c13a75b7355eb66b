// The game-server stand-in for this project: letter requests (list, detail, write, delete, claim). A plain stand-in: no matchmaking, no simulation, no billing.
namespace GameServer
{
    public partial class Server
    {
        public const int LETTER_GUILD = 1;          // a clan's invitation (Data: clan id): claiming it joins the clan
        public const int LETTER_SP = 2;             // letter types UI_Lobby 164 claims: SP, item (Data: price code)
        public const int LETTER_ITEM = 3;
        public const string ADMIN = "solvilor";     // the sender whose gifts the lobby claims at once
        public int WelcomeSp = 1000;                // the SP of a new account's welcome letter

        bool Handle_Letters(Client c, int type, byte[] body)
        {
            if (type == PK_LETTER_WRITE) { LetterWrite(c, body); return true; }
            if (type == PK_LETTER_DETAIL) { LetterDetail(c, body); return true; }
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
                // reply: 42-byte records: int id, int type (0 once claimed), sender(20), int state (0 unread), date "yyyy-MM-dd"(10)
                case PK_LETTER_LIST:
                {
                    PacketWriter w = new PacketWriter();
                    foreach (Letter l in a.Letters)
                        w.Int(l.Id).Int(l.Claimed ? 0 : l.Type).Str(l.Sender, 20).Int(l.Read ? 1 : 0).Str(l.Date.ToString("yyyy-MM-dd"), 10);
                    Reply(c, PK_LETTER_LIST, w.ToArray());
                    break;
                }
                // request: int letter id | reply: int id, int type, int data; SP added or the item's price given;
                // a missing, claimed or giftless letter gets PK_ERROR 164 "#4"
                case PK_LETTER_GET:
                {
                    Letter l = a.Letters.FirstOrDefault(x => x.Id == readInt(body, 0));
                    if (l == null || l.Claimed || (l.Type != LETTER_GUILD && l.Type != LETTER_SP && l.Type != LETTER_ITEM) || (l.Type == LETTER_ITEM && !GiveItem(a, l.Data)))
                    {
                        Error(c, PK_LETTER_GET, "#4");
                        break;
                    }
                    if (l.Type == LETTER_SP) a.Sp += l.Data;
                    if (l.Type == LETTER_GUILD) JoinClan(a.Id, l.Data);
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
        public Letter AddLetter(Account to, string sender, int type, int data, string text)
        {
            lock (Sync)
            {
                Letter l = new Letter { Id = NextLetterId++, Type = type, Data = data, Sender = sender, Text = text, Date = DateTime.UtcNow };
                to.Letters.Add(l);
                Record("LETTER " + l.Id + " " + sender + " -> " + to.Id + " " + type + " " + data);
                return l;
            }
        }

        /// <summary>The welcome SP gift a new account gets from the admin.</summary>
        public Letter WelcomeLetter(Account a)
        {
            return AddLetter(a, ADMIN, LETTER_SP, WelcomeSp, "Welcome!");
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

        //===================================================
        //	write and detail (issue 6)
        //===================================================

        // request: int type (0 text, 2 SP gift), int data (SP), codename(20) 8, text(300) 28 | reply: int id, int type, int data;
        // unknown codename PK_ERROR 160 "#16", to himself 160 "#14", too little SP 2004 "#5"
        void LetterWrite(Client c, byte[] body)
        {
            int type = readInt(body, 0);
            string err = type == 0 || type == LETTER_SP ? null : "#0";     // a player sends text or SP only
            Letter l = null;
            if (err == null) err = WriteLetter(c.Account, readString(body, 8, 20), readString(body, 28, 300), type, readInt(body, 4), out l);
            if (err != null)
            {
                Error(c, err == "#5" ? ERR_INVALID_MONEY : PK_LETTER_WRITE, err);
                return;
            }
            Reply(c, PK_LETTER_WRITE, new PacketWriter().Int(l.Id).Int(l.Type).Int(l.Data).ToArray());
        }

        /// <summary>
        /// A letter from a player to a codename, as his PK_LETTER_WRITE does (the second player's side in
        /// tests): type 2 takes data SP from the sender, type 3 carries an item price code. Returns the
        /// "#N" error text, or null when delivered.
        /// </summary>
        public string WriteLetter(Account from, string toName, string text, int type, int data, out Letter letter)
        {
            lock (Sync)
            {
                letter = null;
                Account to = FindAccountByName(toName);
                if (from == null) return "#2";
                if (to == null) return "#16";
                if (to == from) return "#14";
                if (type == LETTER_SP && data <= 0) return "#0";
                if (type == LETTER_SP && from.Sp < data) return "#5";
                if (type == LETTER_ITEM && FindPrice(data) == null) return "#4";
                if (type == LETTER_GUILD && FindClan(data) == null) return "#4";
                if (type == LETTER_SP) from.Sp -= data;
                letter = AddLetter(to, from.Codename, type, type == 0 ? 0 : data, text ?? string.Empty);
                return null;
            }
        }

        public string WriteLetter(Account from, string toName, string text, int type = 0, int data = 0)
        {
            Letter l;
            return WriteLetter(from, toName, text, type, data, out l);
        }

        // request: int id | reply: id, type (0 once claimed), data, sender(20) 12, text(300) 32, check 332, date(10) 336
        // (Info_Letter_Detail's layout); marks the letter read; a missing letter gets PK_ERROR 162 "#4"
        void LetterDetail(Client c, byte[] body)
        {
            int id = readInt(body, 0);
            Letter l = c.Account != null ? c.Account.Letters.FirstOrDefault(x => x.Id == id) : null;
            if (l == null)
            {
                Error(c, PK_LETTER_DETAIL, "#4");
                return;
            }
            l.Read = true;
            Reply(c, PK_LETTER_DETAIL, new PacketWriter().Int(l.Id).Int(l.Claimed ? 0 : l.Type).Int(l.Data).Str(l.Sender, 20)
                .Str(l.Text, 300).Int(1).Str(l.Date.ToString("yyyy-MM-dd"), 10).ToArray());
        }
    }
}
