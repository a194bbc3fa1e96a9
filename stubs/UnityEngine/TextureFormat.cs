// Part of the stand-in for the Unity engine: pixel formats of textures, with Unity's numeric values.
namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
    }
}
