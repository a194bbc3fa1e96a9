using System;
using System.IO;
using UnityEngine;
using PokerCommon.Util;

namespace Happy_BuYu.GlobalVO
{
    /// <summary>
    /// Static helpers shared by the lobby and the game: where assets and data files are read from,
    /// layers, screen to NGUI coordinates and server time stamps.
    /// </summary>
    public class BY_GlobalMethod
    {
        // Extension under which Unity keeps a binary file in a Resources folder.
        private const string RESOURCE_BINARY_EXT = ".bytes";

        /// <summary>
        /// True when assets load from Resources, false when they load from the asset bundles. A
        /// build that ships no bundle folder loads from Resources.
        /// </summary>
        public static bool IfResourcesLoad()
        {
            return !Directory.Exists(AssetUtil.GetAssetPath());
        }

        /// <summary>
        /// Takes the screen size the UI is laid out for; the board ratio decides the narrow-screen
        /// layouts of the lobby.
        /// </summary>
        public static void SetDesignInfo()
        {
            BY_GlobalData.g_fBoardRatio = (float)Screen.width / (float)Screen.height;
        }

        /// <summary>
        /// Puts the object and all its children on the named layer.
        /// </summary>
        public static void SetLayer(Transform trans, string strLayerName)
        {
            SetLayer(trans, LayerMask.NameToLayer(strLayerName));
        }

        /// <summary>
        /// Puts the object and all its children on the layer of another object.
        /// </summary>
        public static void SetLayer(Transform trans, Transform layerTrans)
        {
            SetLayer(trans, layerTrans.gameObject.layer);
        }

        private static void SetLayer(Transform trans, int iLayer)
        {
            trans.gameObject.layer = iLayer;
            for (int i = 0; i < trans.childCount; i++)
            {
                SetLayer(trans.GetChild(i), iLayer);
            }
        }

        /// <summary>
        /// Turns a screen point into NGUI coordinates of the 1200x720 board, centred on the screen:
        /// the screen centre gives (0,0) and the corners (±600,±360).
        /// </summary>
        public static void WorldPosToNGUIPos(ref Vector3 pos)
        {
            pos.x = (pos.x - Screen.width * 0.5f) * BY_GlobalData.g_iFishBoardW / Screen.width;
            pos.y = (pos.y - Screen.height * 0.5f) * BY_GlobalData.g_iFishBoardH / Screen.height;
            pos.z = 0f;
        }

        /// <summary>
        /// The local time of a server time stamp (seconds since 1970-01-01 UTC).
        /// </summary>
        public static DateTime GetTimeByTimestamp(long lTimestamp)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(lTimestamp).ToLocalTime();
        }

        /// <summary>
        /// Where a data file of the game lives: its Resources path when loading from Resources,
        /// else its file in the bundle folder (as AssetScanXmlMode finds its list).
        /// </summary>
        public static string GetLoadFileFullPath(string strPath)
        {
            if (IfResourcesLoad())
            {
                return AssetUtil.resRelativeDir + strPath;
            }
            return AssetUtil.GetAssetPath() + "Resources/" + AssetUtil.resRelativeDir + strPath;
        }

        /// <summary>
        /// The bytes of a text asset in Resources, or null when there is none.
        /// </summary>
        public static byte[] GetFileContent(string strResourcePath)
        {
            TextAsset asset = Resources.Load(strResourcePath, typeof(TextAsset)) as TextAsset;
            if (asset == null)
            {
                return null;
            }
            return asset.bytes;
        }

        /// <summary>
        /// The bytes of a file read straight from disk, or null when it can't be read. A relative
        /// path is a Resources path and is looked up in the Resources folder, as it is or with
        /// Unity's ".bytes" extension.
        /// </summary>
        public static byte[] GetFileContentNoResource(string strPath)
        {
            string strFullPath = strPath;
            if (!Path.IsPathRooted(strFullPath))
            {
                strFullPath = Application.dataPath + "/Resources/" + strFullPath;
                if (!File.Exists(strFullPath))
                {
                    strFullPath += RESOURCE_BINARY_EXT;
                }
            }
            if (!File.Exists(strFullPath))
            {
                Debug.LogError("file not found: " + strFullPath);
                return null;
            }
            try
            {
                return File.ReadAllBytes(strFullPath);
            }
            catch (IOException e)
            {
                Debug.LogError("read " + strFullPath + " failed: " + e.Message);
                return null;
            }
        }
    }
}
