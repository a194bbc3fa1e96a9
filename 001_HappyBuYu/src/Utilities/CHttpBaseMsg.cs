using System.Runtime.InteropServices;

namespace Utilities
{
    /// <summary>
    /// Answers of the web server that the charge flows (ChinaUnicomCharge) hand their listeners.
    /// </summary>
    public class CHttpBaseMsg
    {
        /// <summary>
        /// The answer a charge listener's notifyChargeSucceed is handed (ChinaUnicomCharge); nothing reads it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct GameRefreshUserDataRes
        {
        }
    }
}
