/*
 * Contract to pack bytes with a message type and unpack received bytes.
 */
namespace PokerCommon.Net.Interface
{
    public interface ILogicDataPack
    {
        void Pack(byte[] pData, int iMsgType);
        int UnPack(byte[] pData);
    }
}
