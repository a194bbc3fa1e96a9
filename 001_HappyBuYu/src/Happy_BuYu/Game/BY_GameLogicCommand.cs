/*
 * Routes messages for the fishing game's main server connection, both the client's own internal
 * events and the raw network packets. HandleInsideMsg follows the connection steps: it sends
 * authentication once the socket connects, builds the command and mediator objects once resources
 * load, and after the player sits down it opens a second dispatcher keyed by m_strFishChildKey.
 * Many results are passed on to that second dispatcher as inside messages. HandleNetMsg decodes
 * packets into the shared GDUtil player and global objects, and HandleFishMain handles the
 * sub-messages inside one packet type. UpdateFiftyMs runs on a timer and sends keep-alives, times
 * out authentication, and advances the local copy of server time.
 */
namespace Happy_BuYu.Game
{
    using global::Common.Panel;
    using Happy_BuYu.Common;
    using Happy_BuYu.GlobalVO;
    using PokerBase;
    using PokerCommon;
    using PokerCommon.BaseBusiness;
    using PokerCommon.Model.Msg;
    using PokerCommon.MsgIntercept.Interface;
    using PokerCommon.Net.Interface;
    using PokerCommon.Util;
    using PokerUtil;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// The authentication flag, the timestamps and the objects created on "resourceSuccess" persist
    /// across calls, so how these handlers behave depends on which messages came before.
    /// </summary>
    public class BY_GameLogicCommand : BaseGameLogic
    {
        /// <summary>
        /// Set by "loginAuthencationSuccess". It allows keep-alives to be sent and stops the
        /// authentication timeout check in UpdateFiftyMs.
        /// </summary>
        private bool m_bAuthenSucess;
        /// <summary>
        /// These inside-message names are sent to the second dispatcher. Receivers must use the
        /// same strings.
        /// </summary>
        public const string GET_USER_HAPPY_INFO_SUCCESS = "getUserHappyInfoSuccess";
        public const string HAPPY_POINT_EXCHANGE_SUCCESS = "HappyPointExchangeSuccess";
        public const string OPEN_NEW_GIFT_SUCCESS = "openNewGiftSuccess";
        public const string HAPPY_MONEY_INFULL_CHANGE = "happyMoneyInfullSuccess";
        public const string LITTLE_GAME_START = "LittleGameStart";
        public const string LITTLE_GAME_HIT_FISH = "LittleGameHitFish";
        public const string LITTLE_GAME_FINISH = "LittleGameEnd";
        /// <summary>
        /// Time of the last keep-alive, in whole seconds. It starts at 0, so the first timer tick
        /// after authentication sends a keep-alive at once.
        /// </summary>
        private long m_lastKeepTime;
        private BY_GameUdpTollGateCommand tollGateCommand;
        private BY_GameUdpGunCommand gunCommand;
        private BY_TollGateMediator tollGateMediator;
        private BY_GunMediator gunMediator;
        private BY_MusicMediator musicMediator;
        /// <summary>
        /// Day of year from the last daily check. -1 means no check has run yet, so the first check
        /// only records the day.
        /// </summary>
        private int m_iLastSynDay = -1;
        /// <summary>
        /// Time the authentication request was sent, in seconds. 0 means none has been sent, which
        /// keeps the 15-second timeout turned off.
        /// </summary>
        private long m_SendAuthenReqTime;

        public override void HandleInsideMsg(string strMsgType, object msgContent)
        {
            // Both casts use "as", so they give null if the shared objects are of other types.
            // Several cases below dereference them without a check.
            BY_GameGlobalParam globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            BY_GamePlayerNode tableItemUserNode = GDUtil.myPlay as BY_GamePlayerNode;
            switch (strMsgType)
            {
                case "socketLinkSuccess":
                    Debug.Log("连接主端口成功: " + globalParams.m_strKey);
                    // The login type is copied before authentication is sent.
                    GDUtil.globalParams.m_iLoginType = BY_CenterServerManage.m_iLoginType;
                    Debug.Log(string.Concat(new object[] { "login Type:", GDUtil.globalParams.m_iLoginType, " port:", globalParams.m_iPort }));
                    BaseSendMsg.SendAuthenReq(GDUtil.globalParams.m_strKey);
                    // Stored in whole seconds so UpdateFiftyMs can compare it with its own seconds
                    // value for the 15-second timeout.
                    this.m_SendAuthenReqTime = DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond;
                    break;

                case "socketNotLink":
                    Debug.Log("无法连接主端口 ip: " + globalParams.m_strKey);
                    BY_MessageBoxPanel.Instance.ExitBox("无法连接服务器，请稍后再试", new MessageCallBack(GamePlatform.Instance().LeaveGameToLobby));
                    break;

                case "socketError":
                    Debug.Log((msgContent as SocketDetailInfo).errorContent);
                    BY_MessageBoxPanel.Instance.ExitBox("与服务器连接中断，请重新进入", new MessageCallBack(GamePlatform.Instance().LeaveGameToLobby));
                    break;

                case "loginClipRoom":
                    {
                        // Expects an int array holding at least two entries: the center server ID
                        // first and then the server ID.
                        int[] arrServerIDs = (int[]) msgContent;
                        BY_GlobalData.m_iCentServerID = arrServerIDs[0];
                        BY_GlobalData.m_iServerID = arrServerIDs[1];
                        Debug.LogError("LOGIN_CLIP_ROOM m_iServerID:" + BY_GlobalData.m_iServerID);
                        break;
                    }
                case "loginAuthencationSuccess":
                    Debug.Log("authen sucess");
                    this.m_bAuthenSucess = true;
                    break;

                case "userSitDownSuccess":
                    {
                        Debug.Log("sitedown success");
                        // The child UDP port is the base port plus 2 plus the zero-based table
                        // index divided by the tables per port, using integer division. For
                        // example, port 9000, table 45 and 20 tables per port give 9000 + 2 +
                        // 44/20 = 9004. The intranet port is derived the same way from its own
                        // base.
                        globalParams.SetFishChildInfo(GDUtil.globalParams.m_strIP, (uint)(globalParams.m_iPort + 2 + (int)(((int)(tableItemUserNode.m_iTableNum - 1)) / globalParams.serverUdpInfo.iMaxTableForOnePort)), GDUtil.globalParams.m_strIntranetIP, (uint)(globalParams.m_iIntranetPort + 2 + (int)(((int)(tableItemUserNode.m_iTableNum - 1)) / globalParams.serverUdpInfo.iMaxTableForOnePort)));
                        // The child dispatcher is built from the endpoint values that
                        // SetFishChildInfo just stored in globalParams, so that call must run
                        // first.
                        DispatcherInitInfo info2 = new DispatcherInitInfo();
                        info2.m_dispatcherKey = globalParams.m_strFishChildKey;
                        info2.m_strIp = globalParams.m_strFishChildIp;
                        info2.m_iPort = globalParams.m_iFishChildPort;
                        info2.m_strIntranetIp = globalParams.m_strFishChildIntranetIp;
                        info2.m_iIntranetPort = globalParams.m_iFishChildIntranetPort;
                        info2.m_strProxyIp = GDUtil.globalParams.m_strProxyIp;
                        info2.m_iProxyPort = GDUtil.globalParams.m_iProxyPort;
                        info2.m_aesDec = new BY_FishAesDec();
                        info2.m_logicDataBale = new BY_FishLogicDataPack();
                        // The dispatcher is added as a component on the main camera's GameObject.
                        // A camera must therefore exist when the sit-down succeeds.
                        SimpleMsgDispatchCenter component = Camera.main.gameObject.AddComponent<SimpleMsgDispatchCenter>();
                        component.Init(info2);
                        // These objects are created by "resourceSuccess". That message must arrive
                        // before this one, or null fields get registered here.
                        component.AddCommand(this.tollGateCommand);
                        component.AddCommand(this.gunCommand);
                        component.AddMediator(this.tollGateMediator);
                        component.AddMediator(this.gunMediator);
                        component.AddMediator(this.musicMediator);
                        component.AddMediator(BY_UIMediator.Instance);
                        // The dispatcher is saved in globalParams after it starts, so other code
                        // can reach it through m_childSimpleMsgCenter.
                        component.StartAction(false);
                        globalParams.m_childSimpleMsgCenter = component;
                        break;
                    }
                case GET_USER_HAPPY_INFO_SUCCESS:
                    Debug.Log("get user happy info success");
                    break;

                case "escapeNoticeMsg":
                    // Forwarded unchanged to the child dispatcher, so the fish-scene handlers
                    // receive it under the same name.
                    InsideMsgUtil.SendInsideMsg("escapeNoticeMsg", msgContent, globalParams.m_strFishChildKey);
                    break;

                case "kickOutServrMsgCommand":
                    {
                        Debug.Log("BaseGameLogic.KICK_OUT_SERVER_MSG_COMMAND");
                        // Expects an object array holding the message text and then the reason,
                        // boxed as sbyte. Any other boxed type makes the unboxing cast throw.
                        object[] arrKickOut = (object[]) msgContent;
                        string str = arrKickOut[0].ToString();
                        sbyte cReason = (sbyte) arrKickOut[1];
                        // Reason 0x20 shows a fixed message and exits the game. Reason 3 shows the
                        // server text and its callback opens recharge. Any other reason
                        // invalidates the token before exiting.
                        if (cReason == 0x20)
                        {
                            BY_MessageBoxPanel.Instance.ExitBox("您的输分已超过当日最大限制，请明日再来~", new MessageCallBack(GamePlatform.Instance().ExitGame));
                            break;
                        }
                        if (cReason != 3)
                        {
                            GamePlatform.Instance().TokenInvalid();
                            BY_MessageBoxPanel.Instance.ExitBox(str, new MessageCallBack(GamePlatform.Instance().ExitGame));
                            break;
                        }
                        BY_MessageBoxPanel.Instance.ExitBox(str, new MessageCallBack(GamePlatform.Instance().Infull));
                        break;
                    }
                case "loginAuthencationError":
                    {
                        object[] arrAuthenError = msgContent as object[];
                        string strAuthenError = arrAuthenError[0].ToString();
                        // The code is unboxed as a byte and then widened to int. A boxed value of
                        // any other type throws.
                        int iErrorCode = (byte) arrAuthenError[1];
                        // The listed codes invalidate the token and exit the game. All other codes
                        // return to the lobby and keep the token.
                        if (((iErrorCode == 3) || (iErrorCode == 14)) || ((iErrorCode == 4) || ((iErrorCode == 6) || (iErrorCode == 0x16) || (iErrorCode == 0x1f))))
                        {
                            GamePlatform.Instance().TokenInvalid();
                            BY_MessageBoxPanel.Instance.ExitBox(strAuthenError, new MessageCallBack(GamePlatform.Instance().ExitGame));
                        }
                        else
                        {
                            BY_MessageBoxPanel.Instance.ExitBox(strAuthenError, new MessageCallBack(GamePlatform.Instance().LeaveGameToLobby));
                        }
                        break;
                    }
                case "notCenterServerNum":
                    BY_MessageBoxPanel.Instance.ExitBox("无法连接指定服务器", new MessageCallBack(GamePlatform.Instance().LeaveGameToLobby));
                    break;

                case "bullMessage":
                    InsideMsgUtil.SendInsideMsg("bullMessage", msgContent, globalParams.m_strFishChildKey);
                    break;

                case "resourceSuccess":
                    // Creates the objects that "userSitDownSuccess" later registers with the child
                    // dispatcher. A repeated resource message replaces them with new instances.
                    this.tollGateCommand = new BY_GameUdpTollGateCommand();
                    this.gunCommand = new BY_GameUdpGunCommand();
                    this.tollGateMediator = new BY_TollGateMediator();
                    this.gunMediator = new BY_GunMediator();
                    this.musicMediator = new BY_MusicMediator();
                    break;

                case "userSitDownError":
                    BY_MessageBoxPanel.Instance.ExitBox(msgContent.ToString(), new MessageCallBack(GamePlatform.Instance().LeaveGameToLobby));
                    break;

                case "LockMoneyInfull":
                    {
                        HappyLockMoneyReq data = new HappyLockMoneyReq();
                        // Sent on the child dispatcher, unlike the money query in "InfullRefresh",
                        // which goes to the default dispatcher.
                        DispatcherUtil.SendMsg(0x72, data, globalParams.m_strFishChildKey);
                        Debug.Log("Game Lock Money For Infull");
                        break;
                    }
                case "InfullRefresh":
                    {
                        HappySeeMoneyReq req2 = new HappySeeMoneyReq();
                        // The reply comes back through HandleNetMsg as packet type 6, which
                        // applies the refreshed balance.
                        DispatcherUtil.SendMsg(6, req2);
                        // Recorded in milliseconds, unlike the second-based timestamps kept by
                        // this class.
                        tableItemUserNode.m_activeTime = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
                        Debug.Log("Game Refresh Money For Infull");
                        break;
                    }
            }
        }

        public override void HandleLotteryBringNotice(byte[] pMsg, int iLen)
        {
            // Only notices of type 4 do extra work. In that case the player's whole stock of prop
            // 5 is used up before the base handling runs.
            ActivityMsgNoticeClient client = XConvert.ToObject<ActivityMsgNoticeClient>(pMsg);
            if (client.iType == 4)
            {
                int iCoinNum = GDUtil.myPlay.GetPropNum(5);
                if (iCoinNum > 0)
                {
                    GDUtil.myPlay.UseProp(5, iCoinNum);
                }
            }
            base.HandleLotteryBringNotice(pMsg, iLen);
        }

        public override void HandleNetMsg(int bMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            // The base handler sees every packet first. The cases below only add handling specific
            // to this game.
            base.HandleNetMsg(bMsgType, pMsg, iLen, strSocketDispatcherKey);
            BY_GameGlobalParam globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            BY_GamePlayerNode tableItemUserNode = GDUtil.myPlay as BY_GamePlayerNode;
            int iOffset = 0;
            switch (bMsgType)
            {
                case 0x25:
                    {
                        // The header is read from the start of the buffer. iOffset then points at
                        // the first prop record for UnPackUserPropInfo.
                        iOffset = 0;
                        BuYuUserPropInfoResDef def = XConvert.ToObject<BuYuUserPropInfoResDef>(pMsg, ref iOffset);
                        Debug.Log("Get Buyu Props iNum:" + def.iAllPropNum);
                        this.UnPackUserPropInfo(pMsg, def.iAllPropNum, ref iOffset);
                        return;
                    }
                case 0x4f:
                    {
                        iOffset = 0;
                        FishMainInfoResDef fishMainInfo = XConvert.ToObject<FishMainInfoResDef>(pMsg, ref iOffset);
                        // The header gives the sub-message type, and HandleFishMain continues
                        // reading the same buffer from the offset after the header.
                        this.HandleFishMain(fishMainInfo.cChildTypeMsg, pMsg, ref iOffset);
                        return;
                    }
                case 8:
                    {
                        PlayerExtraInfoMsg msg = XConvert.ToObject<PlayerExtraInfoMsg>(pMsg);
                        char[] chArray = msg.szNickName2.ToCharArray();
                        List<char> list = new List<char>();
                        // A nickname whose first character is 'N' followed by a NUL, and which is
                        // longer than three characters, is stored as empty.
                        if (((chArray.Length > 3) && (chArray[0] == 'N')) && (chArray[1] == '\0'))
                        {
                            GDUtil.tableItem.m_ArrSPlayers[msg.cPos].m_strNickName2 = string.Empty;
                            return;
                        }
                        int index = 0;
                        while (index < chArray.Length)
                        {
                            // Characters are copied until three NUL characters appear in a row. A
                            // sum of zero for three non-negative chars means all three are NUL.
                            // For example, "A\0B\0\0\0" keeps "A\0B". Single or double NULs inside
                            // the name are kept.
                            if (((index < (chArray.Length - 2)) && ((((chArray[index] + chArray[index + 1]) + chArray[index + 2]) == 0) || ((chArray[index] == '\0') && (chArray[index + 1] == '\0')))) && (chArray[index + 2] == '\0'))
                            {
                                break;
                            }
                            list.Add(chArray[index]);
                            index++;
                        }
                        GDUtil.tableItem.m_ArrSPlayers[msg.cPos].m_strNickName2 = new string(list.ToArray());
                        return;
                    }
                case 3:
                    {
                        UserExtraInfoMsg msg2 = XConvert.ToObject<UserExtraInfoMsg>(pMsg);
                        tableItemUserNode.m_iPokerMoney = (uint) msg2.iPokerMoney;
                        return;
                    }
                case 0x44:
                    {
                        HappyClientExchangeRes objInfo = XConvert.ToObject<HappyClientExchangeRes>(pMsg);
                        string strContent = string.Empty;
                        switch (objInfo.iResult)
                        {
                            case 0:
                                // The response carries the spent money as a negative value, and
                                // its negation is subtracted. For example, iPokerMoney = -500
                                // lowers m_iPokerMoney by 500.
                                GDUtil.myPlay.m_iPokerMoney -= (uint) -objInfo.iPokerMoney;
                                (GDUtil.myPlay as BY_GamePlayerNode).m_iCurGlodNum += objInfo.iPokerPoint;
                                InsideMsgUtil.SendInsideMsg("HappyPointExchangeSuccess", objInfo.iPokerPoint, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                                strContent = "成功兑换" + objInfo.iPokerPoint + "欢乐点";
                                break;

                            case 1:
                                strContent = "波克币不够";
                                break;

                            case 2:
                                strContent = "波克点超过限制";
                                break;

                            case 3:
                                strContent = "兑换类型错误";
                                break;

                            case 4:
                                strContent = "正在兑换中";
                                break;
                        }
                        // Sent for every result. A result code not listed above shows an empty
                        // tip.
                        InsideMsgUtil.SendInsideMsg("subTipsShow", new object[] { strContent, new Vector3(0f, 32f, 0f) }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                        return;
                    }
                case 4:
                    {
                        ServerUdpInfoRes res = XConvert.ToObject<ServerUdpInfoRes>(pMsg);
                        // Replaces the stored UDP settings. iMaxTableForOnePort from this object
                        // is used to compute the child port at sit-down, so it has to arrive
                        // before "userSitDownSuccess".
                        globalParams.serverUdpInfo = res;
                        Debug.Log("iClientKickLimit:" + globalParams.serverUdpInfo.iClientKickLimit);
                        return;
                    }
                case 6:
                    {
                        HappySeeMoneyReq req2 = XConvert.ToObject<HappySeeMoneyReq>(pMsg);
                        Debug.Log("Happy See Money Req res:" + req2.cResult + " money:" + req2.iMoney);
                        // The balance only changes when cResult is 1. Any other result is just
                        // logged.
                        if (req2.cResult == 1)
                        {
                            int iOldGold = tableItemUserNode.m_iCurGlodNum;
                            tableItemUserNode.m_iCurGlodNum = (int)req2.iMoney;
                            // The amount gained is the new balance minus the old one. For example,
                            // going from 1000 to 1500 reports 500.
                            int iAddGold = tableItemUserNode.m_iCurGlodNum - iOldGold;
                            string word = "充值成功，获得" + iAddGold + "波克点";
                            // The military and activity-coin bonuses come from static fields in
                            // BY_GameWebNetCmd. They are reported and applied here and then reset
                            // to zero below, so a later refresh does not count them again.
                            if (BY_GameWebNetCmd.m_iAddMilitary > 0)
                            {
                                word = string.Concat(new object[] { word, "、", BY_GameWebNetCmd.m_iAddMilitary, "军功" });
                                tableItemUserNode.m_iMilitaryRankVal += BY_GameWebNetCmd.m_iAddMilitary;
                            }
                            if (BY_GameWebNetCmd.m_iAddActivityCoin > 0)
                            {
                                word = string.Concat(new object[] { word, "、", BY_GameWebNetCmd.m_iAddActivityCoin, "活动币" });
                                tableItemUserNode.AddProp(5, BY_GameWebNetCmd.m_iAddActivityCoin, 0, 0);
                            }
                            GamePlatform.Instance().InfullEnd(word);
                            // The child scene receives the gold difference and the military bonus
                            // before they are cleared.
                            InsideMsgUtil.SendInsideMsg("InfullAddInfo", new object[] { iAddGold, BY_GameWebNetCmd.m_iAddMilitary }, globalParams.m_strFishChildKey);
                            BY_GameWebNetCmd.m_iAddMilitary = 0;
                            BY_GameWebNetCmd.m_iAddActivityCoin = 0;
                            BY_GlobalData.g_iChargeCount++;
                        }
                        return;
                    }
                case 0x40:
                    {
                        iOffset = 0;
                        LittleGameStartMsgDef obj2 = XConvert.ToObject<LittleGameStartMsgDef>(pMsg, ref iOffset);
                        tableItemUserNode.m_iLittleGameStatus = obj2.iRes;
                        // A status of 0 means the mini-game started. Only then are the timer, miss
                        // count and fish list reset. Other statuses are stored but start nothing.
                        if (tableItemUserNode.m_iLittleGameStatus == 0)
                        {
                            tableItemUserNode.m_iLittleGameTotalTime = obj2.iTime;
                            tableItemUserNode.m_iLittleGameMissFishNum = 0;
                            tableItemUserNode.m_littleGameFishs.Clear();
                            // iGameFishNum fish records follow the header in the same buffer and
                            // are read one after another using the shared offset.
                            for (int i = 0; i < obj2.iGameFishNum; i++)
                            {
                                LittleGameFishDef littleGameFish = XConvert.ToObject<LittleGameFishDef>(pMsg, ref iOffset);
                                tableItemUserNode.m_littleGameFishs.Add(littleGameFish);
                            }
                            InsideMsgUtil.SendInsideMsg("LittleGameStart", 0, globalParams.m_strFishChildKey);
                        }
                        return;
                    }
                case 0x41:
                    {
                        LittleGameHitFishDef data = XConvert.ToObject<LittleGameHitFishDef>(pMsg);
                        // The normal score and the combo score of the hit are both added to the
                        // player's gold at once.
                        tableItemUserNode.m_iCurGlodNum += data.iScore + data.iComboScore;
                        InsideMsgUtil.SendInsideMsg("LittleGameHitFish", data, globalParams.m_strFishChildKey);
                        return;
                    }
                case 0x42:
                    {
                        LittleGameEndMsgDef objInfo = XConvert.ToObject<LittleGameEndMsgDef>(pMsg);
                        InsideMsgUtil.SendInsideMsg("LittleGameEnd", objInfo, globalParams.m_strFishChildKey);
                        return;
                    }
            }
        }

        private void UnPackUserPropInfo(byte[] pMsg, int iPropNum, ref int iOffset)
        {
            // Each server record is added to the player and stored in m_dicUserProp, where a
            // repeated ID overwrites the earlier entry.
            for (int i = 0; i < iPropNum; i++)
            {
                PropInfoDef propInfo = XConvert.ToObject<PropInfoDef>(pMsg, ref iOffset);
                GDUtil.myPlay.AddProp(propInfo.iPropID, propInfo.iPropNum, propInfo.iPropUsed, propInfo.iLastTime);
                GDUtil.myPlay.m_dicUserProp[propInfo.iPropID] = propInfo;
            }
            // Globally cached props the server did not send are then merged in, but only IDs from
            // 2 to 299. A prop is skipped if its expiry is positive and earlier than the current
            // server time. An expiry of 0 counts as never expiring.
            foreach (KeyValuePair<int, UserProp> pair in BY_GlobalData.g_dicUserProp)
            {
                if ((pair.Key < 300) && (pair.Key > 1) && !GDUtil.myPlay.m_dicUserProp.ContainsKey(pair.Key))
                {
                    if ((pair.Value.iLastTime > 0) && (pair.Value.iLastTime < BY_GlobalData.g_iServerTime))
                    {
                        continue;
                    }
                    // A copy is made from the cached UserProp, so m_dicUserProp holds PropInfoDef
                    // values for both server and cached props.
                    PropInfoDef localProp = new PropInfoDef();
                    localProp.iLastTime = pair.Value.iLastTime;
                    localProp.iPropID = pair.Value.iPropID;
                    localProp.iPropNum = pair.Value.iPropNum;
                    localProp.iPropUsed = pair.Value.iPropUsed;
                    GDUtil.myPlay.AddProp(localProp.iPropID, localProp.iPropNum, localProp.iPropUsed, localProp.iLastTime);
                    GDUtil.myPlay.m_dicUserProp[localProp.iPropID] = localProp;
                }
            }
        }

        private void HandleFishMain(byte msgType, byte[] pMsg, ref int iOffset)
        {
            BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameGlobalParam globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            switch (msgType)
            {
                case 12:
                    {
                        Debug.Log("GET_USER_WEAPON_RES");
                        int iSize = 0;
                        UserWeaponRes res = XConvert.ToObject<UserWeaponRes>(pMsg, ref iOffset);
                        iSize = res.iAllWeaponNum;
                        // The weapons are appended to the existing list without clearing it first,
                        // so a repeated response adds duplicates.
                        for (int i = 0; i < iSize; i++)
                        {
                            UserWeapon item = XConvert.ToObject<UserWeapon>(pMsg, ref iOffset);
                            myPlay.m_equipmentWeapons.Add(item);
                        }
                        return;
                    }
                case 15:
                    // This sub-message starts the sit-down request. Its result returns as
                    // "userSitDownSuccess" or "userSitDownError".
                    BaseSendMsg.SendSitDownReq(GDUtil.globalParams.m_strKey);
                    return;

                case 0x13:
                    {
                        UserAddEquipment equipment = XConvert.ToObject<UserAddEquipment>(pMsg, ref iOffset);
                        BY_GamePlayerNode node2 = tableItem.m_ArrSPlayers[equipment.iPos] as BY_GamePlayerNode;
                        // Only equipment added to the local player's own seat is handled. Other
                        // seats are ignored and their lists stay unchanged.
                        if (myPlay.m_iTableNumExtra == equipment.iPos)
                        {
                            uint iUnUseEquipUWID = 0;
                            Debug.Log("equipmentReqiWillUWID:" + equipment.userWeapon.sPropID);
                            // A use-equipment request and the new-player task event are sent only
                            // when JudgeDisplayMedal returns 0. The weapon is added to the seat's
                            // list either way.
                            if (myPlay.JudgeDisplayMedal(equipment.userWeapon.sPropID) == 0)
                            {
                                Debug.Log("equipmentReqiWillUWID:" + equipment.userWeapon.iUWID);
                                UseEquipmentReq data = new UseEquipmentReq();
                                data.cPos = (byte)myPlay.m_iTableNumExtra;
                                // iUnUseEquipUWID is always 0 here, so the request never names an
                                // item to unequip.
                                data.iUnUseEquipUWID = iUnUseEquipUWID;
                                data.iWillUseEquipUWID = equipment.userWeapon.iUWID;
                                DispatcherUtil.SendMsg(0x61, data, globalParams.m_strFishChildKey);
                                InsideMsgUtil.SendInsideMsg("newPlayerTask", new object[] { 4, equipment.userWeapon.sPropID, 1 }, globalParams.m_strFishChildKey);
                            }
                            node2.m_equipmentWeapons.Add(equipment.userWeapon);
                        }
                        return;
                    }
            }
        }

        public override void UpdateFiftyMs()
        {
            // Milliseconds taken before the base update runs. They are used below to time that
            // update and as the current time for the server clock.
            long ticks = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
            BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
            base.UpdateFiftyMs();
            long lNowSecond = DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond;
            // A keep-alive goes out once more than 30 seconds have passed since the last one, and
            // only after authentication has succeeded.
            if (this.m_bAuthenSucess && ((lNowSecond - this.m_lastKeepTime) > 30L))
            {
                BaseSendMsg.SendKeepAlive(GDUtil.globalParams.m_strKey);
                this.m_lastKeepTime = lNowSecond;
            }
            // If authentication has not succeeded more than 15 seconds after the request was sent,
            // an exit box is shown. Resetting the timestamp means the box comes back every 15
            // seconds, not on every tick.
            if ((!this.m_bAuthenSucess && (this.m_SendAuthenReqTime != 0L)) && ((lNowSecond - this.m_SendAuthenReqTime) > 15L))
            {
                BY_MessageBoxPanel.Instance.ExitBox("服务器连接失败，请重试", new MessageCallBack(GamePlatform.Instance().LeaveGameToLobby));
                this.m_SendAuthenReqTime = lNowSecond;
            }
            // Logs when the base update and the checks above took more than 2 milliseconds.
            if (((DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond) - ticks) > 2L)
            {
                Debug.Log("datetime0:" + ((DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond) - ticks));
            }
            // The server clock only advances once it has been set to a positive value and at least
            // a full second has passed since the last sync mark.
            if ((BY_GlobalData.g_iServerTime > 0) && ((ticks - BY_GlobalData.g_iLastSynServerTime) >= 1000L))
            {
                // Only whole seconds are added, and the sync mark moves on by those seconds, so the
                // remaining milliseconds carry over. Example: with 1050 ms elapsed, one second is
                // added and the leftover 50 ms counts toward the next.
                BY_GlobalData.g_iServerTime += (int)(ticks - BY_GlobalData.g_iLastSynServerTime) / 1000;
                BY_GlobalData.g_iLastSynServerTime = ticks - (ticks - BY_GlobalData.g_iLastSynServerTime) % 1000;
                // The day check only runs when the server time in seconds is a multiple of 100. A
                // change of day of year sets the daily lottery count back to 10.
                if ((BY_GlobalData.g_iServerTime % 100) == 0)
                {
                    DateTime timeByTimestamp = BY_GlobalMethod.GetTimeByTimestamp(BY_GlobalData.g_iServerTime);
                    if (this.m_iLastSynDay == -1)
                    {
                        this.m_iLastSynDay = timeByTimestamp.DayOfYear;
                    }
                    else if (timeByTimestamp.DayOfYear != this.m_iLastSynDay)
                    {
                        myPlay.m_iTodayLotteryLeftCnt = 10;
                        this.m_iLastSynDay = timeByTimestamp.DayOfYear;
                    }
                }
            }
        }
    }
}
