using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Player;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Job 7, islands and rooms: an island chosen with the mouse in the lobby's 3D view (first click
    // selects it, the second enters its room), and the start button choosing a room itself; both
    // end in Application.LoadLevel("Game") with the globals the game scene reads (room type and
    // the room's game server from the web stand-in's room list).
    [Collection("UnityEngine statics")]
    public class IslandRoomTests
    {
        [Fact]
        public void ClickingAnIslandTwiceEntersItsRoomsGameServer()
        {
            int iBasePort = LobbySession.FreePort();
            using (LobbySession session = LobbySession.OpenLobby(LobbySession.DEFAULT_USER_NAME, state => NumberServers(state, iBasePort)))
            {
                ClosePopups(session);
                // island_2 is room type 8 ("wwzw"), entered as type 2, served by game server 2.
                GameObject goIsland = GameObject.Find("island_2");
                Assert.NotNull(goIsland);
                Camera camera = GameObject.Find("MainCamera").GetComponent<Camera>();
                Vector3 vecScreen = camera.WorldToScreenPoint(goIsland.GetComponent<BoxCollider>().bounds.center);

                ClickScreen(vecScreen);
                LobbySession.Settle(0.6f);
                Assert.Equal(PlayerScenes.LOBBY_SCENE, Application.loadedLevelName);
                ClickScreen(vecScreen);

                Assert.True(LobbySession.RunRealtime(() => Application.loadedLevelName == "Game", 10f), "game loaded" + session.Tail());
                Assert.Equal((BY_GlobalData.SERVER_ROOM_TYPE)8, BY_GlobalData.m_serverRoomType);
                Assert.Equal("127.0.0.1", BY_GlobalData.m_szIp);
                Assert.Equal((uint)(iBasePort + 2), BY_GlobalData.m_iPort);
                Assert.Equal(session.m_User.m_iUserID, BY_GlobalData.g_iUserID);
            }
        }

        [Fact]
        public void StartButtonEntersTheBestRoomTheUserCanAfford()
        {
            int iBasePort = LobbySession.FreePort();
            using (LobbySession session = LobbySession.OpenLobby(LobbySession.DEFAULT_USER_NAME, state => NumberServers(state, iBasePort)))
            {
                ClosePopups(session);
                // Room 9 (entered as type 1, server 1): the highest island room open to a level 10
                // gun and the user's points.
                session.Click("BY_LbEnterGamePanel/sartgame_btn");
                Assert.True(LobbySession.RunRealtime(() => Application.loadedLevelName == "Game", 10f), "game loaded" + session.Tail());
                Assert.Equal((BY_GlobalData.SERVER_ROOM_TYPE)9, BY_GlobalData.m_serverRoomType);
                Assert.Equal("127.0.0.1", BY_GlobalData.m_szIp);
                Assert.Equal((uint)(iBasePort + 1), BY_GlobalData.m_iPort);
            }
        }

        // Game server k (its id) answers at base + k in the room list; nothing listens there: the
        // test ends when the game scene loads.
        private static void NumberServers(ServerState state, int iBasePort)
        {
            foreach (var server in state.m_lisServers)
            {
                server.m_iTcpPort = iBasePort + server.m_iServerID;
            }
        }

        // The first login of the day shows the presents received and the sign-in over the lobby.
        private static void ClosePopups(LobbySession session)
        {
            if (LobbySession.IsShown("BY_MessageBoxPanel/confirm_btn"))
            {
                session.Click("BY_MessageBoxPanel/confirm_btn");
            }
            if (LobbySession.IsShown("BY_LbWelfarePanel/close_btn"))
            {
                session.Click("BY_LbWelfarePanel/close_btn");
            }
            LobbySession.Settle();
        }

        // A left click of the mouse at that point of the screen, one frame down.
        private static void ClickScreen(Vector3 vecScreen)
        {
            Input.SetMousePosition(vecScreen.x, vecScreen.y);
            Input.SetMouseButton(0, true);
            LobbySession.RunRealtime(() => false, 0.1f);
            Input.SetMouseButton(0, false);
            LobbySession.RunRealtime(() => false, 0.1f);
        }
    }
}
