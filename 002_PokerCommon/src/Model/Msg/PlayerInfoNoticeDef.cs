using System.Runtime.InteropServices;

namespace PokerCommon.Model.Msg
{
    /// <summary>
    /// Players at the table (0xd0), followed by cPlayerNum PlayerInfoResExtraDef records.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PlayerInfoNoticeDef
    {
        public MsgHeadDef msgHeadInfo;
        public byte cPlayerNum;
    }
}
