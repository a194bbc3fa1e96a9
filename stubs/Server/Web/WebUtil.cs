// Part of the stand-in for the lobby web server (not a rebuild).
using System;
using System.Collections;
using System.IO;
using System.Text;
using PokerUtil;

namespace Server.Web
{
    /// <summary>
    /// Helpers of the web handlers: packing answers with the client's XConvert, reading the
    /// zero-padded strings it sends, and the server clock (unix seconds, local calendar).
    /// </summary>
    public static class WebUtil
    {
        /// <summary>
        /// Packs the parts one after another: message structs through XConvert, byte arrays as
        /// they are, lists element by element, ints as 4 bytes.
        /// </summary>
        public static byte[] Pack(params object[] arrParts)
        {
            MemoryStream pStream = new MemoryStream();
            foreach (object part in arrParts)
            {
                byte[] arrBytes = part as byte[];
                if (arrBytes != null)
                {
                    pStream.Write(arrBytes, 0, arrBytes.Length);
                }
                else if (part is IList)
                {
                    foreach (object item in (IList)part)
                    {
                        byte[] arrItem = XConvert.ToByte(item);
                        pStream.Write(arrItem, 0, arrItem.Length);
                    }
                }
                else
                {
                    byte[] arrItem = XConvert.ToByte(part);
                    pStream.Write(arrItem, 0, arrItem.Length);
                }
            }
            return pStream.ToArray();
        }

        /// <summary>
        /// A fixed-length string as XConvert reads it, up to its first zero.
        /// </summary>
        public static string Text(string strFixed)
        {
            if (strFixed == null)
            {
                return string.Empty;
            }
            int iZero = strFixed.IndexOf('\0');
            return iZero >= 0 ? strFixed.Substring(0, iZero) : strFixed;
        }

        /// <summary>
        /// A fixed-length byte field (UserLoginMsgDef and kin) as UTF-8 text up to its first zero.
        /// </summary>
        public static string Text(byte[] arrFixed)
        {
            if (arrFixed == null)
            {
                return string.Empty;
            }
            int iLen = Array.IndexOf(arrFixed, (byte)0);
            return Encoding.UTF8.GetString(arrFixed, 0, iLen >= 0 ? iLen : arrFixed.Length);
        }

        public static int Now()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        public static int ToUnix(DateTime dtLocal)
        {
            return (int)new DateTimeOffset(dtLocal).ToUnixTimeSeconds();
        }

        public static DateTime FromUnix(int iTime)
        {
            return DateTimeOffset.FromUnixTimeSeconds(iTime).LocalDateTime;
        }

        /// <summary>
        /// The local day as yyyyMMdd, for once-a-day grants.
        /// </summary>
        public static int Today()
        {
            DateTime dtNow = DateTime.Now;
            return dtNow.Year * 10000 + dtNow.Month * 100 + dtNow.Day;
        }

        public static string Month()
        {
            return DateTime.Now.ToString("yyyy-MM");
        }

        public static int DaysInMonth()
        {
            DateTime dtNow = DateTime.Now;
            return DateTime.DaysInMonth(dtNow.Year, dtNow.Month);
        }

        public static int SecondsToMidnight()
        {
            DateTime dtNow = DateTime.Now;
            return (int)(dtNow.Date.AddDays(1) - dtNow).TotalSeconds;
        }

        public static int SecondsToMonthEnd()
        {
            DateTime dtNow = DateTime.Now;
            DateTime dtNext = new DateTime(dtNow.Year, dtNow.Month, 1).AddMonths(1);
            return (int)(dtNext - dtNow).TotalSeconds;
        }
    }
}
