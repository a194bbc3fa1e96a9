using System.Runtime.InteropServices;

namespace PokerCommon.Model.Msg
{
    /// <summary>
    /// The player in server seat cTableNumExtra is ready (0xd1).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ReadyNoticeDef
    {
        public MsgHeadDef msgHeadInfo;
        public byte cTableNumExtra;
    }
}
