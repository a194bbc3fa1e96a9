using System.Runtime.InteropServices;

namespace PokerCommon.Model.Msg
{
    /// <summary>
    /// One player as the game server describes him: inside AuthenResBaseDef for the own player
    /// and as the records after PlayerInfoNoticeDef. Integers are in network order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PlayerInfoResExtraDef
    {
        public int iUserID;
        [MyAttribute(32)]
        public string szNickName;
        public byte cVipType;
        public byte cIconNum;
        public byte cSeeTableNumExtra;
        public byte cIfReady;
        public int iAreaID;
        [MyAttribute(32)]
        public string szAreaName;
        public byte cLoginType;
        public int iAmount;
        public int iMoney;
        public byte cTableNum;
        public byte cTableNumExtra;
        public int iWinNum;
        public int iLostNum;
        public int iIntegral;
        public int iExpTime;
        public int iBuffA0;
        public int iBuffA1;
        public int iBuffA2;
        public int iBuffB0;
        public int iBuffB1;
        public int iBuffB2;
        public int iBankIntegral;
        public int iCompeteAmount;
    }
}
