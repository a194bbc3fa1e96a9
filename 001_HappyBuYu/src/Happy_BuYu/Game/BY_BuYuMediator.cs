/*
 * Two mediators react to the same two message streams for a fishing-game table: inside messages
 * keyed by a string with a boxed payload, and network messages keyed by an integer type with a
 * byte payload. BY_GunMediator finds or creates the BY_GameContain component on the main camera
 * and wires four containers into it. It then routes seat joins and leaves, gun status, shots,
 * explosions and prop use into those containers, and queues mine and nuclear supports until
 * UpdateFiftyMs releases them. BY_MusicMediator picks background tracks and effect sounds for the
 * same events. For several message types neither class decodes the payload; both read fields such
 * as m_lastBaseShot, m_iLastPos or m_lisLastDeadFishInfo from the table item, so those fields must
 * already describe the current message when a handler runs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using PokerUtil;
using PokerCommon.Util;
using PokerCommon.MsgIntercept.Interface;
using Happy_BuYu.GlobalVO;
using PokerCommon.Music;
using Happy_BuYu.Common;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// Turns game events into gun, shot, net and prop actions. It owns the four containers it
    /// creates and shares them with the camera's BY_GameContain through InitGunSystem.
    /// </summary>
    public class BY_GunMediator : IGameLogicMediator
    {
        /// <summary>
        /// Always the BY_GameContain component on Camera.main after the constructor runs, whether
        /// that component was found there or added.
        /// </summary>
        private BY_GameContain m_gameContain;
        /// <summary>
        /// The four containers are created with the mediator and handed to m_gameContain. Later
        /// calls here and inside the game contain therefore act on the same instances.
        /// </summary>
        private BY_GunContain m_gunContain = new BY_GunContain();
        private BY_ShotContain m_shotContain = new BY_ShotContain();
        private BY_NetContain m_netContain = new BY_NetContain();
        private BY_PropContain m_propContain = new BY_PropContain();
        /// <summary>
        /// Parallel to m_delaySupportTime: entry i of each list describes one pending support.
        /// Every add and remove must touch both lists at the same index, or the countdowns will
        /// pair with the wrong supports.
        /// </summary>
        private List<SupportGeneralInfo> m_delaySupport = new List<SupportGeneralInfo>();
        private List<int> m_delaySupportTime = new List<int>();
        /// <summary>
        /// Number of UpdateFiftyMs calls a queued mine or nuclear support waits. With 1, the first
        /// call after queuing lowers the count to 0 and releases the support.
        /// </summary>
        public const int DELAY_GENERAL_SUPPORT_TIME = 1;
        /// <summary>
        /// Needs Camera.main to exist. A missing main camera makes the first GetComponent call
        /// throw.
        /// </summary>
        public BY_GunMediator()
        {
            // The component is added and registered as the singleton only when absent, so a second
            // mediator reuses the existing instance instead of creating another.
            if (Camera.main.gameObject.GetComponent<BY_GameContain>() == null)
            {
                m_gameContain = Camera.main.gameObject.AddComponent<BY_GameContain>();
                BY_GameContain.SetInstance(m_gameContain);
            }
            // Fetched again so that both branches leave m_gameContain pointing at the component
            // actually on the camera.
            m_gameContain = Camera.main.gameObject.GetComponent<BY_GameContain>();
            m_gameContain.InitGunSystem(m_gunContain, m_shotContain, m_netContain,m_propContain);
        }
        /// <summary>
        /// The payload type depends on strMsgType: a boxed int, an int array, an object array or a
        /// LogicGunStatus, as each case below unboxes it. A wrong payload type throws an
        /// InvalidCastException, or a NullReferenceException where "as" is used. Unknown message
        /// types are ignored.
        /// </summary>
        public void HandleInsideMsg(string strMsgType, object msgContent)
        {
            // Both casts use "as", so they yield null if the global objects are of other types;
            // every case that uses them would then throw.
            BY_GameTableItem gtItem = GDUtil.tableItem as BY_GameTableItem;
            BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            switch (strMsgType)
            {
                case "addAircraft"://成员加入游戏
                    // msgContent is the joining player's seat index, used both for the player
                    // array and for the gun.
                    int iPos = (int)msgContent;
                    BY_GamePlayerNode btNode = gtItem.m_ArrSPlayers[iPos] as BY_GamePlayerNode;
                    int iDPos = btNode.m_iDisplayPos;
                    bool isMyself=false;
                    // The experience warning only concerns the local player. Other players just
                    // get their gun added.
                    if(iPos==GDUtil.myPlay.m_iTableNumExtra)
                    {
                        isMyself=true;
                        // The tip needs both conditions: experience level 17 or higher and a room
                        // bet value of 2 or less.
                        if (btNode.m_iCurExpLevel >= 17 && gtItem.m_iBetValue <= 2)
                        {
                            // Whole days since the server time origin, assuming g_iServerTime
                            // counts seconds; for example, 200000 / 86400 = 2. Storing this day
                            // under "LastLevExp" limits the tip to one showing per day value.
                            int iSaveData=BY_GlobalData.g_iServerTime/(24*3600);
                            if(iSaveData !=PlayerPrefs.GetInt("LastLevExp",0))
                            {
                                global::Common.Panel.BY_TipsPanel.Instance.DisplayMainTips("无法在此房间获得经验,请前往高级房间");
                                PlayerPrefs.SetInt("LastLevExp",iSaveData);
                                PlayerPrefs.Save();
                            }
                        }
                    }
                    // The gun is added for every seat. isMyself only marks whether it belongs to
                    // the local player.
                    m_gunContain.AddGun(btNode.m_iCurGunLevel,isMyself, iPos, iDPos);
                    break;
                case "removeAircraft":
                    Debug.Log("remove aircraft pos:"+msgContent);
                    // Parsed through ToString, so a boxed int and a numeric string are both
                    // accepted. A non-numeric payload throws a FormatException.
                    int pos=int.Parse(msgContent.ToString());
                    // The gun and any shots of the leaving seat are removed together, so no shots
                    // stay behind without a gun.
                    m_gunContain.RemoveGun(pos);
                    m_shotContain.RemoveShot(pos);
                    break;
                case "appearGunStatus":
                    {
                        // content[0] is the seat and content[1] the status, matching the
                        // GunStatusAppear case, which passes the local seat and iGunStatus in that
                        // order.
                        int[] content = msgContent as int[];
                        m_gunContain.AddGunStatus(content[0], content[1]);
                    }
                    break;
                case "removeGunStatus":
                    {
                        int[] content = msgContent as int[];
                        m_gunContain.RemoveGunStatus(content[0], content[1]);
                    }
                    break;
                case "changeSeat":
                    {
                        object[] content = msgContent as object[];
                        // Only the seat is taken from the payload. The display position is read
                        // from the player node, which must already hold the new seat's value.
                        int playerPos = (int)content[0];
                        BY_GamePlayerNode playerNode1 = gtItem.m_ArrSPlayers[playerPos] as BY_GamePlayerNode;
                        int displayPos = playerNode1.m_iDisplayPos;
                        m_gunContain.ChangeSeat(playerPos, displayPos);
                    }
                    break;
                case "getBombProp":
                    object[] obj1 = (object[])msgContent;
                    // Only prop ids 365 and 368, the same ids that prop-use network messages turn
                    // into mine and nuclear supports, switch the local player to a special gun.
                    // Any other id is ignored.
                    switch ((int)obj1[0])
                    {
                        case 365:
                        case 368:
                            m_gunContain.ChangeToSpeGun(playerNode.m_iCurGunLevel, true, playerNode.m_iTableNumExtra, playerNode.m_iDisplayPos, (int)obj1[0]);
                            // The cursor is shown and m_iBombFishType is set so later code knows
                            // which bomb the local player holds.
                            Screen.showCursor = true;
                            playerNode.m_iBombFishType = (int)obj1[0];
                            break;
                    }
                    break;
                case "advanceMyselfShot":
                    // The seat is taken from the table item's last base shot, not from msgContent.
                    m_gunContain.GunShot(gtItem.m_lastBaseShot.iPos, false);
                    break;
                case "playerDead":
                    Debug.Log("PLAYER_DEAD,blood:" + playerNode.m_iBlood);
                    // Global flag that the kick-out handling in HandleNetMsg checks before it
                    // shows an exit box.
                    BY_GlobalData.g_bPlayerDead = true;
                    break;
                case "PassiveFreezeShotBombEnd":
                    m_gunContain.ScreenIceSkillEnd((int)msgContent);
                    break;
                case "GunStatusAppear":
                    {
                        // Unboxing throws if msgContent is not a LogicGunStatus. The status is
                        // always applied to the local seat.
                        LogicGunStatus content = (LogicGunStatus)msgContent;
                        m_gunContain.AddGunStatus(GDUtil.myPlay.m_iTableNumExtra, content.iGunStatus);
                    }
                    break;
            }
        }
        /// <summary>
        /// Dispatches on iMsgType. Cases that need data decode pMsg with XConvert, while the others
        /// rely on fields the table item already holds for this message. iLen and
        /// strSocketDispatcherKey are not read.
        /// </summary>
        public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            BY_GameTableItem gtItem = GDUtil.tableItem as BY_GameTableItem;
            BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameGlobalParam gParams = GDUtil.globalParams as BY_GameGlobalParam;
            switch (iMsgType)
            {
                case 5:
                    {
                        UdpShotReqDef udpShotReq = PokerUtil.XConvert.ToObject<UdpShotReqDef>(pMsg);
                        // Shots from the local seat are skipped here. The advanceMyselfShot inside
                        // message fires the local gun instead.
                        if (udpShotReq.cPos == playerNode.m_iTableNumExtra) break;
                        m_gunContain.GunShot(gtItem.m_lastBaseShot.iPos, false);
                    }break;
                case 84://单一子弹
                    // Same call as the remote-shot case, but with true as the second argument.
                    m_gunContain.GunShot(gtItem.m_lastBaseShot.iPos, true);
                    break;
                case 6:
                case 10:
                    {
                        // Explosions are replayed only for other seats' shots, identified by the
                        // table item's last shot id and seat.
                        if (gtItem.m_iLastPos != GDUtil.myPlay.m_iTableNumExtra)
                        {
                            m_shotContain.Explosion(gtItem.m_iLastShotId, gtItem.m_iLastPos);
                        }
                    }
                    break;
                case 9:
                case 122:
                    // Both message types change the gun at the seat recorded in
                    // m_lastChangeGunPos.
                    m_gunContain.ChangeGun(gtItem.m_lastChangeGunPos);
                    break;
                case 24:
                    {
                        UsePropReq usePropReq= PokerUtil.XConvert.ToObject<UsePropReq>(pMsg);
                        // cPosResult packs two values: the low nibble is the status and the high
                        // nibble the seat. For example, 0x23 gives status 3 (a tip, then return),
                        // and 0x20 gives status 0 with seat 2.
                        int iStatus=usePropReq.cPosResult & 0x0f;
                        if(iStatus == 1)
                        {
                            // Statuses 1, 3 and 4 each show a tip and stop. Any other status,
                            // including 0, goes on to build the support.
                            PokerCommon.Util.InsideMsgUtil.SendInsideMsg("tipsShow","此道具无法在此房间内使用",gParams.m_strFishChildKey);
                            return;
                        }else if(iStatus == 3)
                        {
                            PokerCommon.Util.InsideMsgUtil.SendInsideMsg("subTipsShow",new object[]{"道具数量不够", Vector3.zero},gParams.m_strFishChildKey);
                            return;
                        }else if(iStatus == 4)
                        {
                            PokerCommon.Util.InsideMsgUtil.SendInsideMsg("subTipsShow",new object[]{"此道具正在冷却中", Vector3.zero},gParams.m_strFishChildKey);
                            return;
                        }
                        SupportGeneralInfo supportGeneralInfo = new SupportGeneralInfo();
                        supportGeneralInfo.iPropId = usePropReq.iPropID;
                        supportGeneralInfo.iPos = usePropReq.cPosResult >> 4;
                        // The x and z coordinates arrive as integers in hundredths, so sExtraDataA
                        // = 250 gives x = 2.5. Height is fixed at -97.5, the same value used for
                        // the throw points below.
                        supportGeneralInfo.position = new Vector3(usePropReq.sExtraDataA/100f, -97.5f, usePropReq.sExtraDataB/100f);
                        supportGeneralInfo.iPower = usePropReq.iExtraDataC;
                        switch ((int)usePropReq.iPropID)
                        {
                            // Mines are not placed at once. They are queued with a countdown, and
                            // UpdateFiftyMs adds them and plays the throw.
                            case 365:
                                supportGeneralInfo.supportType = BY_GameGlobalParam.SupportClassType.SUPPORT_MINE;
                                m_delaySupport.Add(supportGeneralInfo);
                                m_delaySupportTime.Add(DELAY_GENERAL_SUPPORT_TIME);
                                // For another player's use, that player's gun switches to the
                                // special gun here. The local player's switch comes from the
                                // getBombProp inside message.
                                if (supportGeneralInfo.iPos != playerNode.m_iTableNumExtra)
                                {
                                    BY_GamePlayerNode playerNode1 = gtItem.m_ArrSPlayers[supportGeneralInfo.iPos] as BY_GamePlayerNode;
                                    m_gunContain.ChangeToSpeGun(playerNode1.m_iCurGunLevel, false, playerNode1.m_iTableNumExtra, playerNode1.m_iDisplayPos, (int)usePropReq.iPropID);
                                    playerNode1.m_iBombFishType = 365;
                                }
                                break;
                            // Same flow as the mine, with the nuclear support type and bomb type
                            // 368.
                            case 368:
                                supportGeneralInfo.supportType = BY_GameGlobalParam.SupportClassType.SUPPORT_NUCLEAR;
                                m_delaySupport.Add(supportGeneralInfo);
                                m_delaySupportTime.Add(DELAY_GENERAL_SUPPORT_TIME);
                                if (supportGeneralInfo.iPos != playerNode.m_iTableNumExtra)
                                {
                                    BY_GamePlayerNode playerNode1 = gtItem.m_ArrSPlayers[supportGeneralInfo.iPos] as BY_GamePlayerNode;
                                    m_gunContain.ChangeToSpeGun(playerNode1.m_iCurGunLevel, false, playerNode1.m_iTableNumExtra, playerNode1.m_iDisplayPos, (int)usePropReq.iPropID);
                                    playerNode1.m_iBombFishType = 368;
                                }
                                break;
                            case 369:
                                // Stores the shot count from iExtraDataC in a static field, so it
                                // applies to all code that reads BY_GunProfiles.
                                BY_GunProfiles.iSuperGunShotNum = usePropReq.iExtraDataC;
                                break;
                            case 222://冻结全屏技能
                                // Starts passive skill 108 for the using seat, with no extra info
                                // and a zero target.
                                m_gunContain.PrepareForPassiveSkill(supportGeneralInfo.iPos, 108, 0, 0, 0);
                                break;
                        }
                    }break;
                case 26:
                    Debug.Log("UDP_KICK_OUT_FISH_SERVER");
                     KickOutFishServerDef kifdef=PokerUtil.XConvert.ToObject<KickOutFishServerDef>(pMsg);
                    // Only a kick-out aimed at the local seat is handled. A dead player gets no
                    // message box and keeps the props.
                    if(kifdef.cPos == GDUtil.myPlay.m_iTableNumExtra)
                    {
                        if(BY_GlobalData.g_bPlayerDead)
                            return;
                        // cType values 1 to 3 each show an exit box. Types 1 and 3 return to the
                        // lobby, and type 2 marks the token invalid and exits the game. Any other
                        // cType shows nothing.
                        switch(kifdef.cType)
                        {
                            case 0x01://协议过低
                                global::Common.Panel.BY_MessageBoxPanel.Instance.ExitBox("与服务器连接中断，请重新进入",GamePlatform.Instance().LeaveGameToLobby);
                                break;
                            case 0x02://token验证失败
                                GamePlatform.Instance().TokenInvalid();
                                global::Common.Panel.BY_MessageBoxPanel.Instance.ExitBox("连接服务器中断\n请重新登录大厅!", GamePlatform.Instance().ExitGame);
                                break;
                            case 0x03:
                                global::Common.Panel.BY_MessageBoxPanel.Instance.ExitBox("数据错误",GamePlatform.Instance().LeaveGameToLobby);
                                break;
                        }
                        // Props are destroyed for every cType once the local player is kicked and
                        // alive.
                        m_propContain.AllDestroy();
                    }
                    break;
                case 100:
                    {
                         BuyPropReq req=PokerUtil.XConvert.ToObject<BuyPropReq>(pMsg);
                         // Error types 1, 2, 3 and 7 each show a tip. Any other value, including
                         // 0, shows nothing.
                         switch (req.cErrorType)
                        {
                            case 1:
                                PokerCommon.Util.InsideMsgUtil.SendInsideMsg("tipsShow", "道具不能购买", gParams.m_strFishChildKey);
                                break;
                            case 2:
                                PokerCommon.Util.InsideMsgUtil.SendInsideMsg("tipsShow", "波克币不足，无法购买", gParams.m_strFishChildKey);
                                break;
                            case 3:
                                PokerCommon.Util.InsideMsgUtil.SendInsideMsg("tipsShow", "购买道具数目非法", gParams.m_strFishChildKey);
                                break;
                            case 7:
                                PokerCommon.Util.InsideMsgUtil.SendInsideMsg("tipsShow", "活动币不足，无法购买", gParams.m_strFishChildKey);
                                break;
                        }
                    }
                    break;
                case 99:
                    {
                         RealseFishReq aimFishReq=PokerUtil.XConvert.ToObject<RealseFishReq>(pMsg);
                         // Errors 1 to 3 show tips. Only 0 creates a support, and any other value
                         // does nothing.
                         switch (aimFishReq.cErrorType)
                        {
                            case 1://道具数量不够
                                PokerCommon.Util.InsideMsgUtil.SendInsideMsg("tipsShow", "道具数量不够", gParams.m_strFishChildKey);
                                break;
                            case 2:
                                PokerCommon.Util.InsideMsgUtil.SendInsideMsg("tipsShow", "快换关卡了，不能使用", gParams.m_strFishChildKey);
                                break;
                            case 3:
                                PokerCommon.Util.InsideMsgUtil.SendInsideMsg("tipsShow", "非法使用", gParams.m_strFishChildKey);
                                break;
                            case 0:
                                SupportGeneralInfo supportGeneralInfo = new SupportGeneralInfo();
                                supportGeneralInfo.iPropId = aimFishReq.usUseID;
                                supportGeneralInfo.iPos = aimFishReq.cPos;
                                // Five fixed throw points on the same plane as the prop-use case.
                                // cThrowPoint is 1-based, so 1 selects (0, -97.5, 0.35). A value
                                // of 0 or above 5 throws an IndexOutOfRangeException.
                                Vector3[] aPosition = new Vector3[]{new Vector3(0,-97.5f,0.35f),new Vector3(-1.25f,-97.5f,1.35f),
                                                                    new Vector3(1.25f,-97.5f,1.35f),new Vector3(1.25f,-97.5f,-1.35f),
                                                                    new Vector3(-1.25f,-97.5f,-1.35f)};
                                supportGeneralInfo.position = aPosition[aimFishReq.cThrowPoint - 1];
                                // Only prop 364 sets a support type. Other ids keep the struct's
                                // default type.
                                switch(aimFishReq.usUseID)
                                {
                                    case 364:
                                        supportGeneralInfo.supportType = BY_GameGlobalParam.SupportClassType.SUPPORT_GUARD;
                                        break;
                                }
                                // Unlike mines and nukes, this support is added at once, without
                                // the delay queue.
                                m_gameContain.AddSupportGeneralInfo(supportGeneralInfo);
                                break;
                        }
                    }
                    break;
                case 8://冻结全屏
                    break;
                case 67://使用新手任务
                    {
                        MissionFinishNotice finishNotice = PokerUtil.XConvert.ToObject<MissionFinishNotice>(pMsg);
                        if (finishNotice.cPos == playerNode.m_iTableNumExtra)
                        {
                            // On a mission-finish notice for the local seat, every prop item gets
                            // 20 more units of time before it disappears.
                            m_propContain.DelayAllItemDisappearTime(20);
                        }
                    }
                    break;
                case 69://使用任务
                    {
                        UdpNewPlayerTaskMsg taskMsg = PokerUtil.XConvert.ToObject<UdpNewPlayerTaskMsg>(pMsg);
                        if (taskMsg.cPos == playerNode.m_iTableNumExtra)
                        {
                            m_propContain.DelayAllItemDisappearTime(20);
                        }
                    }
                    break;
                case 38:
                    {
                        // offset is shared by reference, so the second ToObject call below reads
                        // the extra info from where the notice ended.
                        int offset = 0;
                        UseSkillNoticeDef useSkillNoticeDef = PokerUtil.XConvert.ToObject<UseSkillNoticeDef>(pMsg, ref offset);
                        // The top nibble of cMsgInfo is the type. Only type 1 goes on; any other
                        // value is just logged.
                        int errorType = useSkillNoticeDef.cMsgInfo >> 4;         //1代表使用激光技能  2代表使用冰冻技能
                        if (errorType != 1)
                        {
                            Debug.Log("UDP_USE_SKILL_NOTICE Error SkillID :" + useSkillNoticeDef.SkillId + " errorType:" + errorType);
                        }
                        else
                        {
                            // Only skill 103 is handled. Other skill ids under type 1 do nothing
                            // here.
                            if (useSkillNoticeDef.SkillId == 103)       //冰冻
                            {
                                UseSkilExtraInfoDef useSkilExtraInfoDef = PokerUtil.XConvert.ToObject<UseSkilExtraInfoDef>(pMsg, ref offset);
                                // The shot comes from the game contain's idle pool and goes back
                                // to it through AddShotGeneral. The seat is always the local
                                // player's.
                                ShotGeneralInfo shotGeneralInfo = BY_GameContain.Instance().GetIdleShotGeneral();
                                shotGeneralInfo.iPos = playerNode.m_iTableNumExtra;        
                                shotGeneralInfo.iShotID = 103;                       //iceBomb
                                shotGeneralInfo.shotType = BY_GameGlobalParam.ShotClassType.SHOT_ICE;     //iceBomb
                                // For each non-zero byte from 1 to 8 the value is shifted left by 4
                                // and the byte is ORed into the low nibble. Zero bytes are skipped.
                                // For example, bytes 3 and 5 give (0<<4|3)<<4|5 = 0x35.
                                for (int i = 1; i < 9; i++)
                                {
                                    if (useSkilExtraInfoDef.cExtraInfo[i] > 0)
                                    {
                                        shotGeneralInfo.uiAimFishMainID <<= 4;
                                        shotGeneralInfo.uiAimFishMainID = shotGeneralInfo.uiAimFishMainID | useSkilExtraInfoDef.cExtraInfo[i];
                                    }
                                }
                                // Bytes 9 to 11 are packed into uiAimFishSubID in the same way.
                                // For example, a single 2 gives 0x2.
                                for (int i = 9; i < 12; i++)
                                {
                                    if (useSkilExtraInfoDef.cExtraInfo[i] > 0)
                                    {
                                        shotGeneralInfo.uiAimFishSubID <<= 4;
                                        shotGeneralInfo.uiAimFishSubID = (shotGeneralInfo.uiAimFishSubID) | (useSkilExtraInfoDef.cExtraInfo[i]);
                                    }
                                }
                                BY_GameContain.Instance().AddShotGeneral(shotGeneralInfo);//发射有爆炸冻炮弹
                            }
                        }

                    }
                    break;
                case 121:
                    {
                        // Any seat's passive skill is prepared, using the payload's skill type,
                        // extra info and target coordinates.
                        PassiveSkillExecuteMsg req = PokerUtil.XConvert.ToObject<PassiveSkillExecuteMsg>(pMsg);
                        m_gunContain.PrepareForPassiveSkill(req.cPos, req.cSkillType, req.cExtraInfo, req.usTargetX, req.usTargetY);
                        // When cExtraInfo is 1, that seat's bomb type becomes 312. A missing
                        // player at that seat is skipped.
                        if (req.cExtraInfo == 1)//alpha冲击计时
                        {
                            if (gtItem.m_ArrSPlayers[req.cPos] != null)
                                (gtItem.m_ArrSPlayers[req.cPos] as BY_GamePlayerNode).m_iBombFishType = 312;
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Each call lowers every pending countdown by one. A support whose count reaches 0 is
        /// handed to m_gameContain, then the matching nuclear or mine throw plays for its seat.
        /// </summary>
        public void UpdateFiftyMs()
        {
            for (int i = 0; i < m_delaySupportTime.Count; i++)
            {
                m_delaySupportTime[i]--;
                if (m_delaySupportTime[i] <= 0)
                {
                    m_gameContain.AddSupportGeneralInfo(m_delaySupport[i]);
                    switch (m_delaySupport[i].supportType)
                    {
                        case BY_GameGlobalParam.SupportClassType.SUPPORT_NUCLEAR:
                            m_gunContain.ThrowNuclear(m_delaySupport[i].iPos);
                            break;
                        case BY_GameGlobalParam.SupportClassType.SUPPORT_MINE:
                            m_gunContain.ThrowMine(m_delaySupport[i].iPos);
                            break;
                    }
                    // Both lists lose index i together. Decrementing i makes the loop re-check the
                    // entry that slid into i. For example, with two entries both at 1, the first
                    // is released and removed, i returns to 0, and the second is then released
                    // too.
                    m_delaySupport.RemoveAt(i);
                    m_delaySupportTime.RemoveAt(i);
                    i--;
                }
            }
        }
    }
    /// <summary>
    /// Chooses music and sound effects from the same inside and network messages. It changes no
    /// game state except its own giant-fish counter.
    /// </summary>
    public class BY_MusicMediator : IGameLogicMediator
    {
        /// <summary>
        /// UnityEngine.Random.Range with int bounds excludes the upper bound, so this is 1, 2 or 3.
        /// </summary>
        public int m_iCurBackMusic = UnityEngine.Random.Range(1, 4);
        /// <summary>
        /// Counts giant fish currently present. Boss music starts when it goes from 0 to 1, and
        /// normal music returns when it drops back to 0.
        /// </summary>
        public int m_iCurAttackFishNum;
        /// <summary>
        /// Both fields are read from GDUtil once, when the mediator is created, and keep pointing
        /// at those objects. HandleNormalBgMusic instead reads GDUtil.tableItem again on each call.
        /// </summary>
        private BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
        private BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
        public BY_MusicMediator()
        {
        }
        public void HandleInsideMsg(string strMsgType, object msgContent)
        {
            switch (strMsgType)
            {
                case "goldReachTarget":
                    break;
                case "advanceMyselfShot":
                    HandleShotMusic();
                    break;
                case "addGaintFish":
                    m_iCurAttackFishNum++;
                    // Only the first giant fish switches the track, so more giant fish arriving do
                    // not restart it.
                    if (m_iCurAttackFishNum == 1)
                    {
                        MusicManage.PlayBackMusic("bg/by_bg_boss");
                    }
                    break;
                case "removeGaintFish":
                    m_iCurAttackFishNum--;
                    // Clamped at 0, so extra removals cannot leave the counter negative and block
                    // boss music the next time.
                    if (m_iCurAttackFishNum <= 0)
                    {
                        m_iCurAttackFishNum = 0;
                        HandleNormalBgMusic();
                    }
                    break;
                case "FishShotExplor"://鱼被雷击
                    int iType = (int)msgContent;
                    // Only types 16, 4 and 5 have a sound; any other type is silent.
                    if (iType == 16)
                    {
                        MusicManage.Play2DEffMusic("fishAttack/by_attacked_16");
                    }else if (iType == 4)
                    {
                        MusicManage.Play2DEffMusic("fishAttack/by_attacked_4");
                    }else if (iType == 5)
                    {
                        MusicManage.Play2DEffMusic("fishAttack/by_attacked_5");
                    }
                    break;
                case "FishAttack":
                    int iAttackType=(int)msgContent;
                    // Type 17 reuses the attacked_5 sound, and types 12 and 102 have fixed names.
                    // Every other type builds the name from the number, so 9 gives
                    // "fishAttack/by_fishAttack_9".
                    if(iAttackType==17)
                    {
                        MusicManage.Play2DEffMusic("fishAttack/by_attacked_5");
                    }else if(iAttackType == 12)
                    {
                        MusicManage.Play2DEffMusic("fishAttack/by_fishAttack_12_1");
                    }else if(iAttackType == 102) // 龙王天龙咬
                    {
                        MusicManage.Play2DEffMusic("dup/dup_dragon_attack");
                    }else
                    {
                        MusicManage.Play2DEffMusic("fishAttack/by_fishAttack_" + iAttackType);
                    }
                    break;
                case "HitFish":
                    int iHitType = (int)msgContent;
                    // Only hit type 76 plays a sound, built from that number.
                    if(iHitType == 76)
                    {
                        MusicManage.Play2DEffMusic("fish/by_fishHit_" + iHitType);
                    }
                    break;
                case "UrchinsExplor":
                    MusicManage.Play2DEffMusic("fishAttack/by_fishAttack_" + 11);
                    break;
                case "FishViolent":
                    MusicManage.Play2DEffMusic("fishAttack/by_violent");
                    break;
                case "ChangeBackGround":
                    HandleNormalBgMusic();
                    break;
                case "HermitCrabCalfAppear":
                    MusicManage.Play2DEffMusic("fishAttack/by_fishAttack_12_0");
                    break;
                case "BombGold":
                    object[] content = msgContent as object[];
                    // content[2] must be a boxed bool; the sound plays only when it is true.
                    bool beDeadFish = (bool)content[2];
                    if (beDeadFish == false)
                    {
                        return;
                    }
                    MusicManage.Play2DEffMusic("prop/gold_bomb_b");
                    break;
                case "GreaterClawsAppear":
                    MusicManage.Play2DEffMusic("fish/by_fishAppear_17");
                    break;
                case "LittleGameStart":
                    if (tableItem.m_screenStatus == 1)
                    {
                        MusicManage.Play2DEffMusic("bg/by_rest");
                    }
                    break;
                case "GunStatusAppear":
                    LogicGunStatus logicGunStatus = (LogicGunStatus)msgContent;
                    // Statuses 3 and 8 share one sound, and 2, 7 and 16 share another. Any other
                    // status is silent.
                    switch (logicGunStatus.iGunStatus)
                    {
                        case 3://changebullet
                        case 8://speedattack
                            MusicManage.Play2DEffMusic("gun_status/music_gun_status_" + 3);
                            break;
                        case 2://increase cannons
                        case 7://shuangshuai
                        case 16:
                            MusicManage.Play2DEffMusic("gun_status/music_gun_status_" + 2);
                            break;
                    }
                    break;
            }
        }
        public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            switch (iMsgType)
            {
                // A table in screen status 2 gets duplicate-mode music, with a second track when
                // m_iDupType is 2. Any other status gets the normal background.
                case 2:
                    {
                        float fIntVolume = BY_GlobalData.GetGameMusicVolume();
                        if (tableItem.m_screenStatus == 2)
                        {
                            if(tableItem.m_iDupType == 2)
                            {
                                MusicManage.PlayBackMusic("dup/dup_bg2");
                            }else
                            {
                                MusicManage.PlayBackMusic("dup/dup_bg");
                            }
                        }
                        else
                        {
                            HandleNormalBgMusic();
                        }
                    }
                    break;
                case 98:
                    SelectSeatReq selectSeatReq = PokerUtil.XConvert.ToObject<SelectSeatReq>(pMsg);
                    if (selectSeatReq.cPos == playerNode.m_iTableNumExtra)
                    {
                        MusicManage.Play2DEffMusic("gun/by_sitdown");
                    }
                    break;
                case 8://图标 换屏状态设置为待机
                    if (tableItem.m_screenStatus == 1)
                    {
                        MusicManage.Play2DEffMusic("bg/by_rest");
                    }
                    break;

                case 9:
                case 122:
                    // Only the local player's gun change plays a sound. Guns at level 99 or higher
                    // use a different clip.
                    if (tableItem.m_lastChangeGunPos == playerNode.m_iTableNumExtra)
                    {
                        if (playerNode.m_iCurGunLevel >= 99)
                        {
                            MusicManage.Play2DEffMusic("gun/by_shotchange_99");
                        }
                        else
                        {
                            MusicManage.Play2DEffMusic("gun/by_shotchange");
                        }
                    }
                    break;
                case 6://update fish
                case 10:
                    // Kill and drop sounds play only when the last shooter was the local player.
                    // The ice shot sound plays for any seat.
                    if (tableItem.m_iLastPos == playerNode.m_iTableNumExtra)
                    {
                        HandleFishDeadMusic();
                        HandlePropAppearMusic();
                    }
                    if (tableItem.m_lastBaseShot.iShotType == BY_GameGlobalParam.ShotClassType.SHOT_ICE)
                    {
                        BY_MusicManage.PlayShotMusic("gun/by_shot_ice");
                    }
                    break;
                case 39://炸弹炸死全鱼
                    // Unlike message types 6 and 10, this calls HandleFishDeadMusic without
                    // checking the seat.
                    HandleFishDeadMusic();
                    break;
                case 66:
                    {
                        MissionStartNotice msgContent = PokerUtil.XConvert.ToObject<MissionStartNotice>(pMsg);
                        if (msgContent.cPos == playerNode.m_iTableNumExtra)
                        {
                            MusicManage.Play2DEffMusic("task/by_taskAppear");
                        }
                    }
                    break;
                case 68:
                    {
                        UdpNewPlayerTaskMsg msgContent = PokerUtil.XConvert.ToObject<UdpNewPlayerTaskMsg>(pMsg);
                        if (msgContent.cPos == playerNode.m_iTableNumExtra)
                        {
                            MusicManage.Play2DEffMusic("task/by_taskAppear");
                        }
                    }
                    break;
                case 67:
                    {
                        MissionFinishNotice msgContent = PokerUtil.XConvert.ToObject<MissionFinishNotice>(pMsg);
                        if (msgContent.cPos == playerNode.m_iTableNumExtra)
                        {
                            // Only a result flag of 0x01 counts as success; any other value plays
                            // the failure sound.
                            if (msgContent.cResultFlag == 0x01)
                            {
                                MusicManage.Play2DEffMusic("task/by_taskSuccess_1");
                            }
                            else
                            {
                                MusicManage.Play2DEffMusic("task/by_taskFail");
                            }
                        }
                    }
                    break;
                case 69:
                    {
                        UdpNewPlayerTaskMsg msgContent = PokerUtil.XConvert.ToObject<UdpNewPlayerTaskMsg>(pMsg);
                        if (msgContent.cPos == playerNode.m_iTableNumExtra)
                        {
                            MusicManage.Play2DEffMusic("task/by_taskSuccess_1");
                        }
                    }
                    break;
                case 96:
                    MusicManage.Play2DEffMusic("btn/change_bet");
                    break;
                case 34:
                    {
                        GunStatusAppearNoticeDef noticDef = PokerUtil.XConvert.ToObject<GunStatusAppearNoticeDef>(pMsg);
                        // Takes the 7 bits starting at bit 23 of iExtraData. For example,
                        // iExtraData = 8 << 23 gives 8, which plays music_gun_status_3. The
                        // mapping matches the GunStatusAppear inside message.
                        int bulletType = (int)((noticDef.iExtraData >> 23) & 0x7f);  //forzen=1,threetimesgold=2,changebullet=3,speedattack=8;double=7;shurikenburst =16
                        switch (bulletType)
                        {
                            case 3:
                            case 8:
                                MusicManage.Play2DEffMusic("gun_status/music_gun_status_" + 3);
                                break;
                            case 2:
                            case 7:
                            case 16:
                                MusicManage.Play2DEffMusic("gun_status/music_gun_status_" + 2);
                                break;
                        }
                    }
                    break;
                case 21:
                    // The fish type comes from the table item's last special fish, not from pMsg.
                    // Types 1000 to 1002 and 78 share one sound, and type 18 has its own.
                    switch (tableItem.m_lastSpeFishCreate.iFishType)
                    {
                        case 1000://神殿
                        case 1001:
                        case 1002:
                        case 78:
                            MusicManage.Play2DEffMusic("fish/by_fishappear_spe");
                            break;
                        case 18:
                            MusicManage.Play2DEffMusic("fish/by_fishAppear_" + 18);
                            break;
                    }
                    break;
                case 107:
                    {
                        EquipmentUpgradeNotice upgradeType = PokerUtil.XConvert.ToObject<EquipmentUpgradeNotice>(pMsg);
                        // Upgrade notices for other seats return without a sound.
                        if (upgradeType.cPos != playerNode.m_iTableNumExtra)
                            return;
                        MusicManage.Play2DEffMusic("prop/prop_upgrade");
                    }
                    break;
            }

        }

        /// <summary>
        /// Level 100 has a fixed track. Other levels pick from the room's list. The list must not
        /// be empty, or the modulo throws a DivideByZeroException.
        /// </summary>
        private void HandleNormalBgMusic()
        {
            BY_GameTableItem gtItem=GDUtil.tableItem as BY_GameTableItem;

            if (gtItem.m_iTollGateId == 100)
            {
                MusicManage.PlayBackMusic("bg/by_bg_10");
            }
            else
            {
                BY_GameGlobalParam gParam = GDUtil.globalParams as BY_GameGlobalParam;
                List<int> roomBGMusic = BY_RoomProfiles.GetRoomBGList((int)gParam.m_iRoomType);
                // Normally the index is (id - 1) mod count. It is id mod count when id is 0 or id
                // - 1 exceeds count. With 3 tracks: id 1 gives 0, id 4 gives 3 % 3 = 0, id 0 gives
                // 0, and id 5 gives 5 % 3 = 2.
                int backIndex = (gtItem.m_iTollGateId == 0 || gtItem.m_iTollGateId-1 > roomBGMusic.Count) ? (gtItem.m_iTollGateId % roomBGMusic.Count) : ((gtItem.m_iTollGateId -1) % roomBGMusic.Count);

                MusicManage.PlayBackMusic("bg/by_bg_" + roomBGMusic[backIndex]);
            }
        }
        private void HandleShotMusic()
        {
            // Shots at level 99 or higher use their own clip, the same threshold as the gun-change
            // sound.
            if (tableItem.m_lastBaseShot.iShotLevel >= 99)
            {
                BY_MusicManage.PlayShotMusic("gun/by_shot_99");
            }
            else
            {
                BY_MusicManage.PlayShotMusic("gun/by_shot");
            }
        }

        /// <summary>
        /// Looks through the last dead-fish list for the type worth the most gold. The comparison
        /// is strict, so the first of equal values wins. Special types can play their own sounds or
        /// stop the search.
        /// </summary>
        private void HandleFishDeadMusic()
        {
            List<LogicFishDeadInfo> lisRemoveFish=tableItem.m_lisLastDeadFishInfo;
            if(lisRemoveFish.Count <= 0) return;
            int iMaxGoldNum=0;
            int iMaxGoldTypeFish=0;
            for(int i=0; i < lisRemoveFish.Count;++i)
            {
                if (BY_FishProfiles.GetFishGoldNum(lisRemoveFish[i].iFishType) > iMaxGoldNum)
                {
                    iMaxGoldNum=BY_FishProfiles.GetFishGoldNum(lisRemoveFish[i].iFishType);
                    iMaxGoldTypeFish = lisRemoveFish[i].iFishType;
                }

                // Type 11 still counts toward the gold maximum, because that check runs first. Its
                // sound plays only for the local shooter, and the loop continues.
                if (lisRemoveFish[i].iFishType == 11)
                {
                    if (tableItem.m_iLastPos == GDUtil.myPlay.m_iTableNumExtra)
                    {
                        MusicManage.Play2DEffMusic("fishAttack/by_fishAttack_" + 11);
                    }
                    continue;
                }else if ((lisRemoveFish[i].iFishType == 83) || (lisRemoveFish[i].iFishType == 84))
                {
                    MusicManage.Play2DEffMusic("fish/by_fishDead_" + 83);
                    return;
                }else if(lisRemoveFish[i].iFishType == 102)
                {
                    iMaxGoldTypeFish = 102;
                    break;
                }
            }

            // The death sound plays for a boss kill from any seat, or for any kill by the local
            // shooter. An index of -1 from the profile means the type has no death sound.
            if (BY_GameGlobalParam.IsFishBoss(iMaxGoldTypeFish) || tableItem.m_iLastPos == GDUtil.myPlay.m_iTableNumExtra)
            {
                int iIndex = BY_FishProfiles.GetFishMusicDead(iMaxGoldTypeFish);
                if (iIndex != -1)
                {
                    MusicManage.Play2DEffMusic("fish/by_fishDead_" + iIndex);
                }
            }
        }
        /// <summary>
        /// Plays the drop sound at most once per call: the first drop with a positive prop id and
        /// count triggers it and returns.
        /// </summary>
        private void HandlePropAppearMusic()
        {
            List<LogicFishDeadInfo> lisRemoveFish = tableItem.m_lisLastDeadFishInfo;
            for(int i=0; i < lisRemoveFish.Count;++i)
            {
                foreach (DropPropInfo propInfo in lisRemoveFish[i].lisPropInfo)
                {
                    if (propInfo.iPropID > 0 && propInfo.iPropNum > 0)
                    {
                        MusicManage.Play2DEffMusic("prop/prop_appear");
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Required by IGameLogicMediator. This mediator has no timed work.
        /// </summary>
        public void UpdateFiftyMs()
        {
        }
    }
}
