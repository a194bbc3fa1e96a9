using System.Runtime.InteropServices;

namespace PokerCommon.Model.Msg
{
    /// <summary>
    /// The player's props (0x9e), followed by iNum PropInfoDef records.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct UserPropInfoResDef
    {
        public MsgHeadDef msgHeadInfo;
        public uint iNum;
    }
}
