using Happy_BuYu.Lobby;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The shop: opened from the main menu, a prop bought through the confirm dialog (the web
    // stand-in checks and takes the poker money), a purchase the stand-in refuses, and yuanbao
    // exchanged for points on the purchase web; its user bar refills no stamina before the
    // recovery time has passed.
    [Collection("UnityEngine statics")]
    public class ShopTests
    {
        private const string GRID = "BY_LbShopPanel/ShopGridView/ShopGridTable";
        private const int FREEZE_CARD = 222;

        [Fact]
        public void ShopBuysAPropAndExchangesYuanbaoThroughTheWebStandIn()
        {
            using (LobbySession session = LobbySession.OpenLobby(edit: state => state.m_dicSettings["recover_speed"] = "430"))
            {
                ServerUser user = session.m_User;
                BY_LbPlayerNode node = BY_LbData.m_pLbPlayerNode;
                int iBlood = node.m_iBlood;
                Assert.True(iBlood < node.m_iMaxBlood);
                int iPoker = user.m_iPokerMoney;
                int iCards = user.GetPropNum(FREEZE_CARD);

                session.Click("BY_LbMainMenuPanel/shop_btn");
                Assert.True(LobbySession.RunRealtime(() => LobbySession.FindEntry(GRID, "Label2", "冰冻炮卡") != null, 10f), "shop shown" + session.Tail());
                LobbySession.Settle();

                // A prop for 5 poker money: confirmed, paid and delivered.
                session.Click(LobbySession.FindEntry(GRID, "Label2", "冰冻炮卡"));
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_ConfirmBuyPanel/confirm_btn"), 5f), "confirm shown" + session.Tail());
                LobbySession.Settle();
                Assert.Equal("5", LobbySession.LabelText("BY_ConfirmBuyPanel/num_lab"));
                session.Click("BY_ConfirmBuyPanel/confirm_btn");
                Assert.True(LobbySession.RunRealtime(() => node.GetPropNum(FREEZE_CARD) == iCards + 1, 10f), "card delivered" + session.Tail());
                lock (session.m_State.m_objSync)
                {
                    Assert.Equal(iPoker - 5, user.m_iPokerMoney);
                    Assert.Equal(iCards + 1, user.GetPropNum(FREEZE_CARD));
                }
                Assert.Equal(iPoker - 5, node.m_iPokerMoney);
                Assert.Equal((iPoker - 5).ToString(), LobbySession.LabelText("BY_LbUserInfoPanel/poker_money_lab"));

                // The stand-in checks the price itself: with the poker money gone behind the
                // client's back, the purchase is refused and nothing changes.
                lock (session.m_State.m_objSync)
                {
                    user.m_iPokerMoney = 2;
                }
                session.Click(LobbySession.FindEntry(GRID, "Label2", "冰冻炮卡"));
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_ConfirmBuyPanel/confirm_btn"), 5f), "confirm shown again" + session.Tail());
                LobbySession.Settle();
                session.Click("BY_ConfirmBuyPanel/confirm_btn");
                LobbySession.RunRealtime(() => false, 2f);
                Assert.Equal(iCards + 1, node.GetPropNum(FREEZE_CARD));
                Assert.Equal(iPoker - 5, node.m_iPokerMoney);
                lock (session.m_State.m_objSync)
                {
                    Assert.Equal(2, user.m_iPokerMoney);
                    Assert.Equal(iCards + 1, user.GetPropNum(FREEZE_CARD));
                }

                // 600 yuanbao (prop 1) for 6000 points on the purchase web.
                int iMoney = node.Money;
                int iYuanbao = node.GetPropNum(1);
                session.Click(LobbySession.FindEntry(GRID, "Label2", "6000波克点"));
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_ConfirmBuyPanel/confirm_btn"), 5f), "exchange confirm shown" + session.Tail());
                LobbySession.Settle();
                session.Click("BY_ConfirmBuyPanel/confirm_btn");
                Assert.True(LobbySession.RunRealtime(() => node.Money == iMoney + 6000, 10f), "points added" + session.Tail());
                Assert.Equal((iMoney + 6000).ToString(), LobbySession.LabelText("BY_LbUserInfoPanel/money_lab"));
                lock (session.m_State.m_objSync)
                {
                    Assert.Equal(iMoney + 6000, user.m_iMoney);
                    Assert.Equal(iYuanbao - 600, user.GetPropNum(1));
                }
                Assert.Equal(iBlood, node.m_iBlood);
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }
    }
}
