// The game-server stand-in for this project: chat server (its own listener, same framing). A plain stand-in: no matchmaking, no simulation, no billing.
using System.Text;

namespace GameServer
{
    public partial class Server
    {
        public const int CHAT_SETTING = 1;          // int user id, codename(20), int room id, clan name(20)
        public const int CHAT_MESSAGE = 2;          // type(4) "A" all / "W" whisper / "C" clan, target codename(20), UTF-8 text to the end

        /// <summary>Chat connections (read under Sync).</summary>
        public IEnumerable<Client> ChatClients { get { return Clients.Where(x => x.IsChat && !x.Closed); } }

        void Handle_ChatPacket(Client c, int type, byte[] body)
        {
            switch (type)
            {
                case CHAT_SETTING: ChatSetting(c, body); return;
                case CHAT_MESSAGE: ChatMessage(c, body, BuildPacket(type, body)); return;
                case PK_HEAATBEAT: return;          // the client's chat socket is a Net: it beats too
            }
            Record("unhandled chat " + type);
        }

        // request: int user id, codename(20), int room id, clan name(20) | no reply
        void ChatSetting(Client c, byte[] body)
        {
            c.ChatUserId = readInt(body, 0);
            c.ChatName = readString(body, 4, 20);
            c.ChatRoom = readInt(body, 24);
            c.ChatClan = readString(body, 28, 20);
            Record("CHATSET " + c.ChatUserId + " " + c.ChatName + " " + c.ChatRoom + " " + c.ChatClan);
        }

        // request: type(4), target(20), text | passed on unchanged: "W" to the target's chat connection,
        // "A" to every chat connection in the sender's room id, "C" to every one in the sender's clan
        // (sender included for "A" and "C")
        void ChatMessage(Client c, byte[] body, byte[] packet)
        {
            string kind = readString(body, 0, 4);
            string target = readString(body, 4, 20);
            string msg = body.Length > 24 ? readString(body, 24, body.Length - 24) : string.Empty;
            Record("CHAT " + (c.ChatName.Length > 0 ? c.ChatName : "-") + " " + kind + " " + target + " " + msg);

            IEnumerable<Client> to;
            switch (kind)
            {
                case "W": to = ChatClients.Where(x => x.ChatName == target && target.Length > 0); break;
                case "A": to = ChatClients.Where(x => x.ChatRoom == c.ChatRoom); break;
                case "C": to = ChatClients.Where(x => c.ChatClan.Length > 0 && x.ChatClan == c.ChatClan); break;
                default: to = Enumerable.Empty<Client>(); break;
            }
            int n = 0;
            foreach (Client x in to.ToArray())
            {
                if (SendPacket(x, packet)) n++;
            }
            if (n == 0 && kind == "W") Record("CHAT-NOTARGET " + target);
        }
    }
}
