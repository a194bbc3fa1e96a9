/*
 * Drives the lobby from the shop's rank button to the rank panel and then through a point
 * purchase, with the default user's military value seeded at 4990. Each step clicks a UI path,
 * waits with RunRealtime until the expected panel shows, and then compares labels, sprite names
 * and the rank grid's child count. After the purchase the new value is checked twice: on the
 * client's BY_LbPlayerNode and on the server-side ServerUser, which is read inside the lock on
 * m_State.m_objSync. Two private helpers read a sprite name and a child count by path for those
 * checks.
 */
using Happy_BuYu.Lobby;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The military rank panel from the shop's rank button (the progress to the next rank
    // and a card per rank), and the rank-up panel when points bought for poker money carry the
    // military value over the next rank.
    [Collection("UnityEngine statics")]
    public class MilitaryRankTests
    {
        private const string GRID = "BY_LbInfullPanel/ShopGridView/ShopGridTable";

        [Fact]
        public void RankPanelShowsProgressAndBuyingPointsRanksUp()
        {
            // The edit callback seeds 4990, which is 10 below the 5000 of the next rank. The panel
            // therefore shows 4990 / 5000 and a gap of 10, and a 500 purchase carries the value
            // over.
            using (LobbySession session = LobbySession.OpenLobby(LobbySession.DEFAULT_USER_NAME, state => state.FindUserByName(LobbySession.DEFAULT_USER_NAME).m_iMilitaryRankVal = 4990))
            {
                ServerUser user = session.m_User;
                BY_LbPlayerNode node = BY_LbData.m_pLbPlayerNode;
                session.Execute("click BY_MessageBoxPanel/confirm_btn");
                session.Execute("click BY_LbWelfarePanel/close_btn");
                LobbySession.Settle();

                session.Click("BY_LbMainMenuPanel/shop_btn");
                // RunRealtime gets the condition and a limit of 10. A false result fails the
                // assert, with the session's Tail added to the message.
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_LbShopPanel/military_rank_btn"), 10f), "shop shown" + session.Tail());
                LobbySession.Settle();
                session.Click("BY_LbShopPanel/military_rank_btn");
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_MilitaryRankPanel/close_btn"), 5f), "rank panel shown" + session.Tail());
                Assert.Equal("4990 / 5000", LobbySession.LabelText("BY_MilitaryRankPanel/mr_num_lab"));
                Assert.Equal("hl_tools_04", PlayerConsole_Sprite("BY_MilitaryRankPanel/mr_spr"));
                Assert.Equal("再累积[FFFF00] 10军功 [-]可升少尉军衔", LobbySession.LabelText("BY_MilitaryRankPanel/next_mr_lab"));
                Assert.Equal(7, PlayerConsole_Children("BY_MilitaryRankPanel/militaryRankShowPanel/militaryRankGrid"));
                LobbySession.Settle();
                session.Click("BY_MilitaryRankPanel/close_btn");
                LobbySession.Settle();

                // 50000 points for 50 poker money bring 500 military value: rank 5.
                session.Click("BY_LbExtraMenuPanel/infull_btn");
                Assert.True(LobbySession.RunRealtime(() => LobbySession.FindEntry(GRID, "Label2", "5万波克点") != null, 10f), "infull shown" + session.Tail());
                LobbySession.Settle();
                session.Click(LobbySession.FindEntry(GRID, "Label2", "5万波克点"));
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_ConfirmBuyPanel/confirm_btn"), 5f), "confirm shown" + session.Tail());
                LobbySession.Settle();
                session.Click("BY_ConfirmBuyPanel/confirm_btn");
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_MilitaryRankUpPanel/confirm_btn"), 10f), "rank up shown" + session.Tail());
                // 4990 + 500 = 5490, which is past the 5000 of the next rank, so the rank-up panel
                // is the one waited for above.
                Assert.Equal(5490, node.m_iMilitaryRankVal);
                Assert.Equal("上士炮", LobbySession.LabelText("BY_MilitaryRankUpPanel/mr_lab"));
                Assert.Equal("少尉炮", LobbySession.LabelText("BY_MilitaryRankUpPanel/next_mr_lab"));
                Assert.Equal("hl_tools_05", PlayerConsole_Sprite("BY_MilitaryRankUpPanel/next_mr_spr"));
                // In this test the server-side user is read only inside this lock on m_objSync.
                lock (session.m_State.m_objSync)
                {
                    Assert.Equal(5490, user.m_iMilitaryRankVal);
                }
                LobbySession.Settle();
                session.Click("BY_MilitaryRankUpPanel/confirm_btn");
                Assert.True(LobbySession.RunRealtime(() => !LobbySession.IsShown("BY_MilitaryRankUpPanel/confirm_btn"), 5f), "rank up closed" + session.Tail());
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }

        /// <summary>
        /// Returns null when nothing is found at the path, so the assert reports a mismatch instead
        /// of throwing. An object that is found must carry a UISprite.
        /// </summary>
        private static string PlayerConsole_Sprite(string strPath)
        {
            GameObject go = Player.PlayerConsole.FindObject(strPath);
            return go == null ? null : go.GetComponent<UISprite>().spriteName;
        }

        /// <summary>
        /// Returns -1 when the object is missing, a count no grid can have, so the assert fails on
        /// the value.
        /// </summary>
        private static int PlayerConsole_Children(string strPath)
        {
            GameObject go = Player.PlayerConsole.FindObject(strPath);
            return go == null ? -1 : go.transform.childCount;
        }
    }
}
