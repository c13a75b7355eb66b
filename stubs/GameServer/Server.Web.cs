// The game-server stand-in for this project: the web port (a tiny HTTP listener; the client's web calls reach it through http_proxy). A plain stand-in: no matchmaking, no simulation, no billing.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace GameServer
{
    /// <summary>One HTTP request: the path only (a proxied request line carries an absolute URL), the query split into Args.</summary>
    public class WebRequest
    {
        public string Method = string.Empty;
        public string Target = string.Empty;        // the request line's target as sent
        public string Path = string.Empty;
        public string Query = string.Empty;
        public Dictionary<string, string> Args = new Dictionary<string, string>();
    }

    public partial class Server
    {
        TcpListener webListener;

        /// <summary>Accounts that answered the Thai carrier event (WWW_EVENT_TH).</summary>
        public readonly HashSet<int> EventEntries = new HashSet<int>();

        // The two web paths (match on r.Path). Runs under Sync.
        // Returns the HTTP status and sets the text body.
        int Handle_Web(WebRequest r, out string body)
        {
            if (r.Path == "/cs/gift_cmd.php") return WebGift(r, out body);
            if (r.Path == "/evt/th_event.php") return WebEvent(r, out body);
            body = "not found";
            return 404;
        }

        string Arg(WebRequest r, string key)
        {
            string v;
            return r.Args.TryGetValue(key, out v) ? v : string.Empty;
        }

        // MNG_Ad.sendBonusSP: Id=<user id>&Type=2&Data=<sp> -> an SP gift letter from ADMIN
        int WebGift(WebRequest r, out string body)
        {
            int id, type, sp;
            Account a = int.TryParse(Arg(r, "Id"), out id) ? FindAccount(id) : null;
            if (a == null) { body = "no user"; return 404; }
            if (!int.TryParse(Arg(r, "Type"), out type) || type != 2 || !int.TryParse(Arg(r, "Data"), out sp) || sp <= 0)
            {
                body = "bad gift";
                return 400;
            }
            AddLetter(a, ADMIN, LETTER_SP, sp, Arg(r, "WhyInput"));
            Record("GIFT " + id + " " + sp);
            body = "OK";
            return 200;
        }

        // UI_TruEvent: VENDER=TH&ID=<user id> -> the entry's answer
        int WebEvent(WebRequest r, out string body)
        {
            int id;
            Account a = int.TryParse(Arg(r, "ID"), out id) ? FindAccount(id) : null;
            if (a == null || Arg(r, "VENDER") != "TH") { body = "no user"; return 404; }
            body = EventEntries.Add(id) ? a.Codename + " joined the event." : a.Codename + " already joined the event.";
            return 200;
        }

        int StartWeb(int port)
        {
            webListener = new TcpListener(IPAddress.Loopback, port);
            webListener.Start();
            StartThread("accept-web", () =>
            {
                while (true)
                {
                    Socket s;
                    try { s = webListener.AcceptSocket(); }
                    catch { break; }
                    StartThread("web", () => WebServe(s));
                }
            });
            return ((IPEndPoint)webListener.LocalEndpoint).Port;
        }

        void StopWeb()
        {
            try { webListener?.Stop(); } catch { }
        }

        // Reads the request line and headers, answers with Handle_Web's status and text, then closes.
        void WebServe(Socket s)
        {
            try
            {
                using (NetworkStream ns = new NetworkStream(s, true))
                using (StreamReader reader = new StreamReader(ns, Encoding.ASCII, false, 1024, true))
                {
                    string line = reader.ReadLine();
                    if (string.IsNullOrEmpty(line)) return;
                    WebRequest r = ParseRequestLine(line);
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }     // the headers: none is used

                    string body;
                    int status;
                    lock (Sync) { status = Handle_Web(r, out body); }
                    Record("WEB " + r.Method + " " + r.Path + " " + status);

                    byte[] b = Encoding.UTF8.GetBytes(body ?? string.Empty);
                    string head = "HTTP/1.1 " + status + " " + (status == 200 ? "OK" : status == 404 ? "Not Found" : "Status") + "\r\n" +
                                  "Content-Type: text/plain; charset=utf-8\r\n" +
                                  "Content-Length: " + b.Length + "\r\n" +
                                  "Connection: close\r\n\r\n";
                    byte[] hb = Encoding.ASCII.GetBytes(head);
                    ns.Write(hb, 0, hb.Length);
                    ns.Write(b, 0, b.Length);
                    ns.Flush();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>"GET http://host/a/b?x=1 HTTP/1.1" or "GET /a/b?x=1 HTTP/1.1" -> Path "/a/b", Query "x=1".</summary>
        public static WebRequest ParseRequestLine(string line)
        {
            WebRequest r = new WebRequest();
            string[] parts = line.Split(' ');
            r.Method = parts.Length > 0 ? parts[0] : string.Empty;
            r.Target = parts.Length > 1 ? parts[1] : "/";
            string target = r.Target;
            Uri abs;
            if (Uri.TryCreate(target, UriKind.Absolute, out abs) && (abs.Scheme == "http" || abs.Scheme == "https"))
                target = abs.PathAndQuery;
            int q = target.IndexOf('?');
            r.Path = q >= 0 ? target.Substring(0, q) : target;
            r.Query = q >= 0 ? target.Substring(q + 1) : string.Empty;
            foreach (string kv in r.Query.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = kv.IndexOf('=');
                string k = Uri.UnescapeDataString((eq >= 0 ? kv.Substring(0, eq) : kv).Replace('+', ' '));
                string v = eq >= 0 ? Uri.UnescapeDataString(kv.Substring(eq + 1).Replace('+', ' ')) : string.Empty;
                r.Args[k] = v;
            }
            return r;
        }
    }
}
