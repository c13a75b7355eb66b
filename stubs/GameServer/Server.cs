// The game-server stand-in for this project: core (listener, clients, framing, reply helpers, dispatch). A plain stand-in: no matchmaking, no simulation, no billing.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace GameServer
{
    /// <summary>
    /// One connection: a game connection (login or channel; the same listener serves both) or a chat
    /// connection. The receive buffer mirrors Net's: 20480 bytes, frames taken from its front.
    /// </summary>
    public class Client
    {
        public int Id;
        public Socket Socket;
        public bool IsChat;
        public byte[] Buffer = new byte[20480];
        public int Count;

        public Account Account;          // set by PK_LOGIN (login connection) or PK_SESSION (channel)
        public bool InChannel;           // true after PK_SESSION

        // chat connection settings (chat type 1)
        public int ChatUserId;
        public string ChatName = string.Empty;
        public int ChatRoom;
        public string ChatClan = string.Empty;

        internal readonly object SendLock = new object();
        internal volatile bool Closed;
    }

    public partial class Server
    {
        public const int RESULT_CODE = 255; // both result-code bytes of every packet, as Net.write
        public const int PACKET_HEADER = 6; // result code(2) + length(2) + type(2)

        // Packet types (Net.PK_*); a reply carries its request's type.
        public const int PK_ACCOUNT = 1;
        public const int PK_LOGIN = 2;
        public const int PK_CHANNEL = 3;
        public const int PK_NOTICE = 4;
        public const int PK_PUSH = 5;
        public const int PK_CERTIFY = 6;
        public const int PK_CH_CHANNEL = 9;
        public const int PK_VERSION = 16;
        public const int PK_SESSION = 17;
        public const int PK_ROOMLIST = 32;
        public const int PK_ROOMJOIN = 35;
        public const int PK_LOBBY_QUICK = 36;
        public const int PK_ROOM_EXIT = 49;
        public const int PK_ROOM_INVITE = 52;
        public const int PK_PLAY = 64;
        public const int PK_NOTICE_CHANNEL = 128;
        public const int PK_ROOMCREAT_EX = 144;
        public const int PK_ROOMINFOCHANGE_EX = 145;
        public const int PK_ROOMINFO_EX = 146;
        public const int PK_PLAY_SCORE_EX = 147;
        public const int PK_USERINFO_CHANGE_EX = 148;
        public const int PK_LOBBY_QUICK_MAKE = 149;
        public const int PK_ITEM_GAME = 151;
        public const int PK_ITEM_INIT = 152;
        public const int PK_ITEM_CODENAME = 153;
        public const int PK_LETTER_WRITE = 160;
        public const int PK_LETTER_LIST = 161;
        public const int PK_LETTER_DETAIL = 162;
        public const int PK_LETTER_DEL = 163;
        public const int PK_LETTER_GET = 164;
        public const int PK_CLAN_CREAT = 176;
        public const int PK_CLAN_DETAIL = 177;
        public const int PK_CLAN_USERADD = 183;
        public const int PK_CLAN_DESTROY = 184;
        public const int PK_BOARD_LIST = 192;
        public const int PK_BOARD_ADD = 193;
        public const int PK_GAME_DATA = 208;
        public const int PK_RANK_USER = 209;
        public const int PK_RANK_CLAN = 210;
        public const int PK_LIST_ROOM_FRIEND = 218;
        public const int PK_LIST_ROOM_LOBBY = 219;
        public const int PK_LIST_ROOM_CLAN = 220;
        public const int PK_LIST_KAKAO = 221;
        public const int PK_USERINFO = 224;
        public const int PK_USER_INFO_INVENTORY = 225;
        public const int PK_SHOP_CODE = 226;
        public const int PK_BUY_ITEM = 227;
        public const int PK_BUY_BOMB = 228;
        public const int PK_TUTORIAL = 229;
        public const int PK_LEVELUP = 230;
        public const int PK_HEAATBEAT = 238;
        public const int PK_BUY_ITEM_V3 = 243;
        public const int PK_QUIT = 254;
        public const int PK_ERROR = 255;

        // PK_ERROR reason codes (Net.DF_MSG_ERR_*)
        public const int ERR_INVALID_USER = 2001;
        public const int ERR_INVALID_PASSWORD = 2002;
        public const int ERR_INVALID_MONEY = 2004;

        /// <summary>The lock around all shared state; every handler runs inside it.</summary>
        public readonly object Sync = new object();

        /// <summary>Recorded events ("PUSH udid key", "CHAT from type target msg", ...). Lock it to read, or use LogSnapshot.</summary>
        public readonly List<string> Log = new List<string>();

        /// <summary>Connected clients, game and chat (read under Sync).</summary>
        public readonly List<Client> Clients = new List<Client>();

        public int Port { get; private set; }
        public int WebPort { get; private set; }
        /// <summary>Chat listener port; set before Start to fix it, 0 picks a free one.</summary>
        public int ChatPort { get; set; }
        /// <summary>The server version int PK_VERSION answers.</summary>
        public int Version { get; set; }
        public string Host { get; } = "127.0.0.1";
        public bool Running { get; private set; }

        readonly int portWanted;
        readonly int webPortWanted;
        TcpListener listener;
        TcpListener chatListener;
        int nextClientId = 1;

        public Server(int port = 0, int webPort = 0, int version = 103)
        {
            portWanted = port;
            webPortWanted = webPort;
            Version = version;
            InitState();
        }

        /// <summary>Opens the game, chat and web listeners on 127.0.0.1 and starts accepting.</summary>
        public void Start()
        {
            if (Running) return;
            listener = new TcpListener(IPAddress.Loopback, portWanted);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;

            chatListener = new TcpListener(IPAddress.Loopback, ChatPort);
            chatListener.Start();
            ChatPort = ((IPEndPoint)chatListener.LocalEndpoint).Port;

            WebPort = StartWeb(webPortWanted);
            Running = true;

            lock (Sync)
            {
                // The chat address handed out through PK_GAME_DATA follows the real listener.
                Config["CHAT_SERVER_IP"] = Host;
                Config["CHAT_SERVER_PORT"] = ChatPort.ToString();
            }

            StartThread("accept", () => AcceptLoop(listener, false));
            StartThread("accept-chat", () => AcceptLoop(chatListener, true));
            Record("START " + Port + " " + ChatPort + " " + WebPort);
        }

        /// <summary>Closes the listeners and every connection.</summary>
        public void Stop()
        {
            if (!Running) return;
            Running = false;
            try { listener.Stop(); } catch { }
            try { chatListener.Stop(); } catch { }
            StopWeb();
            Client[] all;
            lock (Sync) { all = Clients.ToArray(); }
            foreach (Client c in all) Close(c);
            Record("STOP");
        }

        //===================================================
        //	log
        //===================================================

        /// <summary>Adds a line to Log and prints it.</summary>
        public void Record(string line)
        {
            lock (Log) { Log.Add(line); }
            Console.WriteLine(line);
        }

        public string[] LogSnapshot()
        {
            lock (Log) { return Log.ToArray(); }
        }

        /// <summary>Waits up to ms for a Log line starting with prefix; returns it or null.</summary>
        public string WaitLog(string prefix, int ms = 5000)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(ms);
            do
            {
                foreach (string l in LogSnapshot())
                    if (l.StartsWith(prefix)) return l;
                Thread.Sleep(10);
            } while (DateTime.UtcNow < end);
            return null;
        }

        //===================================================
        //	connections
        //===================================================

        static void StartThread(string name, Action run)
        {
            Thread t = new Thread(() => run());
            t.IsBackground = true;
            t.Name = name;
            t.Start();
        }

        void AcceptLoop(TcpListener l, bool chat)
        {
            while (Running)
            {
                Socket s;
                try { s = l.AcceptSocket(); }
                catch { break; }
                Client c = new Client();
                c.Socket = s;
                c.IsChat = chat;
                lock (Sync)
                {
                    c.Id = nextClientId++;
                    Clients.Add(c);
                }
                StartThread("client-" + c.Id, () => ClientLoop(c));
            }
        }

        /// <summary>
        /// Reads into the client's buffer and takes every whole frame from its front, as
        /// Net.ReceiveComplete/ReceiveProcess do; a malformed frame drops the whole buffer.
        /// </summary>
        void ClientLoop(Client c)
        {
            try
            {
                while (Running && !c.Closed)
                {
                    int n = c.Socket.Receive(c.Buffer, c.Count, c.Buffer.Length - c.Count, SocketFlags.None);
                    if (n <= 0) break;
                    c.Count += n;

                    while (c.Count >= MPNetwork.LENGTH_SIZE && c.Count >= MPNetwork.getLength(c.Buffer) + MPNetwork.LENGTH_SIZE)
                    {
                        byte[] packet;
                        int used;
                        int rtn = MPNetwork.Decrypt(c.Buffer, c.Count, out packet, out used);
                        if (rtn != 0)
                        {
                            Record("DROP " + c.Id + " " + rtn + " " + c.Count);
                            Array.Clear(c.Buffer, 0, c.Buffer.Length);
                            c.Count = 0;
                            break;
                        }
                        Array.Copy(c.Buffer, used, c.Buffer, 0, c.Count - used);
                        c.Count -= used;
                        Array.Clear(c.Buffer, c.Count, used);
                        Dispatch(c, packet);
                    }
                }
            }
            catch (Exception)
            {
            }
            Close(c);
        }

        void Close(Client c)
        {
            if (c.Closed) return;
            c.Closed = true;
            try { c.Socket.Shutdown(SocketShutdown.Both); } catch { }
            try { c.Socket.Close(); } catch { }
            lock (Sync)
            {
                Clients.Remove(c);
                OnDisconnect(c);
            }
        }

        /// <summary>Areas that keep per-connection state add a handler here (called under Sync).</summary>
        public event Action<Client> Disconnected;

        void OnDisconnect(Client c)
        {
            Disconnected?.Invoke(c);
        }

        //===================================================
        //	dispatch
        //===================================================

        /// <summary>
        /// Splits the packet (type at 4, payload from 6) and hands it to each area in turn, inside Sync.
        /// </summary>
        void Dispatch(Client c, byte[] packet)
        {
            int type = readShort(packet, 4);
            byte[] body = new byte[packet.Length - PACKET_HEADER];
            Array.Copy(packet, PACKET_HEADER, body, 0, body.Length);

            try
            {
                lock (Sync)
                {
                    if (c.IsChat) { Handle_ChatPacket(c, type, body); return; }
                    if (Handle_Login(c, type, body)) return;
                    if (Handle_Channel(c, type, body)) return;
                    if (Handle_Lobby(c, type, body)) return;
                    if (Handle_Letters(c, type, body)) return;
                    if (Handle_Clan(c, type, body)) return;
                    if (Handle_Shop(c, type, body)) return;
                    if (Handle_Play(c, type, body)) return;
                    Record("unhandled " + type);
                }
            }
            catch (Exception e)
            {
                Record("FAIL " + type + " " + e.GetType().Name + " " + e.Message);
                if (!c.IsChat) Error(c, type, "#0");   // a failed request is answered "Invalid request."
            }
        }

        //===================================================
        //	send helpers
        //===================================================

        /// <summary>Builds a packet exactly as Net.write: 255,255, total length (short), type (short), payload.</summary>
        public static byte[] BuildPacket(int type, byte[] payload)
        {
            int dlen = payload != null ? payload.Length : 0;
            byte[] p = new byte[PACKET_HEADER + dlen];
            p[0] = RESULT_CODE;
            p[1] = RESULT_CODE;
            writeShort(p, 2, p.Length);
            writeShort(p, 4, type);
            if (dlen > 0) Array.Copy(payload, 0, p, PACKET_HEADER, dlen);
            return p;
        }

        /// <summary>Frames a packet with MPNetwork and writes it; false when the connection is gone.</summary>
        public bool SendPacket(Client c, byte[] packet)
        {
            if (c == null || c.Closed) return false;
            byte[] frame;
            MPNetwork.Encrypt(packet, packet.Length, out frame);
            try
            {
                lock (c.SendLock)
                {
                    c.Socket.Send(frame);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Replies on the request's connection; replies carry the request's type.</summary>
        public bool Reply(Client c, int type, byte[] payload)
        {
            return SendPacket(c, BuildPacket(type, payload));
        }

        /// <summary>Sends to the account's channel connection; false when it has none.</summary>
        public bool SendTo(Account a, int type, byte[] payload)
        {
            Client c = ChannelClient(a);
            if (c == null) return false;
            return Reply(c, type, payload);
        }

        /// <summary>PK_ERROR: a 2-byte code, then the "#N" text, as UI_Main's DF_S_ERROR_RESULT_ACK case reads it.</summary>
        public bool Error(Client c, int code, string text)
        {
            byte[] t = Encoding.UTF8.GetBytes(text ?? string.Empty);
            byte[] payload = new byte[2 + t.Length];
            writeShort(payload, 0, code);
            Array.Copy(t, 0, payload, 2, t.Length);
            Record("ERROR " + (c.Account != null ? c.Account.Id : 0) + " " + code + " " + text);
            return Reply(c, PK_ERROR, payload);
        }

        /// <summary>Sends to every channel connection; returns how many got it.</summary>
        public int Broadcast(int type, byte[] payload)
        {
            int n = 0;
            foreach (Client c in Clients.ToArray())
            {
                if (!c.IsChat && c.InChannel && Reply(c, type, payload)) n++;
            }
            return n;
        }

        /// <summary>The channel connection bound to the account, or null.</summary>
        public Client ChannelClient(Account a)
        {
            if (a == null) return null;
            foreach (Client c in Clients)
            {
                if (!c.IsChat && c.InChannel && c.Account == a && !c.Closed) return c;
            }
            return null;
        }

        //===================================================
        //	little-endian helpers (mirror Net's)
        //===================================================

        public static int readByte(byte[] ary, int ind) { return (ary != null && ind >= 0 && ind < ary.Length) ? ary[ind] : 0; }
        public static int readShort(byte[] ary, int ind) { return (ary != null && ind >= 0 && ind + 2 <= ary.Length) ? BitConverter.ToInt16(ary, ind) : 0; }
        public static int readInt(byte[] ary, int ind) { return (ary != null && ind >= 0 && ind + 4 <= ary.Length) ? BitConverter.ToInt32(ary, ind) : 0; }
        public static long readLong(byte[] ary, int ind) { return (ary != null && ind >= 0 && ind + 8 <= ary.Length) ? BitConverter.ToInt64(ary, ind) : 0; }
        public static float readFloat(byte[] ary, int ind) { return (ary != null && ind >= 0 && ind + 4 <= ary.Length) ? BitConverter.ToSingle(ary, ind) : 0; }

        /// <summary>UTF-8 text in a fixed slot, ending at the first zero; the slot is clipped to the array.</summary>
        public static string readString(byte[] ary, int ind, int len)
        {
            if (ary == null || ind < 0 || ind >= ary.Length) return string.Empty;
            if (ind + len > ary.Length) len = ary.Length - ind;
            int end = len;
            for (int i = 0; i < len; i++)
            {
                if (ary[ind + i] == 0) { end = i; break; }
            }
            return Encoding.UTF8.GetString(ary, ind, end);
        }

        public static void writeByte(byte[] ary, int ind, int val) { ary[ind] = (byte)val; }
        public static void writeShort(byte[] ary, int ind, int val) { BitConverter.GetBytes((short)val).CopyTo(ary, ind); }
        public static void writeInt(byte[] ary, int ind, int val) { BitConverter.GetBytes(val).CopyTo(ary, ind); }
        public static void writeLong(byte[] ary, int ind, long val) { BitConverter.GetBytes(val).CopyTo(ary, ind); }
        public static void writeFloat(byte[] ary, int ind, float val) { BitConverter.GetBytes(val).CopyTo(ary, ind); }

        /// <summary>UTF-8 text into a fixed slot of len bytes, cut at a character boundary; the rest stays zero.</summary>
        public static void writeString(byte[] ary, int ind, string val, int len)
        {
            byte[] de = FitUtf8(val, len);
            Array.Copy(de, 0, ary, ind, de.Length);
        }

        /// <summary>The UTF-8 bytes of val, at most max of them, never splitting a character.</summary>
        public static byte[] FitUtf8(string val, int max)
        {
            byte[] de = Encoding.UTF8.GetBytes(val ?? string.Empty);
            if (de.Length <= max) return de;
            int n = max;
            while (n > 0 && (de[n] & 0xC0) == 0x80) n--;
            byte[] cut = new byte[n];
            Array.Copy(de, cut, n);
            return cut;
        }
    }

    /// <summary>Appends little-endian fields to a growing payload (fixed-width strings zero-padded).</summary>
    public class PacketWriter
    {
        readonly List<byte> data = new List<byte>();

        public int Length { get { return data.Count; } }
        public PacketWriter Byte(int v) { data.Add((byte)v); return this; }
        public PacketWriter Int(int v) { data.AddRange(BitConverter.GetBytes(v)); return this; }
        public PacketWriter Long(long v) { data.AddRange(BitConverter.GetBytes(v)); return this; }
        public PacketWriter Float(float v) { data.AddRange(BitConverter.GetBytes(v)); return this; }
        public PacketWriter Bytes(byte[] v) { if (v != null) data.AddRange(v); return this; }

        /// <summary>UTF-8 text in a slot of len bytes.</summary>
        public PacketWriter Str(string v, int len)
        {
            byte[] de = Server.FitUtf8(v, len);
            data.AddRange(de);
            for (int i = de.Length; i < len; i++) data.Add(0);
            return this;
        }

        /// <summary>UTF-8 text with no slot (to the end of the payload).</summary>
        public PacketWriter Text(string v) { data.AddRange(Encoding.UTF8.GetBytes(v ?? string.Empty)); return this; }

        public byte[] ToArray() { return data.ToArray(); }
    }
}
