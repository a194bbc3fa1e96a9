using System.Runtime.InteropServices;

namespace PokerCommon.Model.Msg
{
    /// <summary>
    /// One server address: the four parts of an IPv4 address, first part first, and a port.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SeverInfoDef
    {
        public byte cServerIpOne;
        public byte cServerIpTwo;
        public byte cServerIpThree;
        public byte cServerIpFour;
        public uint iServerPort;
    }
}
