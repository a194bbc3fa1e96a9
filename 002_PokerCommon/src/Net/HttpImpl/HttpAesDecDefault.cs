/*
 * Fills the IAesDec role for HTTP without changing any data: Encrypt and Decrypt return their
 * input as is. IsEnc reports true and IsDec false. The constructor stores the game id and builds a
 * key array from m_strCode.
 */
using PokerCommon.Net.Interface;
using System;
using PokerUtil;
using System.Security.Cryptography;

namespace PokerCommon.Net.HttpImpl
{
    public class HttpAesDecDefault : IAesDec
    {
        public static string[] m_strTable = {
            "0", "1", "2", "3", "4", "5", "6", "7", "8", "9",
            "A", "B", "C", "D", "E", "F"
        };

        private byte[] m_strMD5Key;

        private Int32 m_iGameId = 0;

        //请求密码
        private string m_strCode = "<REQUEST_CODE>";

        public HttpAesDecDefault(Int32 iGameID)
        {
            m_iGameId = iGameID;

            //必须制定 以字节数组加密AES
            m_strMD5Key = new byte[m_strCode.Length];

            // Each character is cast to a byte, so only its low 8 bits are kept, giving one byte
            // per character.
            for (int i = 0; i < m_strCode.Length; i++)
            {
                m_strMD5Key[i] = (byte)m_strCode[i];
            }
        }
        public byte[] Encrypt(byte[] data)
        {
            return data;
        }

        public byte[] Decrypt(byte[] data)
        {
            return data;
        }
        /// <summary>
        /// Returning false means a reader that checks it, such as SocketDispatcher, skips Decrypt.
        /// </summary>
        public bool IsDec()
        {
            return false;
        }

        public bool IsEnc()
        {
            return true;
        }

    }
}
