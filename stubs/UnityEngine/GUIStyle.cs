// Part of the stand-in for the Unity engine: the look of immediate-mode GUI controls (nothing is drawn).
namespace UnityEngine
{
    public sealed class GUIStyle
    {
        private GUIStyleState m_normal = new GUIStyleState();
        private int m_iFontSize;

        public GUIStyle()
        {
        }

        public static GUIStyle none { get { return new GUIStyle(); } }

        public GUIStyleState normal
        {
            get { return m_normal; }
            set { m_normal = value; }
        }

        // 0 means the font's own size.
        public int fontSize
        {
            get { return m_iFontSize; }
            set { m_iFontSize = value; }
        }
    }
}
