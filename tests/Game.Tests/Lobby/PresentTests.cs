/*
 * Presents one freeze card from the knapsack, first to the user's own name, which must be refused,
 * and then to test2. Before and after, the client node's count of prop 222 is compared with the
 * server-side user's count, read under m_objSync. Success must lower both counts by exactly one,
 * close the present panel, and leave a mail in m_lisMails from the user to test2 carrying prop 222
 * with a count of 1.
 */
using Happy_BuYu.Lobby;
using Server;
using Xunit;

namespace Game.Tests
{
    // A prop presented to another player from the knapsack's present button: not to
    // oneself; to test2 the web stand-in takes it from the giver and mails it to test2.
    [Collection("UnityEngine statics")]
    public class PresentTests
    {
        private const int FREEZE_CARD = 222;

        [Fact]
        public void FreezeCardIsPresentedToAnotherPlayer()
        {
            using (LobbySession session = LobbySession.OpenLobby())
            {
                ServerUser user = session.m_User;
                ServerUser friend;
                lock (session.m_State.m_objSync)
                {
                    // FindUserByName takes test2 from the seeded state. If it returned null,
                    // friend.m_strName below would throw.
                    friend = session.m_State.FindUserByName("test2");
                }
                BY_LbPlayerNode node = BY_LbData.m_pLbPlayerNode;
                session.Execute("click BY_MessageBoxPanel/confirm_btn");
                session.Execute("click BY_LbWelfarePanel/close_btn");
                LobbySession.Settle();

                // The bag opens on the freeze card, which may be given.
                session.Click("BY_LbMainMenuPanel/bag_btn");
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_LbKnapsackPanel/confirm_btn1"), 10f), "present button shown" + session.Tail());
                Assert.Equal("冰冻炮卡", LobbySession.LabelText("BY_LbKnapsackPanel/item_name_lab"));
                // The baseline comes from the client and is checked equal to the server's count
                // before anything is given.
                int iCards = node.GetPropNum(FREEZE_CARD);
                lock (session.m_State.m_objSync)
                {
                    Assert.Equal(iCards, user.GetPropNum(FREEZE_CARD));
                }
                LobbySession.Settle();
                session.Click("BY_LbKnapsackPanel/confirm_btn1");
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_LbPresentPanel/confirm_btn"), 5f), "present panel shown" + session.Tail());
                LobbySession.Settle();
                Assert.Equal("1", LobbySession.LabelText("BY_LbPresentPanel/prop_num_lab"));

                // The type command puts the user's own name in the Exchange input, which is the
                // case refused below.
                session.Execute("type BY_LbPresentPanel/Exchange " + user.m_strName);
                session.Click("BY_LbPresentPanel/confirm_btn");
                Assert.True(LobbySession.RunRealtime(() => LobbySession.LabelText("BY_MessageBoxPanel_S/main_lab") == "不可赠送自己", 5f), "not to oneself" + session.Tail());
                LobbySession.Settle();
                session.Click("BY_MessageBoxPanel_S/confirm_btn");
                LobbySession.Settle();

                session.Execute("type BY_LbPresentPanel/Exchange " + friend.m_strName);
                session.Click("BY_LbPresentPanel/confirm_btn");
                Assert.True(LobbySession.RunRealtime(() => LobbySession.LabelText("BY_MessageBoxPanel_S/main_lab") == "赠送成功", 10f), "presented" + session.Tail());
                Assert.Equal(iCards - 1, node.GetPropNum(FREEZE_CARD));
                // The present panel must be gone once the present succeeds.
                Assert.False(LobbySession.IsShown("BY_LbPresentPanel/confirm_btn"));
                lock (session.m_State.m_objSync)
                {
                    Assert.Equal(iCards - 1, user.GetPropNum(FREEZE_CARD));
                    // Passes when at least one mail matches all four fields, so other mails in the
                    // list do not matter.
                    Assert.Contains(session.m_State.m_lisMails, m => m.m_iToUserID == friend.m_iUserID && m.m_iFromUserID == user.m_iUserID
                        && m.m_iPropID == FREEZE_CARD && m.m_iPropNum == 1);
                }
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }
    }
}
