// Part of the stand-in for the Unity engine: assets under <Application.dataPath>/Resources (formats: see AssetFiles).
using System;

namespace UnityEngine
{
    public static class Resources
    {
        internal static string Folder
        {
            get { return Application.dataPath + "/Resources"; }
        }

        public static Object Load(string path)
        {
            return AssetFiles.Load(Folder, path, null);
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return AssetFiles.Load(Folder, path, systemTypeInstance);
        }

        // Unloads the loaded assets that nothing references any more.
        public static AsyncOperation UnloadUnusedAssets()
        {
            AssetFiles.UnloadUnused();
            AsyncOperation op = new AsyncOperation();
            op.m_bDone = true;
            return op;
        }
    }
}
