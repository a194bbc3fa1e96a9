using System.Collections.Generic;
using Happy_BuYu.Game;
using PokerCommon.Util;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Fish life in the game scene: the server creates a fish on one of the client's tracks late in
    // its life (21 with an earlier create frame); the client puts it on the board where its track
    // has got to, it swims on along the track's points and leaves the board at the track's end.
    // Then the server sends a group of one of the client's scripts, whose fish come out one by one.
    [Collection("UnityEngine statics")]
    public class FishLifeTests
    {
        // frames of track the fish has left when the server creates it
        private const int LEFT_FRAMES = 50;

        [Fact]
        public void ServerFishSwimItsTrackLeaveTheBoardAndComeInScriptedGroups()
        {
            using (GameSession session = GameSession.Open())
            {
                Server.Game.GameHost host = session.Host;
                Server.Game.GamePlayer player = session.ServerPlayer;
                Assert.True(LobbySession.RunRealtime(() => BY_GameContain.Instance().GetFishs().Count > 0, 20f), "fish from the notices" + session.Tail());

                Server.Game.LiveFish fish;
                int iTrack = Server.Game.ClientData.m_lisBigTrackIDs[0];
                int iTrackLen = Server.Game.ClientData.m_dicBigTrackLen[iTrack];
                lock (host.m_objLock)
                {
                    fish = player.m_table.SpawnFish(host.m_lisRegularFish[0], iTrack, player.m_table.m_iFrame - (iTrackLen - LEFT_FRAMES));
                }

                BY_FishBase body = null;
                Assert.True(LobbySession.RunRealtime(() => (body = Find(fish.m_iMainID)) != null, 5f), "fish " + fish.m_iMainID + " on the board" + session.Tail());
                Assert.Equal(fish.m_iFishType, body.m_iFishType);
                Assert.False(body.m_bCycle);
                // It starts where its track has got to, not at the track's start.
                Assert.True(body.m_iUpdateCountNum >= iTrackLen - LEFT_FRAMES - 5, "track frame " + body.m_iUpdateCountNum);
                Assert.True(body.m_pFishBodyInfo.activeInHierarchy);
                Vector3 vec3Start = body.m_pFishBodyInfo.transform.position;
                LobbySession.RunRealtime(() => false, 0.5f);
                Assert.NotEqual(vec3Start, body.m_pFishBodyInfo.transform.position);

                // At the end of its track it leaves the board: out of the fish list, its body put away.
                GameObject goBody = body.m_pFishBodyInfo;
                Assert.True(LobbySession.RunRealtime(() => Find(fish.m_iMainID) == null, LEFT_FRAMES / 20f + 5f), "fish left the board" + session.Tail());
                Assert.False(goBody != null && goBody.activeInHierarchy, "the fish's body put away");

                // A group (21, type 100) of one of the client's scripts: its fish come out one by one
                // (BY_FishGroup), each of the script's type with its own sub id, and swim its track.
                Server.Game.LiveFish group;
                lock (host.m_objLock)
                {
                    group = player.m_table.SpawnGroup(Server.Game.ClientData.m_lisScriptIDs[0], player.m_table.m_iFrame);
                }
                List<BY_FishBase> lisShoal = null;
                Assert.True(LobbySession.RunRealtime(() => (lisShoal = FindAll(group.m_iMainID)).Count == group.m_lisSubTypes.Count, 5f),
                    "the group's fish out" + session.Tail());
                for (int i = 0; i < lisShoal.Count; i++)
                {
                    Assert.Equal(group.m_lisSubTypes[lisShoal[i].m_iSubID - 1], lisShoal[i].m_iFishType);
                }
                Assert.Equal(group.m_lisSubTypes.Count, new HashSet<int>(lisShoal.ConvertAll(f => f.m_iSubID)).Count);
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }

        // The toll gate's own schedules (toll gate 1: random swatch 1 and lineup 1 of the room): the
        // client creates their fish on its toll gate clock, which the heartbeat carries on when the
        // server's clock is moved on; the server keeps the same fish under the same ids (swatch
        // fish 1, 2, ..., lineup fish from 100001 on), and a net kills a fish of the lineup.
        [Fact]
        public void SwatchAndLineupFishComeOnTheClientsClockUnderTheServersIDs()
        {
            using (GameSession session = GameSession.Open())
            {
                session.TakeSeat();
                Server.Game.GameHost host = session.Host;
                Server.Game.GamePlayer player = session.ServerPlayer;
                Server.Game.GameTable table = player.m_table;
                TollGateInfoDef info = Server.Game.ClientData.GetTollGate(1);
                List<FishInSwatchDef> lisSwatch = Server.Game.ClientData.GetRandSwatch(host.m_iRoomType, info.iFishRandSwatchID);
                LineupInfoDef segment = Server.Game.ClientData.GetLineup(host.m_iRoomType, info.iFishFixedLinupID)[0];
                FishInLineupDef lineupGroup = segment.vcFishLineup[0];
                Assert.Equal(BY_FishTollGate.g_iMaxSwatchFishID + 1, lineupGroup.iMainID);

                // The swatch's fish come at their frames.
                MoveClockTo(host, table, lisSwatch[0].iActFrame - 20);
                foreach (FishInSwatchDef entry in lisSwatch)
                {
                    Assert.True(LobbySession.RunRealtime(() => FindAll(entry.iMainID).Count > 0, 5f), "swatch fish " + entry.iMainID + session.Tail());
                    Server.Game.LiveFish fish = ServerFish(host, table, entry.iMainID);
                    Assert.NotNull(fish);
                    Assert.Equal(entry.iFishType, fish.m_iFishType);
                    Assert.Contains(FindAll(entry.iMainID)[0].m_iFishType, fish.IsGroup() ? fish.m_lisSubTypes : new List<int> { fish.m_iFishType });
                }

                // The lineup's first group comes at its frame into the segment.
                MoveClockTo(host, table, segment.iStartFrame + lineupGroup.iActFrame - 20);
                uint iLineupID = (uint)lineupGroup.iMainID;
                List<BY_FishBase> lisShoal = null;
                Assert.True(LobbySession.RunRealtime(() => (lisShoal = FindAll(iLineupID)).Exists(f => f.m_iSubID == 1), 5f), "lineup fish" + session.Tail());
                Server.Game.LiveFish group = ServerFish(host, table, iLineupID);
                Assert.NotNull(group);
                Assert.Equal(lineupGroup.iScriptID, group.m_iScriptID);
                BY_FishBase target = lisShoal.Find(f => f.m_iSubID == 1);
                Assert.Equal(group.m_lisSubTypes[0], target.m_iFishType);

                // A net of a level 20 gun on it (the client's message 6): the server kills it, the
                // client plays its death.
                lock (host.m_objLock)
                {
                    player.m_dicShotLevel[NET_SHOT_ID] = NET_GUN_LEVEL;
                }
                GameSession.SendNet(NET_SHOT_ID, iLineupID, 1, target.m_iFishType);
                Assert.True(LobbySession.RunRealtime(() => target.m_fishStatus != BY_FishBase.FishStatus.NORMAL_FISH_STATUS, 5f), "lineup fish killed" + session.Tail());
                lock (host.m_objLock)
                {
                    Assert.Equal(-1, group.GetFishType(1));
                }
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }

        private const int NET_SHOT_ID = 201;
        private const int NET_GUN_LEVEL = 20;

        // Moves the table's clock on to just before a heartbeat (the client catches up on it).
        private static void MoveClockTo(Server.Game.GameHost host, Server.Game.GameTable table, int iFrame)
        {
            lock (host.m_objLock)
            {
                Assert.Equal(1, table.m_iTollGateID);
                Assert.True(table.m_iFrame < iFrame, "frame " + table.m_iFrame + " before " + iFrame);
                table.m_iFrame = iFrame - iFrame % Server.Game.GameTable.HEARTBEAT_FRAMES - 1;
            }
        }

        private static Server.Game.LiveFish ServerFish(Server.Game.GameHost host, Server.Game.GameTable table, uint iMainID)
        {
            lock (host.m_objLock)
            {
                return table.FindFish(iMainID);
            }
        }

        private static List<BY_FishBase> FindAll(uint iMainID)
        {
            return BY_GameContain.Instance().GetFishs().FindAll(f => f.m_iMainID == iMainID && f.m_fishStatus != BY_FishBase.FishStatus.FISH_DESTROY_STATUS);
        }

        private static BY_FishBase Find(uint iMainID)
        {
            List<BY_FishBase> lisFish = BY_GameContain.Instance().GetFishs();
            for (int i = 0; i < lisFish.Count; i++)
            {
                if (lisFish[i].m_iMainID == iMainID && lisFish[i].m_fishStatus != BY_FishBase.FishStatus.FISH_DESTROY_STATUS)
                {
                    return lisFish[i];
                }
            }
            return null;
        }
    }
}
