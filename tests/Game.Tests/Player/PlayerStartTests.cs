using Happy_BuYu.GlobalVO;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Boot -> login -> lobby through the Player's own scenes and console, against the web server
    // stand-in started in this process on a free port (a copy of the data folder points there).
    [Collection("UnityEngine statics")]
    public class PlayerStartTests
    {
        [Fact]
        public void BootLoginAndLobbyShowTheUsersNicknameAndMoney()
        {
            using (LobbySession session = LobbySession.Open())
            {
                Server.ServerUser user = session.m_User;
                UILabel errorInfo = PlayerConsole.FindObject("JalberoSimpleLogin/error_info").GetComponent<UILabel>();

                // A wrong password: the login panel says so and stays.
                session.Execute("type JalberoSimpleLogin/user_name " + user.m_strName);
                session.Execute("type JalberoSimpleLogin/password " + user.m_strPassword + "-wrong");
                session.Execute("click JalberoSimpleLogin/confirm_btn");
                Assert.True(LobbySession.RunRealtime(() => errorInfo.text == "密码错误", 15f), "login error shown: " + errorInfo.text + session.Tail());
                Assert.Equal(PlayerScenes.LOGIN_SCENE, Application.loadedLevelName);

                // The right one: into the lobby, which authenticates and fills the user info panel; the
                // loading screen goes once the lobby's data is in, and the lobby then stays.
                session.EnterLobby();

                Assert.Equal(PlayerScenes.LOBBY_SCENE, Application.loadedLevelName);
                Assert.True(BY_GlobalData.g_bLobbyAuthenSuccess);
                Assert.Equal(user.m_iUserID, BY_GlobalData.g_iUserID);
                Assert.Contains("[Log] Authen Success uid=" + user.m_iUserID, session.m_Log.ToString());

                string strScreen = PlayerConsole.Show();
                Assert.Contains("panel BY_LobbyUI/2dCamera/Anchor_BottomLeft/BY_LbUserInfoPanel", strScreen);
                Assert.Contains("label  name_lab: \"" + user.m_strNickName + "\"", strScreen);
                Assert.Contains("label  money_lab: \"" + user.m_iMoney + "\"", strScreen);
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }
    }
}
