// The game-server stand-in for this project: login server requests (login, account, version, channel list, notice, push, certify, heartbeat). A plain stand-in: no matchmaking, no simulation, no billing.
using System.Text;

namespace GameServer
{
    public partial class Server
    {
        public const int SESSION_LEN = 82;          // session string slot (PK_LOGIN reply, PK_SESSION request)
        public const int UDID_LEN = 40;

        bool Handle_Login(Client c, int type, byte[] body)
        {
            switch (type)
            {
                case PK_LOGIN: Login(c, body); return true;
                case PK_ACCOUNT: CreateAccount(c, body); return true;
                case PK_VERSION: CheckVersion(c, body); return true;
                case PK_CHANNEL: ChannelList(c); return true;
                case PK_NOTICE: SendNotice(c); return true;
                case PK_PUSH: RegisterPush(c, body); return true;
                case PK_CERTIFY: Certify(c, body); return true;
                case PK_HEAATBEAT: return true;        // no payload, no reply
            }
            return false;
        }

        // request: type(1) UDID(40) kakao id(40) | reply: session(82), all zero for an unknown device
        void Login(Client c, byte[] body)
        {
            string udid = readString(body, 1, UDID_LEN);
            Account a = FindAccountByUdid(udid);
            byte[] reply = new byte[SESSION_LEN];
            if (a != null && udid.Length > 0)
            {
                a.Session = Guid.NewGuid().ToString("N");
                string kakao = readString(body, 41, 40);
                if (kakao.Length > 0) a.KakaoId = kakao;
                c.Account = a;
                writeString(reply, 0, a.Session, SESSION_LEN);
                Record("LOGIN " + udid + " " + a.Id);
            }
            else
            {
                Record("LOGIN " + udid + " unknown");
            }
            Reply(c, PK_LOGIN, reply);
        }

        // request: type(1) app tag(2) UDID(40) kakao id(40) push flag(1) pkey(20) | reply: result byte (1 created, 2 existed) + int account id
        void CreateAccount(Client c, byte[] body)
        {
            string udid = readString(body, 3, UDID_LEN);
            if (udid.Length == 0)
            {
                Error(c, ERR_INVALID_USER, "#0");
                return;
            }
            Account a = FindAccountByUdid(udid);
            int result = 2;
            if (a == null)
            {
                a = AddAccount(udid);
                WelcomeLetter(a);
                result = 1;
            }
            string kakao = readString(body, 43, 40);
            if (kakao.Length > 0) a.KakaoId = kakao;
            Record("ACCOUNT " + udid + " " + a.Id + " " + a.Codename + (result == 1 ? " created" : " existed"));
            Reply(c, PK_ACCOUNT, new PacketWriter().Byte(result).Int(a.Id).ToArray());
        }

        // request: int client version, app tag(2) | reply: int server version
        void CheckVersion(Client c, byte[] body)
        {
            int client = readInt(body, 0);
            Record("VERSION " + client + " " + Version);
            Reply(c, PK_VERSION, new PacketWriter().Int(Version).ToArray());
        }

        // reply: int count, then per channel 80 bytes: name(40) ip(20) port connect_user connect_max limit_min limit_max
        void ChannelList(Client c)
        {
            PacketWriter w = new PacketWriter().Int(Channels.Count);
            foreach (ChannelInfo ch in Channels)
            {
                w.Str(ch.Name, 40).Str(ch.Ip, 20).Int(ch.Port != 0 ? ch.Port : Port)
                 .Int(ChannelUsers(ch)).Int(ch.Max).Int(ch.LimitMin).Int(ch.LimitMax);
            }
            Reply(c, PK_CHANNEL, w.ToArray());
        }

        /// <summary>Channel connections whose player's rank the channel admits (all channels share this server's port).</summary>
        public int ChannelUsers(ChannelInfo ch)
        {
            return Clients.Count(x => !x.IsChat && x.InChannel && x.Account != null && ch.Admits(x.Account.Rank));
        }

        // reply: the notice text in UTF-8 (one zero byte when empty; the client reads a non-empty payload)
        void SendNotice(Client c)
        {
            byte[] t = Encoding.UTF8.GetBytes(Notice ?? string.Empty);
            Reply(c, PK_NOTICE, t.Length > 0 ? t : new byte[1]);
        }

        // request: the key text | no reply (UI_Login ignores flag 5)
        void RegisterPush(Client c, byte[] body)
        {
            string key = readString(body, 0, body.Length);
            Record("PUSH " + (c.Account != null ? c.Account.Udid : "-") + " " + key);
        }

        // request: type(1) id(30) password(30) | reply: result byte 1; a wrong pair gets PK_ERROR 2002 "#2"
        void Certify(Client c, byte[] body)
        {
            string id = readString(body, 1, 30);
            string pass = readString(body, 31, 30);
            string want;
            if (id.Length > 0 && Credentials.TryGetValue(id, out want) && want == pass)
            {
                Record("CERTIFY " + id + " ok");
                Reply(c, PK_CERTIFY, new byte[] { 1 });
            }
            else
            {
                Record("CERTIFY " + id + " fail");
                Error(c, ERR_INVALID_PASSWORD, "#2");
            }
        }
    }
}
