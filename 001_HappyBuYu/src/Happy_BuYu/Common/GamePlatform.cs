/*
 * Lazily creates and caches one PlatformBase: a JalberoEditor when running in the Windows editor,
 * and a JalberoPC on every other platform; the private constructor prevents GamePlatform itself
 * from being instantiated.
 */
namespace Happy_BuYu.Common
{
    public class GamePlatform
    {
        private GamePlatform()
        {
        }

        private static Common.PlatformBase m_platformInfo = null;

        public static PlatformBase Instance()
        {
            if (m_platformInfo == null)
            {
                if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor)
                {
                    m_platformInfo = new Common.JalberoEditor();
                }
                else
                {
                    m_platformInfo = new Common.JalberoPC();
                }
            }

            return m_platformInfo;
        }
    }
}
