/*
 * Gives the bundle data folder for each platform and holds a static two-level asset store: type
 * number to path key to Unity object. The loaders write to it through SetAsset and readers use
 * GetAsset. The three destroy methods clear a single key, a whole type, or everything, and each
 * ends by unloading unused assets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PokerCommon.Util
{
    public class AssetUtil
    {

        /// <summary>
        /// Android and iOS read bundles from persistentDataPath; every other platform reads them
        /// under dataPath. GetAssetPath picks one.
        /// </summary>
        public static String pcPath = Application.dataPath + "/bundle/data/";
        public static String andriodPath = Application.persistentDataPath + "/bundle/data/";
        public static String iosPath = Application.persistentDataPath + "/bundle/data/";

		public static String resRelativeDir = "";

        public static String GetAssetPath()
        {
            if (UnityEngine.Application.platform == RuntimePlatform.Android) {
                return andriodPath;
            } else if ( UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer) {
                return iosPath;
            } else {
                return pcPath;
            }
        }
        
        public static Dictionary<int, Dictionary<String, UnityEngine.Object>> m_dicAssets = new Dictionary<int, Dictionary<string,UnityEngine.Object>>();

        /// <summary>
        /// Creates the inner map for a new type; a repeated key overwrites the earlier object.
        /// </summary>
        public static void SetAsset(int iType, String strKey, UnityEngine.Object asset)
        {
            Dictionary<String, UnityEngine.Object> curDic;
            if (m_dicAssets.ContainsKey(iType))
            {
                curDic = m_dicAssets[iType];
            }
            else
            {
                curDic = new Dictionary<string, UnityEngine.Object>();
                m_dicAssets[iType] = curDic;
            }
            curDic[strKey] = asset;
        }
        /// <summary>
        /// An unknown type returns null without a log. An unknown key logs a warning and returns
        /// null. A stored null, or a destroyed object (which Unity compares equal to null), logs a
        /// warning but is still returned.
        /// </summary>
        public static UnityEngine.Object GetAsset(int iType, String strKey)
        {
            if (!m_dicAssets.ContainsKey(iType))
            {
                return null;
            }
            Dictionary<String, UnityEngine.Object> curDic = m_dicAssets[iType];
            if (!curDic.ContainsKey(strKey))
            {
                Debug.LogWarning("this key:" + strKey + " not exists");
                return null;
            }
            if (curDic[strKey] == null)
            {
                Debug.LogWarning("this key:" + strKey + " resource is null");
            }
            return curDic[strKey];
        }

        /// <summary>
        /// Destroys the stored object whatever its kind, removes its key, then unloads unused
        /// assets.
        /// </summary>
        public static void DestoryAsset(int iType,String strkey)
        {
            if (!m_dicAssets.ContainsKey(iType))
            {
                return;
            }
            Dictionary<String, UnityEngine.Object> curDic = m_dicAssets[iType];

            if (!curDic.ContainsKey(strkey))
            {
                return;
            }
            UnityEngine.Object.Destroy(curDic[strkey]);
            curDic.Remove(strkey);
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Only GameObject values are destroyed. AudioClips and other objects just lose their entry
        /// and are left for Resources.UnloadUnusedAssets. The emptied inner map stays registered
        /// under the type.
        /// </summary>
        public static void DestroyAsset(int iType)
        {
            if (!m_dicAssets.ContainsKey(iType))
            {
                return;
            }
            Dictionary<String, UnityEngine.Object> curDic = m_dicAssets[iType];

            foreach (KeyValuePair<String, UnityEngine.Object> keyValue in curDic)
            {
                if (keyValue.Value is AudioClip)
                {
                    continue;
                } else if (keyValue.Value is GameObject) {
                    UnityEngine.Object.Destroy(keyValue.Value);
                    continue;
                }
            }
            m_dicAssets[iType].Clear();
            DestroyUnusedAssets();
        }

        /// <summary>
        /// Does the same across every type, then drops every type entry as well.
        /// </summary>
        public static void DestoryAsset()
        {
            foreach (KeyValuePair<int, Dictionary<String, UnityEngine.Object>> keyValueDic in m_dicAssets)
            {
                foreach (KeyValuePair<String, UnityEngine.Object> keyValue in keyValueDic.Value)
                {
                    if (keyValue.Value is AudioClip)
                    {
                        continue;
                    } else if (keyValue.Value is GameObject) {
                        UnityEngine.Object.Destroy(keyValue.Value);
                        continue;
                    }
                }
            }
            m_dicAssets.Clear();
            DestroyUnusedAssets();
        }

        public static void DestroyUnusedAssets()
        {
            Resources.UnloadUnusedAssets();
        }
    }
}
