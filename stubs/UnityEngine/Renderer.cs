// Part of the stand-in for the Unity engine: the base of renderers, holding the materials (nothing is drawn).
// Reading material gives this renderer its own copies of the shared materials once, named "... (Instance)", as in Unity.
namespace UnityEngine
{
    public class Renderer : Component
    {
        internal Material[] m_arrMaterials = new Material[0];
        internal int m_iMaterialsOwnerId;
        internal bool[] m_arrInstanced = new bool[0];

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
