using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The player's input and screen as plain lines:
    ///   click &lt;path&gt;          NGUI click on the object at that scene path (path#n: the n-th of same-named ones)
    ///   type &lt;path&gt; &lt;text&gt;    the text of the UIInput at that path
    ///   key &lt;KeyCode&gt;          presses a key for one frame
    ///   wait &lt;n&gt;[s|f]         lets n seconds (or n frames with "f") of the game pass
    ///   show                  the active panels: their labels' text, sprites' names and buttons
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
                case "show":
                    m_output.Write(Show());
                    break;
                case "quit":
                    m_bQuit = true;
                    break;
                default:
                    m_output.WriteLine("unknown command: " + strCommand + " (click, type, key, wait, show, quit)");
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
            return sb.ToString();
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
