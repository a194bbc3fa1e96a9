using UnityEngine;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// 256 entries, one for each possible byte value, shared statically.
    /// </summary>
    public class BY_AesOperation
    {
        // placeholder: the real 256-byte XOR table is supplied separately
        public static byte[] gXorTable = new byte[256];
    }
}
