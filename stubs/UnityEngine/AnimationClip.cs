// Part of the stand-in for the Unity engine: an animation clip. Its curves are not shipped; it keeps the name, length
// and wrap mode that the Animation component's time model uses (length 1 s unless set).
namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        internal float m_fLength = 1f;
        internal float m_fFrameRate = 30f;
        internal WrapMode m_eWrapMode = WrapMode.Default;
        internal bool m_bLegacy = true;

        public AnimationClip()
        {
        }

        public float length
        {
            get { return m_fLength; }
            set { m_fLength = value < 0f ? 0f : value; }
        }

        public float frameRate
        {
            get { return m_fFrameRate; }
            set { m_fFrameRate = value; }
        }

        public WrapMode wrapMode
        {
            get { return m_eWrapMode; }
            set { m_eWrapMode = value; }
        }

        public bool legacy
        {
            get { return m_bLegacy; }
            set { m_bLegacy = value; }
        }
    }
}
