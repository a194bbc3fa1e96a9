using Happy_BuYu.Lobby;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The welfare panel that opens on the day's first login: the daily sign-in and the
    // level gift tab, each reward shown on the gain panel; the comment gift paid when the app comes
    // back from the comment page.
    [Collection("UnityEngine statics")]
    public class WelfareTests
    {
        [Fact]
        public void SignInAndLevelGiftPayTheirRewards()
        {
            using (LobbySession session = LobbySession.OpenLobby())
            {
                BY_LbPlayerNode node = BY_LbData.m_pLbPlayerNode;
                session.Execute("click BY_MessageBoxPanel/confirm_btn");
                Assert.True(LobbySession.RunRealtime(() => PlayerConsole.FindObject("BY_LbWelfarePanel/SignView/confirm_btn") != null, 10f), "sign-in shown" + session.Tail());
                LobbySession.RunRealtime(() => false, 1f);

                // Today's sign-in: day 1 of the seed pays 1000 points.
                int iMoney = node.Money;
                session.Execute("click BY_LbWelfarePanel/SignView/confirm_btn");
                Assert.True(LobbySession.RunRealtime(() => Label("BY_LbGainPanel/tool1/gain_num_1_lab") == "1000", 15f), "sign reward shown" + session.Tail());
                Assert.Equal(iMoney + 1000, node.Money);
                Assert.Equal((iMoney + 1000).ToString(), Label("BY_LbUserInfoPanel/money_lab"));
                lock (session.m_State.m_objSync)
                {
                    Assert.Equal(iMoney + 1000, session.m_User.m_iMoney);
                }
                LobbySession.RunRealtime(() => false, 1f);
                session.Execute("click BY_LbGainPanel/confirm2_btn");
                Assert.True(LobbySession.RunRealtime(() => PlayerConsole.FindObject("BY_LbGainPanel/confirm2_btn") == null, 5f), "gain panel closed");

                // The level gift tab: a level 12 user takes the level 5 gift of 5000 points.
                UICamera.Click(MenuButton("等级礼包"));
                Assert.True(LobbySession.RunRealtime(() => LevelGiftButton("5级礼包") != null, 10f), "level gifts shown" + session.Tail());
                iMoney = node.Money;
                UICamera.Click(LevelGiftButton("5级礼包"));
                Assert.True(LobbySession.RunRealtime(() => Label("BY_LbGainPanel/tool1/gain_num_1_lab") == "5000", 15f), "level gift shown" + session.Tail());
                Assert.Equal(iMoney + 5000, node.Money);
                lock (session.m_State.m_objSync)
                {
                    Assert.Equal(iMoney + 5000, session.m_User.m_iMoney);
                }

                // The comment gift: the comment page opened, the app away and back; the award (gift
                // bag 8 of the seed: 2000 points and 2 of prop 301) is asked for, paid once, and the
                // tab leaves the menu.
                LobbySession.Settle(2f);
                UICamera.Click(MenuButton("好评送礼"));
                Assert.True(LobbySession.RunRealtime(() => PlayerConsole.FindObject("BY_LbWelfarePanel/CommentView/confirm_btn") != null, 5f), "comment tab shown" + session.Tail());
                iMoney = node.Money;
                int iProp = node.GetPropNum(301);
                session.Execute("click BY_LbWelfarePanel/CommentView/confirm_btn");
                session.Execute("pause");
                LobbySession.Settle(0.5f);
                Assert.Equal(iMoney, node.Money);
                session.Execute("resume");
                Assert.True(LobbySession.RunRealtime(() => node.Money == iMoney + 2000, 10f), "comment gift paid" + session.Tail());
                Assert.Equal(iProp + 2, node.GetPropNum(301));
                Assert.Contains("DisplayMainTips:恭喜获得2000波克点,2", session.m_Log.ToString());
                Assert.Null(MenuButton("好评送礼"));
                lock (session.m_State.m_objSync)
                {
                    Assert.Equal(iMoney + 2000, session.m_User.m_iMoney);
                }
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }

        // The welfare menu's tab with that title.
        private static GameObject MenuButton(string strTitle)
        {
            GameObject menu = PlayerConsole.FindObject("BY_LbWelfarePanel/Menu");
            foreach (Transform t in menu.transform)
            {
                Transform lab = t.Find("menu_lab");
                if (t.gameObject.activeInHierarchy && lab != null && lab.GetComponent<UILabel>().text == strTitle)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        // The active take button of the level gift with that title.
        private static GameObject LevelGiftButton(string strTitle)
        {
            GameObject table = PlayerConsole.FindObject("BY_LbWelfarePanel/LevelGiftView/LevelInfoTable");
            if (table == null)
            {
                return null;
            }
            foreach (Transform t in table.transform)
            {
                Transform lab = t.Find("level_lab");
                Transform btn = t.Find("confirm_btn");
                if (lab != null && btn != null && btn.gameObject.activeInHierarchy && lab.GetComponent<UILabel>().text == strTitle)
                {
                    return btn.gameObject;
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
