using Happy_BuYu.Game;
using PokerCommon.Util;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The game start through the Player's own scenes: the "Game" scene loaded with the globals the
    // lobby sets when it enters a room (user, token, the room's server on 127.0.0.1), against the
    // web and game server stand-ins started in this process (a copy of the data folder points there):
    // authentication and sit-down, fish on their tracks, a seat taken and a shot answered.
    [Collection("UnityEngine statics")]
    public class GameStartTests
    {
        [Fact]
        public void GameStartSitsDownFishSwimAndAShotIsAnswered()
        {
            // GameSession.Open() waits until the player is authenticated and seated.
            using (GameSession session = GameSession.Open())
            {
                // Authenticated and seated at a table of the room's server.
                Assert.Contains("[Log] authen sucess", session.m_Log.ToString());
                Assert.True(GDUtil.myPlay.m_iTableNum > 0);
                Assert.Same(GDUtil.myPlay, GDUtil.tableItem.m_ArrSPlayers[GDUtil.myPlay.m_iTableNumExtra]);
                Assert.Equal(session.m_User.m_iUserID, GDUtil.myPlay.m_iUserID);

                // The server's fish notices put fish on the board, swimming along their tracks.
                Assert.True(LobbySession.RunRealtime(() => GameSession.LiveFish().Count > 0, 20f), "a fish appeared" + session.Tail());
                Transform fish = GameSession.LiveFish()[0];
                Vector3 vec3Before = fish.position;
                LobbySession.RunRealtime(() => false, 1f);
                Assert.NotEqual(vec3Before, fish.position);
                Assert.Contains("[Log] Create spe fish", session.m_Log.ToString());

                // The player takes a seat (the gun appears, the seat buys its shots) and fires at the
                // sea: the server takes each shot's cost from the seat's gold and echoes it back.
                session.TakeSeat();
                int iGold = BY_PlayMainPanel.m_iMoneyNum;
                session.Fire(new Vector3(Screen.width / 2f, Screen.height * 0.7f, 0f));
                BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
                Assert.True(LobbySession.RunRealtime(() => myPlay.m_iShotReqConfirCount == 0 && BY_PlayMainPanel.m_iMoneyNum < iGold, 5f), "shot answered" + session.Tail());
                // a kill's coins may still be on their way: the two agree once they land
                Assert.True(LobbySession.RunRealtime(() => BY_PlayMainPanel.m_iMoneyNum == session.ServerPlayer.m_iGold, 5f), "client and server gold agree" + session.Tail());
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }
    }
}
