using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Happy_BuYu.Game;
using Happy_BuYu.Lobby;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The player's input and screen as plain lines:
    ///   click &lt;path&gt;          NGUI click on the object at that scene path (path#n: the n-th of same-named ones)
    ///   type &lt;path&gt; &lt;text&gt;    the text of the UIInput at that path
    ///   key &lt;KeyCode&gt;          presses a key for one frame
    ///   wait &lt;n&gt;[s|f]         lets n seconds (or n frames with "f") of the game pass
    ///   point &lt;x&gt; &lt;y&gt;       moves the pointer to that screen point (pixels from the bottom left)
    ///   press / release       holds / lets go of the left mouse button (each takes a frame)
    ///   slide &lt;path&gt; &lt;v&gt;    sets the UISlider at that path to v (0 to 1), as a drag does
    ///   pause / resume        the app goes to the background / comes back (OnApplicationPause)
    ///   show                  the active panels: their labels' text, sprites' names and buttons;
    ///                         the screen's size and the screen points of the islands and fish
    ///   quit
    /// A path runs from a root object ("BY_LobbyUI/2dCamera/Anchor_Center/..."); when no root
    /// starts it, the active object whose path ends with it is taken.
    /// </summary>
    public class PlayerConsole
    {
        private TextWriter m_output;
        private int m_iWaitFrames = 0;
        private float m_fWaitUntil = -1f;
        private List<KeyCode> m_lisPressedKeys = new List<KeyCode>();
        private bool m_bQuit = false;

        public PlayerConsole(TextWriter output)
        {
            m_output = output;
        }

        public bool QuitRequested
        {
            get { return m_bQuit; }
        }

        /// <summary>
        /// True while a wait command has frames or game time left.
        /// </summary>
        public bool IsWaiting
        {
            get { return m_iWaitFrames > 0 || (m_fWaitUntil >= 0f && Time.time < m_fWaitUntil); }
        }

        /// <summary>
        /// Called after every frame: releases the keys pressed for one frame and counts waits down.
        /// </summary>
        public void AfterFrame()
        {
            foreach (KeyCode key in m_lisPressedKeys)
            {
                Input.ReleaseKey(key);
            }
            m_lisPressedKeys.Clear();
            if (m_iWaitFrames > 0)
            {
                m_iWaitFrames--;
            }
            if (m_fWaitUntil >= 0f && Time.time >= m_fWaitUntil)
            {
                m_fWaitUntil = -1f;
            }
        }

        public void Execute(string strLine)
        {
            string strTrim = strLine.Trim();
            if (strTrim.Length == 0 || strTrim.StartsWith("#"))
            {
                return;
            }
            int iSpace = strTrim.IndexOf(' ');
            string strCommand = iSpace < 0 ? strTrim : strTrim.Substring(0, iSpace);
            string strArgs = iSpace < 0 ? string.Empty : strTrim.Substring(iSpace + 1).Trim();
            m_output.WriteLine("> " + strTrim);
            switch (strCommand)
            {
                case "click":
                    Click(strArgs);
                    break;
                case "type":
                    Type(strArgs);
                    break;
                case "key":
                    Key(strArgs);
                    break;
                case "wait":
                    Wait(strArgs);
                    break;
                case "point":
                    Point(strArgs);
                    break;
                case "press":
                case "release":
                    Input.SetMouseButton(0, strCommand == "press");
                    m_iWaitFrames = Math.Max(m_iWaitFrames, 1);
                    break;
                case "slide":
                    Slide(strArgs);
                    break;
                case "pause":
                case "resume":
                    EngineLoop.SendApplicationPause(strCommand == "pause");
                    break;
                case "show":
                    m_output.Write(Show());
                    break;
                case "quit":
                    m_bQuit = true;
                    break;
                default:
                    m_output.WriteLine("unknown command: " + strCommand + " (click, type, key, wait, point, press, release, slide, pause, resume, show, quit)");
                    break;
            }
            m_output.Flush();
        }

        private void Click(string strPath)
        {
            GameObject go = FindObject(strPath);
            if (go == null)
            {
                m_output.WriteLine("no active object at " + strPath);
                return;
            }
            if (!UICamera.Click(go))
            {
                m_output.WriteLine(ObjectPath(go.transform) + " can't be clicked (no enabled collider)");
            }
        }

        private void Type(string strArgs)
        {
            int iSpace = strArgs.IndexOf(' ');
            string strPath = iSpace < 0 ? strArgs : strArgs.Substring(0, iSpace);
            string strText = iSpace < 0 ? string.Empty : strArgs.Substring(iSpace + 1);
            GameObject go = FindObject(strPath);
            UIInput input = go == null ? null : go.GetComponent<UIInput>();
            if (input == null)
            {
                m_output.WriteLine("no active input at " + strPath);
                return;
            }
            input.value = strText;
        }

        private void Key(string strKey)
        {
            KeyCode key;
            if (!Enum.TryParse<KeyCode>(strKey, true, out key))
            {
                m_output.WriteLine("no key " + strKey);
                return;
            }
            Input.PressKey(key);
            m_lisPressedKeys.Add(key);
            m_iWaitFrames = Math.Max(m_iWaitFrames, 1);
        }

        private void Point(string strArgs)
        {
            string[] arrArgs = strArgs.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            float fX, fY;
            if (arrArgs.Length != 2 || !float.TryParse(arrArgs[0], NumberStyles.Float, CultureInfo.InvariantCulture, out fX)
                || !float.TryParse(arrArgs[1], NumberStyles.Float, CultureInfo.InvariantCulture, out fY))
            {
                m_output.WriteLine("point needs a screen point: point <x> <y>");
                return;
            }
            Input.SetMousePosition(fX, fY);
        }

        private void Slide(string strArgs)
        {
            int iSpace = strArgs.LastIndexOf(' ');
            string strPath = iSpace < 0 ? strArgs : strArgs.Substring(0, iSpace);
            GameObject go = FindObject(strPath);
            UISlider slider = go == null ? null : go.GetComponent<UISlider>();
            float fValue;
            if (slider == null)
            {
                m_output.WriteLine("no active slider at " + strPath);
            }
            else if (iSpace < 0 || !float.TryParse(strArgs.Substring(iSpace + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out fValue))
            {
                m_output.WriteLine("slide needs a value from 0 to 1: slide <path> <value>");
            }
            else
            {
                slider.value = fValue;
            }
        }

        private void Wait(string strAmount)
        {
            bool bFrames = strAmount.EndsWith("f");
            string strNumber = strAmount.TrimEnd('f', 's').Trim();
            float fAmount;
            if (!float.TryParse(strNumber, NumberStyles.Float, CultureInfo.InvariantCulture, out fAmount) || fAmount < 0f)
            {
                m_output.WriteLine("wait needs seconds (2, 0.5s) or frames (10f)");
                return;
            }
            if (bFrames)
            {
                m_iWaitFrames = (int)fAmount;
            }
            else
            {
                m_fWaitUntil = Time.time + fAmount;
            }
        }

        /// <summary>
        /// The active panels below the scene's UI roots, each with the active labels, inputs,
        /// sprites and buttons it holds (those of panels below it are listed under those panels).
        /// </summary>
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            List<UIPanel> lisPanels = new List<UIPanel>();
            foreach (Transform root in UIRoots())
            {
                foreach (UIPanel panel in root.GetComponentsInChildren<UIPanel>())
                {
                    if (panel.gameObject.activeInHierarchy)
                    {
                        lisPanels.Add(panel);
                    }
                }
            }
            lisPanels.Sort((a, b) => string.CompareOrdinal(ObjectPath(a.transform), ObjectPath(b.transform)));
            sb.AppendLine("screen: " + Application.loadedLevelName + ", " + lisPanels.Count + " active panel(s)");
            foreach (UIPanel panel in lisPanels)
            {
                sb.AppendLine("panel " + ObjectPath(panel.transform));
                ShowNode(sb, panel, panel.transform, string.Empty);
            }
            ShowPointTargets(sb);
            return sb.ToString();
        }

        /// <summary>
        /// The screen's size and where the objects that the game hit-tests with the pointer stand
        /// on it: the lobby's islands (BY_LbIslandPanel) and the game's fish, those of the little
        /// game too (BY_GunBase, BY_SmallGameFish: the middle of their collision points).
        /// </summary>
        private static void ShowPointTargets(StringBuilder sb)
        {
            sb.AppendLine("pointer: " + Screen.width + "x" + Screen.height + " screen, x from the left, y from the bottom");
            GameObject goCamera = GameObject.Find("MainCamera");
            Camera camera = goCamera == null ? null : goCamera.GetComponent<Camera>();
            if (Application.loadedLevelName == PlayerScenes.LOBBY_SCENE && camera != null)
            {
                foreach (int iRoomID in BY_LbIslandPanel.RoomIDArr)
                {
                    GameObject goIsland = GameObject.Find("island_" + iRoomID);
                    BoxCollider box = goIsland == null ? null : goIsland.GetComponent<BoxCollider>();
                    if (box != null && goIsland.activeInHierarchy)
                    {
                        AppendPoint(sb, "island " + goIsland.name, camera.WorldToScreenPoint(box.bounds.center));
                    }
                }
            }
            BY_GameContain gameContain = Camera.main == null ? null : Camera.main.GetComponent<BY_GameContain>();
            if (Application.loadedLevelName == PlayerScenes.GAME_SCENE && gameContain != null)
            {
                foreach (BY_FishBase fish in gameContain.GetFishs())
                {
                    List<CollisionPoint> lisPoints = fish.GetCollision();
                    if (fish.m_fishStatus != BY_FishBase.FishStatus.NORMAL_FISH_STATUS || lisPoints.Count == 0)
                    {
                        continue;
                    }
                    Vector3 vec3Middle = Vector3.zero;
                    foreach (CollisionPoint point in lisPoints)
                    {
                        vec3Middle += new Vector3(point.x, point.y, 0f);
                    }
                    AppendPoint(sb, "fish " + fish.m_iMainID + "." + fish.m_iSubID + " type " + fish.m_iFishType, vec3Middle / lisPoints.Count);
                }
            }
        }

        // One target on the screen; those off it are left out.
        private static void AppendPoint(StringBuilder sb, string strWhat, Vector3 vec3Screen)
        {
            if (vec3Screen.x >= 0f && vec3Screen.x <= Screen.width && vec3Screen.y >= 0f && vec3Screen.y <= Screen.height)
            {
                sb.AppendLine("  " + strWhat + ": " + (int)vec3Screen.x + " " + (int)vec3Screen.y);
            }
        }

        /// <summary>
        /// The active UI roots of the loaded scene (PlayerScenes.UIRootNames).
        /// </summary>
        private static List<Transform> UIRoots()
        {
            List<Transform> lisRoots = new List<Transform>();
            foreach (string strName in PlayerScenes.UIRootNames(Application.loadedLevelName))
            {
                GameObject go = GameObject.Find("/" + strName);
                if (go != null)
                {
                    lisRoots.Add(go.transform);
                }
            }
            return lisRoots;
        }

        private static void ShowNode(StringBuilder sb, UIPanel panel, Transform t, string strRelPath)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            if (t != panel.transform && t.GetComponent<UIPanel>() != null)
            {
                return;
            }
            string strName = strRelPath.Length == 0 ? "." : strRelPath;
            UIInput input = t.GetComponent<UIInput>();
            UILabel label = t.GetComponent<UILabel>();
            UISprite sprite = t.GetComponent<UISprite>();
            if (input != null)
            {
                sb.AppendLine("  input  " + strName + ": \"" + Escape(input.value) + "\"");
            }
            else if (label != null)
            {
                sb.AppendLine("  label  " + strName + ": \"" + Escape(label.text) + "\"");
            }
            if (sprite != null)
            {
                sb.AppendLine("  sprite " + strName + ": " + sprite.spriteName);
            }
            Collider collider = t.GetComponent<Collider>();
            if (t.GetComponent<UIButton>() != null || collider != null)
            {
                bool bEnabled = collider != null && collider.enabled;
                sb.AppendLine("  button " + strName + (bEnabled ? string.Empty : " (disabled)"));
            }
            foreach (Transform child in t)
            {
                ShowNode(sb, panel, child, strRelPath.Length == 0 ? child.name : strRelPath + "/" + child.name);
            }
        }

        private static string Escape(string strText)
        {
            return (strText ?? string.Empty).Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\"", "\\\"");
        }

        /// <summary>
        /// The object's path from its root, names joined by '/'.
        /// </summary>
        public static string ObjectPath(Transform t)
        {
            string strPath = t.name;
            for (Transform p = t.parent; p != null; p = p.parent)
            {
                strPath = p.name + "/" + strPath;
            }
            return strPath;
        }

        /// <summary>
        /// The active object at the path from a root, else the active object below the scene's UI
        /// roots whose path ends with it (the first by path).
        /// </summary>
        public static GameObject FindObject(string strPath)
        {
            strPath = strPath.Trim().Trim('/');
            // "path#n": the n-th active object at that path, for entries cloned under one name
            int iHash = strPath.LastIndexOf('#');
            int iNth;
            if (iHash > 0 && int.TryParse(strPath.Substring(iHash + 1), out iNth) && iNth > 0)
            {
                return FindNth(strPath.Substring(0, iHash), iNth);
            }
            if (strPath.Length == 0)
            {
                return null;
            }
            GameObject go = GameObject.Find("/" + strPath);
            if (go != null)
            {
                return go;
            }
            string strSuffix = "/" + strPath;
            GameObject goFound = null;
            string strFoundPath = null;
            foreach (Transform root in UIRoots())
            {
                foreach (Transform t in root.GetComponentsInChildren<Transform>())
                {
                    string strFull = ObjectPath(t);
                    if (t.gameObject.activeInHierarchy && strFull.EndsWith(strSuffix)
                        && (strFoundPath == null || string.CompareOrdinal(strFull, strFoundPath) < 0))
                    {
                        goFound = t.gameObject;
                        strFoundPath = strFull;
                    }
                }
            }
            return goFound;
        }

        private static GameObject FindNth(string strPath, int iNth)
        {
            string strSuffix = "/" + strPath.Trim('/');
            foreach (Transform root in UIRoots())
            {
                foreach (Transform t in root.GetComponentsInChildren<Transform>())
                {
                    if (t.gameObject.activeInHierarchy && ("/" + ObjectPath(t)).EndsWith(strSuffix) && --iNth == 0)
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }
    }
}
