// Part of the stand-in for the Unity engine: what a camera clears before drawing (nothing is drawn here).
namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4,
    }
}
