// Part of the stand-in for the Unity engine: immediate-mode GUI. Nothing is drawn and the engine loop does not run
// OnGUI. A button reports a click as Unity does: the left mouse button released this frame over its rectangle (GUI
// coordinates: origin top left).
namespace UnityEngine
{
    public static class GUI
    {
        private static bool s_bEnabled = true;

        // Labels, boxes and textures only draw, and nothing is drawn here.
        public static void Label(Rect position, string text)
        {
            Label(position, text, GUIStyle.none);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Draw(position, text, style);
        }

        public static void Box(Rect position, string text)
        {
            Draw(position, text, GUIStyle.none);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            Draw(position, image != null ? image.name : string.Empty, GUIStyle.none);
        }

        public static bool Button(Rect position, string text)
        {
            return Button(position, text, GUIStyle.none);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Draw(position, text, style);
            if (!s_bEnabled || !Input.GetMouseButtonUp(0))
            {
                return false;
            }
            Vector3 vecMouse = Input.mousePosition;
            return position.Contains(new Vector2(vecMouse.x, Screen.height - vecMouse.y));
        }

        // Where a renderer would draw the control; this stand-in has no screen to draw on.
        private static void Draw(Rect position, string text, GUIStyle style)
        {
            if (style == null)
            {
                throw new System.ArgumentNullException("style");
            }
        }
    }
}
