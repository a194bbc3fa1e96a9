// Part of the stand-in for the Unity engine: a sphere collider, center in local space, radius scaled by the largest axis of the object's scale.
using System;

namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        internal Vector3 m_vecCenter = Vector3.zero;
        internal float m_fRadius = 0.5f;

        public Vector3 center
        {
            get { return m_vecCenter; }
            set { m_vecCenter = value; }
        }

        public float radius
        {
            get { return m_fRadius; }
            set { m_fRadius = value; }
        }

        private float WorldRadius()
        {
            Vector3 vecScale = transform.lossyScale;
            return m_fRadius * Math.Max(Math.Abs(vecScale.x), Math.Max(Math.Abs(vecScale.y), Math.Abs(vecScale.z)));
        }

        public override Bounds bounds
        {
            get
            {
                float fDiameter = WorldRadius() * 2f;
                return new Bounds(transform.TransformPoint(m_vecCenter), new Vector3(fDiameter, fDiameter, fDiameter));
            }
        }

        internal override bool RaycastShape(Ray ray, float maxDistance, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            Vector3 vecCenter = transform.TransformPoint(m_vecCenter);
            float fRadius = WorldRadius();
            Vector3 vecToOrigin = ray.origin - vecCenter;
            float fC = vecToOrigin.sqrMagnitude - fRadius * fRadius;
            if (fC <= 0f)
            {
                return false;
            }
            float fB = Vector3.Dot(vecToOrigin, ray.direction);
            float fDisc = fB * fB - fC;
            if (fB > 0f || fDisc < 0f)
            {
                return false;
            }
            float fT = -fB - (float)Math.Sqrt(fDisc);
            if (fT > maxDistance)
            {
                return false;
            }
            Vector3 vecPoint = ray.GetPoint(fT);
            hitInfo = new RaycastHit(vecPoint, (vecPoint - vecCenter).normalized, fT, this);
            return true;
        }
    }
}
