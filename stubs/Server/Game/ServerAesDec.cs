// Stand-in for the game server (not a rebuild of it): the server's side of the main connection's
// cipher. The client (AesDecDefault) encrypts with the game key and decrypts with the empty key,
// so the server decrypts with the game key and encrypts its answers with the empty key.
using PokerCommon.Net.Interface;
using PokerUtil;

namespace Server.Game
{
    public class ServerAesDec : IAesDec
    {
        private const string CLIENT_KEY = "<AES_KEY>";
        private const string SERVER_KEY = "";

        public byte[] Encrypt(byte[] data)
        {
            return AesCrypt.Encrypt(data, SERVER_KEY);
        }

        public byte[] Decrypt(byte[] data)
        {
            return AesCrypt.Decrypt(data, CLIENT_KEY);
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
