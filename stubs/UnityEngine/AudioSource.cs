// Part of the stand-in for the Unity engine: a sound source. No sound plays; the source keeps the play position of its
// clip over real (unscaled) game time: a clip that does not loop stops at its end, and one-shots keep the
// source playing until the last of them ends. playOnAwake is kept but not acted on (engine components get no Awake here).
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        internal AudioClip m_clip;
        internal float m_fVolume = 1f;
        internal float m_fPitch = 1f;
        internal bool m_bLoop;
        internal bool m_bPlayOnAwake = true;
        internal float m_fSpatialBlend;
        internal bool m_bPlaying;
        internal bool m_bPaused;
        internal float m_fPosition;
        internal float m_fLastSync;
        internal float m_fOneShotsEnd = float.NegativeInfinity;

        public AudioClip clip
        {
            get { return m_clip; }
            set { m_clip = value; }
        }

        public float volume
        {
            get { return m_fVolume; }
            set { m_fVolume = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }

        public bool loop
        {
            get { return m_bLoop; }
            set { Sync(); m_bLoop = value; }
        }

        // 0 plays as a 2D sound, 1 fully as a 3D sound placed at the source.
        public float spatialBlend
        {
            get { return m_fSpatialBlend; }
            set { m_fSpatialBlend = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }

        public bool playOnAwake
        {
            get { return m_bPlayOnAwake; }
            set { m_bPlayOnAwake = value; }
        }

        public void Play()
        {
            if (m_clip == null)
            {
                return;
            }
            Sync();
            m_bPlaying = true;
            m_bPaused = false;
            m_fPosition = 0f;
        }

        public void Stop()
        {
            Sync();
            m_bPlaying = false;
            m_bPaused = false;
            m_fPosition = 0f;
            m_fOneShotsEnd = float.NegativeInfinity;
        }

        public void Pause()
        {
            Sync();
            m_bPaused = true;
        }

        public void UnPause()
        {
            Sync();
            m_bPaused = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        // Plays over whatever the source plays, without changing its clip.
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                return;
            }
            float fEnd = Time.unscaledTime + (m_fPitch > 0f ? clip.length / m_fPitch : 0f);
            if (fEnd > m_fOneShotsEnd)
            {
                m_fOneShotsEnd = fEnd;
            }
        }

        private void Sync()
        {
            float fNow = Time.unscaledTime;
            float fDelta = fNow - m_fLastSync;
            m_fLastSync = fNow;
            if (!m_bPlaying || m_bPaused || fDelta <= 0f || !isActiveAndEnabled || m_clip == null)
            {
                return;
            }
            m_fPosition += fDelta * m_fPitch;
            float fLength = m_clip.length;
            if (m_bLoop)
            {
                if (fLength > 0f)
                {
                    m_fPosition %= fLength;
                }
            }
            else if (m_fPosition >= fLength || m_fPosition < 0f)
            {
                m_bPlaying = false;
                m_fPosition = 0f;
            }
        }
    }
}
