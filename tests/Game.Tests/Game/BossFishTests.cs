using System.Collections.Generic;
using Happy_BuYu.Game;
using PokerCommon.Util;
using Xunit;

namespace Game.Tests
{
    // The room's boss in the game scene: half way through a toll gate the server makes its boss,
    // the big octopus, appear (41); the client puts a BY_Octopus on the board, cycling its track.
    // The server has it shoot at the player's gun (31): the octopus plays its attack, its ice shot
    // (BY_OctIceShot) flies to the gun and bursts there, the client reports the hit (32) and the
    // gun loses blood on the server and on the client alike.
    [Collection("UnityEngine statics")]
    public class BossFishTests
    {
        [Fact]
        public void BossAppearsAndItsShotsHitThePlayersGun()
        {
            using (GameSession session = GameSession.Open())
            {
                session.TakeSeat();
                Server.Game.GameHost host = session.Host;
                Server.Game.GamePlayer player = session.ServerPlayer;
                Assert.Equal((int)BY_GameGlobalParam.kFishType.BOSS_FISH, host.m_iBossFishType);
                lock (host.m_objLock)
                {
                    player.m_table.BossAppear();
                }

                BY_FishBase boss = null;
                Assert.True(LobbySession.RunRealtime(() => (boss = Boss()) != null, 5f), "the boss on the board" + session.Tail());
                Assert.IsType<BY_Octopus>(boss);
                Assert.True(boss.m_bCycle);
                Assert.Contains("[Log] UDP_BOSS_APPEAR_NOTICE", session.m_Log.ToString());

                BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
                int iBlood;
                lock (host.m_objLock)
                {
                    iBlood = player.m_iBlood;
                    player.m_table.BossAttack();
                }
                Assert.True(LobbySession.RunRealtime(() => boss.m_fishStatus == BY_FishBase.FishStatus.ATTACK_FISH_STATUS, 3f), "the boss attacks" + session.Tail());
                Assert.True(LobbySession.RunRealtime(() => Blood(host, player) < iBlood && myPlay.m_iBlood == Blood(host, player), 8f),
                    "the gun hit: blood " + Blood(host, player) + " client " + myPlay.m_iBlood + " before " + iBlood + session.Tail());
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }

        private static BY_FishBase Boss()
        {
            List<BY_FishBase> lisFish = BY_GameContain.Instance().GetFishs();
            for (int i = 0; i < lisFish.Count; i++)
            {
                if (lisFish[i].m_iFishType == (int)BY_GameGlobalParam.kFishType.BOSS_FISH)
                {
                    return lisFish[i];
                }
            }
            return null;
        }

        private static int Blood(Server.Game.GameHost host, Server.Game.GamePlayer player)
        {
            lock (host.m_objLock)
            {
                return player.m_iBlood;
            }
        }
    }
}
