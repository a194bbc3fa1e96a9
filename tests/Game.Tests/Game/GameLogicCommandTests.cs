/*
 * Builds a server UDP info notice, serializes and unpacks it as network code would, hands it to
 * BY_GameLogicCommand, and checks its fields land in the game's global parameters.
 */
using Happy_BuYu.Game;
using PokerCommon.Net.Defaultimpl;
using PokerCommon.Util;
using PokerUtil;
using Xunit;

namespace Game.Tests
{
    [Collection("UnityEngine statics")]
    public class GameLogicCommandTests
    {
        [Fact]
        public void ServerUdpInfoNoticeIsKeptInTheGlobals()
        {
            GDUtil.init(typeof(BY_GamePlayerNode), typeof(BY_GameTableItem), typeof(BY_GameGlobalParam), false);
            ServerUdpInfoRes notice = new ServerUdpInfoRes();
            // 50 and 7 differ from each other and from zero, so a field left at its default or
            // swapped with the other fails the asserts.
            notice.iMaxTableForOnePort = 50;
            notice.iClientKickLimit = 7;
            // Packed as the main port's packers do, then handed over as the dispatcher does.
            byte[] pMsg = XConvert.ToByte(notice);
            LogicDataPackDefault logicDataPack = new LogicDataPackDefault();
            logicDataPack.Pack(pMsg, 4);

            new BY_GameLogicCommand().HandleNetMsg(logicDataPack.UnPack(pMsg), pMsg, pMsg.Length, "GameMain");

            // The cast uses as, so globalParams of any other type gives null and the asserts throw
            // instead.
            BY_GameGlobalParam globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            Assert.Equal(50, globalParams.serverUdpInfo.iMaxTableForOnePort);
            Assert.Equal(7, globalParams.serverUdpInfo.iClientKickLimit);
        }
    }
}
