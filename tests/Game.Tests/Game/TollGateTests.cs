using System.Collections.Generic;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Toll gates: when the room's toll gate runs out the server moves the table to the
    // next one (8) and the client follows it (BY_GameUdpTollGateCommand, BY_TollGateMediator):
    // the sweep to the new toll gate's background, then the new toll gate with its clock
    // restarted. The room's clock is moved on to a second before the
    // end of the first toll gate (120 s long) rather than waited for.
    [Collection("UnityEngine statics")]
    public class TollGateTests
    {
        [Fact]
        public void TheTableMovesToTheNextTollGate()
        {
            using (GameSession session = GameSession.Open())
            {
                session.TakeSeat();
                BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
                Assert.Equal(1, tableItem.m_iTollGateId);
                Server.Game.GameTable table = session.ServerPlayer.m_table;
                lock (session.Host.m_objLock)
                {
                    Assert.Equal(1, table.m_iTollGateID);
                    // one second (20 frames of 50 ms) before the end; the boss stays away
                    table.m_bBossAppeared = true;
                    table.m_iFrame = table.m_iMaxFrame - 20;
                }
                // The change: the closed-season sweep (the clock stands, the next background
                // comes in) ...
                Assert.True(LobbySession.RunRealtime(() => tableItem.m_iTollGateId == 2, 5f), "toll gate change" + session.Tail());
                Assert.Equal(2, table.m_iTollGateID);
                Assert.Equal(1, tableItem.m_screenStatus);
                Assert.Contains("[Log] UDP_TOLL_GATE_NOTICE_MSG cEffect:0  TollGateID:2", session.m_Log.ToString());
                Assert.True(LobbySession.RunRealtime(() => GameObject.Find("xiuyuqi(Clone)") != null, 2f), "sweep" + session.Tail());
                // ... then the new toll gate starts, its clock at 0, on its own background.
                Assert.True(LobbySession.RunRealtime(() => tableItem.m_screenStatus == 0, 10f), "next toll gate starts" + session.Tail());
                Assert.Contains("[Log] UDP_TOLL_GATE_NOTICE_MSG cEffect:1  TollGateID:2", session.m_Log.ToString());
                Assert.Equal(2, BY_FishTollGate.m_instance.GetNowTollGateID());
                Assert.True(BY_FishTollGate.m_instance.GetNowTollGateFrameIndex() < 40);
                Assert.True(LobbySession.RunRealtime(() => GameObject.Find("bg_2(Clone)") != null && GameObject.Find("bg_1(Clone)") == null, 3f), "background 2" + session.Tail());
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }

        // The world boss duplicate (DupRule): when the cycle's last toll gate (2) ends the
        // server starts the room's duplicate, first the world boss's (48, type 2); the client
        // enters dup mode, shows the dup info panel with the table's rank (129) and gets the world
        // boss (BY_CorsairBrand). The boss is killed (130: the killer, its gold); the duplicate
        // ends (49), the client leaves dup mode and sweeps to the first toll gate.
        [Fact]
        public void TheWorldBossDuplicateComesAfterTheCycle()
        {
            using (GameSession session = GameSession.Open())
            {
                session.TakeSeat();
                BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
                Server.Game.GamePlayer player = session.ServerPlayer;
                Server.Game.GameTable table = player.m_table;
                lock (session.Host.m_objLock)
                {
                    // a second before the end of the cycle's last toll gate; the room's boss stays away
                    table.m_iTollGateID = 2;
                    table.m_bBossAppeared = true;
                    table.m_iFrame = table.m_iMaxFrame - 20;
                }
                Assert.True(LobbySession.RunRealtime(() => tableItem.m_iDupType == 2, 5f), "dup mode" + session.Tail());
                Assert.Equal(2, tableItem.m_screenStatus);
                Assert.Equal(1, tableItem.m_iWorldBoss);
                BY_DupInfoPanel infoPanel = BY_UIMediator.Instance.m_dupInfoPanel;
                Assert.True(LobbySession.RunRealtime(() => infoPanel.gameObject.activeSelf && infoPanel.dup_my_rank_lab.text == "第 1 名", 5f), "dup info panel" + session.Tail());
                Transform firstRow = infoPanel.DupRankGrid.transform.GetChild(0);
                Assert.Equal(player.m_strNickName.Replace(" ", ""), firstRow.Find("dup_rank_name_lab").GetComponent<UILabel>().text);
                BY_FishBase boss = null;
                Assert.True(LobbySession.RunRealtime(() => (boss = FindFish((int)BY_GameGlobalParam.kFishType.WORLD_BOSS)) != null, 5f), "the world boss" + session.Tail());
                Assert.IsType<BY_CorsairBrand>(boss);

                lock (session.Host.m_objLock)
                {
                    int iGold = player.m_iGold;
                    table.m_dup.Kill(player);
                    Assert.Equal(iGold + 300 * session.Host.m_iBet, player.m_iGold);
                }
                Assert.True(LobbySession.RunRealtime(() => tableItem.m_iWorldBoss == 2, 3f), "boss killed" + session.Tail());
                Assert.Equal(BY_FishBase.FishStatus.DEAD_FISH_STATUS, boss.m_fishStatus);
                Assert.True(LobbySession.RunRealtime(() => tableItem.m_iDupType == 0, 8f), "dup end" + session.Tail());
                Assert.False(infoPanel.gameObject.activeSelf);
                Assert.Equal(1, tableItem.m_screenStatus);
                Assert.Equal(1, tableItem.m_iTollGateId);
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }

        // The dragon duplicate (DupRule, the room's second kind, type 1): after the
        // warning the client enters dup mode and the red dragon (BY_RedDragen, a BY_DupBoss)
        // enters; the player's shots kill it (the server's kill rule made certain), its reward
        // panel (BY_DupRewardPanel) shows the killer's loot and the duplicate ends (49).
        [Fact]
        public void TheDragonDuplicateEndsWithItsReward()
        {
            using (GameSession session = GameSession.Open())
            {
                session.TakeSeat();
                BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
                BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
                Server.Game.GameTable table = session.ServerPlayer.m_table;
                lock (session.Host.m_objLock)
                {
                    // the world boss's turn is over; every fish a net touches dies
                    table.m_dup.m_iDupCount = 1;
                    table.m_random = new CertainRandom();
                    table.m_iTollGateID = 2;
                    table.m_bBossAppeared = true;
                    table.m_iFrame = table.m_iMaxFrame - 20;
                }
                Assert.True(LobbySession.RunRealtime(() => tableItem.m_iDupType == 1, 5f), "dup mode" + session.Tail());
                BY_FishBase dragon = null;
                Assert.True(LobbySession.RunRealtime(() => (dragon = FindFish(BY_GameGlobalParam.g_iRedDragon)) != null
                    && dragon.m_fishStatus == BY_FishBase.FishStatus.NORMAL_FISH_STATUS && myPlay.m_bPlayerCanShot, 12f), "the dragon in" + session.Tail());
                Assert.IsType<BY_RedDragen>(dragon);

                BY_DupRewardPanel rewardPanel = BY_UIMediator.Instance.m_dupRewardPanel;
                session.Execute("press");
                bool bReward = LobbySession.RunRealtime(() =>
                {
                    List<CollisionPoint> lisPoints = dragon.GetCollision();
                    if (lisPoints.Count > 0)
                    {
                        session.Point(new Vector3(lisPoints[0].x, lisPoints[0].y, 0f));
                    }
                    else
                    {
                        session.Execute("release");
                    }
                    return rewardPanel.gameObject.activeSelf;
                }, 12f);
                session.Execute("release");
                Assert.True(bReward, "reward panel" + session.Tail());
                Assert.Equal(myPlay.m_strNickName, rewardPanel.kill_player_lab.text);
                // the first of the loot: the dragon's gold (BY_FishProfiles) times the bet
                Assert.Equal("X" + BY_FishProfiles.GetFishGoldNum(BY_GameGlobalParam.g_iRedDragon) * session.Host.m_iBet,
                    rewardPanel.transform.Find("jscg/prop_1/prop_lab").GetComponent<UILabel>().text);
                Assert.True(LobbySession.RunRealtime(() => tableItem.m_iDupType == 0, 6f), "dup end" + session.Tail());
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }

        private static BY_FishBase FindFish(int iFishType)
        {
            return BY_GameContain.Instance().GetFishs().Find(f => f.m_iFishType == iFishType);
        }

        // a server's random draw that is always 0: every chance is taken
        private sealed class CertainRandom : System.Random
        {
            protected override double Sample()
            {
                return 0.0;
            }
        }
    }
}
