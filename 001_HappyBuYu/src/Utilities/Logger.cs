namespace Utilities
{
    /// <summary>
    /// Log lines of the platform and config code, written through the engine's log.
    /// </summary>
    public class Logger
    {
        public static void LogDebug(string strMsg)
        {
            UnityEngine.Debug.Log(strMsg);
        }

        public static void LogError(string strMsg)
        {
            UnityEngine.Debug.LogError(strMsg);
        }
    }
}
