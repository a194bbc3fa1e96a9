/*
 * Crafts one research task and then strengthens the gun twice, driving the panels with Execute
 * click commands and reading label text by path through the private Label helper. The craft must
 * add one of prop 550 and take two of prop 300, both on the client node and, under m_objSync, on
 * the server-side user. Strengthening starts at gun level 10. After each try the loop waits for
 * prop 301 to fall by one and for the button's collider to be enabled again, and after two tries
 * the level must be 20 on both sides.
 */
using Happy_BuYu.Lobby;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Research (the study button: crafting a seeded munition task) and strengthening the
    // gun (the smithing button: the knapsack's strengthen view), through the panels' buttons.
    [Collection("UnityEngine statics")]
    public class ResearchStrengthenTests
    {
        [Fact]
        public void ResearchCraftsAndStrengthenRaisesTheGun()
        {
            using (LobbySession session = LobbySession.OpenLobby())
            {
                BY_LbPlayerNode node = BY_LbData.m_pLbPlayerNode;
                session.Execute("click BY_MessageBoxPanel/confirm_btn");
                // A condition that never holds makes RunRealtime run to its limit, so this call
                // serves as a pause of 1 between clicks.
                LobbySession.RunRealtime(() => false, 1f);
                session.Execute("click BY_LbWelfarePanel/close_btn");

                // Research task 1 (shown second): two kits and two needles make a strengthening stone.
                session.Execute("click BY_LbMainMenuPanel/study_btn");
                Assert.True(LobbySession.RunRealtime(() => Label("BY_LbResearchPanel/ChooseB/white_lab") == "强化石X1", 15f), "research shown" + session.Tail());
                LobbySession.RunRealtime(() => false, 1f);
                // The counts are taken before the craft, so the checks below hold for any seeded
                // amounts.
                int iStones = node.GetPropNum(550);
                int iKits = node.GetPropNum(300);
                session.Execute("click BY_LbResearchPanel/ChooseB/confirm_btn");
                Assert.True(LobbySession.RunRealtime(() => Label("BY_LbGainPanel/tool1/gain_name_1_lab") == "强化石", 15f), "research reward shown" + session.Tail());
                Assert.Equal(iStones + 1, node.GetPropNum(550));
                Assert.Equal(iKits - 2, node.GetPropNum(300));
                lock (session.m_State.m_objSync)
                {
                    Assert.Equal(iStones + 1, session.m_User.GetPropNum(550));
                    Assert.Equal(iKits - 2, session.m_User.GetPropNum(300));
                }
                LobbySession.RunRealtime(() => false, 1f);
                session.Execute("click BY_LbGainPanel/confirm2_btn");
                session.Execute("click BY_LbResearchPanel/close_btn");
                LobbySession.RunRealtime(() => false, 1f);

                // Strengthening from gun level 10: the seeded rate fails the first try, the second
                // reaches 20; each try uses one of 301, 302 and 303.
                session.Execute("click BY_LbMainMenuPanel/smithing_btn");
                Assert.True(LobbySession.RunRealtime(() => PlayerConsole.FindObject("StrengthenView/strengthen_btn") != null, 10f), "strengthen shown" + session.Tail());
                LobbySession.RunRealtime(() => false, 1f);
                Assert.Equal("10", Label("StrengthenView/gun_level_lab"));
                Assert.Equal("20", Label("StrengthenView/next_gun_level_lab"));
                int iNeedles = node.GetPropNum(301);
                // Try 1 waits for iNeedles - 1 and try 2 for iNeedles - 2, so prop 301 must fall
                // on the failed try as well.
                for (int iTry = 1; iTry <= 2; iTry++)
                {
                    session.Execute("click StrengthenView/strengthen_btn");
                    Assert.True(LobbySession.RunRealtime(() => node.GetPropNum(301) == iNeedles - iTry, 10f), "try " + iTry + session.Tail());
                    // The button comes back once the effect is over.
                    Assert.True(LobbySession.RunRealtime(() => PlayerConsole.FindObject("StrengthenView/strengthen_btn").GetComponent<Collider>().enabled, 10f));
                }
                Assert.Equal(20, node.m_iMaxGunLev);
                // The label is polled, while m_iMaxGunLev above is read at once.
                Assert.True(LobbySession.RunRealtime(() => Label("StrengthenView/gun_level_lab") == "20", 5f));
                Assert.Equal("30", Label("StrengthenView/next_gun_level_lab"));
                lock (session.m_State.m_objSync)
                {
                    Assert.Equal(20, session.m_User.m_iGunLev);
                    Assert.Equal(iNeedles - 2, session.m_User.GetPropNum(301));
                }
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }

        /// <summary>
        /// Returns null when no object is at the path, which lets a RunRealtime condition keep
        /// waiting until a panel appears.
        /// </summary>
        private static string Label(string strPath)
        {
            GameObject go = PlayerConsole.FindObject(strPath);
            return go == null ? null : go.GetComponent<UILabel>().text;
        }
    }
}
