using Happy_BuYu.Game;
using PokerCommon.Util;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The lottery: the room's lotteries come with its bet notice (112); with the bottle
    // full (lottery money the user put aside before, as big catches do) the seated player opens
    // the lottery from the operation panel, looks at the prizes, and draws (117): the wheel stops
    // at the prize the server chose, which the user gets, and the bottle is emptied.
    [Collection("UnityEngine statics")]
    public class LotteryTests
    {
        // room 8 (bet 2): the lottery room of its bet
        private const int ROOM_SERVER_ID = 2;
        private const int BET = 2;

        [Fact]
        public void AFullBottleDrawsAPrize()
        {
            int iNeed = Server.Game.LotteryRule.NeedMoney(BET);
            using (GameSession session = GameSession.Open(iRoomServerID: ROOM_SERVER_ID,
                edit: state => state.FindUserByName(GameSession.DEFAULT_USER_NAME).m_iLotteryMoney = iNeed + 5))
            {
                session.TakeSeat();
                BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
                BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
                Assert.True(tableItem.m_bLotteryOpen);
                Assert.Equal(iNeed, tableItem.m_dicRoomLotteryMap[8].iNeedLeijiMoney);
                Assert.Equal((uint)(iNeed + 5), myPlay.m_iLotteryLeijiMoney);
                Assert.Equal(Server.Game.LotteryRule.DRAWS_A_DAY, myPlay.m_iTodayLotteryLeftCnt);

                session.Click("BY_OperationPanel/zxjl_btn");
                BY_ChooseLotteryPanel panel = BY_UIMediator.Instance.m_chooseLotteryPanel;
                Assert.True(LobbySession.RunRealtime(() => panel.gameObject.activeSelf, 2f), "lottery panel" + session.Tail());
                LobbySession.Settle(1f);
                Assert.Equal(1f, panel.angry_spr.fillAmount);
                // Only the rooms with a lottery have their buttons.
                int iRooms = 0;
                for (int i = 1; i < 20; i++)
                {
                    iRooms += tableItem.m_dicRoomLotteryMap.ContainsKey(i) ? 1 : 0;
                }
                for (int i = 1; i <= 5; i++)
                {
                    Assert.Equal(i <= iRooms, LobbySession.IsShown("BY_ChooseLotteryPanel/chooseRoom/Room0" + i));
                }

                session.Click("BY_ChooseLotteryPanel/check_btn");
                Assert.True(LobbySession.RunRealtime(() => BY_UIMediator.Instance.m_lotteryInfoPanel.gameObject.activeSelf, 2f), "prizes" + session.Tail());
                LobbySession.Settle(1f);
                session.Click("BY_LotteryInfoPanel/close_btn");
                LobbySession.Settle(1f);

                int iPoints = session.m_User.GetPropNum(1);
                int iFreeze = session.m_User.GetPropNum(222);
                session.Click("BY_ChooseLotteryPanel/bottle_obj");
                Assert.True(LobbySession.RunRealtime(() => myPlay.m_iTodayLotteryLeftCnt == Server.Game.LotteryRule.DRAWS_A_DAY - 1, 5f), "drawn" + session.Tail());
                Assert.Equal(5u, myPlay.m_iLotteryLeijiMoney);
                Assert.Equal(5, session.m_User.m_iLotteryMoney);
                Assert.True(session.m_User.GetPropNum(1) > iPoints || session.m_User.GetPropNum(222) > iFreeze
                    || session.m_User.GetPropNum(300) > 5 || session.m_User.GetPropNum(301) > 3 || session.m_User.GetPropNum(364) > 0);
                // The wheel turns to the prize, shows it and the panel closes (with a confirm for
                // the bigger prizes).
                Assert.True(LobbySession.RunRealtime(() => panel.award_panel.gameObject.activeSelf, 15f), "prize shown" + session.Tail());
                LobbySession.RunRealtime(() => panel.confirm_btn.gameObject.activeSelf || !panel.gameObject.activeSelf, 3f);
                if (panel.confirm_btn.gameObject.activeSelf)
                {
                    session.Click("BY_ChooseLotteryPanel/confirm_btn");
                }
                Assert.True(LobbySession.RunRealtime(() => !panel.gameObject.activeSelf, 5f), "lottery closed" + session.Tail());
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }
    }
}
