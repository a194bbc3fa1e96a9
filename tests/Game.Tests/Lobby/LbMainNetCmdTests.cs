using System;
using System.Collections.Generic;
using Happy_BuYu.Common;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using PokerUtil;
using Xunit;

namespace Game.Tests
{
    // BY_LbData and the game globals it reads are static.
    [Collection("UnityEngine statics")]
    public class LbMainNetCmdTests
    {
        /// <summary>
        /// The props-and-equipment answer as the web server packs it: the header with both counts,
        /// then the props, then the equipment, back to back.
        /// </summary>
        private static byte[] PackPropAndEquipmentRes(UserPropDef[] arrProps, EquipmentInfoDef[] arrEquips)
        {
            GetPropAndEquipmentResDef head = new GetPropAndEquipmentResDef();
            head.iResult = 0;
            head.iPropNum = arrProps.Length;
            head.iEquipmentNum = arrEquips.Length;
            List<byte> lisData = new List<byte>(XConvert.ToByte(head));
            foreach (UserPropDef prop in arrProps)
            {
                lisData.AddRange(XConvert.ToByte(prop));
            }
            foreach (EquipmentInfoDef equip in arrEquips)
            {
                lisData.AddRange(XConvert.ToByte(equip));
            }
            return lisData.ToArray();
        }

        [Fact]
        public void PropAndEquipmentAnswerFillsTheLobbyPlayer()
        {
            BY_LbPlayerNode pNode = BY_LbData.GetLbPlayerNode();
            pNode.Reset();
            // Prop 1 comes with the authentication answer and survives the reload.
            pNode.ResetPropNum(1, 30);
            pNode.AddProp(600, 9);
            pNode.AddEquipmentInfo(99, 1001);
            pNode.m_iMaxBlood = 50;
            pNode.m_iBlood = 80;

            UserPropDef[] arrProps = new UserPropDef[]
            {
                new UserPropDef { iPropID = 300, iPropNum = 4, iPropUsed = 0, iLastTime = 0 },
                new UserPropDef { iPropID = 312, iPropNum = 1, iPropUsed = 1, iLastTime = 1900000000 },
                new UserPropDef { iPropID = 1, iPropNum = 7, iPropUsed = 0, iLastTime = 0 },
            };
            EquipmentInfoDef[] arrEquips = new EquipmentInfoDef[]
            {
                new EquipmentInfoDef { iUUID = 11, iEquipmentID = DefCommon.NOBEL_GUN, iLevel = 2, iExp = 40 },
                new EquipmentInfoDef { iUUID = 12, iEquipmentID = 1002, iLevel = 1, iExp = 0 },
            };
            byte[] pMsg = PackPropAndEquipmentRes(arrProps, arrEquips);

            // Handed over as the HTTP dispatcher does: under the type of the request that asked.
            new BY_LbMainNetCmd().HandleNetMsg(DefCommon.HTTP_PROP_EQUIPMENT_INFO_RES, pMsg, pMsg.Length, "lobby");

            Assert.True(pNode.m_bPropReceived);
            Assert.Equal(30, pNode.GetPropNum(1));
            Assert.Equal(0, pNode.GetPropNum(600));
            Assert.Equal(4, pNode.GetPropNum(300));
            Assert.Equal(1900000000, pNode.GetPropLastTime(312));
            Assert.Equal(3, pNode.m_dicUserProp.Count);

            Assert.Equal(2, pNode.m_dicEquipment.Count);
            Assert.False(pNode.m_dicEquipment.ContainsKey(99));
            Assert.Equal(1, pNode.GetEquipmentNum(DefCommon.NOBEL_GUN));
            Assert.Equal(2, pNode.m_dicEquipment[11].iLevel);
            Assert.Equal(40, pNode.m_dicEquipment[11].iExp);
            Assert.Equal(1002, pNode.m_dicEquipment[12].iEquipmentID);

            // Blood above the maximum is cut back after the reload.
            Assert.Equal(50, pNode.m_iBlood);
        }

        // The server clock goes on in whole seconds and keeps the milliseconds left over for the
        // next step, so it doesn't fall behind the server's.
        [Fact]
        public void ServerClockKeepsTheMillisecondsLeftOver()
        {
            int iServerTime = BY_GlobalData.g_iServerTime;
            long lLastSyn = BY_GlobalData.g_iLastSynServerTime;
            long lNow = DateTime.UtcNow.Ticks / 10000;
            BY_GlobalData.g_iServerTime = 1000;
            BY_GlobalData.g_iLastSynServerTime = lNow - 1500;

            new BY_LbMainNetCmd().UpdateFiftyMs();

            Assert.Equal(1001, BY_GlobalData.g_iServerTime);
            Assert.Equal(lNow - 500, BY_GlobalData.g_iLastSynServerTime);
            BY_GlobalData.g_iServerTime = iServerTime;
            BY_GlobalData.g_iLastSynServerTime = lLastSyn;
        }
    }
}
