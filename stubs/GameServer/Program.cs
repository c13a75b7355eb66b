// The game-server stand-in for this project: console entry (dotnet run --project stubs/GameServer -- [port] [webport] [--version N]). A plain stand-in: no matchmaking, no simulation, no billing.
namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 35000, webPort = 35080, version = 103;
            List<int> nums = new List<int>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--version" && i + 1 < args.Length) { version = int.Parse(args[++i]); continue; }
                int n;
                if (int.TryParse(args[i], out n)) nums.Add(n);
                else { Console.Error.WriteLine("usage: GameServer [port] [webport] [--version N]"); return 2; }
            }
            if (nums.Count > 0) port = nums[0];
            if (nums.Count > 1) webPort = nums[1];

            Server server = new Server(port, webPort, version);
            server.Start();
            Console.WriteLine("game server 127.0.0.1:" + server.Port + " chat " + server.ChatPort + " web " + server.WebPort + " version " + server.Version);

            // Console commands until "quit"; at the end of input the server keeps running until killed.
            string line;
            while (server.Running && (line = Console.ReadLine()) != null)
            {
                string answer = server.Command(line);
                if (answer.Length > 0) Console.WriteLine(answer);
            }
            while (server.Running) Thread.Sleep(200);
            return 0;
        }
    }
}
