// Part of the stand-in for the Unity engine: the base of textures (sizes only; nothing is drawn).
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_iWidth;
        internal int m_iHeight;

        public virtual int width
        {
            get { return m_iWidth; }
            set { m_iWidth = value; }
        }

        public virtual int height
        {
            get { return m_iHeight; }
            set { m_iHeight = value; }
        }
    }
}
