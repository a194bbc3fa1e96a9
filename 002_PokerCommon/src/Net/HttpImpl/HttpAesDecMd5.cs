using PokerCommon.Net.Interface;
using System;
using System.Security.Cryptography;

namespace PokerCommon.Net.HttpImpl
{
    /// <summary>
    /// HTTP cipher with an MD5 signature. A request body is the 16-byte MD5 of (message + sign key)
    /// followed by the message encrypted with AES-128 (ECB, PKCS7); an answer comes back the same
    /// way and is refused when its signature does not match. Keys are taken byte for byte from their
    /// strings, cut or padded with zeros to 16 bytes, as HttpAesDecDefault takes its code.
    /// </summary>
    public class HttpAesDecMd5 : IAesDec
    {
        private const int MD5_SIZE = 16;
        private const int AES_KEY_SIZE = 16;

        private byte[] m_arrAesKey;
        private byte[] m_arrSignKey;

        public HttpAesDecMd5()
            : this("<AES_KEY>", "<REQUEST_CODE>")
        {
        }

        protected HttpAesDecMd5(string strAesKey, string strSignKey)
        {
            m_arrAesKey = new byte[AES_KEY_SIZE];
            for (int i = 0; i < strAesKey.Length && i < AES_KEY_SIZE; i++)
            {
                m_arrAesKey[i] = (byte)strAesKey[i];
            }
            m_arrSignKey = new byte[strSignKey.Length];
            for (int i = 0; i < strSignKey.Length; i++)
            {
                m_arrSignKey[i] = (byte)strSignKey[i];
            }
        }

        public byte[] Encrypt(byte[] data)
        {
            byte[] arrSign = Sign(data);
            byte[] arrCipher;
            using (Aes aes = CreateAes())
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                arrCipher = encryptor.TransformFinalBlock(data, 0, data.Length);
            }
            byte[] arrResult = new byte[MD5_SIZE + arrCipher.Length];
            Array.Copy(arrSign, 0, arrResult, 0, MD5_SIZE);
            Array.Copy(arrCipher, 0, arrResult, MD5_SIZE, arrCipher.Length);
            return arrResult;
        }

        public byte[] Decrypt(byte[] data)
        {
            if (data.Length <= MD5_SIZE)
            {
                throw new CryptographicException("http answer too short: " + data.Length + " bytes");
            }
            byte[] arrPlain;
            using (Aes aes = CreateAes())
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                arrPlain = decryptor.TransformFinalBlock(data, MD5_SIZE, data.Length - MD5_SIZE);
            }
            byte[] arrSign = Sign(arrPlain);
            for (int i = 0; i < MD5_SIZE; i++)
            {
                if (arrSign[i] != data[i])
                {
                    throw new CryptographicException("http answer signature mismatch");
                }
            }
            return arrPlain;
        }

        public bool IsEnc()
        {
            return true;
        }

        public bool IsDec()
        {
            return true;
        }

        private Aes CreateAes()
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.ECB;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = m_arrAesKey;
            return aes;
        }

        private byte[] Sign(byte[] data)
        {
            byte[] arrSigned = new byte[data.Length + m_arrSignKey.Length];
            Array.Copy(data, 0, arrSigned, 0, data.Length);
            Array.Copy(m_arrSignKey, 0, arrSigned, data.Length, m_arrSignKey.Length);
            using (MD5 md5 = MD5.Create())
            {
                return md5.ComputeHash(arrSigned);
            }
        }
    }
}
