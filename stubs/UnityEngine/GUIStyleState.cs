// Part of the stand-in for the Unity engine: the look of a GUIStyle in one state (nothing is drawn).
namespace UnityEngine
{
    public sealed class GUIStyleState
    {
        private Texture2D m_background;
        private Color m_colText = Color.black;

        public Texture2D background
        {
            get { return m_background; }
            set { m_background = value; }
        }

        public Color textColor
        {
            get { return m_colText; }
            set { m_colText = value; }
        }
    }
}
