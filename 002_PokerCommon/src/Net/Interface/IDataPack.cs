/*
 * Contract to pack outgoing bytes, optionally encrypted, take incoming bytes, and return data.
 */
namespace PokerCommon.Net.Interface
{
    public interface IDataPack
    {
        byte[] Pack(byte[] data,bool bEncrypt);
        int PushData(byte[] data, int iLen);
        byte[] GetData(); 
    }
}
