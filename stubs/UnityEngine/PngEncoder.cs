// Part of the stand-in for the Unity engine: writes 8-bit RGB or RGBA pixels as a PNG file (for Texture2D.EncodeToPNG).
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    internal static class PngEncoder
    {
        private static readonly uint[] s_arrCrcTable = MakeCrcTable();

        // arrPixels run row by row from the bottom row up, as Unity stores them; PNG rows run from the top.
        public static byte[] Encode(int iWidth, int iHeight, bool bAlpha, Color32[] arrPixels)
        {
            int iChannels = bAlpha ? 4 : 3;
            byte[] arrRaw = new byte[iHeight * (1 + iWidth * iChannels)];
            int iPos = 0;
            for (int y = iHeight - 1; y >= 0; --y)
            {
                arrRaw[iPos++] = 0;
                for (int x = 0; x < iWidth; ++x)
                {
                    Color32 c = arrPixels[y * iWidth + x];
                    arrRaw[iPos++] = c.r;
                    arrRaw[iPos++] = c.g;
                    arrRaw[iPos++] = c.b;
                    if (bAlpha)
                    {
                        arrRaw[iPos++] = c.a;
                    }
                }
            }

            MemoryStream msCompressed = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(msCompressed, CompressionLevel.Optimal, true))
            {
                zlib.Write(arrRaw, 0, arrRaw.Length);
            }

            MemoryStream msPng = new MemoryStream();
            msPng.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            byte[] arrHeader = new byte[13];
            WriteBigEndian(arrHeader, 0, (uint)iWidth);
            WriteBigEndian(arrHeader, 4, (uint)iHeight);
            arrHeader[8] = 8;
            arrHeader[9] = (byte)(bAlpha ? 6 : 2);
            WriteChunk(msPng, "IHDR", arrHeader);
            WriteChunk(msPng, "IDAT", msCompressed.ToArray());
            WriteChunk(msPng, "IEND", new byte[0]);
            return msPng.ToArray();
        }

        private static void WriteChunk(Stream stream, string strType, byte[] arrData)
        {
            byte[] arrLength = new byte[4];
            WriteBigEndian(arrLength, 0, (uint)arrData.Length);
            stream.Write(arrLength, 0, 4);
            byte[] arrTypeAndData = new byte[4 + arrData.Length];
            Encoding.ASCII.GetBytes(strType, 0, 4, arrTypeAndData, 0);
            arrData.CopyTo(arrTypeAndData, 4);
            stream.Write(arrTypeAndData, 0, arrTypeAndData.Length);
            byte[] arrCrc = new byte[4];
            WriteBigEndian(arrCrc, 0, Crc32(arrTypeAndData));
            stream.Write(arrCrc, 0, 4);
        }

        private static void WriteBigEndian(byte[] arrBuffer, int iOffset, uint uValue)
        {
            arrBuffer[iOffset] = (byte)(uValue >> 24);
            arrBuffer[iOffset + 1] = (byte)(uValue >> 16);
            arrBuffer[iOffset + 2] = (byte)(uValue >> 8);
            arrBuffer[iOffset + 3] = (byte)uValue;
        }

        private static uint[] MakeCrcTable()
        {
            uint[] arrTable = new uint[256];
            for (uint n = 0; n < 256; ++n)
            {
                uint c = n;
                for (int k = 0; k < 8; ++k)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                arrTable[n] = c;
            }
            return arrTable;
        }

        private static uint Crc32(byte[] arrData)
        {
            uint c = 0xFFFFFFFFu;
            foreach (byte b in arrData)
            {
                c = s_arrCrcTable[(c ^ b) & 0xFF] ^ (c >> 8);
            }
            return c ^ 0xFFFFFFFFu;
        }
    }
}
