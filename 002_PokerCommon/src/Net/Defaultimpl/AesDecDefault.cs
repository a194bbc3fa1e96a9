/*
 * Adapts AesCrypt to IAesDec for the socket connection. Encrypt and Decrypt forward to AesCrypt
 * with a key string, and both IsEnc and IsDec report true, so SocketDispatcher decrypts every
 * received packet.
 */
using PokerCommon.Net.Interface;
using PokerUtil;

namespace PokerCommon.Net.Defaultimpl
{
    public class AesDecDefault : IAesDec
    {
        public byte[] Encrypt(byte[] data)
        {
            return AesCrypt.Encrypt(data, "<AES_KEY>");
        }

        public byte[] Decrypt(byte[] data)
        {
            return AesCrypt.Decrypt(data, "");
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
