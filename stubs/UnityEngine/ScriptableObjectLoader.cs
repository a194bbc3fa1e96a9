// Part of the stand-in for the Unity engine: reads a ScriptableObject asset from a plain text file (.asset).
//
// Format:
//   # a comment                         blank lines and lines starting with '#' are skipped
//   !TypeName                           the first line: the ScriptableObject class (simple or full name)
//   field = value                       a public or [SerializeField] field; values as in AssetValueParser:
//                                       numbers, bools, enums, strings (bare to the end of the line, or "quoted"),
//                                       (x y z) vectors, #RRGGBBAA colors, [a, b, c] lists and arrays,
//                                       res:path for another asset from Resources
//   field[] = value                     appends one element to a list or array field
//   field {                             a nested [Serializable] object: its fields follow, up to "}"
//   }
//   field[] {                           appends one [Serializable] object to a list or array field
//   }
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class ScriptableObjectLoader
    {
        private const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static ScriptableObject Load(string text, string fileName, Type wanted)
        {
            string[] lines = text.Replace("\r", "").Split('\n');
            int i = 0;
            string strTypeName = null;
            for (; i < lines.Length; i++)
            {
                string s = lines[i].Trim();
                if (s.Length == 0 || s.StartsWith("#"))
                {
                    continue;
                }
                if (s.StartsWith("!"))
                {
                    strTypeName = s.Substring(1).Trim();
                    i++;
                }
                break;
            }
            Type type = strTypeName == null ? wanted : EngineLoop.FindType(strTypeName, typeof(ScriptableObject));
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError(fileName + ": no ScriptableObject type " + (strTypeName ?? "given"));
                return null;
            }
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            ReadBlock(so, lines, ref i, fileName);
            ScriptMessages.Call(so, "Awake");
            ScriptMessages.Call(so, "OnEnable");
            return so;
        }

        private static void ReadBlock(object target, string[] lines, ref int i, string fileName)
        {
            for (; i < lines.Length; i++)
            {
                string s = lines[i].Trim();
                if (s.Length == 0 || s.StartsWith("#"))
                {
                    continue;
                }
                if (s == "}")
                {
                    return;
                }
                try
                {
                    if (s.EndsWith("{") && s.IndexOf('=') < 0)
                    {
                        string strField = s.Substring(0, s.Length - 1).Trim();
                        bool bAppend = strField.EndsWith("[]");
                        if (bAppend)
                        {
                            strField = strField.Substring(0, strField.Length - 2).Trim();
                        }
                        FieldInfo fi = FindField(target.GetType(), strField);
                        Type tObj = bAppend ? ElementType(fi.FieldType) : fi.FieldType;
                        // Unity serializes a nested custom class only if it is marked
                        // [Serializable]; no such check is made here, so any class Activator can
                        // construct is filled.
                        object child = Activator.CreateInstance(tObj, true);
                        i++;
                        ReadBlock(child, lines, ref i, fileName);
                        if (bAppend)
                        {
                            Append(target, fi, child);
                        }
                        else
                        {
                            fi.SetValue(target, child);
                        }
                        continue;
                    }
                    int iEq = s.IndexOf('=');
                    if (iEq <= 0)
                    {
                        Debug.LogError(fileName + "(" + (i + 1) + "): expected field = value");
                        continue;
                    }
                    string strName = s.Substring(0, iEq).Trim();
                    string strValue = s.Substring(iEq + 1).Trim();
                    bool bAdd = strName.EndsWith("[]");
                    if (bAdd)
                    {
                        strName = strName.Substring(0, strName.Length - 2).Trim();
                    }
                    FieldInfo field = FindField(target.GetType(), strName);
                    if (bAdd)
                    {
                        Append(target, field, AssetValueParser.Parse(strValue, ElementType(field.FieldType), ResolveRef));
                    }
                    else
                    {
                        field.SetValue(target, AssetValueParser.Parse(strValue, field.FieldType, ResolveRef));
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(fileName + "(" + (i + 1) + "): " + (e.InnerException ?? e).Message);
                }
            }
        }

        private static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo fi = t.GetField(name, FLAGS | BindingFlags.DeclaredOnly);
                // Unity serializes no field marked [NonSerialized] and no readonly field; this
                // check lets both through, so a line naming such a field still sets it.
                if (fi != null && (fi.IsPublic || fi.IsDefined(typeof(SerializeField), true)))
                {
                    return fi;
                }
            }
            throw new MissingFieldException(type.Name, name);
        }

        private static Type ElementType(Type t)
        {
            if (t.IsArray)
            {
                return t.GetElementType();
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return t.GetGenericArguments()[0];
            }
            throw new ArgumentException(t.Name + " is not a list or an array");
        }

        private static void Append(object target, FieldInfo fi, object value)
        {
            object current = fi.GetValue(target);
            if (fi.FieldType.IsArray)
            {
                Array old = current as Array;
                int n = old == null ? 0 : old.Length;
                Array arr = Array.CreateInstance(fi.FieldType.GetElementType(), n + 1);
                if (old != null)
                {
                    Array.Copy(old, arr, n);
                }
                arr.SetValue(value, n);
                fi.SetValue(target, arr);
                return;
            }
            IList lis = current as IList;
            if (lis == null)
            {
                lis = (IList)Activator.CreateInstance(fi.FieldType);
                fi.SetValue(target, lis);
            }
            lis.Add(value);
        }

        private static object ResolveRef(string text, Type type)
        {
            if (text.StartsWith("res:"))
            {
                return Resources.Load(text.Substring(4).Trim(), type);
            }
            return null;
        }
    }
}
