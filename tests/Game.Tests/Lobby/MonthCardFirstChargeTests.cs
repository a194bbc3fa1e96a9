/*
 * Buys the month card from the extra menu for 10 poker money, then opens the first-charge offer of
 * a user whose charge count is seeded to 0. The client node's poker money is polled until it drops
 * by 10. After that, the server-side user is checked under m_objSync for the same amount and for
 * right 2 ending more than 29 days ahead, and reopening the card panel must show 30 days left and
 * no buy button. For the first charge, the test records the server-side money, checks the logged
 * charge page, and confirms that the query leaves the money, both charge counts and the offer
 * button unchanged.
 */
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Server;
using Xunit;

namespace Game.Tests
{
    // The month card bought from the extra menu for poker money through its confirm box
    // (the web stand-in takes the money and starts the 30 days), and the first-charge offer of a
    // user who never charged, whose charge page is answered unpaid: nothing arrives.
    [Collection("UnityEngine statics")]
    public class MonthCardFirstChargeTests
    {
        [Fact]
        public void MonthCardIsBoughtAndTheFirstChargeStaysUnpaid()
        {
            // Seeds a charge count of 0, the state of a user who never charged. Both this server
            // count and BY_GlobalData.g_iChargeCount must still be 0 at the end.
            using (LobbySession session = LobbySession.OpenLobby(LobbySession.DEFAULT_USER_NAME, state => state.FindUserByName(LobbySession.DEFAULT_USER_NAME).m_iChargeCount = 0))
            {
                ServerUser user = session.m_User;
                BY_LbPlayerNode node = BY_LbData.m_pLbPlayerNode;
                int iPoker = user.m_iPokerMoney;
                session.Execute("click BY_MessageBoxPanel/confirm_btn");
                session.Execute("click BY_LbWelfarePanel/close_btn");
                LobbySession.Settle();

                session.Click("BY_LbExtraMenuPanel/nobel_btn");
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_LbMonthCardPanel/confirm_btn"), 5f), "month card shown" + session.Tail());
                LobbySession.Settle();
                Assert.Equal("冰冻炮X1", LobbySession.LabelText("BY_LbMonthCardPanel/prop_3_lab"));
                Assert.Equal("急救箱1/天", LobbySession.LabelText("BY_LbMonthCardPanel/prop_6_lab"));
                session.Click("BY_LbMonthCardPanel/confirm_btn");
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_MessageBoxPanel_S/confirm_btn"), 5f), "asked" + session.Tail());
                LobbySession.Settle();
                Assert.Equal("确定花费10游戏币购买月卡礼包?", LobbySession.LabelText("BY_MessageBoxPanel_S/main_lab"));
                session.Click("BY_MessageBoxPanel_S/confirm_btn");
                // Waits on the client node's value rather than reading it once. The exact target
                // iPoker - 10 would not be met if the card were charged twice.
                Assert.True(LobbySession.RunRealtime(() => node.m_iPokerMoney == iPoker - 10, 10f), "paid" + session.Tail());
                lock (session.m_State.m_objSync)
                {
                    Assert.Equal(iPoker - 10, user.m_iPokerMoney);
                    // 29 * 24 * 3600 = 2505600 seconds. A 30-day card started at g_iServerTime
                    // ends beyond that mark.
                    Assert.True(user.m_dicRights[2].m_iEndTime > BY_GlobalData.g_iServerTime + 29 * 24 * 3600);
                }
                // Open again: the days left show instead of the buy button.
                LobbySession.Settle();
                session.Click("BY_LbExtraMenuPanel/nobel_btn");
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_LbMonthCardPanel/left_day_lab2"), 5f), "days left shown" + session.Tail());
                Assert.Equal("30", LobbySession.LabelText("BY_LbMonthCardPanel/left_day_lab2"));
                Assert.False(LobbySession.IsShown("BY_LbMonthCardPanel/confirm_btn"));
                LobbySession.Settle();
                session.Click("BY_LbMonthCardPanel/close_btn");
                LobbySession.Settle();

                // The first charge: its price, its page, and the query finds nothing paid.
                int iMoney;
                // The money is taken under the lock as the baseline that the unpaid query must
                // leave unchanged.
                lock (session.m_State.m_objSync)
                {
                    iMoney = user.m_iMoney;
                }
                session.Click("BY_LbExtraMenuPanel/first_charge_btn");
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_LbFirstChargePanel/charge_btn"), 5f), "first charge shown" + session.Tail());
                LobbySession.Settle();
                Assert.Equal("6", LobbySession.LabelText("BY_LbFirstChargePanel/price_lab"));
                session.Click("BY_LbFirstChargePanel/charge_btn");
                // The page is asserted right after the click, without RunRealtime, so it must
                // already be in the log when Click returns. It carries the session's web port and
                // the user's id.
                Assert.Contains("[Log] OpenURL: http://127.0.0.1:" + session.m_iWebPort + "/charge.html?userId=" + user.m_iUserID, session.m_Log.ToString());
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_MessageBoxPanel_S/confirm_btn"), 5f), "query asked" + session.Tail());
                LobbySession.Settle();
                session.Click("BY_MessageBoxPanel_S/confirm_btn");
                // Waits up to 10 for the query's reply to replace the message box text with the
                // not-yet-paid message.
                Assert.True(LobbySession.RunRealtime(() => LobbySession.LabelText("BY_MessageBoxPanel_S/main_lab") == "暂未查询到充值结果，如已付款请稍后查看", 10f), "unpaid" + session.Tail());
                Assert.Equal(0, BY_GlobalData.g_iChargeCount);
                Assert.True(LobbySession.IsShown("BY_LbExtraMenuPanel/first_charge_btn"));
                lock (session.m_State.m_objSync)
                {
                    Assert.Equal(iMoney, user.m_iMoney);
                    Assert.Equal(0, user.m_iChargeCount);
                }
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }
    }
}
