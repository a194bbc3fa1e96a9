/*
 * Reads the same scene XML format as the Resources scanner, but takes the XML from the main asset
 * of a ".dat" bundle in the platform data folder. Init must run before ScanningAssert, because it
 * builds the file name. ScanningAssert opens the bundle, parses it, unloads it and marks itself
 * done, all in one call.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using PokerCommon.Util;

namespace PokerCommon.Resource
{
    public class AssetScanXmlMode : MonoBehaviour, IAssetScanMode
    {
        private String m_strFileName=null;
        private String m_strSceneName = null;
        private List<String> m_lisLoadAssetPath = new List<string>();
        private bool m_bDone = false;
        private String xmlContent = "";
        private String m_strAssetBundlePath;

        public void Init(String strFileName, String strSceneName)
        {
            // Example: the data path, then "Resources/", resRelativeDir, the name and ".dat";
            // slashes then become the platform separator.
            m_strFileName = AssetUtil.GetAssetPath() + "Resources/" + AssetUtil.resRelativeDir + strFileName + ".dat";
            m_strSceneName = strSceneName;

            m_strFileName = m_strFileName.Replace("/", System.IO.Path.DirectorySeparatorChar.ToString());
            m_strFileName = m_strFileName.Replace("file:\\\\", "file://");
        }
        public void ScanningAssert()
        {
            AssetBundle backupAsset = AssetBundle.CreateFromFile(m_strFileName);
            UnityEngine.Object obj = backupAsset.mainAsset;
            // This relies on the main asset's ToString giving the XML text, as a TextAsset's does.
            xmlContent = obj.ToString();
            readConfInfo();
            // Unload(true) frees the bundle and its loaded objects; only the parsed path strings
            // remain.
            backupAsset.Unload(true);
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

        private void readConfInfo()
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xmlContent);
            XmlNodeList lisRootNode = doc.SelectSingleNode("documents").ChildNodes;
            XmlElement curRoot = null;
            foreach (XmlNode nodeRoot in lisRootNode)
            {
                XmlElement subRoot = (XmlElement)nodeRoot;
                if (subRoot.GetAttribute("name") == m_strSceneName)
                {
                    curRoot = subRoot;
                    break;
                }
            }
            if (curRoot == null)
            {
                return;
            }
            XmlNodeList lisScene = curRoot.ChildNodes;
            foreach (XmlNode node in lisScene)
            {
                XmlElement element = (XmlElement)node;
                m_lisLoadAssetPath.Add(element.GetAttribute("path"));
            }
        }

    }
}
