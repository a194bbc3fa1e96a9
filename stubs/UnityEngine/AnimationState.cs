// Part of the stand-in for the Unity engine: the play state of one clip in an Animation component. Its time advances
// with the game time (Time.time) while it plays and its Animation is enabled, scaled by speed (negative plays backwards);
// a clip that is neither looping, ping-ponging nor clamped forever stops and rewinds when it reaches its end.
namespace UnityEngine
{
    public sealed class AnimationState
    {
        internal Animation m_animation;
        private string m_strName;
        private AnimationClip m_clip;
        private bool m_bEnabled;
        private float m_fTime;
        private float m_fSpeed = 1f;
        private float m_fWeight;
        private int m_iLayer;
        private WrapMode m_eWrapMode;
        private float m_fLastSync;

        internal AnimationState(Animation animation, string name, AnimationClip clip)
        {
            m_animation = animation;
            m_strName = name;
            m_clip = clip;
            m_eWrapMode = clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : animation.wrapMode;
            m_fLastSync = Time.time;
        }

        public string name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        public AnimationClip clip { get { return m_clip; } }

        public float length { get { return m_clip != null ? m_clip.length : 0f; } }

        public bool enabled
        {
            get { Sync(); return m_bEnabled; }
            set { Sync(); m_bEnabled = value; }
        }

        public float time
        {
            get { Sync(); return m_fTime; }
            set { Sync(); m_fTime = value; }
        }

        public float speed
        {
            get { return m_fSpeed; }
            set { Sync(); m_fSpeed = value; }
        }

        public int layer
        {
            get { return m_iLayer; }
            set { m_iLayer = value; }
        }

        public WrapMode wrapMode
        {
            get { return m_eWrapMode; }
            set { Sync(); m_eWrapMode = value; }
        }

        internal void Replace(AnimationClip clip)
        {
            m_clip = clip;
        }

        internal void Start()
        {
            Sync();
            m_bEnabled = true;
            m_fWeight = 1f;
        }

        internal void StopAndRewind()
        {
            Sync();
            m_bEnabled = false;
            m_fWeight = 0f;
            m_fTime = 0f;
        }

        // Advances the time by the game time passed since the last look, while playing and while the Animation is enabled.
        internal void Sync()
        {
            float fNow = Time.time;
            float fDelta = fNow - m_fLastSync;
            m_fLastSync = fNow;
            if (!m_bEnabled || fDelta <= 0f || m_animation == null || !m_animation.IsRunning())
            {
                return;
            }
            m_fTime += fDelta * m_fSpeed;
            if (m_eWrapMode == WrapMode.Loop || m_eWrapMode == WrapMode.PingPong || m_eWrapMode == WrapMode.ClampForever)
            {
                return;
            }
            float fLength = length;
            if ((m_fSpeed > 0f && m_fTime >= fLength) || (m_fSpeed < 0f && m_fTime <= 0f))
            {
                m_bEnabled = false;
                m_fWeight = 0f;
                m_fTime = 0f;
            }
        }
    }
}
