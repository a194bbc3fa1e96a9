// Part of the stand-in for the Unity engine: the renderer of a skinned mesh (nothing is drawn; the mesh is not deformed).
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        internal Mesh m_sharedMesh;

        public Mesh sharedMesh
        {
            get { return m_sharedMesh; }
            set { m_sharedMesh = value; }
        }

        internal override Mesh MeshForBounds()
        {
            return m_sharedMesh;
        }
    }
}
