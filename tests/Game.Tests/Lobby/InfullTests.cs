using Happy_BuYu.Lobby;
using Server;
using Xunit;

namespace Game.Tests
{
    // Charge/infull: the charge panel opened from the extra menu exchanges poker money for
    // points through the web stand-in; an offer the poker money doesn't cover asks to charge, and
    // the charge (on this platform the pay web page) adds nothing.
    [Collection("UnityEngine statics")]
    public class InfullTests
    {
        private const string GRID = "BY_LbInfullPanel/ShopGridView/ShopGridTable";

        [Fact]
        public void InfullExchangesPokerMoneyAndAChargeAddsNothing()
        {
            // test2 holds 10 poker money.
            using (LobbySession session = LobbySession.OpenLobby("test2"))
            {
                ServerUser user = session.m_User;
                BY_LbPlayerNode node = BY_LbData.m_pLbPlayerNode;
                ClosePopups(session);
                int iPoker = user.m_iPokerMoney;
                int iMoney = user.m_iMoney;
                Assert.Equal(10, iPoker);

                session.Click("BY_LbExtraMenuPanel/infull_btn");
                Assert.True(LobbySession.RunRealtime(() => LobbySession.FindEntry(GRID, "Label2", "5万波克点") != null, 5f), "infull shown" + session.Tail());
                LobbySession.Settle();

                // 50 poker money is more than the user has: the panel offers to charge; charging
                // opens the pay page, and no money comes of it.
                session.Click(LobbySession.FindEntry(GRID, "Label2", "5万波克点"));
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_MessageBoxPanel_S/confirm_btn"), 5f), "charge asked" + session.Tail());
                Assert.Contains("星贝币不足", LobbySession.LabelText("BY_MessageBoxPanel_S/main_lab"));
                LobbySession.Settle();
                session.Click("BY_MessageBoxPanel_S/confirm_btn");
                Assert.True(LobbySession.RunRealtime(() => session.m_Log.ToString().Contains("[Log] OpenURL: "), 5f), "pay page opened" + session.Tail());
                LobbySession.Settle(2f);
                Assert.Equal(iPoker, node.m_iPokerMoney);
                Assert.Equal(iMoney, node.Money);
                lock (session.m_State.m_objSync)
                {
                    Assert.Equal(iPoker, user.m_iPokerMoney);
                    Assert.Equal(iMoney, user.m_iMoney);
                }

                // 5 poker money for 5000 points: confirmed and exchanged by the web stand-in.
                session.Click(LobbySession.FindEntry(GRID, "Label1", "5"));
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_ConfirmBuyPanel/confirm_btn"), 5f), "confirm shown" + session.Tail());
                LobbySession.Settle();
                session.Click("BY_ConfirmBuyPanel/confirm_btn");
                Assert.True(LobbySession.RunRealtime(() => node.m_iPokerMoney == iPoker - 5, 10f), "exchanged" + session.Tail());
                Assert.Equal(iMoney + 5000, node.Money);
                lock (session.m_State.m_objSync)
                {
                    Assert.Equal(iPoker - 5, user.m_iPokerMoney);
                    Assert.Equal(iMoney + 5000, user.m_iMoney);
                }
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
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
    }
}
