using Happy_BuYu.Game;
using PokerCommon.Util;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Job 32: the little game: after enough shots the server offers it to the seat (131), the
    // operation panel shows its button, a click starts it on the server (0x40) and the small game
    // panel runs its round: after the countdown its fish swim in.
    [Collection("UnityEngine statics")]
    public class SmallGameTests
    {
        [Fact]
        public void ShotsEarnTheLittleGameWhichStartsFromTheOperationPanel()
        {
            // A few shots earn the offer (the room's setting).
            using (GameSession session = GameSession.Open(edit: state => state.m_dicSettings["little_game_shots"] = "3"))
            {
                session.TakeSeat();
                BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
                BY_UIMediator ui = BY_UIMediator.Instance;
                Assert.False(ui.m_operationPanel.small_game_btn.gameObject.activeSelf);

                GameSession.Fire(new Vector3(Screen.width / 2f, Screen.height * 0.7f, 0f), 2f);
                Assert.True(LobbySession.RunRealtime(() => ui.m_operationPanel.small_game_btn.gameObject.activeSelf, 5f), "little game offered" + session.Tail());

                // A user who has read the rules before (the first time they open in a Windows web
                // view, which this host lacks).
                string strRuleKey = "SmallGameRule" + session.m_User.m_iUserID;
                PlayerPrefs.SetInt(strRuleKey, 1);
                try
                {
                    StartTheLittleGame(session, myPlay, ui);
                }
                finally
                {
                    PlayerPrefs.DeleteKey(strRuleKey);
                }
            }
        }

        private static void StartTheLittleGame(GameSession session, BY_GamePlayerNode myPlay, BY_UIMediator ui)
        {
            session.Click("BY_OperationPanel/small_game_btn");
            // The toll gate changes to the little game's (100), then its panel opens.
            Assert.True(LobbySession.RunRealtime(() => ui.m_smallGamePanel.gameObject.activeSelf, 10f), "small game panel shown" + session.Tail());
            Assert.Equal(0, myPlay.m_iLittleGameStatus);
            Assert.True(session.ServerPlayer.m_bInLittleGame);
            Assert.Equal(session.ServerPlayer.m_lisLittleGameFish.Count, myPlay.m_littleGameFishs.Count);
            Assert.False(ui.m_operationPanel.small_game_btn.gameObject.activeSelf);

            // After the countdown the round puts the server's fish on the board, one by one.
            int iFish = myPlay.m_littleGameFishs.Count;
            Assert.True(LobbySession.RunRealtime(() => myPlay.m_littleGameFishs.Count < iFish, 10f), "little game fish created" + session.Tail());
            Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
        }
    }
}
