// Part of the stand-in for the Unity engine: a sound clip. No sound data is shipped: a clip keeps its name and its
// length (1 s unless set), which AudioSource's time model uses.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal float m_fLength = 1f;

        // A blank placeholder, as the asset loader makes for missing sounds.
        internal AudioClip()
        {
        }

        public float length
        {
            get { return m_fLength; }
            set { m_fLength = value < 0f ? 0f : value; }
        }
    }
}
