using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Job 20: the message boxes: the long box listing the presents received at login, closed by
    // its confirm button; and the short exit box of a client older than the server's minimum
    // version, counting down its ten seconds and then quitting.
    [Collection("UnityEngine statics")]
    public class MessageBoxTests
    {
        [Fact]
        public void PresentsBoxClosesAndTheExitBoxCountsDownToQuit()
        {
            using (LobbySession session = LobbySession.OpenLobby())
            {
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_MessageBoxPanel/confirm_btn"), 5f), "presents box shown" + session.Tail());
                Assert.Contains("送了您", LobbySession.LabelText("BY_MessageBoxPanel/main_lab"));
                Assert.False(LobbySession.IsShown("BY_MessageBoxPanel/time_lab"));
                session.Click("BY_MessageBoxPanel/confirm_btn");
                Assert.True(LobbySession.RunRealtime(() => !LobbySession.IsShown("BY_MessageBoxPanel/confirm_btn"), 5f), "presents box closed" + session.Tail());
            }

            // As in a new process, no day's first login is remembered (the lobby would ask before
            // quitting); the refused authentication doesn't set one.
            BY_LbData.m_pLbPlayerNode.m_bTodayFirstLogin = false;
            using (LobbySession session = LobbySession.Open(LobbySession.DEFAULT_USER_NAME, state => state.m_dicSettings["min_version"] = "9.0"))
            {
                session.Execute("type JalberoSimpleLogin/user_name " + session.m_User.m_strName);
                session.Execute("type JalberoSimpleLogin/password " + session.m_User.m_strPassword);
                session.Execute("click JalberoSimpleLogin/confirm_btn");
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_MessageBoxPanel_S/confirm_btn"), 60f), "exit box shown" + session.Tail());
                Assert.False(BY_GlobalData.g_bLobbyAuthenSuccess);
                Assert.Equal("版本过旧，请更新游戏", LobbySession.LabelText("BY_MessageBoxPanel_S/main_lab"));
                Assert.False(LobbySession.IsShown("BY_MessageBoxPanel_S/close_btn"));
                Assert.Equal("(10秒后自动关闭)", LobbySession.LabelText("BY_MessageBoxPanel_S/time_lab"));
                Assert.True(LobbySession.RunRealtime(() => LobbySession.LabelText("BY_MessageBoxPanel_S/time_lab") == "(8秒后自动关闭)", 4f), "counting down" + session.Tail());
                Assert.False(EngineLoop.HasQuit);
                // At the end the box closes and the game quits.
                Assert.True(LobbySession.RunRealtime(() => EngineLoop.HasQuit, 10f), "quit after the countdown" + session.Tail());
                Assert.Contains("[Warning] ExitGame -> Application.Quit", session.m_Log.ToString());
            }
        }
    }
}
