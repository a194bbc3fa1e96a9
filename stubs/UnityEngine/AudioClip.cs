// Part of the stand-in for the Unity engine: a sound clip. No sound data is shipped: a clip keeps its name, length
// (1 s unless set), frequency and channels, which AudioSource's time model uses.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal float m_fLength = 1f;
        internal int m_iFrequency = 44100;
        internal int m_iChannels = 2;

        // A blank placeholder, as the asset loader makes for missing sounds.
        internal AudioClip()
        {
        }

        public float length
        {
            get { return m_fLength; }
            set { m_fLength = value < 0f ? 0f : value; }
        }

        public int frequency { get { return m_iFrequency; } }
        public int channels { get { return m_iChannels; } }
        public int samples { get { return (int)(m_fLength * m_iFrequency); } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_iChannels = channels;
            clip.m_iFrequency = frequency;
            clip.m_fLength = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return clip;
        }
    }
}
