/*
 * Tests the asset scanner and loader against a temporary data folder built for each test. The
 * constructor writes a scene-by-scene asset list plus a text file, a layout file and an empty wav,
 * points Application.dataPath at the folder, and clears the cache for ASSET_TYPE, and Dispose
 * undoes all of it. The tests advance engine frames with EngineLoop and record the loader's
 * progress and finish calls through RecordingAssetLoadEvent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PokerCommon.Resource;
using PokerCommon.Util;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RecordingAssetLoadEvent : IAssetLoadEvent
    {
        /// <summary>
        /// Each entry is one progress call, stored as {total, current}.
        /// </summary>
        public List<int[]> m_lisProcess = new List<int[]>();
        public int m_iFinalCount;

        public void SetCurrentProcess(int iTotalNum, int iCurrentNum)
        {
            m_lisProcess.Add(new int[] { iTotalNum, iCurrentNum });
        }

        public void LoadAssetFinal()
        {
            m_iFinalCount++;
        }
    }

    [Collection("UnityEngine statics")]
    public class AssetResourceLoadTests : IDisposable
    {
        /// <summary>
        /// The cache type every asset here is loaded under, destroyed both before and after each
        /// test so no cached asset carries over.
        /// </summary>
        private const int ASSET_TYPE = 901;
        private string m_strOldDataPath;
        private string m_strDataPath;

        public AssetResourceLoadTests()
        {
            EngineLoop.Reset();
            m_strOldDataPath = Application.dataPath;
            // A unique folder per test instance, so tests never share files.
            m_strDataPath = Path.Combine(Path.GetTempPath(), "AssetResourceLoadTests-" + Guid.NewGuid().ToString("N"));
            string strTest = Path.Combine(m_strDataPath, "Resources", "Test");
            Directory.CreateDirectory(Path.Combine(strTest, "ui"));
            // Lobby lists an asset with no file, Game lists two assets, and GameMusic lists one.
            File.WriteAllText(Path.Combine(strTest, "GameAssetPath.xml"),
                "<documents>\n" +
                "  <scene name=\"Lobby\">\n" +
                "    <asset path=\"Test/lobby_only\"/>\n" +
                "  </scene>\n" +
                "  <scene name=\"Game\">\n" +
                "    <asset path=\"Test/hello\"/>\n" +
                "    <asset path=\"Test/ui/panel\"/>\n" +
                "  </scene>\n" +
                "  <scene name=\"GameMusic\">\n" +
                "    <asset path=\"Test/shot\"/>\n" +
                "  </scene>\n" +
                "</documents>\n");
            File.WriteAllText(Path.Combine(strTest, "hello.txt"), "hello world");
            // Indented lines are children of panel, and the test expects close_btn to come out
            // with a BoxCollider.
            File.WriteAllText(Path.Combine(strTest, "ui", "panel.layout"), "panel\n  title\n  close_btn : BoxCollider\n");
            // Even an empty wav is expected to load as an AudioClip.
            File.WriteAllText(Path.Combine(strTest, "shot.wav"), "");
            Application.dataPath = m_strDataPath;
            AssetUtil.DestroyAsset(ASSET_TYPE);
        }

        public void Dispose()
        {
            AssetUtil.DestroyAsset(ASSET_TYPE);
            EngineLoop.Reset();
            Application.dataPath = m_strOldDataPath;
            Directory.Delete(m_strDataPath, true);
        }

        [Fact]
        public void ScanOfAMissingListNeverFinishes()
        {
            AssetScanResourceXmlMode scan = new AssetScanResourceXmlMode("Test/NoSuchList", "Game");
            // The list file does not exist.
            scan.ScanningAssert();

            Assert.False(scan.IsDone());
        }

        // A scene the list has no assets for loads nothing and still finishes.
        [Fact]
        public void LoaderFinishesAnEmptyList()
        {
            GameObject warehouse = new GameObject("wearseHouse");
            AssetResourceLoad load = warehouse.AddComponent<AssetResourceLoad>();
            RecordingAssetLoadEvent loadEvent = new RecordingAssetLoadEvent();

            // No scene in the list is named NoSuchScene, so nothing is scanned, and the finish
            // call is awaited for up to 300 frames.
            load.StartLoad(new AssetScanResourceXmlMode("Test/GameAssetPath", "NoSuchScene"), new List<IAssetScanMode>(), loadEvent, ASSET_TYPE, warehouse);

            Assert.True(EngineLoop.RunUntil(() => loadEvent.m_iFinalCount > 0, 300));
            Assert.Empty(loadEvent.m_lisProcess);
        }

        [Fact]
        public void LoaderPutsEveryListedAssetInTheCache()
        {
            GameObject warehouse = new GameObject("wearseHouse");
            AssetResourceLoad load = warehouse.AddComponent<AssetResourceLoad>();
            RecordingAssetLoadEvent loadEvent = new RecordingAssetLoadEvent();
            List<IAssetScanMode> lisOther = new List<IAssetScanMode>();
            // GameMusic's single asset adds to Game's two, giving three in total.
            lisOther.Add(new AssetScanResourceXmlMode("Test/GameAssetPath", "GameMusic"));

            load.StartLoad(new AssetScanResourceXmlMode("Test/GameAssetPath", "Game"), lisOther, loadEvent, ASSET_TYPE, warehouse);
            Assert.True(EngineLoop.RunUntil(() => loadEvent.m_iFinalCount > 0, 300));
            // Extra frames after the finish give a second finish call a chance to show up, which
            // the count below rules out.
            EngineLoop.RunFrames(3);

            Assert.Equal(1, loadEvent.m_iFinalCount);
            // Progress is reported once per loaded asset, so three calls: {3,1}, then {3,2}, then
            // {3,3}.
            Assert.Equal(new int[] { 3, 1 }, loadEvent.m_lisProcess[0]);
            Assert.Equal(new int[] { 3, 3 }, loadEvent.m_lisProcess[loadEvent.m_lisProcess.Count - 1]);
            Assert.Equal(3, loadEvent.m_lisProcess.Count);

            TextAsset text = Assert.IsType<TextAsset>(AssetUtil.GetAsset(ASSET_TYPE, "Test/hello"));
            Assert.Equal("hello world", text.text);

            GameObject panel = Assert.IsType<GameObject>(AssetUtil.GetAsset(ASSET_TYPE, "Test/ui/panel"));
            Assert.Equal("panel", panel.name);
            // A loaded GameObject is parented under the warehouse passed to StartLoad and left
            // inactive.
            Assert.Same(warehouse.transform, panel.transform.parent);
            Assert.False(panel.activeSelf);
            Assert.NotNull(panel.transform.Find("close_btn").GetComponent<BoxCollider>());

            Assert.IsType<AudioClip>(AssetUtil.GetAsset(ASSET_TYPE, "Test/shot"));
            // lobby_only belongs to the Lobby scene, which was not scanned.
            Assert.Null(AssetUtil.GetAsset(ASSET_TYPE, "Test/lobby_only"));

            // The loader removes itself once done.
            Assert.True(load == null);
        }
    }
}
