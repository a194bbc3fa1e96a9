using System.Security.Cryptography;
using System.Text;

namespace Utilities
{
    /// <summary>
    /// String helpers, callable as StringUtils.X(s) or as s.X().
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// Cuts a string read from a fixed-length message field at its first NUL; null gives "".
        /// </summary>
        public static string EraseZeroTail(this string str)
        {
            if (str == null)
            {
                return string.Empty;
            }
            int iZero = str.IndexOf('\0');
            return iZero < 0 ? str : str.Substring(0, iZero);
        }

        /// <summary>
        /// The lowercase hex MD5 of the string's UTF-8 bytes (32 characters).
        /// </summary>
        public static string StrToMD5(this string str)
        {
            byte[] arrHash;
            using (MD5 md5 = MD5.Create())
            {
                arrHash = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
            }
            StringBuilder sb = new StringBuilder(arrHash.Length * 2);
            for (int i = 0; i < arrHash.Length; i++)
            {
                sb.Append(arrHash[i].ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
