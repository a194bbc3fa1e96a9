// Part of the stand-in for the Unity engine: the quality level and anti-aliasing setting (nothing is drawn).
namespace UnityEngine
{
    public static class QualitySettings
    {
        private static readonly string[] s_arrNames = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        private static int s_iLevel = 3;
        private static int s_iAntiAliasing = 0;

        public static void SetQualityLevel(int index)
        {
            SetQualityLevel(index, true);
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            s_iLevel = index < 0 ? 0 : (index >= s_arrNames.Length ? s_arrNames.Length - 1 : index);
        }

        // Unity keeps only 0, 2, 4 or 8 samples; other values fall to the nearest lower one.
        public static int antiAliasing
        {
            get { return s_iAntiAliasing; }
            set { s_iAntiAliasing = value >= 8 ? 8 : (value >= 4 ? 4 : (value >= 2 ? 2 : 0)); }
        }
    }
}
