// Part of the stand-in for the Unity engine: a shader, known by name only (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_dicShaders = new Dictionary<string, Shader>();

        internal int m_iRenderQueue = 2000;

        internal Shader()
        {
        }

        // Shaders carry no code here, so every name is found; the same name gives the same shader.
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            lock (s_dicShaders)
            {
                Shader shader;
                if (!s_dicShaders.TryGetValue(name, out shader) || shader == null)
                {
                    shader = new Shader();
                    shader.name = name;
                    // Unity's queue tags: transparent shaders draw after the opaque geometry.
                    shader.m_iRenderQueue = name.Contains("Transparent") ? 3000 : 2000;
                    s_dicShaders[name] = shader;
                }
                return shader;
            }
        }

        public int renderQueue { get { return m_iRenderQueue; } }
    }
}
