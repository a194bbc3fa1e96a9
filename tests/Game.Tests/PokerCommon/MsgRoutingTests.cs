/*
 * Checks two pieces of the shared message plumbing. The first test sets up a single-player
 * SimpleMsgDispatchCenter whose partner is EchoVirtualServer and registers one RecordingLogic as a
 * command and another as a mediator. It then sends a ReadyNoticeDef and checks the order in which
 * network and internal messages reach them. The second test checks that DealPlayerDataUtil's
 * server-to-client seat mapping puts the own seat at client seat 1, and that CChangeS undoes
 * SChangeC for every seat.
 */
using System.Collections;
using System.Collections.Generic;
using PokerBase;
using PokerCommon.Model.Msg;
using PokerCommon.MsgIntercept.Interface;
using PokerCommon.Net;
using PokerCommon.Net.Interface;
using PokerCommon.Util;
using PokerUtil;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A server inside the client (the single-player dispatcher's partner): answers every message
    /// with the same type and bytes.
    /// </summary>
    public class EchoVirtualServer : IVirtualServer
    {
        /// <summary>
        /// The receive queue handed over in RegisterQueueData; it stays null until then, so
        /// HandleNetMsg must not run before registration.
        /// </summary>
        private Queue m_queMsg;

        public void RegisterQueueData(Queue queMsg, Queue queSocketExp)
        {
            m_queMsg = queMsg;
        }

        /// <summary>
        /// Echoes the type, bytes and length unchanged into the dispatcher's queue.
        /// </summary>
        public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen)
        {
            m_queMsg.Enqueue(new Decompression(iMsgType, pMsg, iLen));
        }
    }

    /// <summary>
    /// A command or a mediator that writes down, in one shared list, what reaches it.
    /// </summary>
    public class RecordingLogic : IGameLogicCommand, IGameLogicMediator
    {
        private string m_strName;
        private List<string> m_lisSeen;

        public RecordingLogic(string strName, List<string> lisSeen)
        {
            m_strName = strName;
            m_lisSeen = lisSeen;
        }

        public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            // Reads every message as a ReadyNoticeDef, so each entry shows the seat byte, here 2,
            // and the dispatcher key.
            m_lisSeen.Add(m_strName + " net " + iMsgType + " " + XConvert.ToObject<ReadyNoticeDef>(pMsg).cTableNumExtra + " " + strSocketDispatcherKey);
        }

        public void HandleInsideMsg(string strMsgType, object msgContent)
        {
            m_lisSeen.Add(m_strName + " inside " + strMsgType);
        }

        public void UpdateFiftyMs()
        {
        }
    }

    [Collection("UnityEngine statics")]
    public class MsgRoutingTests
    {
        [Fact]
        public void MessagesGoThroughTheDispatchCenterToCommandsThenMediators()
        {
            EngineLoop.Reset();
            List<string> lisSeen = new List<string>();
            DispatcherInitInfo info = new DispatcherInitInfo();
            // SINGLE pairs the dispatcher with the virtual server instead of a socket.
            info.m_type = DispatcherInitInfo.DispathcerType.SINGLE;
            info.m_dispatcherKey = "MsgRoutingTests";
            info.m_virtualServer = new EchoVirtualServer();
            SimpleMsgDispatchCenter center = new GameObject("center").AddComponent<SimpleMsgDispatchCenter>();
            center.Init(info);
            center.AddCommand(new RecordingLogic("command", lisSeen));
            center.AddMediator(new RecordingLogic("mediator", lisSeen));
            center.StartAction(true);
            try
            {
                ReadyNoticeDef ready = new ReadyNoticeDef();
                ready.cTableNumExtra = 2;
                // 0xd1 is 209, the number in the expected entries; the echo returns the ready
                // notice unchanged.
                DispatcherUtil.SendMsg(0xd1, ready);
                // Runs frames until the net message and the link-success status have reached both
                // handlers, giving up at the limit of 30.
                EngineLoop.RunUntil(() => lisSeen.Count >= 4, 30);
                // Sent after the frames and checked right away, so internal messages reach both
                // handlers without another frame.
                InsideMsgUtil.SendInsideMsg("probe", null);

                // Each message reaches the command before the mediator.
                Assert.Equal(new List<string>
                {
                    "command net 209 2 MsgRoutingTests",
                    "mediator net 209 2 MsgRoutingTests",
                    "command inside " + SocketStatusInfo.SOCKET_LINK_SUCCESS,
                    "mediator inside " + SocketStatusInfo.SOCKET_LINK_SUCCESS,
                    "command inside probe",
                    "mediator inside probe",
                }, lisSeen);
            }
            finally
            {
                // Removes the dispatcher registered under this key, so later tests do not find it.
                DispatcherUtil.DestorySocketDispatcher("MsgRoutingTests");
                EngineLoop.Reset();
            }
        }

        [Fact]
        public void SeatNumbersGoBothWaysForEveryOwnSeat()
        {
            GDUtil.init(null, null, null, false);
            int iSeats = GDUtil.tableItem.GetMaxPlayerNum();
            for (int iOwn = 0; iOwn < iSeats; iOwn++)
            {
                GDUtil.myPlay.m_iTableNumExtra = iOwn;
                // Whatever the own server seat, it maps to client seat 1.
                Assert.Equal(1, DealPlayerDataUtil.SChangeC(iOwn));
                for (int iServerSeat = 0; iServerSeat < iSeats; iServerSeat++)
                {
                    // For each own seat, CChangeS undoes SChangeC for every server seat.
                    Assert.Equal(iServerSeat, DealPlayerDataUtil.CChangeS(DealPlayerDataUtil.SChangeC(iServerSeat)));
                }
            }
        }
    }
}
