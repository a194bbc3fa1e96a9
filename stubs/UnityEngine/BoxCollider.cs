// Part of the stand-in for the Unity engine: a box collider, center and size in the object's local space.
using System;

namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        internal Vector3 m_vecCenter = Vector3.zero;
        internal Vector3 m_vecSize = Vector3.one;

        public Vector3 center
        {
            get { return m_vecCenter; }
            set { m_vecCenter = value; }
        }

        public Vector3 size
        {
            get { return m_vecSize; }
            set { m_vecSize = value; }
        }

        public override Bounds bounds
        {
            get
            {
                // This box is computed for a disabled collider or an inactive object too, where
                // Unity returns an empty box.
                Transform trans = transform;
                Vector3 vecHalf = m_vecSize * 0.5f;
                Bounds result = new Bounds(trans.TransformPoint(m_vecCenter), Vector3.zero);
                for (int i = 0; i < 8; ++i)
                {
                    Vector3 vecCorner = new Vector3((i & 1) == 0 ? -vecHalf.x : vecHalf.x,
                        (i & 2) == 0 ? -vecHalf.y : vecHalf.y, (i & 4) == 0 ? -vecHalf.z : vecHalf.z);
                    result.Encapsulate(trans.TransformPoint(m_vecCenter + vecCorner));
                }
                return result;
            }
        }

        // Works in the box's local frame (any position, rotation and scale of the hierarchy); an axis squashed to zero
        // scale leaves a flat box that can still be hit.
        internal override bool RaycastShape(Ray ray, float maxDistance, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            Transform trans = transform;
            Vector3 vecOrigin = trans.TransformPoint(Vector3.zero);
            Vector3[] arrAxes = new Vector3[3];
            Vector3 vecMin = m_vecCenter - Abs(m_vecSize) * 0.5f;
            Vector3 vecMax = m_vecCenter + Abs(m_vecSize) * 0.5f;
            bool[] arrFlat = new bool[3];
            int iFlatCount = 0;
            for (int i = 0; i < 3; ++i)
            {
                Vector3 vecUnit = Vector3.zero;
                vecUnit[i] = 1f;
                arrAxes[i] = trans.TransformPoint(vecUnit) - vecOrigin;
                if (arrAxes[i].sqrMagnitude < 1E-12f)
                {
                    arrFlat[i] = true;
                    ++iFlatCount;
                }
            }
            if (iFlatCount > 1)
            {
                return false;
            }
            for (int i = 0; i < 3; ++i)
            {
                if (arrFlat[i])
                {
                    arrAxes[i] = Vector3.Cross(arrAxes[(i + 1) % 3], arrAxes[(i + 2) % 3]).normalized;
                    vecMin[i] = 0f;
                    vecMax[i] = 0f;
                }
            }
            Vector3[] arrRows;
            if (!Invert(arrAxes, out arrRows))
            {
                return false;
            }
            Vector3 vecLocalOrigin = Apply(arrRows, ray.origin - vecOrigin);
            Vector3 vecLocalDir = Apply(arrRows, ray.direction);
            float fNear;
            float fFar;
            int iAxis;
            if (!Bounds.SlabTest(vecLocalOrigin, vecLocalDir, vecMin, vecMax, out fNear, out fFar, out iAxis))
            {
                return false;
            }
            if (fNear < 0f || fNear > maxDistance)
            {
                return false;
            }
            Vector3 vecNormal = arrRows[iAxis] * (vecLocalDir[iAxis] > 0f ? -1f : 1f);
            hitInfo = new RaycastHit(ray.GetPoint(fNear), vecNormal.normalized, fNear, this);
            return true;
        }

        private static Vector3 Abs(Vector3 v)
        {
            return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
        }

        // Rows of the inverse of the matrix whose columns are the given axes.
        private static bool Invert(Vector3[] arrColumns, out Vector3[] arrRows)
        {
            Vector3 c0 = arrColumns[0];
            Vector3 c1 = arrColumns[1];
            Vector3 c2 = arrColumns[2];
            Vector3 r0 = Vector3.Cross(c1, c2);
            Vector3 r1 = Vector3.Cross(c2, c0);
            Vector3 r2 = Vector3.Cross(c0, c1);
            float fDet = Vector3.Dot(c0, r0);
            if (Math.Abs(fDet) < 1E-20f)
            {
                arrRows = null;
                return false;
            }
            arrRows = new Vector3[] { r0 / fDet, r1 / fDet, r2 / fDet };
            return true;
        }

        private static Vector3 Apply(Vector3[] arrRows, Vector3 v)
        {
            return new Vector3(Vector3.Dot(arrRows[0], v), Vector3.Dot(arrRows[1], v), Vector3.Dot(arrRows[2], v));
        }
    }
}
