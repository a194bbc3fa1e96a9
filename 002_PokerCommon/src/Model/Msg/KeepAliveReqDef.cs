using System.Runtime.InteropServices;

namespace PokerCommon.Model.Msg
{
    /// <summary>
    /// Keep-alive (0xef), sent every 30 seconds or so after authentication; it has no answer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KeepAliveReqDef
    {
        public MsgHeadDef msgHeadInfo;
    }
}
