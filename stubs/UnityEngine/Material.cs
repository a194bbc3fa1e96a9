// Part of the stand-in for the Unity engine: a material, a shader and its named properties (nothing is drawn). The
// property tables are copied before the first change made through a shallow copy (Object.Instantiate), so a copy never
// changes its original.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private Shader m_shader;
        private int m_iRenderQueue = -1;
        private Dictionary<string, Color> m_dicColors = new Dictionary<string, Color>();
        private Dictionary<string, float> m_dicFloats = new Dictionary<string, float>();
        private Dictionary<string, Vector4> m_dicVectors = new Dictionary<string, Vector4>();
        private Dictionary<string, Texture> m_dicTextures = new Dictionary<string, Texture>();
        private int m_iTablesOwnerId;

        // A blank material, as the asset loader makes for missing art.
        internal Material()
            : this(Shader.Find("Diffuse"))
        {
        }

        public Material(Shader shader)
        {
            m_shader = shader;
            m_iTablesOwnerId = GetInstanceID();
        }

        public Material(Material source)
        {
            name = source.name;
            m_iTablesOwnerId = GetInstanceID();
            m_shader = source.m_shader;
            m_iRenderQueue = source.m_iRenderQueue;
            CopyPropertiesFromMaterial(source);
        }

        // -1 until set: the shader's queue applies.
        public int renderQueue
        {
            get { return m_iRenderQueue >= 0 ? m_iRenderQueue : (m_shader != null ? m_shader.renderQueue : 2000); }
            set { m_iRenderQueue = value; }
        }

        // An unset colour reads white, the default of the shaders' _Color.
        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { Vector4 v = GetVector("_MainTex_ST"); return new Vector2(v.z, v.w); }
            set { Vector4 v = GetVector("_MainTex_ST"); SetVector("_MainTex_ST", new Vector4(v.x, v.y, value.x, value.y)); }
        }

        public void SetColor(string propertyName, Color color)
        {
            OwnTables();
            m_dicColors[propertyName] = color;
        }

        public Color GetColor(string propertyName)
        {
            Color col;
            return m_dicColors.TryGetValue(propertyName, out col) ? col : Color.white;
        }

        public void SetVector(string propertyName, Vector4 vector)
        {
            OwnTables();
            m_dicVectors[propertyName] = vector;
        }

        // An unset texture transform (_ST) reads scale 1, offset 0.
        public Vector4 GetVector(string propertyName)
        {
            Vector4 v;
            if (m_dicVectors.TryGetValue(propertyName, out v))
            {
                return v;
            }
            return propertyName.EndsWith("_ST") ? new Vector4(1f, 1f, 0f, 0f) : Vector4.zero;
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            OwnTables();
            m_dicTextures[propertyName] = texture;
        }

        public Texture GetTexture(string propertyName)
        {
            Texture tex;
            return m_dicTextures.TryGetValue(propertyName, out tex) ? tex : null;
        }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            m_dicColors = new Dictionary<string, Color>(mat.m_dicColors);
            m_dicFloats = new Dictionary<string, float>(mat.m_dicFloats);
            m_dicVectors = new Dictionary<string, Vector4>(mat.m_dicVectors);
            m_dicTextures = new Dictionary<string, Texture>(mat.m_dicTextures);
            m_iTablesOwnerId = GetInstanceID();
        }

        // A shallow copy shares the tables of its original until it changes one.
        private void OwnTables()
        {
            if (m_iTablesOwnerId != GetInstanceID())
            {
                CopyPropertiesFromMaterial(this);
            }
        }
    }
}
