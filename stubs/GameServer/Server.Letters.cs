// The game-server stand-in for this project: letter requests (list, detail, write, delete, claim). A plain stand-in: no matchmaking, no simulation, no billing.
namespace GameServer
{
    public partial class Server
    {
        public const int LETTER_RECORD = 42;        // list record: id, type, sender(20), check, date(10)
        public const int LETTER_DETAIL = 346;       // detail: id, type, data, sender(20), text(300), check, date(10)

        // Later developers add this area's request types here (one-line layout comment per handler).
        bool Handle_Letters(Client c, int type, byte[] body)
        {
            switch (type)
            {
                case PK_LETTER_WRITE: LetterWrite(c, body); return true;
                case PK_LETTER_LIST: LetterList(c); return true;
                case PK_LETTER_DETAIL: LetterDetail(c, body); return true;
                case PK_LETTER_DEL: LetterDelete(c, body); return true;
                case PK_LETTER_GET: LetterGet(c, body); return true;
            }
            return false;
        }

        // request: int type (0 text, 2 SP gift), int data (SP), codename(20) 8, text(300) 28 | reply: int id, int type, int data;
        // unknown codename PK_ERROR 160 "#16", to himself 160 "#14", too little SP 2004 "#5"
        void LetterWrite(Client c, byte[] body)
        {
            int type = readInt(body, 0);
            string err = type == 0 || type == 2 ? null : "#0";    // a player sends text or SP only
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
                if (type == 2 && data <= 0) return "#0";
                if (type == 2 && from.Sp < data) return "#5";
                if (type == 3 && FindPrice(data) == null) return "#4";
                if (type == 2) from.Sp -= data;
                letter = new Letter { Id = NextLetterId++, Type = type, Data = type == 0 ? 0 : data, SenderId = from.Id,
                    Sender = from.Codename, Text = text ?? string.Empty, Date = DateTime.UtcNow };
                to.Letters.Add(letter);
                Record("LETTER " + from.Id + " " + to.Id + " " + letter.Id + " " + type + " " + letter.Data);
                return null;
            }
        }

        public string WriteLetter(Account from, string toName, string text, int type = 0, int data = 0)
        {
            Letter l;
            return WriteLetter(from, toName, text, type, data, out l);
        }

        // reply: 42-byte records, newest first: id, type (0 once claimed), sender(20), check (1 read), date(10)
        void LetterList(Client c)
        {
            if (c.Account == null) { Error(c, ERR_INVALID_USER, "#2"); return; }
            PacketWriter w = new PacketWriter();
            for (int i = c.Account.Letters.Count - 1; i >= 0; i--)
            {
                Letter l = c.Account.Letters[i];
                w.Int(l.Id).Int(l.Type).Str(l.Sender, 20).Int(l.Read ? 1 : 0).Str(l.Date.ToString("yyyy-MM-dd"), 10);
            }
            Reply(c, PK_LETTER_LIST, w.ToArray());
        }

        /// <summary>The session player's letter with that id (the id at 0 of the request), or null after a PK_ERROR.</summary>
        Letter FindLetter(Client c, int type, byte[] body)
        {
            int id = readInt(body, 0);
            Letter l = c.Account != null ? c.Account.Letters.FirstOrDefault(x => x.Id == id) : null;
            if (l == null) Error(c, type, "#0");
            return l;
        }

        // request: int id | reply: the 346-byte detail (Info_Letter_Detail's layout); marks the letter read
        void LetterDetail(Client c, byte[] body)
        {
            Letter l = FindLetter(c, PK_LETTER_DETAIL, body);
            if (l == null) return;
            l.Read = true;
            Reply(c, PK_LETTER_DETAIL, new PacketWriter().Int(l.Id).Int(l.Type).Int(l.Data).Str(l.Sender, 20)
                .Str(l.Text, 300).Int(1).Str(l.Date.ToString("yyyy-MM-dd"), 10).ToArray());
        }

        // request: int id | reply: int id
        void LetterDelete(Client c, byte[] body)
        {
            Letter l = FindLetter(c, PK_LETTER_DEL, body);
            if (l == null) return;
            c.Account.Letters.Remove(l);
            Record("LETTER_DEL " + c.Account.Id + " " + l.Id);
            Reply(c, PK_LETTER_DEL, new PacketWriter().Int(l.Id).ToArray());
        }

        // request: int id | reply: int id, int type, int data; type 2 adds data SP, type 3 the item of price code data
        // (weapon or costume, for its days); the letter's type becomes 0. Nothing to claim: PK_ERROR 164 "#4"
        void LetterGet(Client c, byte[] body)
        {
            Letter l = FindLetter(c, PK_LETTER_GET, body);
            if (l == null) return;
            Account a = c.Account;
            PriceInfo p = l.Type == 3 ? FindPrice(l.Data) : null;
            List<OwnedItem> owned = p == null ? null : p.Group == 2 ? a.OwnedCostumes : p.Group == 1 || p.Group == 5 ? a.OwnedWeapons : null;
            if (l.Type == 2) a.Sp += l.Data;
            else if (owned != null)
            {
                OwnedItem it = owned.FirstOrDefault(x => x.Id == p.GameId);
                if (it == null) owned.Add(it = new OwnedItem { Id = p.GameId, Expires = DateTime.UtcNow });
                if (p.Seconds >= OwnedItem.UNLIMITED_SECONDS) it.Expires = null;
                else if (it.Expires != null) it.Expires = (it.Expires > DateTime.UtcNow ? it.Expires.Value : DateTime.UtcNow).AddSeconds(p.Seconds);
            }
            else
            {
                Error(c, PK_LETTER_GET, "#4");
                return;
            }
            Record("LETTER_GET " + a.Id + " " + l.Id + " " + l.Type + " " + l.Data);
            Reply(c, PK_LETTER_GET, new PacketWriter().Int(l.Id).Int(l.Type).Int(l.Data).ToArray());
            l.Type = 0;
            l.Claimed = true;
        }
    }
}
