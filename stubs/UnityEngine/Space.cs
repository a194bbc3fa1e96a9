// Part of the stand-in for the Unity engine: the space Translate and Rotate work in.
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }
}
