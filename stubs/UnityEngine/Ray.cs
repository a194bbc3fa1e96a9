// Part of the stand-in for the Unity engine: a ray with an origin and a unit direction.
namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 m_vecOrigin;
        private Vector3 m_vecDirection;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_vecOrigin = origin;
            m_vecDirection = direction.normalized;
        }

        public Vector3 origin
        {
            get { return m_vecOrigin; }
            set { m_vecOrigin = value; }
        }

        public Vector3 direction
        {
            get { return m_vecDirection; }
            set { m_vecDirection = value.normalized; }
        }

        public Vector3 GetPoint(float distance)
        {
            return m_vecOrigin + m_vecDirection * distance;
        }

        public override string ToString()
        {
            return string.Format("Origin: {0}, Dir: {1}", m_vecOrigin, m_vecDirection);
        }
    }
}
