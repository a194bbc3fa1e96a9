/*
 * Converts message bytes to an uppercase hex string for HTTP requests and back. Pack writes two
 * characters per byte, high nibble first. unPack reads character pairs and accepts both uppercase
 * and lowercase hex digits.
 */
using PokerCommon.Net.Interface;
using System;
using PokerUtil;

namespace PokerCommon.Net.HttpImpl
{
    public class HttpDataPackDefault : IHttpDataPack
    {
		public static string[] strTable = { 
			"0", "1", "2", "3", "4", "5", "6", "7", "8", "9",
			"A", "B", "C", "D", "E", "F"
		};
		/// <summary>
		/// 组包把消息数据转换为字符串用于HTTP请求
		/// </summary>
		/// <param name="bytes"></param>
		/// <returns></returns>
		public string Pack(byte[] bytes)
		{
			string strResult = "";

			for (int i = 0; i < bytes.Length; i++)
			{
				// Example: byte 0x3C gives strTable[3] then strTable[12], which is "3C".
				strResult += strTable[bytes[i] >> 4] ;
				strResult += strTable[bytes[i] & 0xf];
			}
			return strResult;
		}

        public byte[] unPack(String strData)
        {
            // An odd trailing character is ignored, because only Length/2 whole pairs are read.
            int iLen = strData.Length / 2;
            byte[] bResult = new byte[iLen];
            byte[] bTemp = new byte[2];

            for (int i = 0; i < iLen; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    if (strData[i * 2 + j] >= '0' && strData[i * 2 + j] <= '9')
                    {
                        bTemp[j] = (byte)(strData[i * 2 + j] - '0');
                    }
                    else if (strData[i * 2 + j] >= 'A' && strData[i * 2 + j] <= 'F')
                    {
                        bTemp[j] = (byte)(strData[i * 2 + j] - 'A' + 10);
                    }
                    else if (strData[i * 2 + j] >= 'a' && strData[i * 2 + j] <= 'f')
                    {
                        bTemp[j] = (byte)(strData[i * 2 + j] - 'a' + 10);
                    }
                }

                // Example: "a5" gives nibbles 10 and 5, so (10 << 4) | 5 = 0xA5.
                bResult[i] = (byte)((bTemp[0] <<4 )  | bTemp[1] );
            }
            return bResult;
        }
    }
}
