/*
 * Drives the bag panel of a logged-in lobby end to end: console commands and UICamera clicks act
 * on the panel, and each result is checked both on the client's BY_LbPlayerNode and on the
 * server's user record. Every wait polls with RunRealtime and puts the log tail in its failure
 * message. PropCell and Label return null while their objects are missing, so they can be polled
 * before the panel exists.
 */
using Happy_BuYu.Lobby;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The knapsack from the lobby's bag button: open a box (600 with its key 601) and
    // sell a first-aid kit (300), through the panel's own buttons.
    [Collection("UnityEngine statics")]
    public class KnapsackTests
    {
        [Fact]
        public void BagOpensABoxAndSellsAProp()
        {
            using (LobbySession session = LobbySession.OpenLobby())
            {
                // The test keeps this reference and polls it later, so it relies on the answers
                // updating this same node in place.
                BY_LbPlayerNode node = BY_LbData.m_pLbPlayerNode;
                session.Execute("click BY_MessageBoxPanel/confirm_btn");
                session.Execute("click BY_LbWelfarePanel/close_btn");
                session.Execute("click BY_LbMainMenuPanel/bag_btn");
                // Waits up to 15 s for the bag to fill; PropCell stays null until an active cell
                // with the box sprite exists.
                Assert.True(LobbySession.RunRealtime(() => PropCell("prop_600") != null, 15f), "bag shows box 600" + session.Tail());
                // The panel takes clicks once its opening tween is over.
                LobbySession.RunRealtime(() => false, 1f);

                // The box and its key: the seeded first reward of box 600 is 8000 points.
                int iMoney = node.Money;
                // Counts are read from the client before acting, so the checks are relative: the
                // key count must end one below the starting box count, e.g. 3 boxes leave 2 keys.
                int iBoxes = node.GetPropNum(600);
                // The cell is a GameObject found by its sprite, not by a panel path, so it is
                // clicked through UICamera directly.
                UICamera.Click(PropCell("prop_600"));
                Assert.Equal("打开", Label("BY_LbKnapsackPanel/confirm_btn/Label"));
                session.Execute("click BY_LbKnapsackPanel/confirm_btn");
                Assert.True(LobbySession.RunRealtime(() => node.GetPropNum(600) == iBoxes - 1, 20f), "box used" + session.Tail());
                Assert.Equal(iMoney + 8000, node.Money);
                Assert.Equal(iBoxes - 1, node.GetPropNum(601));
                lock (session.m_State.m_objSync)
                {
                    Assert.Equal(iBoxes - 1, session.m_User.GetPropNum(600));
                    Assert.Equal(iMoney + 8000, session.m_User.m_iMoney);
                }

                // Selling one kit for the 200 points of the client's sell-back table.
                iMoney = node.Money;
                int iKits = node.GetPropNum(300);
                UICamera.Click(PropCell("prop_300"));
                Assert.Equal("出售", Label("BY_LbKnapsackPanel/confirm_btn2/Label"));
                session.Execute("click BY_LbKnapsackPanel/confirm_btn2");
                // Selling asks for confirmation in a message box first.
                Assert.True(LobbySession.RunRealtime(() => PlayerConsole.FindObject("BY_MessageBoxPanel/confirm_btn") != null, 5f), "sell asked" + session.Tail());
                // Gives the box a second to finish appearing before its button is clicked.
                LobbySession.RunRealtime(() => false, 1f);
                session.Execute("click BY_MessageBoxPanel/confirm_btn");
                Assert.True(LobbySession.RunRealtime(() => node.GetPropNum(300) == iKits - 1, 20f), "kit sold" + session.Tail());
                Assert.Equal(iMoney + 200, node.Money);
                // The label is polled on its own and must show exactly the new total, e.g. 12000
                // becomes 12200.
                Assert.True(LobbySession.RunRealtime(() => Label("BY_LbUserInfoPanel/money_lab") == (iMoney + 200).ToString(), 5f));
                lock (session.m_State.m_objSync)
                {
                    Assert.Equal(iKits - 1, session.m_User.GetPropNum(300));
                }
                // Any exception the client logged during the run fails the test.
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }

        // The bag's cell showing that prop sprite.
        private static GameObject PropCell(string strSprite)
        {
            GameObject table = PlayerConsole.FindObject("BY_LbKnapsackPanel/PropInfoTable");
            if (table == null)
            {
                return null;
            }
            // Only direct children of the table are searched; the first active cell whose tool_spr
            // sprite matches wins.
            foreach (Transform cell in table.transform)
            {
                Transform tool = cell.Find("tool_spr");
                if (cell.gameObject.activeInHierarchy && tool != null && tool.GetComponent<UISprite>().spriteName == strSprite)
                {
                    return cell.gameObject;
                }
            }
            return null;
        }

        private static string Label(string strPath)
        {
            GameObject go = PlayerConsole.FindObject(strPath);
            return go == null ? null : go.GetComponent<UILabel>().text;
        }
    }
}
