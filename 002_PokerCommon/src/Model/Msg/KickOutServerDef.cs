using System.Runtime.InteropServices;

namespace PokerCommon.Model.Msg
{
    /// <summary>
    /// The server puts the player out (0xec); cType is the reason.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KickOutServerDef
    {
        public MsgHeadDef msgHeadInfo;
        public sbyte cType;
    }
}
