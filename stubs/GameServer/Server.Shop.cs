// The game-server stand-in for this project: shop requests (buy, bombs, item init, codename, tutorial and level-up rewards). A plain stand-in: no matchmaking, no simulation, no billing.
namespace GameServer
{
    public partial class Server
    {
        // Later developers add this area's request types here (one-line layout comment per handler).
        bool Handle_Shop(Client c, int type, byte[] body)
        {
            return false;
        }
    }
}
