using System;
using System.Runtime.InteropServices;

namespace PokerCommon.Model.Msg
{
    /// <summary>
    /// Head of every lobby web (HTTP) request; HttpLogicDataPackDefault fills it in when sending.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct LBMsgHeadDef
    {
        public Int32 iMsgType;
        public Int32 iUserID;
        [MyAttribute(32)]
        public string szUserToken;
    }
}
