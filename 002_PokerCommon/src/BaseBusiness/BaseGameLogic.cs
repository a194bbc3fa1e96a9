/*
 * Turns raw server packets into client game state. HandleNetMsg routes each message type to a
 * handler. The handler decodes the bytes with XConvert, swaps multi-byte integers with
 * IPAddress.HostToNetworkOrder, and writes the results into the shared GDUtil.myPlay,
 * GDUtil.tableItem and GDUtil.globalParams objects. Handlers then report what changed by posting
 * named messages through InsideMsgUtil, not by returning values. Seats are tracked twice:
 * m_ArrSPlayers is indexed by the server's seat number, and m_ArrCPlayers by the client position
 * that DealPlayerDataUtil.SChangeC maps it to. A one-shot timer drives a repeating network speed
 * test, and every handler is virtual so game-specific subclasses can replace or extend any step.
 */
namespace PokerCommon.BaseBusiness
{
    using PokerCommon.Model.GlobalData;
    using PokerCommon.Model.Msg;
    using PokerCommon.MsgIntercept.Interface;
    using PokerCommon.Util;
    using PokerUtil;
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Timers;
    using UnityEngine;

    public class BaseGameLogic : IGameLogicCommand
    {
        /// <summary>
        /// Names of the messages posted through InsideMsgUtil. The handlers below pass equal string
        /// literals, not these constants, so changing a constant's value does not change what is
        /// sent; senders and listeners have to be kept in step by hand.
        /// </summary>
        public const string LOGIN_AUTHENTICATION_ERROR = "loginAuthencationError";
        public const string LOGIN_AUTHENTICATION_SUCCESS = "loginAuthencationSuccess";
        public const string LOGIN_AUTHENTICATION_ERROR_DETAIL = "loginAuthencationErrorDetail";
        public const string LOGIN_CLIP_ROOM = "loginClipRoom";
        public const string ESCAPE_NOTICE_MSG = "escapeNoticeMsg";
        public const string KICK_OUT_SERVER_MSG_COMMAND = "kickOutServrMsgCommand";
        /// <summary>
        /// Set by InitPlayInfo the first time the local player's record is copied from a player
        /// info notice. Once it is true, later notices no longer overwrite the local player's
        /// fields. Nothing in this class clears it.
        /// </summary>
        private bool m_bInitMyPlayData = false;
        public const string NOT_CENTER_SERVER_NUM = "notCenterServerNum";
        public const string PLAYER_ADD = "playerAddCommand";
        public const string PLAYER_ADD_SERVER = "playerAddServerCommand";
        public const string PLAYER_REMOVE = "playerRemoveCommand";
        public const string PLAYER_REMOVE_SERVER = "playerRemoveServerCommand";
        public const string TEST_SPEED_REFUSE = "testSpeedRefuse";
        /// <summary>
        /// One-shot 4000 ms delay between the local player's own speed test result and the next
        /// test request; see HandleTestNetRes and sendTestMsg.
        /// </summary>
        private Timer time = new Timer(4000.0);
        public const string USER_SITDOWN_ERROR = "userSitDownError";
        public const string USER_SITDOWN_SUCCESS = "userSitDownSuccess";

        public BaseGameLogic()
        {
            // With AutoReset false, each Start raises Elapsed once, so the test loop only
            // continues when a new result restarts it. Enabled is set and then Stop is called,
            // which leaves the timer idle until the first Start.
            this.time.AutoReset = false;
            this.time.Enabled = true;
            // No SynchronizingObject is set, so Elapsed is raised on a thread-pool thread and
            // sendTestMsg runs off Unity's main thread.
            this.time.Elapsed += new ElapsedEventHandler(this.sendTestMsg);
            this.time.Stop();
        }

        public virtual void HandleAuthenRes(byte[] pMsg, int iLen)
        {
            // The whole reply is copied into the local player and the table before the result code
            // is checked, so these fields are overwritten even when login fails.
            AuthenResBaseDef def = XConvert.ToObject<AuthenResBaseDef>(pMsg);
            FactoryPlayerNode myPlay = GDUtil.myPlay;
            // HostToNetworkOrder reverses the four bytes of an int on a little-endian host, so a
            // value read as 0x00010000 (65536) becomes 0x00000100 (256). Single-byte fields need
            // no swap and are assigned directly.
            myPlay.m_iUserID = IPAddress.HostToNetworkOrder(def.PlayerInfo.iUserID);
            myPlay.m_strNickName = def.PlayerInfo.szNickName;
            myPlay.m_iVipType = def.PlayerInfo.cVipType;
            myPlay.m_iIconNum = def.PlayerInfo.cIconNum;
            myPlay.m_iSeeTableNumExtra = def.PlayerInfo.cSeeTableNumExtra;
            myPlay.m_iIfReady = def.PlayerInfo.cIfReady;
            myPlay.m_iAreaID = IPAddress.HostToNetworkOrder(def.PlayerInfo.iAreaID);
            myPlay.m_strAreaName = def.PlayerInfo.szAreaName;
            myPlay.m_iLoginType = def.PlayerInfo.cLoginType;
            myPlay.m_iAmount = IPAddress.HostToNetworkOrder(def.PlayerInfo.iAmount);
            myPlay.m_iMoney = IPAddress.HostToNetworkOrder(def.PlayerInfo.iMoney);
            myPlay.m_iTableNum = def.PlayerInfo.cTableNum;
            myPlay.m_iTableNumExtra = def.PlayerInfo.cTableNumExtra;
            myPlay.m_iWinNum = IPAddress.HostToNetworkOrder(def.PlayerInfo.iWinNum);
            myPlay.m_iLostNum = IPAddress.HostToNetworkOrder(def.PlayerInfo.iLostNum);
            myPlay.m_iIntegral = IPAddress.HostToNetworkOrder(def.PlayerInfo.iIntegral);
            myPlay.m_iExpTime = IPAddress.HostToNetworkOrder(def.PlayerInfo.iExpTime);
            myPlay.m_iBuffA0 = IPAddress.HostToNetworkOrder(def.PlayerInfo.iBuffA0);
            myPlay.m_iBuffA1 = IPAddress.HostToNetworkOrder(def.PlayerInfo.iBuffA1);
            myPlay.m_iBuffA2 = IPAddress.HostToNetworkOrder(def.PlayerInfo.iBuffA2);
            myPlay.m_iBuffB0 = IPAddress.HostToNetworkOrder(def.PlayerInfo.iBuffB0);
            myPlay.m_iBuffB1 = IPAddress.HostToNetworkOrder(def.PlayerInfo.iBuffB1);
            myPlay.m_iBuffB2 = IPAddress.HostToNetworkOrder(def.PlayerInfo.iBuffB2);
            myPlay.m_iBankIntegral = IPAddress.HostToNetworkOrder(def.PlayerInfo.iBankIntegral);
            // The first log shows the field before the swap and the second shows the swapped value
            // stored on the player.
            Debug.Log("bankIntegral:" + def.PlayerInfo.iBankIntegral);
            Debug.Log("integral:" + myPlay.m_iBankIntegral);
            myPlay.m_iCompeteAmount = IPAddress.HostToNetworkOrder(def.PlayerInfo.iCompeteAmount);
            // Table-wide settings from the same reply go onto the shared table item. The server
            // IDs stored here are also read by the clip-room message below.
            FactoryTableItem tableItem = GDUtil.tableItem;
            tableItem.m_iMinPoint = IPAddress.HostToNetworkOrder(def.iMinPoint);
            tableItem.m_iMaxPoint = IPAddress.HostToNetworkOrder(def.iMaxPoint);
            tableItem.m_iBasePoint = IPAddress.HostToNetworkOrder(def.iBasePoint);
            tableItem.m_iMinTime = IPAddress.HostToNetworkOrder(def.iMinTime);
            tableItem.m_iMaxTime = IPAddress.HostToNetworkOrder(def.iMaxTime);
            tableItem.m_iServerID = def.iServerID;
            tableItem.m_iCenterServerID = def.iCenterServerID;
            tableItem.m_iGameType = def.iGameType;
            tableItem.m_iWeek = def.cWeek;
            tableItem.m_iBeginTime = def.cBeginTime;
            tableItem.m_iEndTime = def.cEndTime;
            tableItem.m_iBuyCompeteMoney = IPAddress.HostToNetworkOrder(def.iBuyCompeteMoney);
            tableItem.m_iServerTime = IPAddress.HostToNetworkOrder(def.iServerTime);
            tableItem.m_iCompeteAllNum = IPAddress.HostToNetworkOrder(def.iCompeteAllNum);
            tableItem.m_iTryoutAmount = IPAddress.HostToNetworkOrder(def.iTryoutAmount);
            tableItem.m_iBuyCompeteRate = IPAddress.HostToNetworkOrder(def.iBuyCompeteRate);
            tableItem.m_iTryoutAmountLine = IPAddress.HostToNetworkOrder(def.iTryoutAmountLine);
            tableItem.m_iTodayCompeteAllBonusYB = IPAddress.HostToNetworkOrder(def.iTodayCompeteAllBonusYB);
            tableItem.m_iToalBonusYB = IPAddress.HostToNetworkOrder(def.iToalBonusYB);
            tableItem.m_iCompeteJoinMoney = IPAddress.HostToNetworkOrder(def.iCompeteJoinMoney);
            tableItem.m_iSpecialCompeteStart = def.cSpecialCompeteStart;
            tableItem.m_iPropMaxNum = IPAddress.HostToNetworkOrder(def.iPropMaxNum);
            tableItem.m_iIfChoiceMultiple = IPAddress.HostToNetworkOrder(def.iIfChoiceMultiple);
            tableItem.m_iIfStartGuess = def.cIfStartGuess;
            tableItem.m_iCompeteType = def.cCompeteType;
            tableItem.m_iCompeteInfo = IPAddress.HostToNetworkOrder(def.iCompeteInfo);
            Debug.Log("result:" + def.cResult);
            // Result 0 is the only success path. Every other code, including codes without a case,
            // posts loginAuthencationError with a text and the numeric code as a two-element
            // object array.
            switch (def.cResult)
            {
                case 0:
                    InsideMsgUtil.SendInsideMsg("loginAuthencationSuccess", null);
                    break;

                case 1:
                    InsideMsgUtil.SendInsideMsg("loginAuthencationError", new object[] { "房间已满员，请选择其他房间!", def.cResult });
                    break;

                case 2:
                    InsideMsgUtil.SendInsideMsg("loginAuthencationError", new object[] { "操作频繁，请稍后再试!", def.cResult });
                    break;

                case 3:
                    InsideMsgUtil.SendInsideMsg("loginAuthencationError", new object[] { "认证失败，请退出大厅后再登入", def.cResult });
                    break;

                case 4:
                    InsideMsgUtil.SendInsideMsg("loginAuthencationError", new object[] { "没有此用户，如有问题，请联系客服!", def.cResult });
                    break;

                case 5:
                    InsideMsgUtil.SendInsideMsg("loginAuthencationError", new object[] { "游戏点不足,无法进入游戏!", def.cResult });
                    break;

                case 6:
                    InsideMsgUtil.SendInsideMsg("loginAuthencationError", new object[] { "游戏版本过低，请重装之后\n再进入游戏!", def.cResult });
                    break;

                case 7:
                    InsideMsgUtil.SendInsideMsg("loginAuthencationError", new object[] { "游戏正在维护中，请稍后再进!", def.cResult });
                    break;

                case 8:
                    InsideMsgUtil.SendInsideMsg("loginAuthencationError", new object[] { "您的游戏点已超过系统最大值\n请联系客服！", def.cResult });
                    break;

                case 9:
                    InsideMsgUtil.SendInsideMsg("loginAuthencationError", new object[] { "房间已被关闭!", def.cResult });
                    break;

                case 10:
                    InsideMsgUtil.SendInsideMsg("loginAuthencationError", new object[] { "拖欠钱柜游戏点!", def.cResult });
                    break;

                case 14:
                    InsideMsgUtil.SendInsideMsg("loginAuthencationError", new object[] { "您的帐号在别处登陆\n请重新登录大厅!", def.cResult });
                    break;

                // Code 0x11 also posts loginClipRoom with the center server ID and the server ID
                // stored just above, as an int array in that order.
                case 0x11:
                    InsideMsgUtil.SendInsideMsg("loginAuthencationError", new object[] { "帐号卡在游戏中,请重新登录", def.cResult });
                    InsideMsgUtil.SendInsideMsg("loginClipRoom", new int[] { tableItem.m_iCenterServerID, tableItem.m_iServerID });
                    break;

                case 0x15:
                    InsideMsgUtil.SendInsideMsg("loginAuthencationError", new object[] { "此帐号已在另一个地方登入了!!", def.cResult });
                    break;

                case 0x16:
                    InsideMsgUtil.SendInsideMsg("loginAuthencationError", new object[] { "您的帐号已被禁用,如有问题请联系客服!", def.cResult });
                    break;

                case 0x1f:
                    InsideMsgUtil.SendInsideMsg("loginAuthencationError", new object[] { "您的游戏点已超过系统最大值\n请联系客服！", def.cResult });
                    break;

                default:
                    // For an unlisted code the text includes the number itself, e.g. code 11
                    // produces a message that contains 11.
                    InsideMsgUtil.SendInsideMsg("loginAuthencationError", new object[] { "认证失败,错误编号:" + def.cResult + "！", def.cResult });
                    break;
            }
            // Every failure also posts the bare code by itself, so listeners can react to the
            // number without unpacking the error array.
            if (def.cResult != 0)
            {
                InsideMsgUtil.SendInsideMsg("loginAuthencationErrorDetail", def.cResult);
            }
        }

        /// <summary>
        /// Removes the departing player from both seat arrays and announces the change. The search
        /// stops at the first matching user ID. If no client position holds that user, the arrays
        /// stay as they are, but escapeNoticeMsg is still posted.
        /// </summary>
        public virtual void HandleEscapeNotice(byte[] pMsg, int iLen)
        {
            EscapeNoticeDef escapeNotice = XConvert.ToObject<EscapeNoticeDef>(pMsg);
            // Only the two multi-byte fields are swapped; the seat number posted at the end is
            // used as read.
            escapeNotice.iUserID = IPAddress.HostToNetworkOrder(escapeNotice.iUserID);
            escapeNotice.iExpTime = IPAddress.HostToNetworkOrder(escapeNotice.iExpTime);
            FactoryPlayerNode[] mArrCPlayers = GDUtil.tableItem.m_ArrCPlayers;
            for (int i = 0; i < mArrCPlayers.Length; i++)
            {
                if (mArrCPlayers[i] == null)
                {
                    continue;
                }
                if (mArrCPlayers[i].m_iUserID == escapeNotice.iUserID)
                {
                    // The removal message carries the client position i. The server slot is
                    // located through the player's own stored seat number, so it has to be cleared
                    // before the client reference to that node is dropped.
                    InsideMsgUtil.SendInsideMsg("playerRemoveCommand", i);
                    GDUtil.tableItem.m_ArrSPlayers[mArrCPlayers[i].m_iTableNumExtra] = null;
                    mArrCPlayers[i] = null;
                    break;
                }
            }
            // The seat number is cast to int, so receivers always get a boxed int here.
            InsideMsgUtil.SendInsideMsg("escapeNoticeMsg", (int) escapeNotice.cTableNumExtra);
        }

        /// <summary>
        /// Empty hook for messages posted inside the client; subclasses override it to react to
        /// them.
        /// </summary>
        public virtual void HandleInsideMsg(string strMsgType, object msgContent)
        {
        }

        /// <summary>
        /// Maps the kick reason code to a display text and posts it with the code as a two-element
        /// object array.
        /// </summary>
        public virtual void HandleKickOutServerMsg(byte[] pMsg, int iLen)
        {
            KickOutServerDef kickOut = XConvert.ToObject<KickOutServerDef>(pMsg);
            string str = "";
            switch (kickOut.cType)
            {
                case 3:
                    str = "您的游戏点不足,请回大厅充值!";
                    break;

                case 4:
                    str = "您被管理员踢出!";
                    break;

                case 8:
                    str = "您带的游戏点过多!";
                    break;

                case 9:
                    str = "帐号异常!";
                    break;

                case 11:
                    str = "上级代理被禁!";
                    break;

                // Code 12 posts kickOutServrMsgCommand twice: first with an empty string, then
                // with the text and code like every other case. Listeners must accept both payload
                // shapes.
                case 12:
                    str = "您的帐号已在别处登录,请重新登陆大厅!";
                    InsideMsgUtil.SendInsideMsg("kickOutServrMsgCommand", "");
                    break;

                case 13:
                    str = "您的帐号已在别处登录,请重新登陆大厅!";
                    break;

                case 0x13:
                    str = "该房间已被关闭";
                    break;

                case 0x15:
                    str = "决赛已经结束,请等待决赛结果!";
                    break;

                case 0x16:
                    str = "您已完成决赛局数,请于22：10后在比赛专区中查看您的名次!";
                    break;

                case 0x1d:
                    str = "您已经完成PK比赛的局数，请等待结果!";
                    break;

                case 0x20:
                    str = "您的输分已超过当日最大限制，请明日再来~";
                    break;

                default:
                    // An unknown code still produces a message, with the code appended to the
                    // text, e.g. code 5 yields the text followed by 5.
                    str = "帐号异常!!!" + kickOut.cType;
                    break;
            }
            InsideMsgUtil.SendInsideMsg("kickOutServrMsgCommand", new object[] { str, kickOut.cType });
        }

        /// <summary>
        /// Credits a prop to the local player from an activity notice. Type 4 adds prop 5 and type
        /// 1 adds prop 3, each by iGetNum; any other type is ignored. The last two AddProp
        /// arguments are 0 in both cases.
        /// </summary>
        public virtual void HandleLotteryBringNotice(byte[] pMsg, int iLen)
        {
            ActivityMsgNoticeClient activityNotice = XConvert.ToObject<ActivityMsgNoticeClient>(pMsg);
            if (activityNotice.iType == 4)
            {
                GDUtil.myPlay.AddProp(5, activityNotice.iGetNum, 0, 0);
            }
            else if (activityNotice.iType == 1)
            {
                GDUtil.myPlay.AddProp(3, activityNotice.iGetNum, 0, 0);
            }
        }

        public virtual void HandleMiddleServerNumRes(byte[] pMsg, int iLen)
        {
            int iOffset = 0;
            // Reading the header advances iOffset past it, so UnpackMiddleServerNum starts at the
            // first server record.
            MiddleSeverNumResDef def = XConvert.ToObject<MiddleSeverNumResDef>(pMsg, ref iOffset);
            if (def.iSeverNum <= 0)
            {
                // A count of zero or less leaves the connection settings unchanged and only posts
                // notCenterServerNum.
                InsideMsgUtil.SendInsideMsg("notCenterServerNum", null);
            }
            else
            {
                this.UnpackMiddleServerNum(pMsg, def.iSeverNum, ref iOffset);
            }
        }

        /// <summary>
        /// Rebuilds the seat arrays from the list of players at the table and posts add and remove
        /// messages for each client position whose occupant changed. It snapshots user IDs and
        /// server seats per client position, writes the listed players into the server seat array,
        /// remaps every server seat to its client position, snapshots again and compares.
        /// </summary>
        public virtual void HandlePlayerInfoNotice(byte[] pMsg, int iLen)
        {
            Debug.Log("HandlePlayerInfoNotice");
            int iOffset = 0;
            PlayerInfoNoticeDef playerInfoNotice = XConvert.ToObject<PlayerInfoNoticeDef>(pMsg, ref iOffset);
            List<PlayerInfoResExtraDef> list = this.UnPackPlayerInfo(pMsg, playerInfoNotice.cPlayerNum, ref iOffset);
            // User ID 0 means an empty position in these snapshots, because the arrays start
            // zeroed and null seats are skipped. A player whose ID is 0 would therefore be treated
            // as absent.
            int[] arrOldUserIDs = new int[GDUtil.tableItem.GetMaxPlayerNum()];
            int[] arrNewUserIDs = new int[GDUtil.tableItem.GetMaxPlayerNum()];
            int[] arrOldServerSeats = new int[GDUtil.tableItem.GetMaxPlayerNum()];
            int[] arrNewServerSeats = new int[GDUtil.tableItem.GetMaxPlayerNum()];
            GDUtil.tableItem.m_iPlayerNum = playerInfoNotice.cPlayerNum;
            for (int i = 0; i < GDUtil.tableItem.m_ArrCPlayers.Length; i++)
            {
                if (GDUtil.tableItem.m_ArrCPlayers[i] != null)
                {
                    arrOldUserIDs[i] = GDUtil.tableItem.m_ArrCPlayers[i].m_iUserID;
                    arrOldServerSeats[i] = GDUtil.tableItem.m_ArrCPlayers[i].m_iTableNumExtra;
                }
            }
            for (int j = 0; j < playerInfoNotice.cPlayerNum; j++)
            {
                PlayerInfoResExtraDef playerInfo = list[j];
                // The local player is recognised by the ID in globalParams and always keeps the
                // shared myPlay object in its seat. Other players get a new node of the type from
                // GDUtil.getPlayerType only when their seat is empty or held by someone else, so a
                // player who stays in the same seat keeps the existing node.
                if (playerInfo.iUserID != GDUtil.globalParams.m_iUserId)
                {
                    if ((GDUtil.tableItem.m_ArrSPlayers[playerInfo.cTableNumExtra] == null) || (GDUtil.tableItem.m_ArrSPlayers[playerInfo.cTableNumExtra].m_iUserID != playerInfo.iUserID))
                    {
                        GDUtil.tableItem.m_ArrSPlayers[playerInfo.cTableNumExtra] = (FactoryPlayerNode) Activator.CreateInstance(GDUtil.getPlayerType());
                    }
                }
                else
                {
                    GDUtil.tableItem.m_ArrSPlayers[playerInfo.cTableNumExtra] = GDUtil.myPlay;
                }
                // Seats that are not listed in this notice keep the node they held before, because
                // this loop only writes the listed seats.
                this.InitPlayInfo(GDUtil.tableItem.m_ArrSPlayers[playerInfo.cTableNumExtra], playerInfo);
            }
            for (int k = 0; k < GDUtil.tableItem.m_ArrSPlayers.Length; k++)
            {
                // Every server seat, including empty ones, is copied to its client position, so a
                // null server seat clears the matching client position.
                GDUtil.tableItem.m_ArrCPlayers[DealPlayerDataUtil.SChangeC(k)] = GDUtil.tableItem.m_ArrSPlayers[k];
            }
            for (int m = 0; m < GDUtil.tableItem.m_ArrCPlayers.Length; m++)
            {
                if (GDUtil.tableItem.m_ArrCPlayers[m] != null)
                {
                    arrNewUserIDs[m] = GDUtil.tableItem.m_ArrCPlayers[m].m_iUserID;
                    arrNewServerSeats[m] = GDUtil.tableItem.m_ArrCPlayers[m].m_iTableNumExtra;
                }
            }
            // Example: a position that held user 100 and now holds 0 posts a removal; 0 to 200
            // posts an add; 100 to 200 posts a removal and then an add. Each message pair sends
            // the client position first and then the server seat, taken from the old snapshot for
            // removals and from the new one for adds.
            for (int n = 0; n < arrOldUserIDs.Length; n++)
            {
                if ((arrOldUserIDs[n] == 0) && (arrNewUserIDs[n] != 0))
                {
                    InsideMsgUtil.SendInsideMsg("playerAddCommand", n);
                    InsideMsgUtil.SendInsideMsg("playerAddServerCommand", arrNewServerSeats[n]);
                }
                else if ((arrOldUserIDs[n] != 0) && (arrNewUserIDs[n] == 0))
                {
                    InsideMsgUtil.SendInsideMsg("playerRemoveCommand", n);
                    InsideMsgUtil.SendInsideMsg("playerRemoveServerCommand", arrOldServerSeats[n]);
                }
                else if (arrOldUserIDs[n] != arrNewUserIDs[n])
                {
                    InsideMsgUtil.SendInsideMsg("playerRemoveCommand", n);
                    InsideMsgUtil.SendInsideMsg("playerRemoveServerCommand", arrOldServerSeats[n]);
                    InsideMsgUtil.SendInsideMsg("playerAddCommand", n);
                    InsideMsgUtil.SendInsideMsg("playerAddServerCommand", arrNewServerSeats[n]);
                }
            }
        }

        public virtual void HandleReadyNotice(byte[] pMsg, int iLen)
        {
            ReadyNoticeDef readyNotice = XConvert.ToObject<ReadyNoticeDef>(pMsg);
            // The seat is indexed directly, so the notice must name a server seat that already
            // holds a node.
            GDUtil.tableItem.m_ArrSPlayers[readyNotice.cTableNumExtra].m_iIfReady = 1;
        }

        public virtual void HandleSitdownRes(byte[] pMsg, int iLen)
        {
            // Only result 1 seats the player. Result 0, -1 and every other code post
            // userSitDownError with a text, and for an unlisted code the number is appended to the
            // text.
            SitDownResDef sitDownRes = XConvert.ToObject<SitDownResDef>(pMsg);
            switch (sitDownRes.cResult)
            {
                case 0:
                    InsideMsgUtil.SendInsideMsg("userSitDownError", "入座状态异常!");
                    break;

                case -1:
                    InsideMsgUtil.SendInsideMsg("userSitDownError", "该机台已经有人在游戏!");
                    break;

                case 1:
                    GDUtil.myPlay.m_iTableNum = sitDownRes.iTableNum;
                    GDUtil.myPlay.m_iRoomNum = sitDownRes.cRoomNum;
                    GDUtil.myPlay.m_iTableNumExtra = sitDownRes.cTableNumExtra;
                    // This index is read back from myPlay, so the seat number has to be stored on
                    // the player first.
                    GDUtil.tableItem.m_ArrSPlayers[GDUtil.myPlay.m_iTableNumExtra] = GDUtil.myPlay;
                    InsideMsgUtil.SendInsideMsg("userSitDownSuccess", sitDownRes.cTableNumExtra);
                    break;

                case 9:
                    InsideMsgUtil.SendInsideMsg("userSitDownError", "跟踪游戏中!");
                    break;

                case 10:
                    InsideMsgUtil.SendInsideMsg("userSitDownError", "跟踪失败，会员不在服务器中!");
                    break;

                case 11:
                    InsideMsgUtil.SendInsideMsg("userSitDownError", "跟踪失败，该会员已经被其他GM跟踪!");
                    break;

                case 20:
                    InsideMsgUtil.SendInsideMsg("userSitDownError", "房间已满员，请选择进入其他房间!");
                    break;

                case 0x15:
                    InsideMsgUtil.SendInsideMsg("userSitDownError", "比赛没有开始!");
                    break;

                case 0x16:
                    InsideMsgUtil.SendInsideMsg("userSitDownError", "比赛已经结束!");
                    break;

                case 0x17:
                    InsideMsgUtil.SendInsideMsg("userSitDownError", "您已完成决赛局数,请于22：10后在比赛专区中查看您的名次!");
                    break;

                case 0x1c:
                    InsideMsgUtil.SendInsideMsg("userSitDownError", "PK比赛还没有开始，请等待!");
                    break;

                case 0x1d:
                    InsideMsgUtil.SendInsideMsg("userSitDownError", "您已经完成PK比赛，请等待结果!");
                    break;

                default:
                    InsideMsgUtil.SendInsideMsg("userSitDownError", "帐号异常!!!" + sitDownRes.cResult);
                    break;
            }
        }

        /// <summary>
        /// Handles both halves of the speed test. Type 0 is answered at once by passing the
        /// received message to SendTestSecond. Any other type carries a measured delay for one
        /// server seat, which is stored on that seat's player and announced with testSpeedRefuse.
        /// </summary>
        public virtual void HandleTestNetRes(byte[] pMsg, int iLen)
        {
            TestNetMsgDef testMsg = XConvert.ToObject<TestNetMsgDef>(pMsg);
            if (testMsg.cType == 0)
            {
                BaseSendMsg.SendTestSecond(testMsg, GDUtil.globalParams.m_strKey);
            }
            else
            {
                FactoryPlayerNode node = GDUtil.tableItem.m_ArrSPlayers[testMsg.cTableNumExtra];
                node.m_iNetSpeed = (int) testMsg.iDelayTime;
                Debug.Log("playNode.netSpeed:" + node.m_iNetSpeed);
                InsideMsgUtil.SendInsideMsg("testSpeedRefuse", testMsg.cTableNumExtra);
                // Only the local player's own result starts the 4000 ms timer, after which
                // sendTestMsg requests a new test; results for other seats never restart it.
                // Example: the own result arrives at t = 0, so the next request goes out at about
                // t = 4 s.
                if (node.m_iTableNumExtra == GDUtil.myPlay.m_iTableNumExtra)
                {
                    this.time.Start();
                }
            }
        }

        public virtual void HandleUserPropInfoRes(byte[] pMsg, int iLen)
        {
            int iOffset = 0;
            // Reads the prop count header and passes the advanced offset on, so unpacking starts
            // at the first prop record.
            UserPropInfoResDef def = XConvert.ToObject<UserPropInfoResDef>(pMsg, ref iOffset);
            Debug.Log("Get Props iNum:" + def.iNum);
            this.UnPackUserPropInfo(pMsg, def.iNum, ref iOffset);
        }

        /// <summary>
        /// Copies one decoded player record onto a seat node. If the node already holds the same
        /// user, nothing is copied for another player, nor for the local player once
        /// m_bInitMyPlayData is set, so repeated notices do not reset values already held on those
        /// nodes.
        /// </summary>
        private void InitPlayInfo(FactoryPlayerNode playerNode, PlayerInfoResExtraDef playerExtra)
        {
            if (playerNode.m_iUserID == playerExtra.iUserID)
            {
                if (playerExtra.iUserID != GDUtil.myPlay.m_iUserID)
                {
                    return;
                }
                if ((playerExtra.iUserID == GDUtil.myPlay.m_iUserID) && this.m_bInitMyPlayData)
                {
                    return;
                }
            }
            playerNode.m_iUserID = playerExtra.iUserID;
            playerNode.m_strNickName = playerExtra.szNickName;
            playerNode.m_iVipType = playerExtra.cVipType;
            playerNode.m_iIconNum = playerExtra.cIconNum;
            playerNode.m_iSeeTableNumExtra = playerExtra.cSeeTableNumExtra;
            playerNode.m_iIfReady = playerExtra.cIfReady;
            playerNode.m_iAreaID = playerExtra.iAreaID;
            playerNode.m_strAreaName = playerExtra.szAreaName;
            playerNode.m_iLoginType = playerExtra.cLoginType;
            playerNode.m_iAmount = playerExtra.iAmount;
            // The local player's money is never taken from these records, even on the first copy.
            if (playerExtra.iUserID != GDUtil.myPlay.m_iUserID)
            {
                playerNode.m_iMoney = playerExtra.iMoney;
            }
            playerNode.m_iTableNum = playerExtra.cTableNum;
            playerNode.m_iTableNumExtra = playerExtra.cTableNumExtra;
            playerNode.m_iWinNum = playerExtra.iWinNum;
            playerNode.m_iLostNum = playerExtra.iLostNum;
            playerNode.m_iIntegral = playerExtra.iIntegral;
            playerNode.m_iExpTime = playerExtra.iExpTime;
            playerNode.m_iBuffA0 = playerExtra.iBuffA0;
            playerNode.m_iBuffA1 = playerExtra.iBuffA1;
            playerNode.m_iBuffA2 = playerExtra.iBuffA2;
            playerNode.m_iBuffB0 = playerExtra.iBuffB0;
            playerNode.m_iBuffB1 = playerExtra.iBuffB1;
            playerNode.m_iBuffB2 = playerExtra.iBuffB2;
            playerNode.m_iCompeteAmount = playerExtra.iCompeteAmount;
            // The abandon flag is reset on every node this method writes.
            playerNode.m_iIfAbandon = 0;
            if (playerExtra.iUserID == GDUtil.myPlay.m_iUserID)
            {
                this.m_bInitMyPlayData = true;
            }
        }

        /// <summary>
        /// Routes a raw message by its type code to the matching handler. Codes without a case are
        /// ignored.
        /// </summary>
        public virtual void HandleNetMsg(int bMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            switch (bMsgType)
            {
                case 0xe8:
                    this.HandleAuthenRes(pMsg, iLen);
                    break;

                case 210:
                    this.HandleEscapeNotice(pMsg, iLen);
                    break;

                case 0xec:
                    this.HandleKickOutServerMsg(pMsg, iLen);
                    break;

                case 240:
                    this.HandleMiddleServerNumRes(pMsg, iLen);
                    break;

                case 0xd0:
                    this.HandlePlayerInfoNotice(pMsg, iLen);
                    break;

                case 0xd1:
                    this.HandleReadyNotice(pMsg, iLen);
                    break;

                case 0xe9:
                    this.HandleSitdownRes(pMsg, iLen);
                    break;

                case 0xf1:
                    this.HandleTestNetRes(pMsg, iLen);
                    break;

                case 0x9e:
                    this.HandleUserPropInfoRes(pMsg, iLen);
                    break;

                case 0xc1:
                    this.HandleLotteryBringNotice(pMsg, iLen);
                    break;

                case 0xee:
                {
                    // This type has no handler method: the decoded notice is forwarded as
                    // bullMessage together with the main connection's key.
                    BullNotice notice = XConvert.ToObject<BullNotice>(pMsg);
                    Debug.Log("HandleGameLogic");
                    InsideMsgUtil.SendInsideMsg("bullMessage", notice, GDUtil.globalParams.m_strKey);
                    break;
                }
            }
        }

        /// <summary>
        /// Timer callback that sends a new speed test request on the main connection. It runs on
        /// the timer's thread-pool thread.
        /// </summary>
        private void sendTestMsg(object source, ElapsedEventArgs e)
        {
            BaseSendMsg.SendTestNet(GDUtil.globalParams.m_strKey);
        }

        /// <summary>
        /// The buffer holds two blocks of iMiddleNum server records back to back. Only the first
        /// record of each block is used: the first one for the game server address and the first of
        /// the second block for the web address. The remaining records are read only to advance
        /// iOffset; with 3 servers, six records are read and records 0 and 3 are used.
        /// </summary>
        private void UnpackMiddleServerNum(byte[] pMsg, int iMiddleNum, ref int iOffset)
        {
            FactoryGlobalParams globalParams = GDUtil.globalParams;
            string strGameServerIntranetIp = null;
            string strWebIntranetIp = null;
            uint iGameServerIntranetPort = 0;
            uint iWebIntranetPort = 0;
            Debug.Log("middleNum:" + iMiddleNum);
            for (int j = 0; j < iMiddleNum; j++)
            {
                SeverInfoDef def = XConvert.ToObject<SeverInfoDef>(pMsg, ref iOffset);
                // The address string is null only before the first record, so this branch runs
                // once per block.
                if ((strGameServerIntranetIp == null) && (iGameServerIntranetPort == 0))
                {
                    // The address is the four IP parts of the record joined with dots.
                    strGameServerIntranetIp = def.cServerIpOne + "." + def.cServerIpTwo + "." + def.cServerIpThree + "." + def.cServerIpFour;
                    iGameServerIntranetPort = def.iServerPort;
                }
            }
            // This loop continues from the offset where the first loop stopped, so it must run
            // second.
            for (int i = 0; i < iMiddleNum; i++)
            {
                SeverInfoDef serverInfo = XConvert.ToObject<SeverInfoDef>(pMsg, ref iOffset);
                if ((strWebIntranetIp == null) && (iWebIntranetPort == 0))
                {
                    strWebIntranetIp = serverInfo.cServerIpOne + "." + serverInfo.cServerIpTwo + "." + serverInfo.cServerIpThree + "." + serverInfo.cServerIpFour;
                    iWebIntranetPort = serverInfo.iServerPort;
                }
            }
            // SetOnlyGameInfo decides which values end up in m_strIP, m_iPort and the intranet
            // fields; the logs below show the result.
            globalParams.SetOnlyGameInfo(strGameServerIntranetIp, iGameServerIntranetPort, strWebIntranetIp, iWebIntranetPort);
            Debug.Log("ip:" + globalParams.m_strIP + " port:" + globalParams.m_iPort);
            Debug.Log("intranetIp:" + globalParams.m_strIntranetIP + " intranetPort:" + globalParams.m_iIntranetPort);
            // The main connection is always redirected. The bull connection is redirected only if
            // a dispatcher exists for its key, and it uses its own ports from globalParams.
            DispatcherUtil.GetDispatcher(globalParams.m_strKey).ChangeConnect(globalParams.m_strIP, globalParams.m_iPort, globalParams.m_strIntranetIP, globalParams.m_iIntranetPort);
            if (DispatcherUtil.GetDispatcher(globalParams.m_strBullKey) != null)
            {
                DispatcherUtil.GetDispatcher(globalParams.m_strBullKey).ChangeConnect(globalParams.m_strIP, globalParams.m_iBullPort, globalParams.m_strIntranetIP, globalParams.m_iIntranetBullPort);
            }
        }

        /// <summary>
        /// Empty hook for subclasses to override.
        /// </summary>
        public virtual void UpdateFiftyMs()
        {
        }

        /// <summary>
        /// Reads iPlayerNum consecutive player records starting at iOffset, swaps each multi-byte
        /// integer field, and leaves iOffset just past the last record. A count of zero returns an
        /// empty list.
        /// </summary>
        private List<PlayerInfoResExtraDef> UnPackPlayerInfo(byte[] pMsg, int iPlayerNum, ref int iOffset)
        {
            List<PlayerInfoResExtraDef> list = new List<PlayerInfoResExtraDef>();
            for (int i = 0; i < iPlayerNum; i++)
            {
                PlayerInfoResExtraDef item = XConvert.ToObject<PlayerInfoResExtraDef>(pMsg, ref iOffset);
                item.iUserID = IPAddress.HostToNetworkOrder(item.iUserID);
                item.iAreaID = IPAddress.HostToNetworkOrder(item.iAreaID);
                item.iAmount = IPAddress.HostToNetworkOrder(item.iAmount);
                item.iMoney = IPAddress.HostToNetworkOrder(item.iMoney);
                item.iWinNum = IPAddress.HostToNetworkOrder(item.iWinNum);
                item.iLostNum = IPAddress.HostToNetworkOrder(item.iLostNum);
                item.iIntegral = IPAddress.HostToNetworkOrder(item.iIntegral);
                item.iExpTime = IPAddress.HostToNetworkOrder(item.iExpTime);
                item.iBuffA0 = IPAddress.HostToNetworkOrder(item.iBuffA0);
                item.iBuffA1 = IPAddress.HostToNetworkOrder(item.iBuffA1);
                item.iBuffA2 = IPAddress.HostToNetworkOrder(item.iBuffA2);
                item.iBuffB0 = IPAddress.HostToNetworkOrder(item.iBuffB0);
                item.iBuffB1 = IPAddress.HostToNetworkOrder(item.iBuffB1);
                item.iBuffB2 = IPAddress.HostToNetworkOrder(item.iBuffB2);
                item.iCompeteAmount = IPAddress.HostToNetworkOrder(item.iCompeteAmount);
                item.iBankIntegral = IPAddress.HostToNetworkOrder(item.iBankIntegral);
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Stores each prop record in the local player's dictionary by prop ID. A repeated ID keeps
        /// the last record, props missing from the message keep their old entries, and a count of
        /// zero changes nothing.
        /// </summary>
        private void UnPackUserPropInfo(byte[] pMsg, uint iPropNum, ref int iOffset)
        {
            for (int i = 0; i < iPropNum; i++)
            {
                PropInfoDef def = XConvert.ToObject<PropInfoDef>(pMsg, ref iOffset);
                GDUtil.myPlay.m_dicUserProp[def.iPropID] = def;
            }
        }
    }
}
