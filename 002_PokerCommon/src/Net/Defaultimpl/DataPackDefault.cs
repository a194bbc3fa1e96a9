/*
 * Frames outgoing payloads and splits an incoming byte stream back into payloads. Each packet has
 * a 4-byte header followed by the payload: a version byte (3), a flag byte and a big-endian 16-bit
 * total length. PushData takes chunks in arrival order and keeps any trailing partial packet in
 * buffer and length between calls. Complete payloads, with the header removed, wait in list until
 * GetData takes them. An instance holds the state of one stream, so each connection needs its own
 * instance.
 */
using PokerCommon.Net.Interface;
using System;
using PokerUtil;
using System.Net;
using System.Collections;
using PokerCommon.Model.Msg;
using UnityEngine;

namespace PokerCommon.Net.Defaultimpl
{
    public class DataPackDefault : IDataPack
    {
        /// <summary>
        /// A received packet whose first byte differs from this value makes PushData return -1.
        /// </summary>
        private const int MESSAGE_VER = 3;		//消息版本号
        /// <summary>
        /// This is the largest packet length accepted and also the size of the carry-over buffer;
        /// any larger declared length is rejected.
        /// </summary>
        private const int BUFFER_SIZE = 1024 * 40; //缓存大小
        private const int HEADER_SIZE = 4;//头4字节

        /// <summary>
        /// buffer[0..length) holds the bytes of a packet that was split across chunks; length is 0
        /// when nothing is carried over.
        /// </summary>
        byte[] buffer = new byte[BUFFER_SIZE];
        int length = 0;
        /// <summary>
        /// Complete payloads in arrival order, drained one at a time by GetData.
        /// </summary>
        ArrayList list = new ArrayList();

        /// <summary>
        /// 组包
        /// </summary>
        /// <param name="data"></param>
        /// <param name="bEncrypt"></param>
        /// <returns></returns>
        public byte[] Pack(byte[] data, bool bEncrypt)
        {
            // The total length is stored as a short, so header plus payload must fit in 16 bits.
            // Example: a 10-byte payload gives len 14, and bytes 2 and 3 become 0x00 0x0E after
            // the byte-order swap.
            short len = (short)(data.Length + HEADER_SIZE);
            byte[] temp = new byte[len];
            temp[0] = MESSAGE_VER;
            // The flag byte is 0 when the payload is encrypted and 1 when it is plain.
            temp[1] = (byte)(bEncrypt ? 0 : 1);

            len = IPAddress.HostToNetworkOrder(len);
            byte[] bytes = BitConverter.GetBytes(len);
            Array.Copy(bytes, 0, temp, 2, bytes.Length);
            Array.Copy(data, 0, temp, HEADER_SIZE, data.Length);
           
            return temp;
        }

        /// <summary>
        /// 拆包
        /// </summary>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public int PushData(byte[] data, int len)
        {
            byte[] buf = null;
            int offset = 0;
            int count = 0;

            try
            {
                // First finish any packet carried over from the previous call; afterwards offset
                // points at the first unused byte of data.
                if (0 < length)
                {
                    //缓存不完整的包
                    count = length + len;
                    // There are still fewer than 4 bytes in total, so keep accumulating and report
                    // 0 new packets.
                    if (HEADER_SIZE > count)
                    {
                        if (BUFFER_SIZE >= count)
                        {
                            Array.Copy(data, 0, buffer, length, len);
                            length = count;
                        }
                        else
                        {
                            return -1;
                        }

                        return 0;
                    }

                    // Example: with 2 bytes carried over and a 10-byte chunk, 2 bytes complete the
                    // header, leaving offset=2, length=4 and len=8.
                    if (HEADER_SIZE > length)
                    {
                        //补全包头
                        offset = HEADER_SIZE - length;
                        Array.Copy(data, 0, buffer, length, offset);
                        length += offset;
                        len -= offset;
                    }

                    if (MESSAGE_VER == buffer[0])
                    {
                        //数据包长度
                        int packLen = (BitConverter.ToInt16(buffer, 2));

                        packLen = IPAddress.NetworkToHostOrder((short)packLen);
                        // Besides the size limits, a declared length smaller than the bytes
                        // already held means the stream is out of step.
                        if (HEADER_SIZE > packLen || BUFFER_SIZE < packLen || length > packLen)
                        {
                            return -1;
                        }

                        // Continuing the example with packLen 8: count=4, the 4 payload bytes come
                        // from data[2..6], offset becomes 6, and 4 bytes remain for the loop
                        // below.
                        if (length + len >= packLen)
                        {
                            //组成一个完整的数据包
                            count = packLen - length;
                            buf = new byte[packLen - HEADER_SIZE];
                            Array.Copy(buffer, HEADER_SIZE, buf, 0, length - HEADER_SIZE);
                            Array.Copy(data, offset, buf, length - HEADER_SIZE, count);
                            offset += count;
                            len -= count;
                            list.Add(buf);
                        }
                        else
                        {
                            // The packet is still incomplete, so append the whole chunk to the
                            // carry-over and wait for more data.
                            count = length + len;
                            if (BUFFER_SIZE >= count)
                            {
                                Array.Copy(data, offset, buffer, length, len);
                                length = count;
                            }
                            else
                            {
                                return -1;
                            }

                            return 0;
                        }
                    }
                    else
                    {
                        return -1;
                    }
                }

                // Parses whole packets directly from data; a header or body that is too short
                // breaks out to the copy below.
                while (HEADER_SIZE <= len)
                {
                    if (MESSAGE_VER == data[offset])
                    {
                        //数据包长度
                        int packLen = (BitConverter.ToInt16(data, offset + 2));

                        packLen = IPAddress.NetworkToHostOrder((short)packLen);
                        //限制数据包最大大小，以保证数组不能申请无限多的空间
                        if (HEADER_SIZE > packLen || BUFFER_SIZE < packLen)
                        {
                            return -1;
                        }
                        if (len >= packLen)
                        {
                            buf = new byte[packLen - HEADER_SIZE];
                            Array.Copy(data, offset + HEADER_SIZE, buf, 0, buf.Length);
                            offset += packLen;
                            len -= packLen;
                            if (null != buf)
                            {
                                list.Add(buf);
                            }
                            else
                            {
                                return -1;
                            }

                        }
                        else
                        {
                            //不完整的数据包缓存起来
                            break;
                        }
                    }
                    else
                    {
                        return -1;
                    }

                }
                // Whatever remains (0 to 3 bytes, or a partial packet) becomes the new carry-over
                // at the start of buffer.
                Array.Copy(data, offset, buffer, 0, len);
                length = len;
            }
            catch (Exception e)
            {
                Debug.Log("NetConnection.OnRead, exp: " + e.Message);
                return -1;
            }

            // Counts every payload not yet taken by GetData, not just those completed by this
            // chunk.
            return list.Count;
        }

        /// <summary>
        /// 获取消息
        /// </summary>
        /// <returns></returns>
        public byte[] GetData()
        {
            // Returns the oldest payload first, and null when none remain.
            byte[] result = null;
            if (0 < list.Count)
            {
                result = (byte[])list[0];
                list.RemoveAt(0);
            }

            return result;
        }
    }
}
