using System.Runtime.InteropServices;

namespace PokerCommon.Model.Msg
{
    /// <summary>
    /// Sit-down request (0xe9); the server picks the table and seat and answers with SitDownResDef.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SitDownReqDef
    {
        public MsgHeadDef msgHeadInfo;
    }
}
