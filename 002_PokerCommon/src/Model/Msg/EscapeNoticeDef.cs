using System.Runtime.InteropServices;

namespace PokerCommon.Model.Msg
{
    /// <summary>
    /// A player left the table (210). Integers are in network order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EscapeNoticeDef
    {
        public MsgHeadDef msgHeadInfo;
        public int iUserID;
        public int iExpTime;
        public byte cTableNumExtra;
    }
}
