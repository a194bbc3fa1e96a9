using System.Runtime.InteropServices;

namespace PokerCommon.Model.Msg
{
    /// <summary>
    /// An activity gave the player iGetNum of something (0xc1); iType 4 is activity coins (prop 5),
    /// 1 is prop 3.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ActivityMsgNoticeClient
    {
        public MsgHeadDef msgHeadInfo;
        public int iType;
        public int iGetNum;
    }
}
