using System.Text.RegularExpressions;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Player;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Islands and rooms: an island chosen with the mouse in the lobby's 3D view (first click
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
            using (LobbySession session = LobbySession.Open(LobbySession.DEFAULT_USER_NAME, state => NumberServers(state, iBasePort)))
            {
                // The first seagull flies over the islands (along its 2 s track) 3 s after the
                // lobby's assets are in: watched for from the login on.
                session.Execute("type JalberoSimpleLogin/user_name " + session.m_User.m_strName);
                session.Execute("type JalberoSimpleLogin/password " + session.m_User.m_strPassword);
                session.Execute("click JalberoSimpleLogin/confirm_btn");
                Assert.True(LobbySession.RunRealtime(() => GameObject.Find("seamew(Clone)") != null, 60f), "a seagull" + session.Tail());
                Vector3 vecGull = GameObject.Find("seamew(Clone)").transform.position;
                LobbySession.Settle(0.2f);
                Assert.NotEqual(vecGull, GameObject.Find("seamew(Clone)").transform.position);
                Assert.True(LobbySession.RunRealtime(() => GameObject.Find("/UILoadRoot") == null, 30f), "loading screen gone" + session.Tail());
                LobbySession.Settle(2f);
                ClosePopups(session);

                // island_2 is room type 8 ("wwzw"), entered as type 2, served by game server 2;
                // the Player's show tells where it stands on the screen.
                string strShown = PlayerConsole.Show();
                Match match = Regex.Match(strShown, @"island island_2: (\d+) (\d+)");
                Assert.True(match.Success, strShown);
                string strPoint = "point " + match.Groups[1].Value + " " + match.Groups[2].Value;

                // The pointer over an island shows its room's info (hover is followed on Windows
                // only, so the platform is Windows for that moment).
                RuntimePlatform oldPlatform = Application.platform;
                session.Execute(strPoint);
                try
                {
                    Application.platform = RuntimePlatform.WindowsPlayer;
                    Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_LbRoomInfoPanel/IslandRelic_Info"), 3f), "room info" + session.Tail());
                }
                finally
                {
                    Application.platform = oldPlatform;
                }
                Assert.Equal("房间限制 [f9ff00]0[-]", LobbySession.LabelText("BY_LbRoomInfoPanel/IslandRelic_Info/infoA_lab"));
                Assert.Equal("炮台等级 [1cffff]1-50[-]", LobbySession.LabelText("BY_LbRoomInfoPanel/IslandRelic_Info/infoB_lab"));
                Assert.Equal("2分", LobbySession.LabelText("BY_LbRoomInfoPanel/IslandRelic_Info/mark_lab"));

                Click(session);
                LobbySession.Settle(0.6f);
                Assert.Equal(PlayerScenes.LOBBY_SCENE, Application.loadedLevelName);
                Click(session);

                Assert.True(LobbySession.RunRealtime(() => Application.loadedLevelName == "Game", 10f), "game loaded" + session.Tail());
                Assert.Equal((BY_GlobalData.SERVER_ROOM_TYPE)8, BY_GlobalData.m_serverRoomType);
                Assert.Equal("127.0.0.1", BY_GlobalData.m_szIp);
                Assert.Equal((uint)(iBasePort + 2), BY_GlobalData.m_iPort);
                Assert.Equal(session.m_User.m_iUserID, BY_GlobalData.g_iUserID);
            }
        }

        [Fact]
        public void StartButtonRefillsLowBloodAndEntersTheBestRoomTheUserCanAfford()
        {
            int iBasePort = LobbySession.FreePort();
            // Blood below 60% of the maximum: the start button first offers a refill for points.
            using (LobbySession session = LobbySession.OpenLobby(LobbySession.DEFAULT_USER_NAME, state =>
            {
                NumberServers(state, iBasePort);
                state.FindUserByName(LobbySession.DEFAULT_USER_NAME).m_iBlood = 30;
            }))
            {
                ClosePopups(session);
                int iMoney = session.m_User.m_iMoney;
                session.Click("BY_LbEnterGamePanel/sartgame_btn");
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_MessageBoxPanel_S/confirm_btn"), 5f), "refill asked" + session.Tail());
                Assert.Contains("恢复满血量", LobbySession.LabelText("BY_MessageBoxPanel_S/main_lab"));
                LobbySession.Settle();
                session.Click("BY_MessageBoxPanel_S/confirm_btn");

                // Refilled by the web stand-in for recover_cost points, then room 9 (entered as
                // type 1, server 1): the highest island room open to a level 10 gun and the
                // user's points.
                Assert.True(LobbySession.RunRealtime(() => Application.loadedLevelName == "Game", 10f), "game loaded" + session.Tail());
                lock (session.m_State.m_objSync)
                {
                    Assert.Equal(iMoney - 1000, session.m_User.m_iMoney);
                    Assert.Equal(session.m_User.m_iMaxHP, session.m_User.m_iBlood);
                }
                Assert.Equal(session.m_User.m_iMaxHP, BY_LbData.m_pLbPlayerNode.m_iBlood);
                Assert.Equal((BY_GlobalData.SERVER_ROOM_TYPE)9, BY_GlobalData.m_serverRoomType);
                Assert.Equal("127.0.0.1", BY_GlobalData.m_szIp);
                Assert.Equal((uint)(iBasePort + 1), BY_GlobalData.m_iPort);
            }
        }

        [Fact]
        public void ActivityRoomPanelEntersItsOpenRainbowIsland()
        {
            int iBasePort = LobbySession.FreePort();
            using (LobbySession session = LobbySession.OpenLobby(LobbySession.DEFAULT_USER_NAME, state => NumberServers(state, iBasePort)))
            {
                ClosePopups(session);
                session.Click("BY_LbExtraMenuPanel/activity_btn");
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_LbActivityRoomPanel/match_btn"), 5f), "activity shown" + session.Tail());
                LobbySession.Settle();
                session.Click("BY_LbActivityRoomPanel/match_btn");
                Assert.True(LobbySession.IsShown("BY_LbActivityRoomPanel/SelectRoomView/room_b_btn"), "rooms offered" + session.Tail());

                // Room A (type 3) has no server in the room list: not open.
                session.Click("BY_LbActivityRoomPanel/SelectRoomView/room_a_btn");
                Assert.True(LobbySession.RunRealtime(() => LobbySession.LabelText("BY_MessageBoxPanel_S/main_lab") == "房间未开放，稍后再来吧", 5f), "room a closed" + session.Tail());
                Assert.Equal(PlayerScenes.LOBBY_SCENE, Application.loadedLevelName);

                // Room B (type 4, entered as type 6, server 6) is open to this user.
                session.Click("BY_LbActivityRoomPanel/SelectRoomView/room_b_btn");
                Assert.True(LobbySession.RunRealtime(() => Application.loadedLevelName == "Game", 10f), "game loaded" + session.Tail());
                Assert.Equal(BY_GlobalData.SERVER_ROOM_TYPE.ROOM_RAINBOW_ISLAND1, BY_GlobalData.m_serverRoomType);
                Assert.Equal((uint)(iBasePort + 6), BY_GlobalData.m_iPort);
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

        // A left click of the mouse where the pointer is, with the Player's lines.
        private static void Click(LobbySession session)
        {
            session.Execute("press");
            LobbySession.RunRealtime(() => false, 0.1f);
            session.Execute("release");
            LobbySession.RunRealtime(() => false, 0.1f);
        }
    }
}
