using Happy_BuYu.Game;
using PokerCommon.Util;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Props in the game: from the prop bar (BY_UsePropPanel) the seated player buys a lamp
    // pack (100, after the confirm box) and uses a lamp (99), which then cools down, and uses a
    // freeze card (24: the server takes one, the screen freezes for the passive ice shot).
    [Collection("UnityEngine statics")]
    public class PropsInGameTests
    {
        [Fact]
        public void ALampPackIsBoughtAndUsedAndAFreezeCardUsed()
        {
            using (GameSession session = GameSession.Open())
            {
                session.TakeSeat();
                BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
                BY_UsePropPanel propPanel = BY_UIMediator.Instance.m_usePropPanel;

                // No lamp yet: the button offers the pack, the box confirms it, the server sells it
                // for the seat's gold.
                Assert.Equal(0, session.m_User.GetPropNum(364));
                int iGold = session.ServerPlayer.m_iGold;
                session.Click("BY_UsePropPanel/prop_1_btn");
                Assert.True(LobbySession.RunRealtime(() => BoxText().Contains("神灯"), 2f), "buy box" + session.Tail());
                // the box takes clicks once its opening tween is over
                LobbySession.Settle(1f);
                session.Click("BY_MessageBoxPanel/confirm_btn");
                Assert.True(LobbySession.RunRealtime(() => myPlay.GetPropNum(364) == 5, 5f), "lamps bought" + session.Tail());
                Assert.Equal(5, session.m_User.GetPropNum(364));
                Assert.True(session.ServerPlayer.m_iGold < iGold);
                Assert.True(LobbySession.RunRealtime(() => session.ServerPlayer.m_iGold == BY_PlayMainPanel.m_iMoneyNum, 2f), "gold paid" + session.Tail());
                Assert.Equal("5", propPanel.prop_1_num_lab.text);

                // A lamp used: one less, and the button cools down.
                session.Click("BY_UsePropPanel/prop_1_btn");
                Assert.True(LobbySession.RunRealtime(() => propPanel.prop_1_num_lab.text == "4", 5f), "lamp used" + session.Tail());
                Assert.Equal(4, session.m_User.GetPropNum(364));
                Assert.True(LobbySession.RunRealtime(() => propPanel.prop_mask1_spr.gameObject.activeSelf, 2f), "lamp cooling" + session.Tail());

                // The freeze card: one less on both sides, the prop bar steps aside and the whole
                // screen frosts over.
                int iFreeze = session.m_User.GetPropNum(222);
                Assert.True(iFreeze > 0);
                Assert.Equal("" + iFreeze, propPanel.prop_4_num_lab.text);
                session.Click("BY_UsePropPanel/prop_4_btn");
                Assert.True(LobbySession.RunRealtime(() => myPlay.GetPropNum(222) == iFreeze - 1, 5f), "freeze card used" + session.Tail());
                Assert.Equal(iFreeze - 1, session.m_User.GetPropNum(222));
                Assert.Equal("" + (iFreeze - 1), propPanel.prop_4_num_lab.text);
                Assert.False(propPanel.gameObject.activeSelf);
                Assert.True(LobbySession.RunRealtime(() => GameObject.Find("net_skill_150_2(Clone)") != null, 2f), "screen frozen" + session.Tail());
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }

        // The text of the message box's label, when the box is up.
        private static string BoxText()
        {
            GameObject go = global::Player.PlayerConsole.FindObject("BY_MessageBoxPanel/main_lab");
            return go == null ? string.Empty : go.GetComponent<UILabel>().text;
        }
    }
}
