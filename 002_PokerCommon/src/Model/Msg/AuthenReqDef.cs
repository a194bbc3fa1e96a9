using System.Runtime.InteropServices;

namespace PokerCommon.Model.Msg
{
    /// <summary>
    /// Authentication request (0xe8), sent by BaseSendMsg once the socket is up, from the scene's
    /// FactoryGlobalParams. Integers are in network order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AuthenReqDef
    {
        public MsgHeadDef msgHeadInfo;
        public int iUserID;
        [MyAttribute(32)]
        public string szUserToken;
        public int iGameID;
        public int iServerID;
        [MyAttribute(16)]
        public string szVersionNum;
        public byte cLoginType;
        public byte cNowVerType;
    }
}
