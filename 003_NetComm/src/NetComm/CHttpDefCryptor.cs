using System.Security.Cryptography;
using System.Text;
using PokerCommon.Net.HttpImpl;

namespace NetComm
{
    /// <summary>
    /// Request cryptor of CHttpClient. A request travels as the query
    /// "gameid=G&amp;type=T&amp;crypt=C&amp;data=HEX&amp;sign=S": HEX is the packed message, AES-128-CBC
    /// encrypted (key MD5 of the AES key, zero IV, PKCS7) when crypt is 1; S is the lower-case hex
    /// MD5 of "G|T|HEX|" plus the sign secret. Answers come back as plain bytes.
    /// </summary>
    public class CHttpDefCryptor
    {
        private const string AES_KEY = "<AES_KEY>";
        private const string SIGN_SECRET = "<SIGN_SECRET>";

        private bool m_bEnableCrypt = false;
        private int m_iGameID = 0;
        private HttpDataPackDefault m_pHexPack = new HttpDataPackDefault();

        public void EnableCrypt(bool bEnable)
        {
            m_bEnableCrypt = bEnable;
        }

        public void SetGameID(int iGameID)
        {
            m_iGameID = iGameID;
        }

        /// <summary>
        /// Query string for one message, without the leading '?'.
        /// </summary>
        public string Pack(int iMsgType, byte[] arrData)
        {
            byte[] arrBody = m_bEnableCrypt ? Encrypt(arrData) : arrData;
            string strData = m_pHexPack.Pack(arrBody);
            return "gameid=" + m_iGameID + "&type=" + iMsgType + "&crypt=" + (m_bEnableCrypt ? 1 : 0)
                + "&data=" + strData + "&sign=" + Sign(m_iGameID, iMsgType, strData);
        }

        public static string Sign(int iGameID, int iMsgType, string strData)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] arrHash = md5.ComputeHash(Encoding.UTF8.GetBytes(iGameID + "|" + iMsgType + "|" + strData + "|" + SIGN_SECRET));
                return new HttpDataPackDefault().Pack(arrHash).ToLower();
            }
        }

        public static byte[] Encrypt(byte[] arrData)
        {
            using (Aes aes = CreateAes())
            using (ICryptoTransform pTransform = aes.CreateEncryptor())
            {
                return pTransform.TransformFinalBlock(arrData, 0, arrData.Length);
            }
        }

        public static byte[] Decrypt(byte[] arrData)
        {
            using (Aes aes = CreateAes())
            using (ICryptoTransform pTransform = aes.CreateDecryptor())
            {
                return pTransform.TransformFinalBlock(arrData, 0, arrData.Length);
            }
        }

        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            using (MD5 md5 = MD5.Create())
            {
                aes.Key = md5.ComputeHash(Encoding.UTF8.GetBytes(AES_KEY));
            }
            aes.IV = new byte[16];
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }
    }
}
