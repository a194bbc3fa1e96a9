using Happy_BuYu.Game;
using Xunit;

namespace Game.Tests
{
    // Fish data at the game's start: the game scene's assets (GameAssetPath) give the tracks, toll
    // gates, scripts, random swatches and boss appearance tracks to their parsers, the room's
    // lineup file is read, and the fish container starts the fish animation manager; the fish
    // then swim the parsed tracks.
    [Collection("UnityEngine statics")]
    public class FishDataStartTests
    {
        [Fact]
        public void GameStartParsesTheFishDataItsFishUse()
        {
            using (GameSession session = GameSession.Open())
            {
                // Tracks (track.asset): the server's fish swim them.
                Assert.True(FishTrackUtil.IsAlreadyLoaded());
                foreach (int iTrack in Server.Game.ClientData.m_lisBigTrackIDs)
                {
                    VectorTrackInfo track = new VectorTrackInfo();
                    FishTrackUtil.GetTrackInfoByID(iTrack, true, ref track);
                    Assert.Equal(Server.Game.ClientData.m_dicBigTrackLen[iTrack], track.vTrackPoint.Count);
                }

                // Toll gates (toll_gate.asset): 1 -> 2 -> 1, two minutes each, the first with random
                // swatch 1 and lineup 1; the game is in the first.
                Assert.Equal(120, FishTollGateUtil.GetTollGate(1).iTollGateConTime);
                Assert.Equal(2, FishTollGateUtil.GetNextTollGateID(1));
                Assert.Equal(1, FishTollGateUtil.GetNextTollGateID(2));
                Assert.True(LobbySession.RunRealtime(() => session.m_Log.ToString().Contains("[Log] m_iRandSwatchId:1 m_iLineupId:1 m_iTollGateId:1"), 10f),
                    "in toll gate 1" + session.Tail());

                // Boss appearance tracks (AppearAni/appearance_track.asset): a position and a rotation a frame.
                BossAppearTrack appear = BY_BossAppearTrackUtil.m_dicFishBossAppTrack[1];
                Assert.Equal(200, appear.lisPostion.Count);
                Assert.Equal(appear.lisPostion.Count, appear.lisRotation.Count);
                BY_BossAppearTrack onTrack = new BY_BossAppearTrack();
                onTrack.InitAppearTrack(1);
                Assert.Equal(200, onTrack.GetLeftFrame());

                // The room's lineup file is found (no error), and the animation manager runs on the
                // fish container.
                Assert.NotNull(BY_FishContain.m_animManage);
                Assert.True(BY_FishContain.m_animManage.gameObject.activeInHierarchy);

                // The fish swim the parsed tracks.
                Assert.True(LobbySession.RunRealtime(() => BY_GameContain.Instance().GetFishs().Count > 0, 20f), "fish on the tracks" + session.Tail());
                string strLog = session.m_Log.ToString();
                Assert.DoesNotContain("[Error]", strLog);
                Assert.DoesNotContain("[Exception]", strLog);
            }
        }
    }
}
