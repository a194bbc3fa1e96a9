// Part of the stand-in for the Unity engine: the look of immediate-mode GUI controls (nothing is drawn).
namespace UnityEngine
{
    public sealed class GUIStyle
    {
        private GUIStyleState m_normal = new GUIStyleState();
        private GUIStyleState m_hover = new GUIStyleState();
        private GUIStyleState m_active = new GUIStyleState();
        private int m_iFontSize;
        private string m_strName = string.Empty;

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            m_normal.background = other.m_normal.background;
            m_normal.textColor = other.m_normal.textColor;
            m_hover.background = other.m_hover.background;
            m_hover.textColor = other.m_hover.textColor;
            m_active.background = other.m_active.background;
            m_active.textColor = other.m_active.textColor;
            m_iFontSize = other.m_iFontSize;
            m_strName = other.m_strName;
        }

        public static GUIStyle none { get { return new GUIStyle(); } }

        public string name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        public GUIStyleState normal
        {
            get { return m_normal; }
            set { m_normal = value; }
        }

        public GUIStyleState hover
        {
            get { return m_hover; }
            set { m_hover = value; }
        }

        public GUIStyleState active
        {
            get { return m_active; }
            set { m_active = value; }
        }

        // 0 means the font's own size.
        public int fontSize
        {
            get { return m_iFontSize; }
            set { m_iFontSize = value; }
        }
    }
}
