using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Utilities
{
    /// <summary>
    /// Reads and writes a config file of sections and keys:
    ///     [section]
    ///     key = value
    /// Blank lines and lines starting with ';' or '#' are skipped; keys before the first section
    /// belong to the section "". Sections and keys keep the order they were read or set in.
    /// </summary>
    public class ConfFileReader
    {
        private List<string> m_lisSections = new List<string>();
        private Dictionary<string, List<string>> m_dicKeyOrder = new Dictionary<string, List<string>>();
        private Dictionary<string, Dictionary<string, string>> m_dicValues = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Reads the file from its bytes (UTF-8, with or without a byte order mark).
        /// </summary>
        public void Load(byte[] content)
        {
            LoadStr(new UTF8Encoding(false).GetString(content).TrimStart('\uFEFF'));
        }

        /// <summary>
        /// Reads the file from its text; whatever was loaded before is dropped.
        /// </summary>
        public void LoadStr(string strContent)
        {
            m_lisSections.Clear();
            m_dicKeyOrder.Clear();
            m_dicValues.Clear();

            string strSection = string.Empty;
            string[] arrLines = strContent.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < arrLines.Length; i++)
            {
                string strLine = arrLines[i].Trim();
                if (strLine.Length == 0 || strLine[0] == ';' || strLine[0] == '#')
                {
                    continue;
                }
                if (strLine[0] == '[' && strLine[strLine.Length - 1] == ']')
                {
                    strSection = strLine.Substring(1, strLine.Length - 2).Trim();
                    AddSection(strSection);
                    continue;
                }
                int iEqual = strLine.IndexOf('=');
                if (iEqual <= 0)
                {
                    continue;
                }
                SetString(strSection, strLine.Substring(0, iEqual).Trim(), strLine.Substring(iEqual + 1).Trim());
            }
        }

        public string GetString(string strSection, string strKey, string strDefault)
        {
            Dictionary<string, string> dicKeys;
            string strValue;
            if (m_dicValues.TryGetValue(strSection, out dicKeys) && dicKeys.TryGetValue(strKey, out strValue))
            {
                return strValue;
            }
            return strDefault;
        }

        /// <summary>
        /// The value as a whole number; the default when the key is missing or not a number.
        /// </summary>
        public int GetInt(string strSection, string strKey, int iDefault)
        {
            int iValue;
            if (int.TryParse(GetString(strSection, strKey, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out iValue))
            {
                return iValue;
            }
            return iDefault;
        }

        /// <summary>
        /// The value as a number with a decimal point; the default when the key is missing or not a number.
        /// </summary>
        public float GetFloat(string strSection, string strKey, float fDefault)
        {
            float fValue;
            if (float.TryParse(GetString(strSection, strKey, null), NumberStyles.Float, CultureInfo.InvariantCulture, out fValue))
            {
                return fValue;
            }
            return fDefault;
        }

        public void SetString(string strSection, string strKey, string strValue)
        {
            AddSection(strSection);
            if (!m_dicValues[strSection].ContainsKey(strKey))
            {
                m_dicKeyOrder[strSection].Add(strKey);
            }
            m_dicValues[strSection][strKey] = strValue;
        }

        public void SetInt(string strSection, string strKey, int iValue)
        {
            SetString(strSection, strKey, iValue.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The whole file as text, in the format LoadStr reads.
        /// </summary>
        public string GetSerialString()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < m_lisSections.Count; i++)
            {
                string strSection = m_lisSections[i];
                if (strSection.Length > 0)
                {
                    sb.Append('[').Append(strSection).Append("]\n");
                }
                List<string> lisKeys = m_dicKeyOrder[strSection];
                for (int j = 0; j < lisKeys.Count; j++)
                {
                    sb.Append(lisKeys[j]).Append('=').Append(m_dicValues[strSection][lisKeys[j]]).Append('\n');
                }
            }
            return sb.ToString();
        }

        private void AddSection(string strSection)
        {
            if (m_dicValues.ContainsKey(strSection))
            {
                return;
            }
            // Keys outside any section are written first, so that they read back outside it.
            if (strSection.Length == 0)
            {
                m_lisSections.Insert(0, strSection);
            }
            else
            {
                m_lisSections.Add(strSection);
            }
            m_dicKeyOrder[strSection] = new List<string>();
            m_dicValues[strSection] = new Dictionary<string, string>();
        }
    }
}
