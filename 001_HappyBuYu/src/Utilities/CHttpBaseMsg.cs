using System.Runtime.InteropServices;

namespace Utilities
{
    /// <summary>
    /// Answers of the web server that the charge flows (ChinaUnicomCharge) hand their listeners.
    /// </summary>
    public class CHttpBaseMsg
    {
        /// <summary>
        /// The player's balances after a charge, as the lobby's poker point answer carries them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct GameRefreshUserDataRes
        {
            public int iResult;
            public int iHappyPoint;
            public int iPokerMoney;
            public int iIntegral;
        }
    }
}
