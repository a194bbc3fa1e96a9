using PokerCommon.Net.Interface;

namespace Happy_BuYu.Common
{
    /// <summary>
    /// Logic packer of the fish child connection: its messages carry no MsgHeadDef, only their type
    /// in the first byte (the cMsgType field every fish message starts with).
    /// </summary>
    public class BY_FishLogicDataPack : ILogicDataPack
    {
        public void Pack(byte[] pData, int iMsgType)
        {
            pData[0] = (byte)iMsgType;
        }

        public int UnPack(byte[] pData)
        {
            return pData[0];
        }
    }
}
