/*
 * The test logs into the lobby, closes the first-login popups and redeems a code through the
 * exchange panel. It then checks the payout twice: on the client's player node and on the server's
 * user record, which it reads under the state's lock. A second redemption of the same code must
 * bring the refusal message and leave the money at the single payout. OpenAndType opens the panel
 * and types the code, and Label reads label text by object path.
 */
using Happy_BuYu.Lobby;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The exchange panel (extra menu's exchange button): a gift code pays its seeded
    // goods once (WELCOME: 5000 points and two first-aid kits); the same code again is refused.
    [Collection("UnityEngine statics")]
    public class ExchangeTests
    {
        [Fact]
        public void GiftCodePaysOnce()
        {
            using (LobbySession session = LobbySession.OpenLobby())
            {
                BY_LbPlayerNode node = BY_LbData.m_pLbPlayerNode;
                // The first login's message box and welfare panel sit over the lobby, so both are
                // clicked away before the extra menu is used.
                session.Execute("click BY_MessageBoxPanel/confirm_btn");
                LobbySession.RunRealtime(() => false, 1f);
                session.Execute("click BY_LbWelfarePanel/close_btn");

                // Baselines for the checks below: if the node held 1000 points, it must reach 6000
                // after the code pays.
                int iMoney = node.Money;
                int iServerKits;
                lock (session.m_State.m_objSync)
                {
                    iServerKits = session.m_User.GetPropNum(300);
                }
                OpenAndType(session, "WELCOME");
                session.Execute("click BY_LbExchangePanel/confirm_btn");
                Assert.True(LobbySession.RunRealtime(() => node.Money == iMoney + 5000, 15f), "points paid" + session.Tail());
                Assert.Equal((iMoney + 5000).ToString(), Label("BY_LbUserInfoPanel/money_lab"));
                lock (session.m_State.m_objSync)
                {
                    Assert.Equal(iMoney + 5000, session.m_User.m_iMoney);
                    Assert.Equal(iServerKits + 2, session.m_User.GetPropNum(300));
                }
                // The goods show on the effect panel while it plays.
                Assert.Contains("5000", PlayerConsole.Show());

                LobbySession.RunRealtime(() => false, 6f);
                OpenAndType(session, "WELCOME");
                session.Execute("click BY_LbExchangePanel/confirm_btn");
                Assert.True(LobbySession.RunRealtime(() => Label("BY_MessageBoxPanel_S/main_lab") == "礼包已领取！", 15f), "code refused" + session.Tail());
                // The refused code pays nothing, so the money stays at the first payout.
                Assert.Equal(iMoney + 5000, node.Money);
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }

        private static void OpenAndType(LobbySession session, string strCode)
        {
            session.Execute("click BY_LbExtraMenuPanel/exchange_btn");
            Assert.True(LobbySession.RunRealtime(() => PlayerConsole.FindObject("BY_LbExchangePanel/Exchange") != null, 5f), "exchange shown");
            // Typing waits one more second after the input field appears.
            LobbySession.RunRealtime(() => false, 1f);
            session.Execute("type BY_LbExchangePanel/Exchange " + strCode);
        }

        private static string Label(string strPath)
        {
            GameObject go = PlayerConsole.FindObject(strPath);
            // A path that finds nothing gives null, which the polling checks treat as not shown
            // yet.
            return go == null ? null : go.GetComponent<UILabel>().text;
        }
    }
}
