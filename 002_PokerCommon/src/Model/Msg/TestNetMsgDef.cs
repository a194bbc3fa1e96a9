using System.Runtime.InteropServices;

namespace PokerCommon.Model.Msg
{
    /// <summary>
    /// Network speed test (0xf1, both ways). cType 0 is the first round (the client's request and
    /// the server's probe, which the client answers at once with cType 1); the server's answer to
    /// that carries in iDelayTime the delay it measured for seat cTableNumExtra.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TestNetMsgDef
    {
        public MsgHeadDef msgHeadInfo;
        public byte cType;
        public byte cTableNumExtra;
        public uint iDelayTime;
    }
}
