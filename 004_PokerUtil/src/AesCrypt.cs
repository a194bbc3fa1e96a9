using System;
using System.Security.Cryptography;
using System.Text;

namespace PokerUtil
{
    /// <summary>
    /// AES of whole messages: ECB with PKCS7 padding, the key the UTF-8 bytes of the key string,
    /// zero padded (or cut) to 32 bytes. Decrypt throws CryptographicException for data that was
    /// not encrypted with the same key.
    /// </summary>
    public class AesCrypt
    {
        private const int KEY_SIZE = 32;

        public static byte[] Encrypt(byte[] data, string strKey)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = GetKey(strKey);
                return aes.EncryptEcb(data, PaddingMode.PKCS7);
            }
        }

        public static byte[] Decrypt(byte[] data, string strKey)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = GetKey(strKey);
                return aes.DecryptEcb(data, PaddingMode.PKCS7);
            }
        }

        private static byte[] GetKey(string strKey)
        {
            byte[] arrKey = new byte[KEY_SIZE];
            byte[] arrText = Encoding.UTF8.GetBytes(strKey ?? string.Empty);
            Array.Copy(arrText, arrKey, Math.Min(arrText.Length, arrKey.Length));
            return arrKey;
        }
    }
}
