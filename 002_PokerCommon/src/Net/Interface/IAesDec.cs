/*
 * Contract for byte-array encryption and decryption, with IsEnc and IsDec flags.
 */
namespace PokerCommon.Net.Interface
{
    public interface IAesDec
    {
        byte[] Encrypt(byte[] data);
        byte[] Decrypt(byte[] data);
        bool    IsEnc();
        bool    IsDec();
    }
}
