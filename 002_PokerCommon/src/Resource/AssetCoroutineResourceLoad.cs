/*
 * Loads a list of assets from Resources, one per frame, into AssetUtil. StartLoad starts the
 * scanner and polls every 0.01 s until it reports done; the scanned paths then go to a coroutine.
 * Prefabs are instantiated under the warehouse and left inactive, and other assets are stored as
 * they are. After the last path, or at once for an empty list, LoadFinal unloads unused assets,
 * removes the scanner and this component, and notifies the event.
 */
using PokerCommon.Util;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PokerCommon.Resource
{
    public class AssetCoroutineResourceLoad : MonoBehaviour, IAssetLoad
    {
        private GameObject m_wearehous;
        public void StartLoad(IAssetScanMode assetScanMode, List<IAssetScanMode> lisAssetScanMode, IAssetLoadEvent assetLoadEvent, int iType, GameObject warehouse)
        {
            m_wearehous = warehouse;

            m_assetLoadEvent = assetLoadEvent;
            m_assetScanMode = assetScanMode;
            m_iType = iType;

            m_assetScanMode.ScanningAssert();

            // Keeps polling until ListenLoadAssetPathFinal sees the scan finished and cancels it.
            InvokeRepeating("ListenLoadAssetPathFinal", 0.01f, 0.01f);
        }


        //监听，直到获取到文件扫描文件结果后才开始加载文件
        private void ListenLoadAssetPathFinal()
        {

            if (m_assetScanMode.IsDone() == false) return;

            m_lisLoadAssetPath = m_assetScanMode.GetAssertPath();
            // Cancelling before StartCoroutine keeps a later tick from starting a second loading
            // coroutine.
            CancelInvoke("ListenLoadAssetPathFinal");

            StartCoroutine(StarLoadAsset());
        }

        private IAssetLoadEvent m_assetLoadEvent = null;
        private IAssetScanMode m_assetScanMode = null;
        private int m_iType = 0;

        private List<string> m_lisLoadAssetPath = new List<string>();
        private int m_iCurLoadIndex = 0;
        private IEnumerator StarLoadAsset()
        {
            if (m_lisLoadAssetPath.Count == 0)
            {
                LoadFinal();
                yield break;
            }

            //每帧加载一个资源
            for (int i = 0; i < m_lisLoadAssetPath.Count; i++)
            {
                LoadAsset(m_lisLoadAssetPath[i]);
                yield return 0;
            }
        }
        private void LoadAsset(string path)
        {
            Object temp = Resources.Load(AssetUtil.resRelativeDir + path);

            if (temp is GameObject)
            {
                // The clone, not the loaded prefab, is what AssetUtil stores for GameObjects.
                GameObject go = Instantiate(temp) as GameObject;

                go.transform.parent = m_wearehous.transform;
                go.transform.localPosition = new Vector3(0, 0, 0);

                go.SetActive(false);
                // Removes every "(Clone)" in the name, so "Card(Clone)" is stored as "Card".
                go.name = go.name.Replace("(Clone)", "");


                AssetUtil.SetAsset(m_iType, path, go);
            }
            else
            {
                AssetUtil.SetAsset(m_iType, path, temp);
            }


            m_iCurLoadIndex++;

            if (m_assetLoadEvent != null)
            {
                // Reports total and loaded count, such as (4, 2) after the second of four assets.
                m_assetLoadEvent.SetCurrentProcess(m_lisLoadAssetPath.Count, m_iCurLoadIndex);
            }

            // With an empty path list this block is never reached; StarLoadAsset finishes that
            // case itself.
            if (m_iCurLoadIndex >= m_lisLoadAssetPath.Count)
            {
                LoadFinal();
            }

        }

        private void LoadFinal()
        {
            Resources.UnloadUnusedAssets();

            CancelInvoke();

            // A scanner that is a Unity Object is destroyed; any other kind is only dereferenced.
            if (m_assetScanMode is Object)
            {
                Destroy(m_assetScanMode as Object);
            }
            else
            {
                m_assetScanMode = null;
            }


            // Unity delays Destroy until the end of the frame, so the call below still runs on
            // this component.
            Destroy(this);

            m_assetLoadEvent.LoadAssetFinal();
        }
    }
}
