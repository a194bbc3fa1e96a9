// Part of the stand-in for the Unity engine: a mesh kept in memory (vertices, uv, triangles, and the normals and bounds
// it computes).
// Nothing is drawn. The getters return copies and the setters take copies, as in Unity, so a shallow copy made by
// Object.Instantiate never shares changes with its original.
using System;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] m_arrVertices = new Vector3[0];
        private Vector3[] m_arrNormals = new Vector3[0];
        private Vector2[] m_arrUv = new Vector2[0];
        private Vector2[] m_arrUv2 = new Vector2[0];
        private Color[] m_arrColors = new Color[0];
        private int[] m_arrTriangles = new int[0];
        private Bounds m_bounds;

        public Mesh()
        {
        }

        // Setting the vertices recomputes the bounds, as Unity does.
        public Vector3[] vertices
        {
            get { return (Vector3[])m_arrVertices.Clone(); }
            set
            {
                m_arrVertices = value == null ? new Vector3[0] : (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])m_arrUv.Clone(); }
            set { m_arrUv = CheckLength(value, "uv"); }
        }

        // Unity refuses triangles that index past the vertices and keeps the old ones.
        public int[] triangles
        {
            get { return (int[])m_arrTriangles.Clone(); }
            set
            {
                int[] arrTriangles = value == null ? new int[0] : value;
                if (arrTriangles.Length % 3 != 0)
                {
                    Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
                    return;
                }
                foreach (int iIndex in arrTriangles)
                {
                    if (iIndex < 0 || iIndex >= m_arrVertices.Length)
                    {
                        Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
                        return;
                    }
                }
                m_arrTriangles = (int[])arrTriangles.Clone();
            }
        }

        // A separate mesh with the same data (arrays are never changed in place, so they can be shared).
        internal Mesh Copy(string strName)
        {
            Mesh copy = new Mesh();
            copy.name = strName;
            copy.m_arrVertices = m_arrVertices;
            copy.m_arrNormals = m_arrNormals;
            copy.m_arrUv = m_arrUv;
            copy.m_arrUv2 = m_arrUv2;
            copy.m_arrColors = m_arrColors;
            copy.m_arrTriangles = m_arrTriangles;
            copy.m_bounds = m_bounds;
            return copy;
        }

        public void RecalculateBounds()
        {
            if (m_arrVertices.Length == 0)
            {
                m_bounds = new Bounds();
                return;
            }
            Bounds result = new Bounds(m_arrVertices[0], Vector3.zero);
            foreach (Vector3 vertex in m_arrVertices)
            {
                result.Encapsulate(vertex);
            }
            m_bounds = result;
        }

        // Each vertex normal is the normalized sum of the (area weighted) normals of the triangles that use it.
        public void RecalculateNormals()
        {
            Vector3[] arrNormals = new Vector3[m_arrVertices.Length];
            for (int i = 0; i + 2 < m_arrTriangles.Length; i += 3)
            {
                int i0 = m_arrTriangles[i];
                int i1 = m_arrTriangles[i + 1];
                int i2 = m_arrTriangles[i + 2];
                Vector3 vecFace = Vector3.Cross(m_arrVertices[i1] - m_arrVertices[i0], m_arrVertices[i2] - m_arrVertices[i0]);
                arrNormals[i0] += vecFace;
                arrNormals[i1] += vecFace;
                arrNormals[i2] += vecFace;
            }
            for (int i = 0; i < arrNormals.Length; ++i)
            {
                arrNormals[i] = arrNormals[i].normalized;
            }
            m_arrNormals = arrNormals;
        }

        // Per-vertex arrays must match the vertex count (or be empty); Unity logs and ignores any other.
        private T[] CheckLength<T>(T[] arrValue, string strName)
        {
            T[] arrNew = arrValue == null ? new T[0] : (T[])arrValue.Clone();
            if (arrNew.Length != 0 && arrNew.Length != m_arrVertices.Length)
            {
                Debug.LogError("Mesh." + strName + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
                return GetCurrent<T>(strName);
            }
            return arrNew;
        }

        private T[] GetCurrent<T>(string strName)
        {
            switch (strName)
            {
                case "normals": return (T[])(object)m_arrNormals;
                case "uv": return (T[])(object)m_arrUv;
                case "uv2": return (T[])(object)m_arrUv2;
                default: return (T[])(object)m_arrColors;
            }
        }
    }
}
