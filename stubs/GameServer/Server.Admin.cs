// The game-server stand-in for this project: console commands (notice, error, kick, levelup, friend, letter, quit). A plain stand-in: no matchmaking, no simulation, no billing.
using System.Text;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>
        /// Runs one console command and returns the line to show. Commands:
        /// notice &lt;text&gt; | error &lt;user_id&gt; &lt;code&gt; &lt;#N text&gt; | kick &lt;user_id&gt; | levelup &lt;user_id&gt; |
        /// friend &lt;user_id&gt; &lt;user_id&gt; | letter &lt;user_id&gt; &lt;type&gt; &lt;data&gt; [text] | quit.
        /// </summary>
        public string Command(string line)
        {
            line = (line ?? string.Empty).Trim();
            if (line.Length == 0) return string.Empty;
            string[] p = line.Split(' ', 2);
            string cmd = p[0].ToLowerInvariant();
            string rest = p.Length > 1 ? p[1].Trim() : string.Empty;

            switch (cmd)
            {
                case "notice": return AdminNotice(rest);
                case "error": return AdminError(rest);
                case "kick": return AdminKick(rest);
                case "levelup": return AdminLevelUp(rest);
                case "friend": return AdminFriend(rest);
                case "letter": return AdminLetter(rest);
                case "quit": Stop(); return "bye";
            }
            return "commands: notice <text> | error <user_id> <code> <#N text> | kick <user_id> | levelup <user_id> | friend <user_id> <user_id> | letter <user_id> <type> <data> [text] | quit";
        }

        // PK_NOTICE_CHANNEL to every channel connection: the UTF-8 text
        string AdminNotice(string text)
        {
            if (text.Length == 0) return "notice: text missing";
            lock (Sync)
            {
                int n = Broadcast(PK_NOTICE_CHANNEL, Encoding.UTF8.GetBytes(text));
                Record("NOTICE " + n + " " + text);
                return "notice sent to " + n;
            }
        }

        // PK_ERROR to the player: short code + text
        string AdminError(string args)
        {
            string[] p = args.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            int id, code;
            if (p.Length < 2 || !int.TryParse(p[0], out id) || !int.TryParse(p[1], out code))
                return "error <user_id> <code> <#N text>";
            string text = p.Length > 2 ? p[2] : string.Empty;
            lock (Sync)
            {
                Client c = ChannelClient(FindAccount(id));
                if (c == null) return "error: user " + id + " not connected";
                Error(c, code, text);
                return "error sent to " + id;
            }
        }

        // PK_QUIT (no payload) to the player; the client then closes its socket
        string AdminKick(string args)
        {
            int id;
            if (!int.TryParse(args, out id)) return "kick <user_id>";
            lock (Sync)
            {
                Account a = FindAccount(id);
                if (!SendTo(a, PK_QUIT, null)) return "kick: user " + id + " not connected";
                Record("KICK " + id);
                return "kicked " + id;
            }
        }

        // PK_LEVELUP to the player: int rank (the client shows the reward message and asks its info again)
        string AdminLevelUp(string args)
        {
            int id;
            if (!int.TryParse(args, out id)) return "levelup <user_id>";
            lock (Sync)
            {
                Account a = FindAccount(id);
                if (a == null) return "levelup: no user " + id;
                if (!SendTo(a, PK_LEVELUP, new PacketWriter().Int(a.Rank).ToArray())) return "levelup: user " + id + " not connected";
                Record("LEVELUP " + id + " " + a.Rank);
                return "levelup sent to " + id;
            }
        }

        // makes two accounts each other's friend
        string AdminFriend(string args)
        {
            string[] p = args.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int id1, id2;
            if (p.Length != 2 || !int.TryParse(p[0], out id1) || !int.TryParse(p[1], out id2) || id1 == id2)
                return "friend <user_id> <user_id>";
            lock (Sync)
            {
                Account a = FindAccount(id1), b = FindAccount(id2);
                if (a == null || b == null) return "friend: no such user";
                if (!a.Friends.Contains(b.Id)) a.Friends.Add(b.Id);
                if (!b.Friends.Contains(a.Id)) b.Friends.Add(a.Id);
                Record("FRIEND " + a.Id + " " + b.Id);
                return a.Codename + " and " + b.Codename + " are friends";
            }
        }

        // a letter from the operator (ADMIN): type and data as the client reads them (LETTER_GUILD, LETTER_SP, LETTER_ITEM)
        string AdminLetter(string args)
        {
            string[] p = args.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
            int id, type, data;
            if (p.Length < 3 || !int.TryParse(p[0], out id) || !int.TryParse(p[1], out type) || !int.TryParse(p[2], out data))
                return "letter <user_id> <type> <data> [text]";
            Account a;
            lock (Sync) a = FindAccount(id);
            if (a == null) return "letter: no user " + id;
            Letter l = AddLetter(a, ADMIN, type, data, p.Length > 3 ? p[3] : string.Empty);
            return "letter " + l.Id + " sent to " + id;
        }
    }
}
