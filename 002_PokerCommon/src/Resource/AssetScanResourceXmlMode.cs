/*
 * Reads an XML text asset from Resources and collects the "path" attributes listed for one scene.
 * The XML has a "documents" root. Its first child whose "name" equals the scene name holds
 * elements, and each element gives one path. All the work happens synchronously inside
 * ScanningAssert.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using PokerCommon.Util;

namespace PokerCommon.Resource
{
    public class AssetScanResourceXmlMode : IAssetScanMode
    {
        private String m_strFileName=null;
        private String m_strSceneName = null;
        private List<String> m_lisLoadAssetPath = new List<string>();
        private bool m_bDone = false;
        private String xmlContent = "";

        public AssetScanResourceXmlMode(String strFileName, String strSceneName)
        {
            m_strFileName = AssetUtil.resRelativeDir+strFileName;
            m_strSceneName = strSceneName;
        }

        public void ScanningAssert()
        {
            TextAsset asset = Resources.Load(m_strFileName, typeof(TextAsset)) as TextAsset;
            // When the text asset is missing, this returns with m_bDone still false, so IsDone
            // never reports true.
            if(asset==null)
            {
                Debug.Log("this "+m_strFileName+" not exists");
                return;
            }
            xmlContent = asset.text;
            readConfInfo();
            m_bDone = true;
        }

        public List<String> GetAssertPath()
        {
            return m_lisLoadAssetPath;
        }
        public bool IsDone()
        {
            return m_bDone;
        }


        private void readConfInfo()
        {
            XmlDocument doc = new XmlDocument();
            // A null resolver stops the parser from fetching external DTDs or entities.
            doc.XmlResolver = null;
            doc.LoadXml(xmlContent);
            XmlNodeList lisRootNode = doc.SelectSingleNode("documents").ChildNodes;
            XmlElement curRoot = null;
            foreach (XmlNode nodeRoot in lisRootNode)
            {
                // Every child is cast to XmlElement, so a comment or text node among them throws.
                XmlElement subRoot = (XmlElement)nodeRoot;
                if (subRoot.GetAttribute("name") == m_strSceneName)
                {
                    curRoot = subRoot;
                    break;
                }
            }
            // With no matching scene the list stays empty, but m_bDone is still set to true by the
            // caller.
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
