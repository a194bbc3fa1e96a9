// Part of the stand-in for the Unity engine: a text or binary file loaded as an asset.
using System;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private byte[] m_byBytes = new byte[0];
        private string m_strText;

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_byBytes = bytes ?? new byte[0];
        }

        public byte[] bytes
        {
            // Returns the stored array itself, while Unity hands out a new copy on each read, so
            // changing it here changes this asset.
            get { return m_byBytes; }
        }

        public string text
        {
            get
            {
                if (m_strText == null)
                {
                    int iStart = m_byBytes.Length >= 3 && m_byBytes[0] == 0xEF && m_byBytes[1] == 0xBB && m_byBytes[2] == 0xBF ? 3 : 0;
                    m_strText = Encoding.UTF8.GetString(m_byBytes, iStart, m_byBytes.Length - iStart);
                }
                return m_strText;
            }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
