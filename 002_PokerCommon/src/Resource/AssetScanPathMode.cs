/*
 * Collects the full paths of ".unity3d" files under a folder inside Application.dataPath, leaving
 * out any path that contains one of the excluded fragments. ScanningAssert does the whole walk
 * synchronously, then IsDone turns true. A second call appends the same paths again, because the
 * list is never cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using PokerCommon.Util;

namespace PokerCommon.Resource
{
    public class AssetScanPathMode : IAssetScanMode {

        private String m_strPath = "";
        private String[] m_strArrNotLoadAssetPath=new string[0];
        private List<String> m_lisLoadAssetPath = new List<string>();
        private bool m_bDone = false;

        public AssetScanPathMode(String strPath, String[] strArrNotLoadAssetPath)
        {
            m_strPath = Application.dataPath + "/" + strPath;
            m_strArrNotLoadAssetPath = strArrNotLoadAssetPath;
        }
        public void ScanningAssert()
        {
            scanning(m_strPath,m_strArrNotLoadAssetPath);
            m_bDone = true;
        }
        public bool IsDone()
        {
            return m_bDone;
        }
        public List<String> GetAssertPath()
        {
            return m_lisLoadAssetPath;
        }

        /// <summary>
        /// Walks depth-first: subfolders first, then the files of the current folder. A file is
        /// kept if its path contains ".unity3d" but not ".unity3d.", so "a.unity3d" is kept and
        /// "a.unity3d.meta" is dropped. Exclusion is a substring test on the full path.
        /// </summary>
        private void scanning(String strPath, String[] strArrNotLoadAssetPath)
        {
            String[] strArrDirArr = Directory.GetDirectories(strPath);
            for (int i = 0, max = strArrDirArr.Length; i < max; i++)
            {
                String strDir = strArrDirArr[i];
                scanning(strDir + "/", strArrNotLoadAssetPath);
            }
            
            bool bHave =false;
            String[] strArrFileArr = Directory.GetFiles(strPath);
            for (int i = 0, max = strArrFileArr.Length; i < max; i++)
            {
                String strFile = strArrFileArr[i];
                if (!strFile.Contains(".unity3d"))
                {
                    continue;
                }
				if (strFile.Contains(".unity3d.")) {
					continue;
				}
                bHave = false;
                for (int j = 0; j < strArrNotLoadAssetPath.Length; j++)
                {
                    if (strFile.Contains(strArrNotLoadAssetPath[j]))
                    {
                        bHave = true;
                        break;
                    }
                }
                if (bHave)
                {
                    continue;
                }
                m_lisLoadAssetPath.Add(strFile);
            }
        }
    }
}
