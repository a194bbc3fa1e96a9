// Part of the stand-in for the Unity engine: a light (nothing is lit).
namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        internal float m_fIntensity = 1f;
        internal float m_fRange = 10f;
        internal Color m_colColor = Color.white;

        public float intensity
        {
            get { return m_fIntensity; }
            set { m_fIntensity = value; }
        }

        public float range
        {
            get { return m_fRange; }
            set { m_fRange = value; }
        }

        public Color color
        {
            get { return m_colColor; }
            set { m_colColor = value; }
        }
    }
}
