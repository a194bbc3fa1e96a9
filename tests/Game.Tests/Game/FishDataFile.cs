/*
 * Builds files in the game's encoded fish data format, so parser tests can feed them real-looking
 * input.
 */
using System.IO;
using System.Text;
using Happy_BuYu.Game;

namespace Game.Tests
{
    // Writes fish data files the way the game ships them: text XOR-ed with BY_AesOperation.gXorTable,
    // the table position restarting after each '@'.
    public static class FishDataFile
    {
        public static byte[] Encode(string strText)
        {
            // ASCII encoding turns any non-ASCII character into '?'.
            byte[] data = Encoding.ASCII.GetBytes(strText);
            int iXorIndex = 0;
            for (int i = 0; i < data.Length; i++)
            {
                byte bPlain = data[i];
                // The position wraps at 256 and is reset only after the '@' itself has been
                // encoded. For "ab@c", the positions used are 0, 1, 2, 0.
                data[i] = (byte)(bPlain ^ BY_AesOperation.gXorTable[iXorIndex % 256]);
                iXorIndex = bPlain == (byte)'@' ? 0 : iXorIndex + 1;
            }
            return data;
        }

        public static string Write(string strText)
        {
            string strPath = Path.Combine(Path.GetTempPath(), "fishdata_" + Path.GetRandomFileName());
            File.WriteAllBytes(strPath, Encode(strText));
            return strPath;
        }

        public static void WriteTo(string strPath, string strText)
        {
            // Creates the parent folders first, since the game's lookup path may not exist yet.
            Directory.CreateDirectory(Path.GetDirectoryName(strPath));
            File.WriteAllBytes(strPath, Encode(strText));
        }
    }
}
