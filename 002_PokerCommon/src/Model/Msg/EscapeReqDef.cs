using System.Runtime.InteropServices;

namespace PokerCommon.Model.Msg
{
    /// <summary>
    /// Leave-the-table request (210); the server answers everyone with EscapeNoticeDef.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EscapeReqDef
    {
        public MsgHeadDef msgHeadInfo;
        public byte cEscapeType;
    }
}
