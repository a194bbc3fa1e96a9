using System.Collections.Generic;
using Happy_BuYu.Game;
using PokerCommon.Util;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The game's background (BY_BackGroundContain): the room's background of the toll gate
    // the server is in, and, when the server moves the table to its next toll gate (8), the
    // sweep to the next background of the room, which then replaces the first.
    [Collection("UnityEngine statics")]
    public class BackGroundTests
    {
        [Fact]
        public void BackGroundFollowsTheServersTollGate()
        {
            using (GameSession session = GameSession.Open())
            {
                Assert.True(LobbySession.RunRealtime(() => Backgrounds().Count == 1, 5f), "one background" + session.Tail());
                // The room's backgrounds are 1 and 2 (GameConfig m_listBGID); toll gate 1 shows the first.
                Assert.Equal(1, (GDUtil.tableItem as BY_GameTableItem).m_iTollGateId);
                Assert.StartsWith("bg_1", Backgrounds()[0]);

                // The table's toll gate ends now: the server changes it and tells the seats.
                Server.Game.GameHost host = session.Host;
                lock (host.m_objLock)
                {
                    Server.Game.GameTable table = host.m_lisTables.Find(t => t.m_iTableNum == GDUtil.myPlay.m_iTableNum);
                    table.m_iMaxFrame = table.m_iFrame + 1;
                }
                Assert.True(LobbySession.RunRealtime(() => (GDUtil.tableItem as BY_GameTableItem).m_iTollGateId != 1, 5f), "toll gate changed" + session.Tail());
                Assert.True(LobbySession.RunRealtime(() => Backgrounds().Count == 1 && Backgrounds()[0].StartsWith("bg_2"), 15f), "next background" + session.Tail());
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }

        // The active backgrounds in the background container.
        private static List<string> Backgrounds()
        {
            List<string> lisNames = new List<string>();
            GameObject goContain = GameObject.Find("/bgContain");
            if (goContain == null)
            {
                return lisNames;
            }
            foreach (Transform child in goContain.transform)
            {
                if (child.gameObject.activeSelf && child.name.StartsWith("bg_"))
                {
                    lisNames.Add(child.name);
                }
            }
            return lisNames;
        }
    }
}
