// Part of the stand-in for the Unity engine: builds a GameObject tree (a prefab) from a view file (.layout).
//
// Grammar, one node a line, two spaces of indent a level (the first line is the root, named as the file):
//   line      := indent name [ " : " item { " " item } ]        blank lines and lines starting with '#' are skipped
//   item      := Component | Component "(" field "=" value { "," field "=" value } ")" | attribute "=" value
//   Component := a component type's simple (or full) name in any loaded assembly: the game, NGUI, UnityEngine;
//                "Transform(...)" sets values on the node's transform
//   attribute := active (true/false) | layer (number) | tag | position (local, (x y z)) | rotation (local Euler, (x y z))
//                | scale (local, (x y z))
//   field     := a public or [SerializeField] field, or a public settable property, of the component
//   value     := see AssetValueParser: numbers, bools, enums, strings ("quoted" with commas/spaces), (x y z),
//                #RRGGBBAA, [a, b] lists, and references:
//                  @            the root node          @a/b   the node at that path below the root
//                               (gives the GameObject, its Transform, or its component of the field's type)
//                  res:path     an asset from Resources (a prefab gives its component of the field's type)
// Values are set once the whole tree is built, so references may point anywhere in the view.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    internal static class LayoutLoader
    {
        private class PendingValues
        {
            public object m_target;
            public string m_strComponent;
            public List<string> m_lisAssignments;
        }

        internal static GameObject Build(string text, string fileName)
        {
            List<GameObject> lisStack = new List<GameObject>();
            List<PendingValues> lisPending = new List<PendingValues>();
            GameObject goRoot = null;
            int iLineNo = 0;
            foreach (string strRawLine in text.Replace("\r", "").Split('\n'))
            {
                iLineNo++;
                string strTrim = strRawLine.Trim();
                if (strTrim.Length == 0 || strTrim.StartsWith("#"))
                {
                    continue;
                }
                int iIndent = 0;
                while (iIndent < strRawLine.Length && strRawLine[iIndent] == ' ')
                {
                    iIndent++;
                }
                int iLevel = iIndent / 2;
                string strName = strTrim;
                string strItems = "";
                int iColon = strTrim.IndexOf(" :");
                if (iColon >= 0)
                {
                    strName = strTrim.Substring(0, iColon).Trim();
                    strItems = strTrim.Substring(iColon + 2).Trim();
                }
                else if (strTrim.EndsWith(":"))
                {
                    strName = strTrim.TrimEnd(':').Trim();
                }
                GameObject go = new GameObject(strName);
                if (goRoot == null)
                {
                    goRoot = go;
                    lisStack.Add(go);
                }
                else
                {
                    if (iLevel < 1 || iLevel > lisStack.Count)
                    {
                        Debug.LogError(fileName + "(" + iLineNo + "): bad indent");
                        iLevel = Math.Max(1, Math.Min(iLevel, lisStack.Count));
                    }
                    GameObject goParent = lisStack[iLevel - 1];
                    go.transform.m_parent = goParent.transform;
                    goParent.transform.m_lisChildren.Add(go.transform);
                    lisStack.RemoveRange(iLevel, lisStack.Count - iLevel);
                    lisStack.Add(go);
                }
                foreach (string strItem in AssetValueParser.SplitTopLevel(strItems, ' '))
                {
                    if (strItem.Length == 0)
                    {
                        continue;
                    }
                    ReadItem(go, strItem, fileName, iLineNo, lisPending);
                }
            }
            if (goRoot == null)
            {
                return null;
            }
            AssetValueParser.RefResolver resolver = (strRef, type) => ResolveRef(goRoot, strRef, type, fileName);
            foreach (PendingValues pv in lisPending)
            {
                foreach (string strAssign in pv.m_lisAssignments)
                {
                    int iEq = strAssign.IndexOf('=');
                    if (iEq <= 0)
                    {
                        Debug.LogError(fileName + ": '" + strAssign + "' in " + pv.m_strComponent + " is not field=value");
                        continue;
                    }
                    string strField = strAssign.Substring(0, iEq).Trim();
                    string strValue = strAssign.Substring(iEq + 1).Trim();
                    try
                    {
                        if (!AssetValueParser.SetMember(pv.m_target, strField, strValue, resolver))
                        {
                            Debug.LogError(fileName + ": " + pv.m_strComponent + " has no field " + strField);
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(fileName + ": " + pv.m_strComponent + "." + strField + ": " + (e.InnerException ?? e).Message);
                    }
                }
            }
            if (!goRoot.m_bIsAsset)
            {
                EngineLoop.StartTree(goRoot);
            }
            return goRoot;
        }

        private static void ReadItem(GameObject go, string item, string fileName, int lineNo, List<PendingValues> lisPending)
        {
            int iParen = item.IndexOf('(');
            int iEq = item.IndexOf('=');
            if (iEq > 0 && (iParen < 0 || iEq < iParen))
            {
                string strKey = item.Substring(0, iEq).Trim();
                string strValue = item.Substring(iEq + 1).Trim();
                SetAttribute(go, strKey, strValue, fileName, lineNo);
                return;
            }
            string strType = iParen < 0 ? item : item.Substring(0, iParen);
            Type type = EngineLoop.FindType(strType, typeof(Component));
            if (type == null)
            {
                Debug.LogError(fileName + "(" + lineNo + "): no component type " + strType);
                return;
            }
            Component c = type == typeof(Transform) ? go.transform : go.AddComponentNoMessages(type);
            if (iParen >= 0)
            {
                string strArgs = item.Substring(iParen + 1, item.LastIndexOf(')') - iParen - 1);
                PendingValues pv = new PendingValues();
                pv.m_target = c;
                pv.m_strComponent = go.name + "." + strType;
                pv.m_lisAssignments = AssetValueParser.SplitTopLevel(strArgs, ',');
                pv.m_lisAssignments.RemoveAll(s => s.Length == 0);
                lisPending.Add(pv);
            }
        }

        private static void SetAttribute(GameObject go, string key, string value, string fileName, int lineNo)
        {
            try
            {
                switch (key)
                {
                    case "active":
                        go.m_bActiveSelf = (bool)AssetValueParser.Parse(value, typeof(bool), null);
                        break;
                    case "layer":
                        go.layer = int.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "tag":
                        go.tag = AssetValueParser.Unquote(value);
                        break;
                    case "position":
                        go.transform.localPosition = (Vector3)AssetValueParser.Parse(value, typeof(Vector3), null);
                        break;
                    case "rotation":
                        go.transform.localRotation = (Quaternion)AssetValueParser.Parse(value, typeof(Quaternion), null);
                        break;
                    case "scale":
                        go.transform.localScale = (Vector3)AssetValueParser.Parse(value, typeof(Vector3), null);
                        break;
                    default:
                        Debug.LogError(fileName + "(" + lineNo + "): unknown node attribute " + key);
                        break;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(fileName + "(" + lineNo + "): " + key + ": " + e.Message);
            }
        }

        private static object ResolveRef(GameObject root, string text, Type type, string fileName)
        {
            if (text.StartsWith("res:"))
            {
                string strPath = text.Substring(4).Trim();
                if (typeof(Component).IsAssignableFrom(type))
                {
                    GameObject goAsset = Resources.Load(strPath, typeof(GameObject)) as GameObject;
                    return goAsset == null ? null : (object)goAsset.GetComponent(type);
                }
                return Resources.Load(strPath, type);
            }
            string strNodePath = text.Substring(1).Trim().Trim('/');
            Transform t = root.transform;
            if (strNodePath.Length > 0)
            {
                t = root.transform.Find(strNodePath);
                if (t == null && strNodePath.StartsWith(root.name + "/"))
                {
                    t = root.transform.Find(strNodePath.Substring(root.name.Length + 1));
                }
                if (t == null && strNodePath == root.name)
                {
                    t = root.transform;
                }
            }
            if (t == null)
            {
                Debug.LogError(fileName + ": no node " + text);
                return null;
            }
            if (type == typeof(GameObject) || type == typeof(Object) || type == typeof(object))
            {
                return t.gameObject;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                Component c = t.gameObject.GetComponent(type);
                if (c == null)
                {
                    Debug.LogError(fileName + ": node " + text + " has no " + type.Name);
                }
                return c;
            }
            Debug.LogError(fileName + ": " + text + " can't be a " + type.Name);
            return null;
        }
    }
}
