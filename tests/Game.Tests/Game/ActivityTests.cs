using System.Collections.Generic;
using Happy_BuYu.Game;
using PokerCommon.Util;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The activity of the activity room (Rainbow Island, room 4 on server 6): the activity
    // panel shows the seat's gift boxes and socks from the server's configuration; a click opens
    // them (the reward panel asks the server, which gives the seeded rewards), then the exchange
    // panel buys snowballs with activity coins. And the room's match: snowball catches score, its
    // end brings the result panel.
    [Collection("UnityEngine statics")]
    public class ActivityTests
    {
        private const int ACTIVITY_ROOM_SERVER_ID = 6;

        [Fact]
        public void ActivityPanelOpensBoxesAndExchangesCoinsForSnowballs()
        {
            using (GameSession session = GameSession.Open(GameSession.DEFAULT_USER_NAME, ACTIVITY_ROOM_SERVER_ID))
            {
                session.TakeSeat();
                BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
                ServerUser user = session.m_User;
                int iBoxes, iSocks, iCoins, iStones, iAidBoxes;
                lock (session.m_State.m_objSync)
                {
                    iBoxes = user.GetPropNum(620);
                    iSocks = user.GetPropNum(621);
                    iCoins = user.GetPropNum(5);
                    iStones = user.GetPropNum(323);
                    iAidBoxes = user.GetPropNum(300);
                }
                Assert.True(iBoxes > 0 && iSocks > 0, "seeded boxes and socks");

                // The activity configuration (126) brought the seat's boxes and socks.
                Assert.True(LobbySession.RunRealtime(() => BY_UIMediator.Instance.m_activityPanel.gameObject.activeSelf, 5f), "activity panel shown" + session.Tail());
                Assert.Equal(iBoxes, myPlay.GetPropNum(620));
                Assert.Equal(iSocks, myPlay.GetPropNum(621));
                Assert.Equal(iBoxes.ToString(), BY_UIMediator.Instance.m_activityPanel.giftBox_lab.text);
                Assert.Equal(iSocks.ToString(), BY_UIMediator.Instance.m_activityPanel.socks_lab.text);

                // Held boxes: the click opens them all; the server takes them and gives their rewards.
                int iGold = session.ServerPlayer.m_iGold;
                session.Click("BY_ActivityPanel/giftBox_btn");
                Assert.True(LobbySession.RunRealtime(() => myPlay.GetPropNum(620) == 0 && myPlay.GetPropNum(621) == 0, 5f), "boxes opened" + session.Tail());
                lock (session.m_State.m_objSync)
                {
                    Assert.Equal(0, user.GetPropNum(620));
                    Assert.Equal(0, user.GetPropNum(621));
                    // seeded: the first box 500 gold, the second 2 skill stones; a sock a first-aid box
                    Assert.Equal(iStones + 2, user.GetPropNum(323));
                    Assert.Equal(iAidBoxes + 1, user.GetPropNum(300));
                }
                Assert.Equal(iGold + 500, session.ServerPlayer.m_iGold);
                Assert.True(LobbySession.RunRealtime(() => myPlay.GetPropNum(323) == iStones + 2, 5f), "rewards shown" + session.Tail());
                Assert.Equal("0", BY_UIMediator.Instance.m_activityPanel.giftBox_lab.text);

                // No boxes left: the click opens the exchange; its first offer buys snowballs with coins.
                Assert.True(LobbySession.RunRealtime(() => !BY_UIMediator.Instance.m_activityRewardPanel.gameObject.activeSelf, 10f), "reward panel closed" + session.Tail());
                session.Click("BY_ActivityPanel/socks_btn");
                LobbySession.Settle(0.2f);
                Assert.True(BY_UIMediator.Instance.m_activityExchangePanel.gameObject.activeSelf);
                LobbySession.Settle(1f);
                session.Click("BY_ActivityExchangePanel/confirm1_btn");
                Assert.True(LobbySession.RunRealtime(() => myPlay.GetPropNum(622) == 10, 5f), "snowballs bought" + session.Tail());
                Assert.Equal(iCoins - 1, myPlay.GetPropNum(5));
                lock (session.m_State.m_objSync)
                {
                    Assert.Equal(iCoins - 1, user.GetPropNum(5));
                    Assert.Equal(10, user.GetPropNum(622));
                }
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }

        // The match of the activity room: snowball shots that kill fish score their gold multiples
        // on the seat's score panel (6 and 125); at the match's end on the room's clock the result
        // panel opens with the score, the room's and the military rank's additions (test1: rank 4,
        // 15%) and the final score; confirmed, the next match starts from 0.
        [Fact]
        public void SnowballCatchesScoreAndTheMatchEndsInTheResultPanel()
        {
            using (GameSession session = GameSession.Open(GameSession.DEFAULT_USER_NAME, ACTIVITY_ROOM_SERVER_ID,
                state => state.FindUserByName(GameSession.DEFAULT_USER_NAME).AddProp(622, 200)))
            {
                session.TakeSeat();
                BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
                Server.Game.GameHost host = session.Host;
                Server.Game.GamePlayer player = session.ServerPlayer;
                string strScore = "BY_ActivityScorePanel/score" + myPlay.m_iDisplayPos + "/score_lab";
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown(strScore), 5f), "score panel shown" + session.Tail());
                Assert.Equal("[fef713]0", LobbySession.LabelText(strScore));

                // Snowballs at the nearest fish until one dies; every shot answered.
                BY_FishBase target = null;
                Vector3 vec3Last = Vector3.zero;
                session.Execute("press");
                bool bScored = LobbySession.RunRealtime(() =>
                {
                    if (myPlay.m_iActivityScore > 0)
                    {
                        return true;
                    }
                    session.AimAhead(myPlay, ref target, ref vec3Last);
                    return false;
                }, 30f);
                session.Execute("release");
                Assert.True(bScored, "a catch scored" + session.Tail());
                Assert.True(LobbySession.RunRealtime(() =>
                {
                    lock (host.m_objLock)
                    {
                        return myPlay.m_iShotReqConfirCount == 0 && player.m_dicShotLevel.Count == 0;
                    }
                }, 10f), "every shot answered" + session.Tail());
                LobbySession.Settle(0.5f);
                int iScore, iShots;
                lock (host.m_objLock)
                {
                    iScore = player.m_iActivityScore;
                    iShots = player.m_iActivityShots;
                }
                Assert.True(iScore > 0 && iShots > 0);
                Assert.Equal(iScore, myPlay.m_iActivityScore);
                Assert.Equal("[fef713]" + iScore, LobbySession.LabelText(strScore));
                lock (session.m_State.m_objSync)
                {
                    Assert.Equal(200 - iShots, session.m_User.GetPropNum(622));
                }

                // The match's end comes on the room's clock: the result panel counts up to the final score.
                lock (host.m_objLock)
                {
                    player.m_table.m_iActivityMatchEnd = Server.Game.GameMsgUtil.UnixTime();
                }
                int iFinal = iScore * (100 + 10 + 15) / 100;
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_ActivityResultPanel/confirm_btn"), 10f), "result counted up" + session.Tail());
                Assert.Equal(iScore.ToString(), LobbySession.LabelText("BY_ActivityResultPanel/score_lab"));
                Assert.Equal("10%", LobbySession.LabelText("BY_ActivityResultPanel/room_addition_lab"));
                Assert.Equal("15%", LobbySession.LabelText("BY_ActivityResultPanel/military_addition_lab"));
                Assert.Equal(iFinal.ToString(), LobbySession.LabelText("BY_ActivityResultPanel/final_score_lab"));
                Assert.Equal(iFinal.ToString(), LobbySession.LabelText("BY_ActivityResultPanel/today_max_score_lab"));
                lock (host.m_objLock)
                {
                    Assert.Equal(0, player.m_iActivityScore);
                    Assert.True(player.m_table.m_iActivityMatchEnd > Server.Game.GameMsgUtil.UnixTime());
                }
                session.Click("BY_ActivityResultPanel/confirm_btn");
                LobbySession.Settle(0.2f);
                Assert.False(LobbySession.IsShown("BY_ActivityResultPanel/score_lab"));
                Assert.Equal(0, myPlay.m_iActivityScore);
                Assert.Equal("[fef713]0", LobbySession.LabelText(strScore));
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }
    }
}
