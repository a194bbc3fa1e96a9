using System.Collections.Generic;
using System.Text.RegularExpressions;
using Happy_BuYu.Game;
using Player;
using PokerCommon.Util;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The little game: after enough shots the server offers it to the seat (131), the
    // operation panel shows its button, a click starts it on the server (0x40) and the small game
    // panel runs its round: its rules page first, after the countdown its fish come up and a click
    // on a hermit crab scores. And the cook task (missions).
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

                session.Fire(new Vector3(Screen.width / 2f, Screen.height * 0.7f, 0f), 2f);
                Assert.True(LobbySession.RunRealtime(() => ui.m_operationPanel.small_game_btn.gameObject.activeSelf, 5f), "little game offered" + session.Tail());

                // A user who has never read the rules: they open first (the web view's stand-in,
                // closed by itself a second later).
                string strRuleKey = "SmallGameRule" + session.m_User.m_iUserID;
                Assert.False(PlayerPrefs.HasKey(strRuleKey));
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

        // The cook task: when the seat's mission clock runs out the server asks for fish swimming
        // in the room (66); after the banner the cook task panel shows them. The seat's nets (the
        // message BY_NetBase sends) catch them, the server ends the mission (67): the panel shows
        // success and the reward comes into the gold.
        [Fact]
        public void AMissionShowsInTheCookTaskPanelAndPaysWhenItsFishAreCaught()
        {
            using (GameSession session = GameSession.Open())
            {
                session.TakeSeat();
                Server.Game.GameHost host = session.Host;
                Server.Game.GamePlayer player = session.ServerPlayer;
                BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
                BY_CookTaskPanel panel = BY_UIMediator.Instance.m_cookTaskPanel;
                Assert.False(panel.gameObject.activeSelf);
                lock (host.m_objLock)
                {
                    player.m_iMissionWait = 1;
                }
                Assert.True(LobbySession.RunRealtime(() => panel.gameObject.activeSelf && panel.mission.gameObject.activeSelf, 10f), "cook task shown" + session.Tail());
                MissionStartNotice mission;
                int iGoldBefore;
                lock (host.m_objLock)
                {
                    mission = player.m_mission;
                    iGoldBefore = player.m_iGold;
                }
                Assert.NotNull(mission);
                int iFishType = mission.sKillTypeOrCollectPropID[0];
                int iNum = mission.cKillNumOrCollectNum[0];
                Assert.True(iNum > 0 && mission.iRewardGoldNum > 0);
                Assert.Equal(Happy_BuYu.GlobalVO.BY_FishProfiles.GetFishName(iFishType), panel.fish_name_lab.text);
                Assert.Equal(iNum.ToString(), panel.fish_num_max_lab.text);
                Assert.Equal("0", panel.fish_num_cur_lab.text);

                for (int i = 0; i < iNum; i++)
                {
                    Server.Game.LiveFish fish = null;
                    Assert.True(LobbySession.RunRealtime(() => (fish = SwimmingFish(host, player, iFishType)) != null, 15f), "a fish " + iFishType + " to catch" + session.Tail());
                    lock (host.m_objLock)
                    {
                        // a shot of a level 20 gun in flight, as message 5 leaves it
                        player.m_dicShotLevel[NET_SHOT_ID] = 20;
                    }
                    GameSession.SendNet(NET_SHOT_ID, fish.m_iMainID, 0, fish.m_iFishType);
                    Assert.True(LobbySession.RunRealtime(() => panel.fish_num_cur_lab.text == (i + 1).ToString(), 5f), "fish " + (i + 1) + " counted" + session.Tail());
                }

                Assert.True(LobbySession.RunRealtime(() => panel.eff_result_spr.spriteName == "by_chenggong", 5f), "mission done" + session.Tail());
                int iCatch = iNum * Server.Game.ClientData.GetFishGold(iFishType) * host.m_iBet;
                Assert.Equal(iGoldBefore + iCatch + mission.iRewardGoldNum, player.m_iGold);
                Assert.Equal(player.m_iGold, myPlay.m_iCurGlodNum);
                Assert.Null(player.m_mission);
                // The award is shown, then its gold flies to the seat's count.
                Assert.True(LobbySession.RunRealtime(() => BY_PlayMainPanel.m_iMoneyNum == player.m_iGold, 10f),
                    "gold shown " + BY_PlayMainPanel.m_iMoneyNum + ", expected " + player.m_iGold + session.Tail());
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }

        private const int NET_SHOT_ID = 200;

        // A fish of the type in the table that the client shows by now.
        private static Server.Game.LiveFish SwimmingFish(Server.Game.GameHost host, Server.Game.GamePlayer player, int iFishType)
        {
            lock (host.m_objLock)
            {
                foreach (Server.Game.LiveFish fish in player.m_table.m_dicFish.Values)
                {
                    if (fish.m_iFishType == iFishType && !fish.IsGroup() && player.m_table.m_iFrame - fish.m_iCreateFrame > 20)
                    {
                        return fish;
                    }
                }
            }
            return null;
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

            // The rules page shows first; once it is closed the countdown starts.
            Assert.True(ui.m_smallGamePanel.mask_lab.gameObject.activeSelf);
            Assert.Equal("关闭规则页面后开始游戏", ui.m_smallGamePanel.mask_lab.text);
            Assert.True(PlayerPrefs.HasKey("SmallGameRule" + session.m_User.m_iUserID));
            Assert.True(LobbySession.RunRealtime(() => !ui.m_smallGamePanel.mask_lab.gameObject.activeSelf, 5f), "rules page closed" + session.Tail());

            // After the countdown the round puts the server's fish on the board, one by one.
            int iFish = myPlay.m_littleGameFishs.Count;
            Assert.True(LobbySession.RunRealtime(() => myPlay.m_littleGameFishs.Count < iFish, 10f), "little game fish created" + session.Tail());

            // A hermit crab that has just come up, as the Player's show lists it, is clicked
            // through the console's lines: it scores on the panel and in the seat's gold.
            Server.Game.GameHost host = session.Host;
            Server.Game.GamePlayer player = session.ServerPlayer;
            int iGoldBefore;
            lock (host.m_objLock)
            {
                iGoldBefore = player.m_iGold;
            }
            Assert.Equal("0", ui.m_smallGamePanel.score_lab.text);
            HashSet<string> setSeen = null;
            Match crab = null;
            Assert.True(LobbySession.RunRealtime(() => (crab = NewCrab(PlayerConsole.Show(), ref setSeen)) != null, 10f), "a crab shown" + session.Tail());
            session.Execute("point " + crab.Groups[2].Value + " " + crab.Groups[3].Value);
            session.Execute("press");
            LobbySession.RunRealtime(() => false, 0.1f);
            session.Execute("release");
            Assert.True(LobbySession.RunRealtime(() => ui.m_smallGamePanel.score_lab.text != "0", 3f), "crab " + crab.Groups[1].Value + " scored" + session.Tail());
            int iScore = int.Parse(ui.m_smallGamePanel.score_lab.text);
            Assert.True(iScore >= Server.Game.ClientData.GetFishGold(Server.Game.LittleGameRule.CRAB) * host.m_iBet);
            lock (host.m_objLock)
            {
                Assert.Equal(iGoldBefore + iScore, player.m_iGold);
            }
            Assert.Equal(player.m_iGold, myPlay.m_iCurGlodNum);
            Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
        }

        // The first hermit crab in the show's list of fish that an earlier show didn't list.
        private static Match NewCrab(string strShown, ref HashSet<string> setSeen)
        {
            bool bFirstLook = setSeen == null;
            setSeen = setSeen ?? new HashSet<string>();
            Match found = null;
            foreach (Match crab in Regex.Matches(strShown, @"fish (\d+\.\d+) type 88: (\d+) (\d+)"))
            {
                if (setSeen.Add(crab.Groups[1].Value) && !bFirstLook && found == null)
                {
                    found = crab;
                }
            }
            return found;
        }
    }
}
