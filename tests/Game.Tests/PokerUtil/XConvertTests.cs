/*
 * These tests check XConvert's fixed-size binary mapping. Fields are written in declaration order
 * with no padding, and MyAttribute fixes the length of each string and array field. Expected bytes
 * are read with BitConverter, so they follow the host's byte order.
 */
using System;
using System.Runtime.InteropServices;
using PokerUtil;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// With Pack = 1, the ushort and int take 2 + 4 = 6 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct XcItem
    {
        public ushort usPropID;
        public int iNum;
    }

    /// <summary>
    /// Byte offsets: cMsgType 0, sCount 1, szName 3 to 10, iScores 11 to 22, stItem 23 to 28,
    /// arrItems 29 to 40 (two 6-byte items), lMoney 41 to 48, for 49 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct XcMsg
    {
        public byte cMsgType;
        public short sCount;
        [MyAttribute(8)]
        public string szName;
        [MyAttribute(3)]
        public int[] iScores;
        public XcItem stItem;
        [MyAttribute(2)]
        public XcItem[] arrItems;
        public long lMoney;
    }

    public class XConvertTests
    {
        [Fact]
        public void WritesFieldsInOrderAndReadsThemBack()
        {
            XcMsg msg = new XcMsg();
            msg.cMsgType = 7;
            msg.sCount = -2;
            msg.szName = "abc";
            msg.iScores = new int[] { 1, 2, 3 };
            msg.stItem = new XcItem { usPropID = 513, iNum = 9 };
            msg.arrItems = new XcItem[] { new XcItem { usPropID = 4, iNum = 5 } };
            msg.lMoney = 1L << 40;

            byte[] data = XConvert.ToByte(msg);

            Assert.Equal(1 + 2 + 8 + 12 + 6 + 12 + 8, data.Length);
            Assert.Equal(data.Length, XConvert.GetObjectSize<XcMsg>());
            Assert.Equal(7, data[0]);
            Assert.Equal((short)-2, BitConverter.ToInt16(data, 1));
            Assert.Equal(new byte[] { (byte)'a', (byte)'b', (byte)'c', 0, 0, 0, 0, 0 }, data[3..11]);
            // iScores starts at 11, so its second element, 2, sits at 11 + 4 = 15.
            Assert.Equal(2, BitConverter.ToInt32(data, 15));
            Assert.Equal((ushort)513, BitConverter.ToUInt16(data, 23));
            // The second array item was not given, so it goes out as zeros.
            Assert.All(data[35..41], b => Assert.Equal(0, b));

            XcMsg back = XConvert.ToObject<XcMsg>(data);
            Assert.Equal(-2, back.sCount);
            // The name comes back with the zero padding of its 8-byte slot, hence the trim.
            Assert.Equal("abc", back.szName.TrimEnd('\0'));
            Assert.Equal(new int[] { 1, 2, 3 }, back.iScores);
            Assert.Equal(9, back.stItem.iNum);
            Assert.Equal(4, back.arrItems[0].usPropID);
            Assert.Equal(1L << 40, back.lMoney);
        }

        [Fact]
        public void TruncatesLongStringToFixedLength()
        {
            XcMsg msg = new XcMsg();
            msg.szName = "0123456789";

            XcMsg back = XConvert.ToObject<XcMsg>(XConvert.ToByte(msg));

            // Ten characters are cut to the 8 allowed; no padding is added, so no trim is needed.
            Assert.Equal("01234567", back.szName);
        }

        [Fact]
        public void ReadsRecordsAtOffsetAndAdvancesIt()
        {
            byte[] head = new byte[] { 99 };
            byte[] first = XConvert.ToByte(new XcItem { usPropID = 1, iNum = 10 });
            byte[] second = XConvert.ToByte(new XcItem { usPropID = 2, iNum = 20 });
            byte[] data = new byte[head.Length + first.Length + second.Length];
            head.CopyTo(data, 0);
            first.CopyTo(data, 1);
            second.CopyTo(data, 1 + first.Length);

            // Offset 1 skips the head byte; each read moves it on by 6, to 7 and then 13, which is
            // data.Length. A third read therefore has no bytes left and throws ArgumentException.
            int iOffset = 1;
            XcItem a = XConvert.ToObject<XcItem>(data, ref iOffset);
            XcItem b = XConvert.ToObject<XcItem>(data, ref iOffset);

            Assert.Equal(10, a.iNum);
            Assert.Equal(20, b.iNum);
            Assert.Equal(data.Length, iOffset);
            Assert.Throws<ArgumentException>(() => XConvert.ToObject<XcItem>(data, ref iOffset));
        }
    }
}
