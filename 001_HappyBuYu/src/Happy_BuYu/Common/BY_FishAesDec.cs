using PokerCommon.Net.Interface;
using PokerUtil;

namespace Happy_BuYu.Common
{
    /// <summary>
    /// Cipher of the fish child connection (the game's shots, fish and props): AES both ways with
    /// the game key, as the main connection's AesDecDefault encrypts.
    /// </summary>
    public class BY_FishAesDec : IAesDec
    {
        private const string AES_KEY = "<AES_KEY>";

        public byte[] Encrypt(byte[] data)
        {
            return AesCrypt.Encrypt(data, AES_KEY);
        }

        public byte[] Decrypt(byte[] data)
        {
            return AesCrypt.Decrypt(data, AES_KEY);
        }

        public bool IsEnc()
        {
            return true;
        }

        public bool IsDec()
        {
            return true;
        }
    }
}
