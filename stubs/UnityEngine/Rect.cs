// Part of the stand-in for the Unity engine: a 2D rectangle given by position and size.
namespace UnityEngine
{
    public struct Rect
    {
        private float m_fX;
        private float m_fY;
        private float m_fWidth;
        private float m_fHeight;

        public Rect(float x, float y, float width, float height)
        {
            m_fX = x;
            m_fY = y;
            m_fWidth = width;
            m_fHeight = height;
        }

        public float x { get { return m_fX; } set { m_fX = value; } }
        public float y { get { return m_fY; } set { m_fY = value; } }
        public float width { get { return m_fWidth; } set { m_fWidth = value; } }
        public float height { get { return m_fHeight; } set { m_fHeight = value; } }

        // Setting a min edge keeps the max edge in place, as in Unity.
        public float xMin
        {
            // Unity returns x here and x + width for xMax, unordered; this stub orders them, so x
            // 30 with width -20 gives xMin 10 where Unity gives 30.
            get { return System.Math.Min(m_fX, m_fX + m_fWidth); }
            set { float fOldXMax = xMax; m_fX = value; m_fWidth = fOldXMax - m_fX; }
        }

        public float yMin
        {
            get { return System.Math.Min(m_fY, m_fY + m_fHeight); }
            set { float fOldYMax = yMax; m_fY = value; m_fHeight = fOldYMax - m_fY; }
        }

        public float xMax
        {
            get { return System.Math.Max(m_fX, m_fX + m_fWidth); }
            set { m_fWidth = value - m_fX; }
        }

        public float yMax
        {
            get { return System.Math.Max(m_fY, m_fY + m_fHeight); }
            set { m_fHeight = value - m_fY; }
        }

        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }

        public static bool operator ==(Rect lhs, Rect rhs)
        {
            return lhs.x == rhs.x && lhs.y == rhs.y && lhs.width == rhs.width && lhs.height == rhs.height;
        }

        public static bool operator !=(Rect lhs, Rect rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object other)
        {
            return other is Rect && this == (Rect)other;
        }

        public override int GetHashCode()
        {
            return m_fX.GetHashCode() ^ (m_fWidth.GetHashCode() << 2) ^ (m_fY.GetHashCode() >> 2) ^ (m_fHeight.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return string.Format("(x:{0}, y:{1}, width:{2}, height:{3})", m_fX.ToString("F2"), m_fY.ToString("F2"), m_fWidth.ToString("F2"), m_fHeight.ToString("F2"));
        }
    }
}
