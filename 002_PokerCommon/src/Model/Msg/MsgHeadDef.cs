using System.Runtime.InteropServices;

namespace PokerCommon.Model.Msg
{
    /// <summary>
    /// Head of every message on a game server's main (TCP) port: each message struct starts with
    /// it, and LogicDataPackDefault fills it in when sending and reads the type from it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MsgHeadDef
    {
        public byte cVersion;
        public byte cMsgType;
    }
}
