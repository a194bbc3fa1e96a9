// Part of the stand-in for the Unity engine: the size of the game window. Nothing is shown; the size is what the game
// or the Player sets with SetResolution (default 1280x720, the game's design size).
namespace UnityEngine
{
    public static class Screen
    {
        private static int s_iWidth = 1280;
        private static int s_iHeight = 720;
        private static bool s_bFullScreen = false;
        private static bool s_bShowCursor = true;

        public static int width { get { return s_iWidth; } }
        public static int height { get { return s_iHeight; } }

        public static bool showCursor
        {
            get { return s_bShowCursor; }
            set { s_bShowCursor = value; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            if (width <= 0 || height <= 0)
            {
                return;
            }
            s_iWidth = width;
            s_iHeight = height;
            s_bFullScreen = fullscreen;
        }
    }
}
