// Part of the stand-in for the Unity engine: an axis-aligned box given by center and extents.
using System;

namespace UnityEngine
{
    public struct Bounds
    {
        private Vector3 m_vecCenter;
        private Vector3 m_vecExtents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_vecCenter = center;
            m_vecExtents = size * 0.5f;
        }

        public Vector3 center { get { return m_vecCenter; } set { m_vecCenter = value; } }
        public Vector3 extents { get { return m_vecExtents; } set { m_vecExtents = value; } }
        public Vector3 min { get { return m_vecCenter - m_vecExtents; } set { SetMinMax(value, max); } }
        public Vector3 max { get { return m_vecCenter + m_vecExtents; } set { SetMinMax(min, value); } }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            m_vecExtents = (max - min) * 0.5f;
            m_vecCenter = min + m_vecExtents;
        }

        public void Encapsulate(Vector3 point)
        {
            SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
        }

        // Intersects the line origin + t * direction with the box [min, max]; iAxis is the axis of the entry face.
        internal static bool SlabTest(Vector3 origin, Vector3 direction, Vector3 min, Vector3 max, out float near, out float far, out int axis)
        {
            near = float.NegativeInfinity;
            far = float.PositiveInfinity;
            axis = 0;
            for (int i = 0; i < 3; ++i)
            {
                if (Math.Abs(direction[i]) < 1E-12f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float fT1 = (min[i] - origin[i]) / direction[i];
                float fT2 = (max[i] - origin[i]) / direction[i];
                if (fT1 > fT2)
                {
                    float fSwap = fT1;
                    fT1 = fT2;
                    fT2 = fSwap;
                }
                if (fT1 > near)
                {
                    near = fT1;
                    axis = i;
                }
                if (fT2 < far)
                {
                    far = fT2;
                }
                if (near > far)
                {
                    return false;
                }
            }
            return true;
        }

        public static bool operator ==(Bounds lhs, Bounds rhs)
        {
            return lhs.center == rhs.center && lhs.extents == rhs.extents;
        }

        public static bool operator !=(Bounds lhs, Bounds rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object other)
        {
            return other is Bounds && this == (Bounds)other;
        }

        public override int GetHashCode()
        {
            return m_vecCenter.GetHashCode() ^ (m_vecExtents.GetHashCode() << 2);
        }

        public override string ToString()
        {
            return string.Format("Center: {0}, Extents: {1}", m_vecCenter, m_vecExtents);
        }
    }
}
