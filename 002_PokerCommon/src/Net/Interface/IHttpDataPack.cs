/*
 * Contract that turns bytes into a string for HTTP and back.
 */
using UnityEngine;

namespace PokerCommon.Net.Interface
{
    public interface IHttpDataPack {
        string  Pack(byte[] bytes);
        byte[]     unPack(string data);
    }
}
