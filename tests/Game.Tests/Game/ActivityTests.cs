using Happy_BuYu.Game;
using PokerCommon.Util;
using Server;
using Xunit;

namespace Game.Tests
{
    // Job 31: the activity of the activity room (Rainbow Island, room 4 on server 6): the activity
    // panel shows the seat's gift boxes and socks from the server's configuration; a click opens
    // them (the reward panel asks the server, which gives the seeded rewards), then the exchange
    // panel buys snowballs with activity coins.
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
    }
}
