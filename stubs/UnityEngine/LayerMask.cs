// Part of the stand-in for the Unity engine: the names of the layers.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] s_arrLayerNames = new string[32];

        static LayerMask()
        {
            s_arrLayerNames[0] = "Default";
            s_arrLayerNames[1] = "TransparentFX";
            s_arrLayerNames[2] = "Ignore Raycast";
            s_arrLayerNames[4] = "Water";
            s_arrLayerNames[5] = "UI";
        }

        // The project's layer names (set by the Player as the project's tag manager would); layers 0-5 hold Unity's built-in names.
        public static void SetLayerName(int layer, string layerName)
        {
            s_arrLayerNames[layer] = layerName;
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
    }
}
