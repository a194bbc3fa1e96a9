// Part of the stand-in for the Unity engine: the legacy particle emitter (no particles are simulated); it keeps whether it emits.
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        internal bool m_bEmit = true;

        public bool emit
        {
            get { return m_bEmit; }
            set { m_bEmit = value; }
        }
    }
}
