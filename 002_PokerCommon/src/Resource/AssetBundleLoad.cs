/*
 * Loads asset-bundle files from the platform data folder into the shared AssetUtil store, one file
 * per timer tick. StartLoad lifts the frame-rate cap and starts the main scanner. A chain of
 * InvokeRepeating polls then runs in order: wait for the main scanner, run each extra scanner in
 * turn and append its paths, add each path's dependencies from a file kept in a static map, then
 * open the bundles. Instances of GameObject assets are parked inactive under the warehouse object,
 * and each opened bundle goes into the list passed to SetLisAssetBundle, which must be set before
 * loading reaches its first file. When the list is used up, Next restores the frame rate, destroys
 * the main scanner and this component, and calls the event's LoadAssetFinal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using PokerCommon.Util;

namespace PokerCommon.Resource
{
    public class AssetBundleLoad : MonoBehaviour, IAssetLoad
    {
        private IAssetLoadEvent m_assetLoadEvent = null;
        private IAssetScanMode m_assetScanMode = null;
        private List<IAssetScanMode> m_lisOtherAssetScanMode = new List<IAssetScanMode>();
        /// <summary>
        /// Index of the extra scanner in progress; with m_bAlreadyStarScan it gives each scanner
        /// two steps: start the scan on one tick, then collect its paths on a later tick once
        /// IsDone is true.
        /// </summary>
        private int m_iOtherCurIndex = 0;
        private int m_iOtherMax = 0;
        private bool m_bAlreadyStarScan = false;
        private int m_iType = 0;
        //存储依赖库的信息
        private static Dictionary<String, String[]> m_dicDepInfo = new Dictionary<String, String[]>();
        private String m_strAssetBundlePath;
        //需要加载的资源的路径
        private List<String> m_lisLoadAssetPath = new List<string>();
        /// <summary>
        /// Position in m_lisLoadAssetPath; only Next advances it.
        /// </summary>
        private int m_iCurLoadIndex = 0;
        /// <summary>
        /// Frame-rate cap saved at start; Next puts it back when the last file is done.
        /// </summary>
        private int m_iOrginFrameRate = 0;
        private long m_iLastTime = 0;
        private GameObject m_wearehous;
        private List<AssetBundle> m_lisAssetBundle;

        public void StartLoad(IAssetScanMode assetScanMode,
                              List<IAssetScanMode> lisOtherAssetScanMode,
                              IAssetLoadEvent assetLoadEvent,
                              int iType,
                              GameObject warehouse)
        {
            // Saves the current cap first, because -1 replaces it with the platform default for
            // the length of the load.
            m_iOrginFrameRate = Application.targetFrameRate;
            Application.targetFrameRate = -1;
            m_strAssetBundlePath = AssetUtil.GetAssetPath();
            m_wearehous = warehouse;
            m_assetLoadEvent = assetLoadEvent;
            m_assetScanMode = assetScanMode;
            m_iType = iType;
            m_lisOtherAssetScanMode = lisOtherAssetScanMode;
            // An empty extra list makes the extra-scanner stage end on its first tick.
            m_iOtherMax = lisOtherAssetScanMode.Count;
            m_assetScanMode.ScanningAssert();
            // Polls every 10 ms; the string must match the method name exactly, because
            // InvokeRepeating looks the method up by name.
            InvokeRepeating("ListenLoadAssetPathFinal", 0.01f, 0.01f);
        }

        public void SetLisAssetBundle(List<AssetBundle> lisAssetBundle)
        {
            m_lisAssetBundle = lisAssetBundle;
        }
        private void ListenLoadAssetPathFinal()
        {
            if (!m_assetScanMode.IsDone())
            {
                return;
            }
            m_lisLoadAssetPath = m_assetScanMode.GetAssertPath();
            CancelInvoke("ListenLoadAssetPathFinal");
            // Each stage cancels its own poll before starting the next, so only one stage runs at
            // a time.
            InvokeRepeating("ListenOtherLoadAssetPathFinal", 0.1f, 0.01f);
        }

        void ListenOtherLoadAssetPathFinal()
        {
            if (m_iOtherCurIndex >= m_iOtherMax)
            {
                CancelInvoke("ListenOtherLoadAssetPathFinal");
                SearchDependAsset();
                return;
            }
            if (!m_bAlreadyStarScan)
            {
                m_bAlreadyStarScan = true;
                m_lisOtherAssetScanMode[m_iOtherCurIndex].ScanningAssert();
            }
            else
            {
                // The scanner started on an earlier tick; its paths are appended only once IsDone
                // is true, then the index moves on and the flag is cleared so the next scanner
                // gets started.
                if (!m_bAlreadyStarScan || !m_lisOtherAssetScanMode[m_iOtherCurIndex].IsDone())
                {
                    return;
                }
                m_lisLoadAssetPath.AddRange(m_lisOtherAssetScanMode[m_iOtherCurIndex].GetAssertPath());
                m_iOtherCurIndex++;
                m_bAlreadyStarScan = false;
            }

        }
        /// <summary>
        /// Expands the path list with dependencies. For each prefixed path P that has a row P →
        /// D1,D2, the result gains D1, D2, P in that order, so dependencies come before the asset
        /// that needs them. A path already in the result is skipped, so a shared dependency is
        /// opened only once, at its first position.
        /// </summary>
        private void SearchDependAsset()
        {
            for (int i = 0; i < m_lisLoadAssetPath.Count; i++)
            {
                // Prefixing makes the paths match the keys of the dependency map and the file
                // names joined to the bundle folder in LoadAsset.
                m_lisLoadAssetPath[i] = "Resources/"+AssetUtil.resRelativeDir + m_lisLoadAssetPath[i];
            }

            if (m_dicDepInfo.Count == 0)
            {
                // The dependency file sits one level above "data/"; for example ".../bundle/data/"
                // gives ".../bundle/file_game.dat". If the path has no "data/", LastIndexOf
                // returns -1 and Substring throws.
                String path = m_strAssetBundlePath.Substring(0, m_strAssetBundlePath.LastIndexOf("data/")) + "file_game.dat";
                path = path.Replace ("/", "\\");
                path = path.Replace ("file:\\\\", "file://");
                String content = File.ReadAllText(path);
                // Splitting on both CR and LF and dropping empty entries accepts either line
                // ending.
                String[] arrFileContent = content.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                int index = 0;
                // Only lines after "</files>" are dependency rows; if that line is absent, index
                // stays 0 and every line is parsed as a row.
                for (int i = 0; i < arrFileContent.Length; i++)
                {
                    if (arrFileContent[i] == "</files>")
                    {
                        index = i + 1;
                        break;
                    }
                }
                for (int i = index; i < arrFileContent.Length; i++)
                {
                    // Each row reads "asset:dep1,dep2". A row with no ':' throws on row[1], and a
                    // repeated key throws in Add.
                    String[] row = arrFileContent[i].Split(new char[] { ':' });
                    m_dicDepInfo.Add(row[0], row[1].Split(new char[] { ',' }));
                }
            }

            List<string> lisResult = new List<string>();
            for (int i = 0; i < m_lisLoadAssetPath.Count; i++)
            {
                List<string> lisCur = new List<string>();
                if (m_dicDepInfo.ContainsKey(m_lisLoadAssetPath[i]))
                {
                    lisCur.AddRange(m_dicDepInfo[m_lisLoadAssetPath[i]]);
                }
                lisCur.Add(m_lisLoadAssetPath[i]);
                for (int j = 0; j < lisCur.Count; j++)
                {
                    if (lisResult.Contains(lisCur[j]))
                    {
                        continue;
                    }
                    lisResult.Add(lisCur[j]);
                }
            }
            m_lisLoadAssetPath = lisResult;
            m_iCurLoadIndex = 0;
            // A 1 ms interval means LoadAsset runs about once per frame, opening one bundle each
            // time.
            InvokeRepeating("LoadAsset", 0.001f, 0.001f);
        }

        /// <summary>
        /// A path whose file is missing is passed over through Next without a progress report.
        /// Otherwise the bundle's main asset is stored under the path with the prefix removed, so
        /// keys match what the scanners returned. Progress is reported as (total, number done).
        /// </summary>
        private void LoadAsset()
        {
            if (m_iCurLoadIndex >= m_lisLoadAssetPath.Count)
            {
                Next();
                return;
            }
            // The file name is the bundle folder, then the prefixed path, then ".dat"; slashes are
            // then turned into the platform separator.
            String strFileName = m_strAssetBundlePath + m_lisLoadAssetPath[m_iCurLoadIndex] + ".dat";
            strFileName = strFileName.Replace("/", Path.DirectorySeparatorChar.ToString());
            strFileName = strFileName.Replace("file:\\\\", "file://");
            if (!File.Exists(strFileName))
            {
                Next();
                return;
            }
            AssetBundle asset = AssetBundle.CreateFromFile(strFileName);
            UnityEngine.Object obj = asset.mainAsset;
            // Removing the prefix added in SearchDependAsset gives the key AssetUtil stores the
            // asset under.
            strFileName = m_lisLoadAssetPath[m_iCurLoadIndex].Replace("Resources/" + AssetUtil.resRelativeDir, "");
            if (obj is GameObject)
            {
                GameObject goEntityPrefab = GameObject.Instantiate(obj) as GameObject;
                goEntityPrefab.transform.parent = m_wearehous.transform;
                goEntityPrefab.transform.localPosition = new Vector3(0, 0, 0);
                goEntityPrefab.SetActive(false);
                goEntityPrefab.name = goEntityPrefab.name.Replace("(Clone)", "");
                AssetUtil.SetAsset(m_iType, strFileName, goEntityPrefab);
            }
            else
            {
                AssetUtil.SetAsset(m_iType, strFileName, obj);
            }
            // The bundle is not unloaded here; it is handed to the caller's list.
            m_lisAssetBundle.Add(asset);
            if (m_assetLoadEvent != null)
            {
                m_assetLoadEvent.SetCurrentProcess(m_lisLoadAssetPath.Count, m_iCurLoadIndex + 1);
            }
            Next();
        }

		/// <summary>
		/// Cleanup runs only once the index passes the last path. Its steps, in order: restore the
		/// frame rate, unload unused assets, destroy the main scanner (or drop it if it is not a
		/// Unity object), destroy this component, call LoadAssetFinal, then stop all invokes.
		/// m_assetLoadEvent must be non-null here, unlike the progress call, which checks for null.
		/// </summary>
		private void Next()
		{
			m_iCurLoadIndex++;
			if (m_iCurLoadIndex < m_lisLoadAssetPath.Count)
			{
				return;
			}
			
			Application.targetFrameRate = m_iOrginFrameRate;
			
			Resources.UnloadUnusedAssets();
			
			if (m_assetScanMode is UnityEngine.Object)
			{
				UnityEngine.Object.Destroy(m_assetScanMode as UnityEngine.Object);
			}
			else
			{
				m_assetScanMode = null;
			}
			
			// Destroy takes effect at the end of the frame, so the lines below still run.
			UnityEngine.Object.Destroy(this);
			
			m_assetLoadEvent.LoadAssetFinal();
			CancelInvoke ();
			return;
        }
    }
}
