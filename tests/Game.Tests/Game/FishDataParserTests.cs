/*
 * Feeds encoded files and a built toll gate asset to the fish data parsers, then checks the parsed
 * values. The lineup and toll gate tables live in static state of their utilities, so those tests
 * load or clear that state themselves. The lineup test also writes under Application.dataPath,
 * which is why it shares the statics collection.
 */
using System.Collections.Generic;
using System.IO;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The lineup file is written under Application.dataPath.
    [Collection("UnityEngine statics")]
    public class FishDataParserTests
    {
        [Fact]
        public void TrackFileGivesScaledPointsPerTrack()
        {
            // Each track is "[id]" followed by "(x,y,angle)@" points. Coordinates are divided by
            // 80, so 80 becomes 1.0, 160 becomes 2.0 and -80 becomes -1.0, while the angle is kept
            // as is.
            string strPath = FishDataFile.Write("[3](80,160,45)@(160,-80,90)@[12](0,0,180)@\n");
            Dictionary<int, VectorTrackInfo> dicTracks = new Dictionary<int, VectorTrackInfo>();

            FishTrackUtil.ParseFishTrackFile(strPath, dicTracks);

            // Keys come back in file order here, 3 then 12.
            Assert.Equal(new[] { 3, 12 }, dicTracks.Keys);
            List<TrackPointDef> lisPoints = dicTracks[3].vTrackPoint;
            Assert.Equal(2, lisPoints.Count);
            Assert.Equal(1.0f, lisPoints[0].iX, 3);
            Assert.Equal(2.0f, lisPoints[0].iY, 3);
            Assert.Equal(45f, lisPoints[0].dAngleValue);
            Assert.Equal(-1.0f, lisPoints[1].iY, 3);
            Assert.Equal(180f, dicTracks[12].vTrackPoint[0].dAngleValue);
        }

        [Fact]
        public void ScriptFileGivesFramesPerScript()
        {
            // Each frame is (big flag, fish type, action frame, track, x, y). Coordinates are
            // divided by 100, so 1250 becomes 12.5, -300 becomes -3 and 50 becomes 0.5.
            string strPath = FishDataFile.Write("[7,1](1,12,5,3,1250,-300)@(0,4,10,2,0,50)@\n");
            Dictionary<int, List<ScriptFrameDef>> dicScripts = new Dictionary<int, List<ScriptFrameDef>>();

            FishScriptUtil.ParseFishScriptFile(strPath, dicScripts);

            List<ScriptFrameDef> lisFrames = dicScripts[7];
            Assert.Equal(2, lisFrames.Count);
            Assert.True(lisFrames[0].bBigFish);
            Assert.Equal(12, lisFrames[0].iFishType);
            Assert.Equal(5, lisFrames[0].iActFrameIndex);
            Assert.Equal(3, lisFrames[0].iTrackID);
            Assert.Equal(12.5f, lisFrames[0].iX, 3);
            Assert.Equal(-3f, lisFrames[0].iY, 3);
            Assert.False(lisFrames[1].bBigFish);
            Assert.Equal(0.5f, lisFrames[1].iY, 3);

            // A file may end right after a frame's closing bracket.
            FishScriptUtil.ParseFishScriptFile(FishDataFile.Write("[8,1](1,12,5,3,0,0)"), dicScripts);
            // Even without a trailing '@' or newline, the last frame is still stored.
            Assert.Single(dicScripts[8]);
        }

        [Fact]
        public void RandSwatchFileNumbersKeptFishFromOne()
        {
            // The second entry has neither type 100 nor a track, so it is left out.
            string strPath = FishDataFile.Write("[2](5,10,33,0)@(6,20,0,0)@(100,30,4,1)@\n");
            Dictionary<int, List<FishInSwatchDef>> dicSwatch = new Dictionary<int, List<FishInSwatchDef>>();

            // Each entry is (fish type, action frame, track or script, exist frames or track).
            // Kept entries are numbered from 1 in file order, so the third entry gets main ID 2.
            FishRandSwatchUtil.ParseFishRandSwatchFile(strPath, dicSwatch);

            List<FishInSwatchDef> lisFish = dicSwatch[2];
            Assert.Equal(2, lisFish.Count);
            Assert.Equal(1, lisFish[0].iMainID);
            Assert.Equal(5, lisFish[0].iFishType);
            Assert.Equal(10, lisFish[0].iActFrame);
            Assert.Equal(33, lisFish[0].iTrackOrScriptID);
            Assert.Equal(2, lisFish[1].iMainID);
            Assert.Equal(100, lisFish[1].iFishType);
            // For a type 100 entry, the fourth field is stored as given.
            Assert.Equal(1, lisFish[1].iExistFramesOrTrack);
        }

        [Fact]
        public void LineupFileGivesSegmentsWithFormationMainIDs()
        {
            // The lineup file of a room is found where the game looks for it; 9999 is no real room.
            string strPath = BY_GlobalMethod.GetLoadFileFullPath("Game/speUse/300_9999");
            // The game's lookup may give a path relative to Resources; it is then made absolute
            // under the data path, the same root the game reads from.
            if (!Path.IsPathRooted(strPath))
            {
                strPath = Application.dataPath + "/Resources/" + strPath;
            }
            // A lineup is "[id]", then segments of "{start-end}" followed by "(script,…)" entries,
            // each segment closed by '@'.
            FishDataFile.WriteTo(strPath, "[5]{100-200}(7,10)(8,20)@{300-400}(9,0)@\n");

            FishLineupUtil.LoadAllFishLieupData(9999);
            // The file is deleted right after loading. The parsed lineup stays in FishLineupUtil's
            // static tables, which the assertions read.
            File.Delete(strPath);

            List<LineupInfoDef> lisLineup = FishLineupUtil.GetLineUp(5);
            Assert.Equal(2, lisLineup.Count);
            Assert.Equal(100, lisLineup[0].iStartFrame);
            Assert.Equal(200, lisLineup[0].iEndFrame);
            Assert.Equal(new[] { 7, 8 }, lisLineup[0].vcFishLineup.ConvertAll(f => f.iScriptID));
            // Main IDs count on from 100001 across segments without restarting, so the second
            // segment's first fish is 100003.
            Assert.Equal(new[] { 100001, 100002 }, lisLineup[0].vcFishLineup.ConvertAll(f => f.iMainID));
            Assert.Equal(100003, lisLineup[1].vcFishLineup[0].iMainID);
            // The lookup by lineup and main ID returns the very object held in the segment list.
            Assert.Same(lisLineup[1].vcFishLineup[0], FishLineupUtil.JudgeIfHaveFish(5, 100003));
        }

        [Fact]
        public void TollGateDataGivesStagesAndTheirSuccessors()
        {
            // The asset holds parallel lists, and one index across all six lists describes one
            // toll gate.
            FishTollGateData tollGateData = ScriptableObject.CreateInstance<FishTollGateData>();
            tollGateData.m_iIndex.AddRange(new[] { 1, 2 });
            tollGateData.m_iTollGateBackID.AddRange(new[] { 4, 5 });
            tollGateData.m_iTollGateConTime.AddRange(new[] { 600, 900 });
            tollGateData.m_iNextTollGateID.AddRange(new[] { 2, 1 });
            tollGateData.m_iFishRandSwatchID.AddRange(new[] { 11, 12 });
            tollGateData.m_iFishFixedLinupID.AddRange(new[] { 21, 22 });

            // Clearing first drops toll gates loaded by other tests, such as those from a game
            // start.
            FishTollGateUtil.ClearAllTollGate();
            FishTollGateUtil.SetTollGateData(ref tollGateData);

            TollGateInfoDef stage = FishTollGateUtil.GetTollGate(2);
            Assert.Equal(900, stage.iTollGateConTime);
            Assert.Equal(12, stage.iFishRandSwatchID);
            Assert.Equal(22, stage.iFishFixedLinupID);
            Assert.Equal(2, FishTollGateUtil.GetNextTollGateID(1));
            // A toll gate ID that is not present gives 0 as its successor.
            Assert.Equal(0, FishTollGateUtil.GetNextTollGateID(3));
            // Clears again so later tests do not inherit these two toll gates.
            FishTollGateUtil.ClearAllTollGate();
        }
    }
}
