/*
 * Logs into the lobby, dismisses whichever first-login popups are shown, compares the user info
 * labels with the server's user record, then clicks through each menu button with Opens. Opens
 * requires the panel hidden before its click, so panels left open by earlier steps constrain the
 * order: the shop and bag are closed after the user info checks because the main menu opens them
 * again.
 */
using Happy_BuYu.Lobby;
using Xunit;

namespace Game.Tests
{
    // The lobby's menus: the user info panel shows the user's data from the web stand-in,
    // and every button of the main menu, the extra menu and the user info panel opens its panel.
    [Collection("UnityEngine statics")]
    public class LobbyMenuTests
    {
        [Fact]
        public void UserInfoShowsTheUserAndEveryMenuButtonOpensItsPanel()
        {
            using (LobbySession session = LobbySession.OpenLobby())
            {
                // Each popup is clicked only when shown, since they appear only on the day's first
                // login.
                if (LobbySession.IsShown("BY_MessageBoxPanel/confirm_btn"))
                {
                    session.Click("BY_MessageBoxPanel/confirm_btn");
                }
                if (LobbySession.IsShown("BY_LbWelfarePanel/close_btn"))
                {
                    session.Click("BY_LbWelfarePanel/close_btn");
                }
                LobbySession.Settle();

                Assert.Equal(session.m_User.m_strNickName, LobbySession.LabelText("BY_LbUserInfoPanel/name_lab"));
                Assert.Equal(session.m_User.m_iMoney.ToString(), LobbySession.LabelText("BY_LbUserInfoPanel/money_lab"));
                Assert.Equal(session.m_User.m_iPokerMoney.ToString(), LobbySession.LabelText("BY_LbUserInfoPanel/poker_money_lab"));
                Assert.Equal(session.m_User.m_iLevel.ToString(), LobbySession.LabelText("BY_LbUserInfoPanel/dj_nub"));
                // Blood is shown as current over maximum, e.g. 30/100 for blood 30 of a maximum of
                // 100.
                Assert.Equal(session.m_User.m_iBlood + "/" + session.m_User.m_iMaxHP, LobbySession.LabelText("BY_LbUserInfoPanel/blood_zi"));
                // The level must also reach the client node, not only the label.
                Assert.Equal(session.m_User.m_iLevel, BY_LbData.m_pLbPlayerNode.m_iBuYuLevel);

                // User info: the money button opens the shop, the portrait the bag.
                Opens(session, "BY_LbUserInfoPanel/money_btn", "BY_LbShopPanel/ShopGridView");
                session.Click("BY_LbShopPanel/close_btn");
                Opens(session, "BY_LbUserInfoPanel/PlayerInfo_btn", "BY_LbKnapsackPanel/EquipInfoView");
                session.Click("BY_LbKnapsackPanel/close_btn");
                // Both closes are awaited before the main menu, since Opens fails if either panel
                // is still shown.
                Assert.True(LobbySession.RunRealtime(() => !LobbySession.IsShown("BY_LbShopPanel") && !LobbySession.IsShown("BY_LbKnapsackPanel"), 5f), "closed" + session.Tail());

                // Main menu.
                Opens(session, "BY_LbMainMenuPanel/bag_btn", "BY_LbKnapsackPanel/EquipInfoView");
                // The bag panel opened just above is not closed before the next buttons are
                // clicked.
                Opens(session, "BY_LbMainMenuPanel/study_btn", "BY_LbResearchPanel");
                Opens(session, "BY_LbMainMenuPanel/shop_btn", "BY_LbShopPanel/ShopGridView");

                // Extra menu.
                Opens(session, "BY_LbExtraMenuPanel/sign_btn", "BY_LbWelfarePanel");
                Opens(session, "BY_LbExtraMenuPanel/nobel_btn", "BY_LbMonthCardPanel");
                Opens(session, "BY_LbExtraMenuPanel/exchange_btn", "BY_LbExchangePanel");
                Opens(session, "BY_LbExtraMenuPanel/notice_btn", "BY_LbNoicePanel");
                Opens(session, "BY_LbExtraMenuPanel/infull_btn", "BY_LbInfullPanel");
                Opens(session, "BY_LbExtraMenuPanel/activity_btn", "BY_LbActivityRoomPanel");
                // Any exception logged during the clicks fails the test.
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }

        // The panel isn't shown before the click and is after it (and done entering).
        private static void Opens(LobbySession session, string strButton, string strPanel)
        {
            // Fails with the button named if an earlier step left this panel open.
            Assert.False(LobbySession.IsShown(strPanel), strPanel + " shown before " + strButton);
            session.Click(strButton);
            // Polls up to 5 s; the session log tail goes into the failure message.
            Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown(strPanel), 5f), strButton + " opens " + strPanel + session.Tail());
            LobbySession.Settle();
        }
    }
}
