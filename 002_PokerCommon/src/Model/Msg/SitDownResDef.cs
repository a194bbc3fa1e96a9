using System.Runtime.InteropServices;

namespace PokerCommon.Model.Msg
{
    /// <summary>
    /// Sit-down result (0xe9): cResult 1 seats the player at iTableNum, seat cTableNumExtra; -1
    /// means the seat is taken.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SitDownResDef
    {
        public MsgHeadDef msgHeadInfo;
        public sbyte cResult;
        public int iTableNum;
        public byte cRoomNum;
        public byte cTableNumExtra;
    }
}
