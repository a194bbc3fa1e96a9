using Happy_BuYu.Game;
using PokerCommon.Util;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Job 29, toll gates: when the room's toll gate runs out the server moves the table to the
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
    }
}
