// The game-server stand-in for this project: play requests (game frames, score, user info change). A plain stand-in: no matchmaking, no simulation, no billing.
namespace GameServer
{
    public partial class Server
    {
        // Later developers add this area's request types here (one-line layout comment per handler).
        bool Handle_Play(Client c, int type, byte[] body)
        {
            return false;
        }
    }
}
