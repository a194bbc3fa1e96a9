// Part of the stand-in for the Unity engine: the running player (paths, platform, levels, quitting).
// dataPath, persistentDataPath and platform are settings the Player and tests may change.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static string s_strLoadedLevelName = "";
        internal static int s_iLoadedLevel = -1;
        private static string s_strDataPath;
        private static string s_strPersistentDataPath;

        // <current directory>/Data unless set.
        public static string dataPath
        {
            get { return s_strDataPath ?? Path.Combine(Directory.GetCurrentDirectory(), "Data").Replace('\\', '/'); }
            set { s_strDataPath = value; }
        }

        // <user home>/.config/HappyBuYu (or the temp folder) unless set; made when first asked for.
        public static string persistentDataPath
        {
            get
            {
                if (s_strPersistentDataPath == null)
                {
                    string strHome = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    string strBase = string.IsNullOrEmpty(strHome) ? Path.GetTempPath() : Path.Combine(strHome, ".config");
                    s_strPersistentDataPath = Path.Combine(strBase, "HappyBuYu").Replace('\\', '/');
                }
                Directory.CreateDirectory(s_strPersistentDataPath);
                return s_strPersistentDataPath;
            }
            set { s_strPersistentDataPath = value; }
        }

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static bool isPlaying { get; set; } = true;

        public static bool runInBackground { get; set; }

        public static int targetFrameRate { get; set; } = -1;

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        // ---- levels ----

        public static string loadedLevelName
        {
            get { return s_strLoadedLevelName; }
        }

        public static bool isLoadingLevel
        {
            get { return EngineLoop.IsLoadingLevel; }
        }

        // The level is loaded at the start of the next frame, as Unity does.
        public static void LoadLevel(string name)
        {
            EngineLoop.RequestLoadLevel(name);
        }

        // ---- quitting ----

        // The player quits at the end of the frame, after OnApplicationQuit (which may CancelQuit).
        public static void Quit()
        {
            EngineLoop.RequestQuit();
        }

        public static void CancelQuit()
        {
            EngineLoop.CancelQuit();
        }

        // ---- outside ----

        // No browser here: the URL is logged.
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        // Nothing is drawn: the screenshot is an empty file under persistentDataPath (or the given path).
        public static void CaptureScreenshot(string filename)
        {
            CaptureScreenshot(filename, 0);
        }

        public static void CaptureScreenshot(string filename, int superSize)
        {
            try
            {
                string strPath = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
                string strDir = Path.GetDirectoryName(strPath);
                if (!string.IsNullOrEmpty(strDir))
                {
                    Directory.CreateDirectory(strDir);
                }
                File.WriteAllBytes(strPath, new byte[0]);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // ---- log callbacks ----
    }
}
