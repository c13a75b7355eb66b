// The game-server stand-in for this project: lobby requests (room list, rooms, quick join, invitations, player lists, friends). A plain stand-in: no matchmaking, no simulation, no billing.
namespace GameServer
{
    /// <summary>A room in one of the lobby's MAX_ROOM slots (its id is the slot number).</summary>
    public class Room
    {
        public int Id, Type, State, Map, Mode, Master, JoinFlag, Pass;
        public int[] Users = new int[6];
        public int[] Status = new int[6];
        public string Clan1 = string.Empty, Clan2 = string.Empty;

        public int Count { get { return Users.Count(u => u != 0); } }
    }

    public partial class Server
    {
        public const int MAX_ROOM = 50;             // UI_Lobby.MAX_ROOM slots, ids 1..50
        public const int ROOM_PLAY = 1;             // ST_ROOM.STATE_PLAY

        /// <summary>Rooms by id (read under Sync).</summary>
        public readonly Dictionary<int, Room> Rooms = new Dictionary<int, Room>();
        /// <summary>Accounts the stand-in plays for (tests' second players): they count as in the lobby.</summary>
        public readonly HashSet<int> Acting = new HashSet<int>();
        bool leaveOnDisconnect;

        bool Handle_Lobby(Client c, int type, byte[] body)
        {
            switch (type)
            {
                case PK_ROOMLIST: case PK_ROOMINFO_EX: case PK_ROOMCREAT_EX: case PK_ROOMJOIN: case PK_LOBBY_QUICK:
                case PK_LOBBY_QUICK_MAKE: case PK_ROOMINFOCHANGE_EX: case PK_ROOM_EXIT: case PK_ROOM_INVITE:
                case PK_LIST_ROOM_FRIEND: case PK_LIST_ROOM_LOBBY: case PK_LIST_ROOM_CLAN: case PK_LIST_KAKAO:
                    break;
                default:
                    return false;
            }
            Account a = c.Account;
            if (a == null)
            {
                Error(c, ERR_INVALID_USER, "#2");
                return true;
            }
            if (!leaveOnDisconnect)
            {
                // a player whose channel connection closes leaves his room
                Disconnected += x => { if (x.InChannel && x.Account != null && ChannelClient(x.Account) == null) LeaveRoom(x.Account); };
                leaveOnDisconnect = true;
            }
            string err;
            switch (type)
            {
                // request: int start, int num | reply: int start, int count, count room ids (the slots start+1..)
                case PK_ROOMLIST:
                {
                    int start = Math.Max(0, readInt(body, 0));
                    int n = Math.Max(0, Math.Min(readInt(body, 4), MAX_ROOM - start));
                    PacketWriter w = new PacketWriter().Int(start).Int(n);
                    for (int i = 0; i < n; i++) w.Int(start + i + 1);
                    Reply(c, PK_ROOMLIST, w.ToArray());
                    break;
                }
                // request: int room id | reply: RoomRecord (type 0 for a free slot)
                case PK_ROOMINFO_EX:
                    Reply(c, PK_ROOMINFO_EX, RoomRecord(readInt(body, 0)));
                    break;
                // request: int slot, type(1), state(1), map(1), mode(1), int hide | reply: int room id; a used slot gets PK_ERROR 144 "#9"
                case PK_ROOMCREAT_EX:
                    err = MakeRoom(a.Id, readInt(body, 0), body[4], body[7], body[6], readInt(body, 8));
                    if (err != null) Error(c, PK_ROOMCREAT_EX, err);
                    else Reply(c, PK_ROOMCREAT_EX, new PacketWriter().Int(a.RoomId).ToArray());
                    break;
                // request: int room id | reply: int room id; a missing or full room gets PK_ERROR 35 "#11", a playing one "#10"
                case PK_ROOMJOIN:
                    err = JoinRoom(a.Id, readInt(body, 0));
                    if (err != null) Error(c, PK_ROOMJOIN, err);
                    else Reply(c, PK_ROOMJOIN, new PacketWriter().Int(a.RoomId).ToArray());
                    break;
                // reply: int id of the first open, shown, waiting room with a free seat, or 0
                case PK_LOBBY_QUICK:
                {
                    Room r = Rooms.Values.OrderBy(x => x.Id).FirstOrDefault(x => x.Type >= 1 && x.Type <= 3
                        && x.State != ROOM_PLAY && x.Pass == 0 && x.Count < 6);
                    Reply(c, PK_LOBBY_QUICK, new PacketWriter().Int(r != null ? r.Id : 0).ToArray());
                    break;
                }
                // reply: int the first free slot, or 0
                case PK_LOBBY_QUICK_MAKE:
                {
                    int slot = Enumerable.Range(1, MAX_ROOM).FirstOrDefault(i => !Rooms.ContainsKey(i));
                    Reply(c, PK_LOBBY_QUICK_MAKE, new PacketWriter().Int(slot).ToArray());
                    break;
                }
                // request: int room id, type(1), state(1), map(1), count(1), my status(1), int join flag, mode(1), int hide (-1 / 255 = keep) | reply: int room id
                case PK_ROOMINFOCHANGE_EX:
                {
                    Room r;
                    if (!Rooms.TryGetValue(readInt(body, 0), out r) || Array.IndexOf(r.Users, a.Id) < 0)
                    {
                        Error(c, PK_ROOMINFOCHANGE_EX, "#6");
                        break;
                    }
                    if (r.Master == a.Id)
                    {
                        if (body[4] != 255) r.Type = body[4];
                        if (body[5] != 255) r.State = body[5];
                        if (body[6] != 255) r.Map = body[6];
                        if (body[13] != 255) r.Mode = body[13];
                        if (readInt(body, 14) != -1) r.Pass = readInt(body, 14);
                    }
                    if (body[8] != 255) r.Status[Array.IndexOf(r.Users, a.Id)] = body[8];
                    if (readInt(body, 9) != -1) r.JoinFlag = readInt(body, 9);
                    Record("ROOMCHANGE " + a.Id + " " + r.Id + " " + r.Type + " " + r.State + " " + r.Map + " " + body[8]);
                    Reply(c, PK_ROOMINFOCHANGE_EX, new PacketWriter().Int(r.Id).ToArray());
                    PushRoom(r, a.Id);
                    break;
                }
                // request: int room id | reply: int room id, then that room's record (146): the lobby's
                // 49 handler takes the packet after the reply off the queue
                case PK_ROOM_EXIT:
                {
                    int id = a.RoomId;
                    LeaveRoom(a);
                    Reply(c, PK_ROOM_EXIT, new PacketWriter().Int(id).ToArray());
                    Reply(c, PK_ROOMINFO_EX, RoomRecord(id));
                    break;
                }
                // request: int target id | to the target: inviter codename(20), int room id; errors PK_ERROR 52
                case PK_ROOM_INVITE:
                    err = Invite(a.Id, readInt(body, 0));
                    if (err != null) Error(c, PK_ROOM_INVITE, err);
                    break;
                // reply: int count, count 60-byte records (PlayerRecord)
                case PK_LIST_ROOM_FRIEND:
                    ListReply(c, type, a.Friends.Select(FindAccount).Where(x => x != null));
                    break;
                case PK_LIST_ROOM_LOBBY:
                    ListReply(c, type, Accounts.Where(x => x != a && x.RoomId == 0 && IsPresent(x)));
                    break;
                case PK_LIST_ROOM_CLAN:
                    ListReply(c, type, Accounts.Where(x => x != a && a.GuildId != 0 && x.GuildId == a.GuildId));
                    break;
                case PK_LIST_KAKAO:
                    ListReply(c, type, Accounts.Where(x => x != a && x.KakaoId.Length > 0));
                    break;
            }
            return true;
        }

        /// <summary>
        /// ST_ROOM.init_Data's layout (90 bytes): int id 0, type 4, state 5, map 6, int master 7,
        /// 6 user ids 11, 6 status bytes 35, int join flag 41, mode 45, clan names(20) 46 and 66,
        /// int pass 86 (above 0: hidden). A free slot has its id and type 0.
        /// </summary>
        public byte[] RoomRecord(int id)
        {
            Room r;
            PacketWriter w = new PacketWriter().Int(id);
            if (!Rooms.TryGetValue(id, out r))
                return w.Bytes(new byte[86]).ToArray();
            w.Byte(r.Type).Byte(r.State).Byte(r.Map).Int(r.Master);
            foreach (int u in r.Users) w.Int(u);
            foreach (int s in r.Status) w.Byte(s);
            w.Int(r.JoinFlag).Byte(r.Mode).Str(r.Clan1, 20).Str(r.Clan2, 20).Int(r.Pass);
            return w.ToArray();
        }

        // 60 bytes: int id, codename(20), 4 mark bytes, guild name(20), int score, long kakao id
        void ListReply(Client c, int type, IEnumerable<Account> list)
        {
            Account[] all = list.ToArray();
            PacketWriter w = new PacketWriter().Int(all.Length);
            foreach (Account x in all)
            {
                long kakao;
                long.TryParse(x.KakaoId, out kakao);
                w.Int(x.Id).Str(x.Codename, 20);
                for (int i = 0; i < 4; i++) w.Byte(x.GuildMark[i]);
                w.Str(x.GuildName, 20).Int(x.Score).Long(kakao);
            }
            Reply(c, type, w.ToArray());
        }

        bool IsPresent(Account a)
        {
            return ChannelClient(a) != null || Acting.Contains(a.Id);
        }

        /// <summary>Sends the room's record to its connected members but one.</summary>
        void PushRoom(Room r, int except)
        {
            foreach (int u in r.Users)
                if (u != 0 && u != except) SendTo(FindAccount(u), PK_ROOMINFO_EX, RoomRecord(r.Id));
        }

        void LeaveRoom(Account a)
        {
            Room r;
            if (a.RoomId == 0 || !Rooms.TryGetValue(a.RoomId, out r)) { a.RoomId = 0; return; }
            int i = Array.IndexOf(r.Users, a.Id);
            if (i >= 0) { r.Users[i] = 0; r.Status[i] = 0; }
            a.RoomId = 0;
            Record("ROOMEXIT " + a.Id + " " + r.Id);
            if (r.Count == 0) { Rooms.Remove(r.Id); return; }
            if (r.Master == a.Id) r.Master = r.Users.First(u => u != 0);
            PushRoom(r, 0);
        }

        //===================================================
        //	what a player's client asks (public: tests act for a second player with them)
        //===================================================

        /// <summary>A new account the stand-in plays for; it counts as in the lobby.</summary>
        public Account AddPlayer(string udid)
        {
            lock (Sync)
            {
                Account a = AddAccount(udid);
                Acting.Add(a.Id);
                return a;
            }
        }

        /// <summary>The account makes a room in the slot (he leaves his room first); null, or the error text.</summary>
        public string MakeRoom(int accountId, int slot, int type, int mode, int map, int hide)
        {
            lock (Sync)
            {
                Account a = FindAccount(accountId);
                if (a == null) return "#0";
                if (slot < 1 || slot > MAX_ROOM || Rooms.ContainsKey(slot)) return "#9";
                LeaveRoom(a);
                Room r = new Room { Id = slot, Type = type, Mode = mode, Map = map, Pass = hide, Master = a.Id };
                r.Users[0] = a.Id;
                r.Clan1 = a.GuildName;
                Rooms[slot] = r;
                a.RoomId = slot;
                Record("ROOMCREAT " + a.Id + " " + slot + " " + type + " " + mode + " " + map + " " + hide);
                return null;
            }
        }

        /// <summary>The account takes the room's first free seat; null, or the error text.</summary>
        public string JoinRoom(int accountId, int roomId)
        {
            lock (Sync)
            {
                Account a = FindAccount(accountId);
                Room r;
                if (a == null) return "#0";
                if (a.RoomId == roomId && roomId != 0) return null;
                if (!Rooms.TryGetValue(roomId, out r) || r.Count >= 6) { Record("ROOMJOIN " + a.Id + " " + roomId + " refused"); return "#11"; }
                if (r.State == ROOM_PLAY) return "#10";
                LeaveRoom(a);
                r.Users[Array.IndexOf(r.Users, 0)] = a.Id;
                a.RoomId = roomId;
                Record("ROOMJOIN " + a.Id + " " + roomId);
                PushRoom(r, a.Id);
                return null;
            }
        }

        /// <summary>Passes an invitation to the target's connection (or records it for an acting player); null, or the error text.</summary>
        public string Invite(int fromId, int toId)
        {
            lock (Sync)
            {
                Account a = FindAccount(fromId), t = FindAccount(toId);
                if (a == null || t == null) return "#0";
                if (a.RoomId == 0) return "#6";
                if (a == t) return "#14";
                if (!IsPresent(t) || t.RoomId != 0) return "#13";
                Record("INVITE " + a.Id + " " + t.Id + " " + a.RoomId);
                SendTo(t, PK_ROOM_INVITE, new PacketWriter().Str(a.Codename, 20).Int(a.RoomId).ToArray());
                return null;
            }
        }
    }
}
