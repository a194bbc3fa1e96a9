// Part of the stand-in for the Unity engine: what Physics.Raycast reports about a hit.
namespace UnityEngine
{
    public struct RaycastHit
    {
        private Vector3 m_vecPoint;
        private Vector3 m_vecNormal;
        private float m_fDistance;
        private Collider m_collider;

        internal RaycastHit(Vector3 point, Vector3 normal, float distance, Collider collider)
        {
            m_vecPoint = point;
            m_vecNormal = normal;
            m_fDistance = distance;
            m_collider = collider;
        }

        public Vector3 point { get { return m_vecPoint; } set { m_vecPoint = value; } }
        public float distance { get { return m_fDistance; } set { m_fDistance = value; } }
        /// <summary>
        /// Unlike Unity, no normal property returns the stored hit normal.
        /// </summary>
        public Collider collider { get { return m_collider; } }
    }
}
