// The game-server stand-in for this project: letter requests (list, detail, write, delete, claim). A plain stand-in: no matchmaking, no simulation, no billing.
namespace GameServer
{
    public partial class Server
    {
        // Later developers add this area's request types here (one-line layout comment per handler).
        bool Handle_Letters(Client c, int type, byte[] body)
        {
            return false;
        }
    }
}
