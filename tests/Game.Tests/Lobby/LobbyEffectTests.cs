using System.Threading;
using Happy_BuYu.Lobby;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The waiting screen turns its spinner and locks the lobby while a web request is
    // unanswered, the effect panel plays the opened box with its reward, which is counted when
    // the effect ends, and the leaving animation closes over the lobby before the game loads.
    [Collection("UnityEngine statics")]
    public class LobbyEffectTests
    {
        [Fact]
        public void WaitScreenLocksWhileWaitingAndTheBoxEffectShowsItsReward()
        {
            int iBasePort = LobbySession.FreePort();
            // the rooms' game servers on free ports where nothing listens: the game scene only loads
            using (LobbySession session = LobbySession.OpenLobby(LobbySession.DEFAULT_USER_NAME, state =>
            {
                foreach (var server in state.m_lisServers)
                {
                    server.m_iTcpPort = iBasePort + server.m_iServerID;
                }
            }))
            {
                BY_LbPlayerNode node = BY_LbData.m_pLbPlayerNode;
                session.Execute("click BY_MessageBoxPanel/confirm_btn");
                session.Execute("click BY_LbWelfarePanel/close_btn");
                session.Click("BY_LbMainMenuPanel/bag_btn");
                Assert.True(LobbySession.RunRealtime(() => PropCell("prop_600") != null, 15f), "bag shows box 600" + session.Tail());
                LobbySession.Settle();
                Assert.False(LobbySession.IsShown("BY_LbWaitScreenPanel/juhua_spr"));
                Assert.False(LobbySession.IsShown("BY_LbWaitScreenPanel/lock_spr"));

                // The box opened while the web stand-in is held: the lobby waits behind its lock.
                int iMoney = node.Money;
                session.Click(PropCell("prop_600"));
                Monitor.Enter(session.m_State.m_objSync);
                try
                {
                    session.Click("BY_LbKnapsackPanel/confirm_btn");
                    Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_LbWaitScreenPanel/juhua_spr"), 3f), "spinner shown" + session.Tail());
                    Assert.True(LobbySession.IsShown("BY_LbWaitScreenPanel/lock_spr"));
                    float fAngle = PlayerConsole.FindObject("BY_LbWaitScreenPanel/juhua_spr").transform.localEulerAngles.z;
                    LobbySession.RunRealtime(() => false, 0.3f);
                    Assert.NotEqual(fAngle, PlayerConsole.FindObject("BY_LbWaitScreenPanel/juhua_spr").transform.localEulerAngles.z);
                }
                finally
                {
                    Monitor.Exit(session.m_State.m_objSync);
                }

                // The answer: the box effect with the seeded first reward of box 600, 8000 points,
                // counted once the effect is over.
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_LbPlayEffectPanel/BY_baoxiang_eff"), 10f), "box effect shown" + session.Tail());
                Assert.False(LobbySession.IsShown("BY_LbWaitScreenPanel/juhua_spr"));
                Assert.Equal("8000波克点", LobbySession.LabelText("BY_LbPlayEffectPanel/BY_baoxiang_eff/jiangli/jiangli/JL_1/award_lab"));
                Assert.Equal(iMoney, node.Money);
                Assert.True(LobbySession.RunRealtime(() => !LobbySession.IsShown("BY_LbPlayEffectPanel/BY_baoxiang_eff"), 8f), "box effect over" + session.Tail());
                Assert.True(LobbySession.RunRealtime(() => node.Money == iMoney + 8000, 3f), "reward counted" + session.Tail());

                // The start button: the black circle shrinks over the lobby, then the game loads.
                session.Click("BY_LbKnapsackPanel/close_btn");
                LobbySession.Settle();
                session.Click("BY_LbEnterGamePanel/sartgame_btn");
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_LbLeaveAniPanel/loading_heiquan"), 5f), "leaving animation shown" + session.Tail());
                Transform circle = PlayerConsole.FindObject("BY_LbLeaveAniPanel/loading_heiquan").transform;
                Assert.True(LobbySession.RunRealtime(() => Application.loadedLevelName != PlayerScenes.LOBBY_SCENE || circle.localScale.x < 150f, 3f), "circle shrinking" + session.Tail());
                Assert.Equal(PlayerScenes.LOBBY_SCENE, Application.loadedLevelName);
                Assert.True(LobbySession.RunRealtime(() => Application.loadedLevelName == "Game", 10f), "game loaded" + session.Tail());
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
    }
}
