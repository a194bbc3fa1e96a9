// Part of the stand-in for the Unity engine: an animation clip. Its curves are not shipped; it keeps the name, length
// and wrap mode that the Animation component's time model uses (length 1 s unless set).
namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        internal float m_fLength = 1f;
        internal WrapMode m_eWrapMode = WrapMode.Default;

        public AnimationClip()
        {
        }

        public float length
        {
            get { return m_fLength; }
            set { m_fLength = value < 0f ? 0f : value; }
        }

        public WrapMode wrapMode
        {
            get { return m_eWrapMode; }
            set { m_eWrapMode = value; }
        }
    }
}
