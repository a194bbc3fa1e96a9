// Part of the stand-in for the Unity engine: a light (nothing is lit).
namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        internal float m_fIntensity = 1f;

        public float intensity
        {
            get { return m_fIntensity; }
            set { m_fIntensity = value; }
        }
    }
}
