/*
 * Checks that the notice panel shows the last notice in the server state. It also checks that
 * viewing it clears the new-notice flag, its saved preference and the mark on the settings button.
 */
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The lobby notice, downloaded from the web stand-in's notice page at the lobby's
    // start, shown by the extra menu's notice button; seeing it clears the new-notice mark.
    [Collection("UnityEngine statics")]
    public class NoticeTests
    {
        [Fact]
        public void NoticeButtonShowsTheServersLatestNotice()
        {
            using (LobbySession session = LobbySession.OpenLobby())
            {
                ServerNotice notice;
                lock (session.m_State.m_objSync)
                {
                    // The last entry of m_lisNotices is the one expected on the panel. With an
                    // empty list this index would be -1 and would throw.
                    notice = session.m_State.m_lisNotices[session.m_State.m_lisNotices.Count - 1];
                }
                session.Execute("click BY_MessageBoxPanel/confirm_btn");
                session.Execute("click BY_LbWelfarePanel/close_btn");
                LobbySession.Settle();
                Assert.True(BY_LbNoicePanel.m_bNewNotice);
                Assert.True(LobbySession.IsShown("BY_LbSettingPanel/setting_btn/Sprite"));

                session.Click("BY_LbExtraMenuPanel/notice_btn");
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_LbNoicePanel/close_btn"), 5f), "notice shown" + session.Tail());
                // The title and time labels are compared after trailing NUL characters are
                // trimmed; the content label is compared as it is.
                Assert.Equal(notice.m_strTitle, LobbySession.LabelText("BY_LbNoicePanel/notice_title_lab").TrimEnd('\0'));
                Assert.Equal(notice.m_strTime, LobbySession.LabelText("BY_LbNoicePanel/notice_time_lab").TrimEnd('\0'));
                Assert.Equal(notice.m_strText, LobbySession.LabelText("BY_LbNoicePanel/notice_content_lab"));
                Assert.False(BY_LbNoicePanel.m_bNewNotice);
                // The default of 1 means a missing key fails the assert, so only a stored 0
                // passes.
                Assert.Equal(0, PlayerPrefs.GetInt("NewNotice" + BY_GlobalData.g_iUserID, 1));
                // The mark is polled for up to 3, while the flag above is read only once.
                Assert.True(LobbySession.RunRealtime(() => !LobbySession.IsShown("BY_LbSettingPanel/setting_btn/Sprite"), 3f), "mark cleared");

                LobbySession.Settle();
                session.Click("BY_LbNoicePanel/close_btn");
                Assert.True(LobbySession.RunRealtime(() => !LobbySession.IsShown("BY_LbNoicePanel/close_btn"), 5f), "notice closed" + session.Tail());
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }
    }
}
