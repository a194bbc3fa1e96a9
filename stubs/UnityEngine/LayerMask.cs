// Part of the stand-in for the Unity engine: a set of layers as a bit mask, and the names of the layers.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] s_arrLayerNames = new string[32];

        private int m_iMask;

        static LayerMask()
        {
            s_arrLayerNames[0] = "Default";
            s_arrLayerNames[1] = "TransparentFX";
            s_arrLayerNames[2] = "Ignore Raycast";
            s_arrLayerNames[4] = "Water";
            s_arrLayerNames[5] = "UI";
        }

        public int value
        {
            get { return m_iMask; }
            set { m_iMask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_iMask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_iMask = intVal;
            return mask;
        }

        // The project's layer names (set by the Player as the project's tag manager would); layers 0-5 hold Unity's built-in names.
        public static void SetLayerName(int layer, string layerName)
        {
            s_arrLayerNames[layer] = layerName;
        }

        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer >= s_arrLayerNames.Length)
            {
                return string.Empty;
            }
            return s_arrLayerNames[layer] ?? string.Empty;
        }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < s_arrLayerNames.Length; ++i)
            {
                if (s_arrLayerNames[i] != null && s_arrLayerNames[i] == layerName)
                {
                    return i;
                }
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int iMask = 0;
            foreach (string strName in layerNames)
            {
                int iLayer = NameToLayer(strName);
                if (iLayer != -1)
                {
                    iMask |= 1 << iLayer;
                }
            }
            return iMask;
        }
    }
}
