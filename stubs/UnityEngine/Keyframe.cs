// Part of the stand-in for the Unity engine: one key of an AnimationCurve.
namespace UnityEngine
{
    /// <summary>
    /// Holds a key's time, value and both tangents; the two-argument constructor leaves both
    /// tangents at zero.
    /// </summary>
    public struct Keyframe
    {
        private float m_fTime;
        private float m_fValue;
        private float m_fInTangent;
        private float m_fOutTangent;

        public Keyframe(float time, float value)
            : this(time, value, 0f, 0f)
        {
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_fTime = time;
            m_fValue = value;
            m_fInTangent = inTangent;
            m_fOutTangent = outTangent;
        }

        public float time { get { return m_fTime; } set { m_fTime = value; } }
        public float value { get { return m_fValue; } set { m_fValue = value; } }
        public float inTangent { get { return m_fInTangent; } set { m_fInTangent = value; } }
        public float outTangent { get { return m_fOutTangent; } set { m_fOutTangent = value; } }
    }
}
