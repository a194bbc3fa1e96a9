using System.Runtime.InteropServices;

namespace PokerCommon.Model.Msg
{
    /// <summary>
    /// Servers to move to (240), followed by iSeverNum SeverInfoDef records for the game server
    /// and then iSeverNum for the web server.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MiddleSeverNumResDef
    {
        public MsgHeadDef msgHeadInfo;
        public int iSeverNum;
    }
}
