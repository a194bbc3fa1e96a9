// Part of the stand-in for the Unity engine: the component that holds an object's mesh.
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        internal Mesh m_sharedMesh;
        internal int m_iMeshOwnerId;

        // The object's own mesh: the first read copies the shared mesh (or makes an empty one), as in Unity.
        public Mesh mesh
        {
            get
            {
                if (m_sharedMesh == null)
                {
                    m_sharedMesh = new Mesh();
                    m_iMeshOwnerId = GetInstanceID();
                }
                else if (m_iMeshOwnerId != GetInstanceID())
                {
                    m_sharedMesh = m_sharedMesh.Copy(m_sharedMesh.name + " Instance");
                    m_iMeshOwnerId = GetInstanceID();
                }
                return m_sharedMesh;
            }
            set
            {
                m_sharedMesh = value;
                m_iMeshOwnerId = GetInstanceID();
            }
        }
    }
}
