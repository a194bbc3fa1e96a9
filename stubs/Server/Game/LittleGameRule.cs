// Stand-in for the game server (not a rebuild of it): when a seat is offered the little game
// (UdpLittleGameReadyMsg 131, the client's operation panel then shows its button for 60 s): after
// every little_game_shots shots it fires (a setting, 200 by default), unless it is playing one.
// The little game itself (0x40 start, 0x41 hits, 0x42 end) runs on the main port (MainPortHandler).
// A round's fish are the little game's own: each a hermit crab (88), or one time in five at random
// a hermit crab bomb (87). A hit crab scores its gold times the bet (with the combo bonus); a hit
// bomb costs its gold times the bet (as much as the seat has) and breaks the combo, and its score
// goes negative, as the client's small game panel shows it (a loss marker, a score not below 0).
// These two fish never swim in the rooms.
namespace Server.Game
{
    public static class LittleGameRule
    {
        public const int DEFAULT_SHOTS = 200;
        public const int BOMB = Happy_BuYu.Game.BY_GameGlobalParam.g_iSmallGameHermitCrabBome;
        public const int CRAB = Happy_BuYu.Game.BY_GameGlobalParam.g_iSmallGameHermitCrab;

        public static bool IsLittleGameFish(int iFishType)
        {
            return iFishType == BOMB || iFishType == CRAB;
        }

        /// <summary>
        /// The type of a round's next fish.
        /// </summary>
        public static int RoundFish(System.Random random)
        {
            return (random.Next(5) == 0) ? BOMB : CRAB;
        }

        /// <summary>
        /// Counts an accepted shot of the seat (message 5) and offers the little game when enough
        /// have been fired.
        /// </summary>
        public static void CountShot(GameHost host, GamePlayer player)
        {
            if (player.m_bInLittleGame)
            {
                return;
            }
            int iNeed;
            lock (host.m_state.m_objSync)
            {
                iNeed = host.m_state.GetSetting("little_game_shots", DEFAULT_SHOTS);
            }
            player.m_iLittleGameShots++;
            if (iNeed <= 0 || player.m_iLittleGameShots < iNeed)
            {
                return;
            }
            player.m_iLittleGameShots = 0;
            Happy_BuYu.Game.UdpLittleGameReadyMsg ready = new Happy_BuYu.Game.UdpLittleGameReadyMsg();
            ready.cMsgType = 131;
            ready.cPos = (byte)player.m_iSeat;
            player.m_fishSession.Send(131, ready);
            System.Console.WriteLine("game: user " + player.m_iUserID + " is offered the little game");
        }
    }
}
