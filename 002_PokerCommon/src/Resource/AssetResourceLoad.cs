/*
 * Loads assets through Unity's Resources system using paths gathered by scanners. StartLoad puts
 * the main scanner first and the extra ones after it in a single list, then starts the first
 * scanner. A 10 ms poll waits for each scanner to finish, appends its paths and starts the next.
 * After the last scanner, LoadAsset loads one path per tick (every 15 ms on Android and iOS, 10 ms
 * elsewhere) into AssetUtil under the scanner's path. On the last path it unloads unused assets,
 * destroys the scanners and itself, and calls LoadAssetFinal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PokerCommon.Util;

namespace PokerCommon.Resource
{
    public class AssetResourceLoad : MonoBehaviour,IAssetLoad
    {
        private IAssetLoadEvent m_assetLoadEvent = null;
        private List<IAssetScanMode> m_lisAssetScanMode = new List<IAssetScanMode>();
        private int m_iType = 0;
        private List<string> m_lisLoadAssetPath = new List<string>();
        private int m_iCurScanPathIndex = 0;
        private int m_iCurLoadIndex = 0;
        private GameObject m_wearehous;
        
        public void StartLoad(IAssetScanMode assetScanMode, List<IAssetScanMode> lisAssetScanMode, IAssetLoadEvent assetLoadEvent, int iType,GameObject warehouse)
        {
            m_wearehous = warehouse;
            m_assetLoadEvent = assetLoadEvent;
            m_lisAssetScanMode.Add(assetScanMode);
            m_lisAssetScanMode.AddRange(lisAssetScanMode);
            m_iType = iType;
            m_lisAssetScanMode[m_iCurScanPathIndex].ScanningAssert();
            InvokeRepeating("ListenLoadAssetPathFinal", 0.01f, 0.01f);
        }

        private void ListenLoadAssetPathFinal()
        {
            // Only the scanner at m_iCurScanPathIndex is polled; StartLoad has already started
            // index 0.
            IAssetScanMode curAssetmodel = m_lisAssetScanMode[m_iCurScanPathIndex];
            if (curAssetmodel.IsDone())
            {
                m_lisLoadAssetPath.AddRange(curAssetmodel.GetAssertPath());
                m_iCurScanPathIndex++;
                if (m_iCurScanPathIndex < m_lisAssetScanMode.Count)
                {
                    curAssetmodel = m_lisAssetScanMode[m_iCurScanPathIndex];
                    curAssetmodel.ScanningAssert();
                    return;
                }
                CancelInvoke("ListenLoadAssetPathFinal");
                if (UnityEngine.Application.platform == RuntimePlatform.Android || UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer) {
                    InvokeRepeating("LoadAsset", 0.01f, 0.015f);
                } else {
                    InvokeRepeating ("LoadAsset", 0.01f, 0.01f);
                }
            }
        }

        /// <summary>
        /// Example with 2 paths: tick 1 loads index 0 and 0+1&lt;2, so it continues; tick 2 loads
        /// index 1, and 1+1&gt;=2 triggers the finish. The increment after the finish block still
        /// runs.
        /// </summary>
        private void LoadAsset()
        {
            // An empty path list skips loading and goes straight to completion.
            if (m_iCurLoadIndex < m_lisLoadAssetPath.Count)
            {
                String strPath=m_lisLoadAssetPath[m_iCurLoadIndex];
                // Resources.Load returns null for a path it cannot find; that null is still
                // stored, and GetAsset later warns about it.
                UnityEngine.Object obj = Resources.Load(AssetUtil.resRelativeDir + strPath);
                if (obj is GameObject)
                {
                    GameObject goEntityPrefab = GameObject.Instantiate(obj) as GameObject;
                    goEntityPrefab.transform.parent = m_wearehous.transform;
                    goEntityPrefab.transform.localPosition = new Vector3(0, 0, 0);
                    goEntityPrefab.SetActive(false);
                    goEntityPrefab.name = goEntityPrefab.name.Replace("(Clone)", "");
                    AssetUtil.SetAsset(m_iType, strPath, goEntityPrefab);
                }
                else
                {
                    AssetUtil.SetAsset(m_iType, strPath, obj);
                }

                if (m_assetLoadEvent != null)
                {
                    m_assetLoadEvent.SetCurrentProcess(m_lisLoadAssetPath.Count, m_iCurLoadIndex + 1);
                }
            }

            if (m_iCurLoadIndex + 1 >= m_lisLoadAssetPath.Count)
            {
                Resources.UnloadUnusedAssets();
                // CancelInvoke with no name stops every invoke on this component, so LoadAsset
                // does not run again.
                CancelInvoke();
                for (int i = 0; i < m_lisAssetScanMode.Count; i++)
                {
                    if (m_lisAssetScanMode[i] is UnityEngine.Object)
                    {
                        UnityEngine.Object.Destroy(m_lisAssetScanMode[i] as UnityEngine.Object);
                    }
                    else
                    {
                        m_lisAssetScanMode[i] = null;
                    }
                }
                m_lisAssetScanMode.Clear();
                GameObject.Destroy(this);
                // Unlike the progress call, this call needs m_assetLoadEvent to be non-null.
                m_assetLoadEvent.LoadAssetFinal();
            }
            m_iCurLoadIndex++;
        }
    }
}
