// Part of the stand-in for the Unity engine: small persistent settings, kept in
// <persistentDataPath>/playerprefs.txt (one "i|f|s<TAB>key<TAB>value" line each, escaped), read when first used.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Values are kept in a text file rather than in the platform store Unity uses, such as the
    /// registry on Windows. This class also has no GetFloat or SetFloat, unlike Unity, although
    /// float lines in the file are still loaded and written back by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly object s_lock = new object();
        private static Dictionary<string, object> s_dicValues;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); }
        }

        internal static void ForgetCache()
        {
            lock (s_lock)
            {
                s_dicValues = null;
            }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_dicValues == null)
                {
                    s_dicValues = new Dictionary<string, object>();
                    Load(s_dicValues);
                }
                return s_dicValues;
            }
        }

        private static void Load(Dictionary<string, object> dic)
        {
            string strPath = FilePath;
            if (!File.Exists(strPath))
            {
                return;
            }
            foreach (string strLine in File.ReadAllLines(strPath, Encoding.UTF8))
            {
                string[] parts = strLine.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string strKey = Unescape(parts[1]);
                string strValue = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i":
                        int iValue;
                        if (int.TryParse(strValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out iValue))
                        {
                            dic[strKey] = iValue;
                        }
                        break;
                    case "f":
                        float fValue;
                        if (float.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out fValue))
                        {
                            dic[strKey] = fValue;
                        }
                        break;
                    case "s":
                        dic[strKey] = strValue;
                        break;
                }
            }
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    i++;
                    switch (s[i])
                    {
                        case 't': sb.Append('\t'); break;
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        default: sb.Append(s[i]); break;
                    }
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        public static void Save()
        {
            lock (s_lock)
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, object> kv in Values)
                {
                    string strType;
                    string strValue;
                    if (kv.Value is int)
                    {
                        strType = "i";
                        strValue = ((int)kv.Value).ToString(CultureInfo.InvariantCulture);
                    }
                    else if (kv.Value is float)
                    {
                        strType = "f";
                        strValue = ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        strType = "s";
                        strValue = (string)kv.Value;
                    }
                    sb.Append(strType).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(strValue)).Append('\n');
                }
                File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
            }
        }

        public static void SetInt(string key, int value)
        {
            lock (s_lock)
            {
                Values[key] = value;
            }
        }

        public static void SetString(string key, string value)
        {
            lock (s_lock)
            {
                Values[key] = value ?? "";
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            lock (s_lock)
            {
                object value;
                return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
            }
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            lock (s_lock)
            {
                object value;
                return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
            }
        }

        public static bool HasKey(string key)
        {
            lock (s_lock)
            {
                return Values.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (s_lock)
            {
                Values.Remove(key);
            }
        }

        public static void DeleteAll()
        {
            lock (s_lock)
            {
                Values.Clear();
            }
        }
    }
}
