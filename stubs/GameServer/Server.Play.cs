// The game-server stand-in for this project: play requests (game frames, score, tutorial reward). A plain stand-in: no matchmaking, no simulation, no billing.
using System.Globalization;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>SP the tutorial gives, once per account.</summary>
        public int TutorialSp = 1000;

        bool Handle_Play(Client c, int type, byte[] body)
        {
            if (type != PK_PLAY && type != PK_PLAY_SCORE_EX && type != PK_TUTORIAL) return false;
            if (c.Account == null)
            {
                Error(c, ERR_INVALID_USER, "#2");
                return true;
            }
            if (type == PK_PLAY) Play(c, body);
            else if (type == PK_PLAY_SCORE_EX) PlayScore(c, body);
            else Tutorial(c);
            return true;
        }

        // request (Net.send_Game): id 0, hp 4, position x,y,z 8, sight x,y 20, stand 28, jump 29, fire 30,
        // throw 31, reload 32, run 33 (bytes 0/1), weapon 34, bullets w1 35, w2 36, knife 37, kills 38,
        // deaths 39, red 40, blue 41 (bytes), play time float 42 | no reply: nobody else plays; recorded
        void Play(Client c, byte[] body)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            Func<int, string> f = i => readFloat(body, i).ToString("0.###", ci);
            string keys = "";
            for (int i = 28; i < 34; i++) keys += readByte(body, i);
            Record(string.Format("PLAY {0} hp {1} pos {2},{3},{4} sight {5},{6} keys {7} weapon {8} bullets {9}/{10} knife {11} kill {12} death {13} team {14}/{15} time {16}",
                readInt(body, 0), f(4), f(8), f(12), f(16), f(20), f(24), keys, readByte(body, 34), readByte(body, 35),
                readByte(body, 36), readByte(body, 37), readByte(body, 38), readByte(body, 39), readByte(body, 40),
                readByte(body, 41), f(42)));
        }

        // request (Net.send_GameScore_Ex, 18 ints): level, play time, play type, mode, result (2 win, 3 lose,
        // 4 draw), players, enemies, bought items, rank, kills 36, headshots, double, multi, special, grenade,
        // deaths 60, suicides, team kills | no reply: the record keeps kills, deaths, win/lose and the score
        // (10 a kill, and 100 a win, 50 a draw, 20 a loss)
        void PlayScore(Client c, byte[] body)
        {
            Account a = c.Account;
            int result = readInt(body, 16);
            int kill = readInt(body, 36);
            int death = readInt(body, 60);
            int score = kill * 10 + (result == 2 ? 100 : result == 4 ? 50 : 20);
            a.Kill += kill;
            a.Death += death;
            if (result == 2) a.Win++;
            else if (result == 3) a.Lose++;
            a.Score += score;
            Record("SCORE " + a.Id + " result " + result + " kill " + kill + " death " + death + " score +" + score);
        }

        // request: nothing | reply: nothing (UI_Main shows the reward and asks for my info again); TutorialSp
        // once per account, a second claim gets PK_ERROR 229 "#0"
        void Tutorial(Client c)
        {
            Account a = c.Account;
            if (a.TutorialDone)
            {
                Error(c, PK_TUTORIAL, "#0");
                return;
            }
            a.TutorialDone = true;
            a.Sp += TutorialSp;
            Record("TUTORIAL " + a.Id + " sp +" + TutorialSp);
            Reply(c, PK_TUTORIAL, null);
        }
    }
}
