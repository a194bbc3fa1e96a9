// Part of the stand-in for the Unity engine: the base of renderers, holding the materials (nothing is drawn).
// Reading material/materials gives this renderer its own copies of the shared materials once, named "... (Instance)", as in Unity.
namespace UnityEngine
{
    public class Renderer : Component
    {
        internal bool m_bEnabled = true;
        internal Material[] m_arrMaterials = new Material[0];
        internal int m_iMaterialsOwnerId;
        internal bool[] m_arrInstanced = new bool[0];
        internal int m_iSortingOrder;
        internal string m_strSortingLayerName = "Default";

        // Art is not shipped: a renderer starts with one blank material of its own, standing in for the material its
        // prefab would carry.
        public Renderer()
        {
            Material placeholder = new Material();
            placeholder.name = "Default-Material";
            m_arrMaterials = new Material[] { placeholder };
            m_arrInstanced = new bool[1];
            m_iMaterialsOwnerId = GetInstanceID();
        }

        public bool enabled
        {
            get { return m_bEnabled; }
            set { m_bEnabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_arrMaterials.Length > 0 ? m_arrMaterials[0] : null; }
            set
            {
                if (m_arrMaterials.Length == 0)
                {
                    sharedMaterials = new Material[] { value };
                    return;
                }
                OwnArrays();
                m_arrMaterials[0] = value;
                m_arrInstanced[0] = false;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_arrMaterials.Clone(); }
            set
            {
                m_arrMaterials = value == null ? new Material[0] : (Material[])value.Clone();
                m_arrInstanced = new bool[m_arrMaterials.Length];
                m_iMaterialsOwnerId = GetInstanceID();
            }
        }

        public Material material
        {
            get
            {
                if (m_arrMaterials.Length == 0)
                {
                    return null;
                }
                InstanceMaterial(0);
                return m_arrMaterials[0];
            }
            set
            {
                sharedMaterial = value;
                if (m_arrInstanced.Length > 0)
                {
                    m_arrInstanced[0] = true;
                }
            }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_arrMaterials.Length; ++i)
                {
                    InstanceMaterial(i);
                }
                return (Material[])m_arrMaterials.Clone();
            }
            set
            {
                sharedMaterials = value;
                for (int i = 0; i < m_arrInstanced.Length; ++i)
                {
                    m_arrInstanced[i] = true;
                }
            }
        }

        public int sortingOrder
        {
            get { return m_iSortingOrder; }
            set { m_iSortingOrder = value; }
        }

        public string sortingLayerName
        {
            get { return m_strSortingLayerName; }
            set { m_strSortingLayerName = value; }
        }

        // The world box around the mesh (from the MeshFilter, or the SkinnedMeshRenderer's mesh); an empty box at the
        // object's position when there is none.
        public virtual Bounds bounds
        {
            get { return WorldBounds(MeshForBounds()); }
        }

        internal virtual Mesh MeshForBounds()
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            return filter != null ? filter.sharedMesh : null;
        }

        internal Bounds WorldBounds(Mesh mesh)
        {
            Transform trans = transform;
            if (mesh == null)
            {
                return new Bounds(trans.position, Vector3.zero);
            }
            Bounds local = mesh.bounds;
            Bounds result = new Bounds(trans.TransformPoint(local.center), Vector3.zero);
            for (int i = 0; i < 8; ++i)
            {
                Vector3 vecCorner = new Vector3((i & 1) == 0 ? local.min.x : local.max.x,
                    (i & 2) == 0 ? local.min.y : local.max.y, (i & 4) == 0 ? local.min.z : local.max.z);
                result.Encapsulate(trans.TransformPoint(vecCorner));
            }
            return result;
        }

        private void InstanceMaterial(int iIndex)
        {
            OwnArrays();
            if (m_arrInstanced[iIndex] || m_arrMaterials[iIndex] == null)
            {
                return;
            }
            Material source = m_arrMaterials[iIndex];
            Material copy = new Material(source);
            copy.name = source.name + " (Instance)";
            m_arrMaterials[iIndex] = copy;
            m_arrInstanced[iIndex] = true;
        }

        // A renderer copied by Instantiate shares its original's arrays until it changes them, and owns no instanced
        // material yet (it shares the original's as its shared materials).
        private void OwnArrays()
        {
            if (m_iMaterialsOwnerId != GetInstanceID())
            {
                m_arrMaterials = (Material[])m_arrMaterials.Clone();
                m_arrInstanced = new bool[m_arrMaterials.Length];
                m_iMaterialsOwnerId = GetInstanceID();
            }
        }
    }
}
