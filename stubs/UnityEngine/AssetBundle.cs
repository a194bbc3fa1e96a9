// Part of the stand-in for the Unity engine: a bundle of assets, the plainest way:
//   - a folder (under <dataPath>/bundle/data/) holding asset files as Resources does (see AssetFiles);
//   - or a file whose first line is "folder: <path>", naming such a folder (relative to the file's own folder,
//     else to <dataPath>/bundle/data/);
//   - or a file holding one ScriptableObject in the .asset format (first line "!TypeName"): its main asset.
// mainAsset is the asset named as the bundle (folder or file name), else the first asset file by name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        private string m_strFolder;
        private Object m_oSingleAsset;
        private List<Object> m_lisLoaded = new List<Object>();

        internal static string BundleRoot
        {
            get { return Application.dataPath + "/bundle/data"; }
        }

        public static AssetBundle CreateFromFile(string path)
        {
            if (path == null)
            {
                return null;
            }
            if (path.StartsWith("file://"))
            {
                path = path.Substring(7);
            }
            if (Directory.Exists(path))
            {
                return FromFolder(path, Path.GetFileName(path.TrimEnd('/', '\\')));
            }
            if (!File.Exists(path))
            {
                Debug.LogError("AssetBundle.CreateFromFile: no bundle at " + path);
                return null;
            }
            return FromBytes(File.ReadAllBytes(path), Path.GetDirectoryName(Path.GetFullPath(path)), Path.GetFileNameWithoutExtension(path));
        }

        // A bundle from the bytes of a bundle file; relative folders are looked up in baseFolder, then the bundle root.
        internal static AssetBundle FromBytes(byte[] bytes, string baseFolder, string name)
        {
            string strText = Encoding.UTF8.GetString(bytes ?? new byte[0]).TrimStart('\uFEFF');
            string strFirst = strText.TrimStart().Split('\n')[0].Trim();
            if (strFirst.StartsWith("folder:"))
            {
                string strRel = strFirst.Substring(7).Trim();
                string strFolder = Path.IsPathRooted(strRel) ? strRel : null;
                if (strFolder == null && baseFolder != null && Directory.Exists(Path.Combine(baseFolder, strRel)))
                {
                    strFolder = Path.Combine(baseFolder, strRel);
                }
                if (strFolder == null)
                {
                    strFolder = Path.Combine(BundleRoot, strRel);
                }
                if (!Directory.Exists(strFolder))
                {
                    Debug.LogError("AssetBundle: no folder " + strFolder);
                    return null;
                }
                return FromFolder(strFolder, Path.GetFileName(strFolder.TrimEnd('/', '\\')));
            }
            if (strFirst.StartsWith("!"))
            {
                ScriptableObject so = ScriptableObjectLoader.Load(strText, name, null);
                if (so == null)
                {
                    return null;
                }
                so.name = name;
                AssetBundle single = new AssetBundle();
                single.name = name;
                single.m_oSingleAsset = so;
                single.m_lisLoaded.Add(so);
                return single;
            }
            Debug.LogError("AssetBundle: data of " + name + " is not a bundle");
            return null;
        }

        private static AssetBundle FromFolder(string folder, string name)
        {
            AssetBundle bundle = new AssetBundle();
            bundle.m_strFolder = folder;
            bundle.name = name;
            return bundle;
        }

        public Object mainAsset
        {
            get
            {
                if (m_oSingleAsset != null || m_strFolder == null)
                {
                    return m_oSingleAsset;
                }
                Object obj = Load(name);
                if (obj != null)
                {
                    return obj;
                }
                List<string> lisNames = AssetNames();
                return lisNames.Count > 0 ? Load(lisNames[0]) : null;
            }
        }

        private List<string> AssetNames()
        {
            List<string> lisNames = new List<string>();
            if (m_strFolder != null)
            {
                foreach (string strFile in Directory.GetFiles(m_strFolder))
                {
                    string strName = Path.GetFileNameWithoutExtension(strFile);
                    if (!lisNames.Contains(strName))
                    {
                        lisNames.Add(strName);
                    }
                }
                lisNames.Sort(StringComparer.Ordinal);
            }
            else if (m_oSingleAsset != null)
            {
                lisNames.Add(m_oSingleAsset.name);
            }
            return lisNames;
        }

        public Object Load(string name)
        {
            return Load(name, null);
        }

        public Object Load(string name, Type type)
        {
            if (m_bDestroyed)
            {
                return null;
            }
            if (m_strFolder == null)
            {
                return m_oSingleAsset != null && m_oSingleAsset.name == name && (type == null || type.IsInstanceOfType(m_oSingleAsset)) ? m_oSingleAsset : null;
            }
            Object obj = AssetFiles.Load(m_strFolder, name, type);
            if (obj != null && !m_lisLoaded.Contains(obj))
            {
                m_lisLoaded.Add(obj);
            }
            return obj;
        }

        // Frees the bundle; with unloadAllLoadedObjects its loaded assets are destroyed too.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object obj in m_lisLoaded)
                {
                    AssetFiles.Forget(obj);
                    EngineLoop.DestroyNow(obj);
                }
            }
            m_lisLoaded.Clear();
            m_oSingleAsset = null;
            m_strFolder = null;
            m_bDestroyed = true;
        }
    }
}
