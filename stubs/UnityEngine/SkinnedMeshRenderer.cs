// Part of the stand-in for the Unity engine: the renderer of a skinned mesh (nothing is drawn; the mesh is not deformed).
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
    }
}
