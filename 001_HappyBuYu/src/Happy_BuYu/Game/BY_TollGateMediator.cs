/*
 * Routes server network messages and in-game string messages for a fish-shooting game to a set of
 * containers: fish, toll gate, shots, support and background. The constructor attaches or reuses a
 * BY_GameContain component on the main camera, gives it these containers and registers one handler
 * per server message type. Most network handlers ignore pMsg and act on data already stored on the
 * shared BY_GameTableItem, such as the last dead-fish list or spawn info; a few deserialise pMsg
 * with XConvert.ToObject. HandlePlayernumInfuluence can schedule a delayed coefficient change,
 * which UpdateFiftyMs counts down and applies.
 */
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using PokerCommon.MsgIntercept.Interface;
using PokerCommon.Util;
using PokerUtil;
using UnityEngine;

namespace Happy_BuYu.Game
{
    public class BY_TollGateMediator : IGameLogicMediator
    {
        /// <summary>
        /// Key for the inside message that builds a count snapshot of the current scene and sends
        /// it to the server as C_MSG_RECORD_BUY_SCENE; it is public so other code can send this
        /// key.
        /// </summary>
        public const string BUY_SCENE_RECORD = "BuySceneRecord";
        /// <summary>
        /// Maps a server message type to its handler. It is filled once in the constructor, and
        /// Dictionary.Add throws on a repeated key, so each type can have only one handler.
        /// </summary>
        private Dictionary<int, NetDelegate> m_dicNetMsgFunction = new Dictionary<int, NetDelegate>();
        /// <summary>
        /// Set in the constructor from the component on the main camera; the containers below are
        /// created here and handed to it, so the mediator and the game container drive the same
        /// instances.
        /// </summary>
        private BY_GameContain m_gameContain;
        private BY_FishContain m_fishContain = new BY_FishContain();
        private BY_FishTollGate m_fishTollGate = new BY_FishTollGate();
        private BY_FishShotContain m_fishShotContain = new BY_FishShotContain();
        private BY_SupportContain m_supportContain = new BY_SupportContain();
        private BY_BackGroundContain m_bgContain = new BY_BackGroundContain();
        /// <summary>
        /// The field initializer reads GDUtil.tableItem once, when the mediator is built, and the
        /// handlers use this cached reference. The 'as' cast yields null if the item is not a
        /// BY_GameTableItem.
        /// </summary>
        private BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;

        public BY_TollGateMediator()
        {
            // The component is added and registered through SetInstance only when the camera lacks
            // one. The following GetComponent then returns whichever component is present, so an
            // existing one is reused without calling SetInstance again.
            if (Camera.main.gameObject.GetComponent<BY_GameContain>() == null)
            {
                m_gameContain = Camera.main.gameObject.AddComponent<BY_GameContain>();
                BY_GameContain.SetInstance(m_gameContain);
            }
            m_gameContain = Camera.main.gameObject.GetComponent<BY_GameContain>();
            m_gameContain.InitFishSystem(m_fishContain, m_fishTollGate, m_fishShotContain,
                m_supportContain,m_bgContain);

            // Publishes this toll gate through the static field so other code can reach the
            // instance wired here.
            BY_FishTollGate.m_instance = m_fishTollGate;

            m_dicNetMsgFunction.Add((int) kServerMsgType.S_MSG_UDPLOGINRES, HandleUdpLoginRes);
            m_dicNetMsgFunction.Add((int) kServerMsgType.S_MSG_GS_SPEFISHCREATE, HandleUdpSpeFishCreateMsg);
            m_dicNetMsgFunction.Add((int) kServerMsgType.S_MSG_TOLLGATENOTICE, HandleTollGateMsg);
            m_dicNetMsgFunction.Add((int) kServerMsgType.S_MSG_UDPSHOTRESPOND, HandleShotNetMsg);
            m_dicNetMsgFunction.Add((int) kServerMsgType.S_MSG_BOMBFISHRES, HandleBombFishReq);
            m_dicNetMsgFunction.Add((int) kServerMsgType.S_MSG_WORLDBOSSSHOT, HandleWBShotNetMsg);
            m_dicNetMsgFunction.Add((int) kServerMsgType.S_MSG_FISHATTRACK, HandleFishAttackNotice);
            m_dicNetMsgFunction.Add((int) kServerMsgType.S_MSG_HEARTBEATNOTICE, HandleHeartBeatNotice);
            m_dicNetMsgFunction.Add((int) kServerMsgType.S_MSG_BOSSAPPEAR, HandleUdpBossAppearNotice);
            m_dicNetMsgFunction.Add((int) kServerMsgType.S_MSG_PLAYERNUM, HandlePlayernumInfuluence);
            m_dicNetMsgFunction.Add((int) kServerMsgType.S_MSG_DUPMODELSTART, HandleDupModelStart);
            m_dicNetMsgFunction.Add((int) kServerMsgType.S_MSG_DUPMODELEND, HandleDupModelEnd);
            m_dicNetMsgFunction.Add((int) kServerMsgType.S_MSG_DUPFISHROUNDNOTICE, HandleDupFishRoundNotice);
            m_dicNetMsgFunction.Add((int) kServerMsgType.S_MSG_WORLDBOSSKILLEDNOTICE, HandleWorldBossKilledNotice);
        }

        /// <summary>
        /// Unregistered message types are dropped silently; a registered handler gets the raw
        /// bytes, length and dispatcher key unchanged.
        /// </summary>
        public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            NetDelegate netFun;

            if (m_dicNetMsgFunction.TryGetValue(iMsgType, out netFun))
            {
                netFun(pMsg, iLen, strSocketDispatcherKey);
            }
        }


        /// <summary>
        /// The shot response kills every fish listed in the table item's last dead-fish list,
        /// passing main ID, sub ID and extra gold; pMsg itself is not read.
        /// </summary>
        private void HandleShotNetMsg(byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            List<LogicFishDeadInfo> lisFishDeadInfo = tableItem.m_lisLastDeadFishInfo;

            for (int i = 0; i < lisFishDeadInfo.Count; i++)
            {
                m_fishContain.FishDead(lisFishDeadInfo[i].iMainID, lisFishDeadInfo[i].iSubID,
                    lisFishDeadInfo[i].iExtraGoldNum);
            }
        }

        /// <summary>
        /// The bomb-fish response uses the same dead-fish list and the same FishDead call as the
        /// shot response.
        /// </summary>
        private void HandleBombFishReq(byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            List<LogicFishDeadInfo> lisFishDeadInfo = tableItem.m_lisLastDeadFishInfo;

            for (int i = 0; i < lisFishDeadInfo.Count; i++)
            {
                m_fishContain.FishDead(lisFishDeadInfo[i].iMainID, lisFishDeadInfo[i].iSubID,
                    lisFishDeadInfo[i].iExtraGoldNum);
            }
        }

        private void HandleWBShotNetMsg(byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            List<LogicFishDeadInfo> lisFishDeadInfo = tableItem.m_lisLastDeadFishInfo;

            for (int i = 0; i < lisFishDeadInfo.Count; i++)
            {
                // World-boss entries get FishDrop instead of FishDead, so a hit on the boss goes
                // through the drop path while other listed fish are killed.
                if (lisFishDeadInfo[i].iFishType == (int) BY_GameGlobalParam.kFishType.WORLD_BOSS)
                {
                    m_fishContain.FishDrop(lisFishDeadInfo[i].iMainID, lisFishDeadInfo[i].iSubID,
                        lisFishDeadInfo[i].iExtraGoldNum);
                }
                else
                {
                    m_fishContain.FishDead(lisFishDeadInfo[i].iMainID, lisFishDeadInfo[i].iSubID,
                        lisFishDeadInfo[i].iExtraGoldNum);
                }
            }
        }

        private void HandleFishAttackNotice(byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            // While the screen status equals the BUTTERFLY value, fish attacks are skipped;
            // otherwise the last stored fish shot info is passed to FishAttack.
            int iBatterySWFPlaying = (int) BY_GameGlobalParam.kBatterySWFPlaying.BUTTERFLY;

            if (tableItem.m_screenStatus == iBatterySWFPlaying)
            {
                return;
            }
            m_fishContain.FishAttack(tableItem.m_lastFishShotInfo);
        }

        private void HandleHeartBeatNotice(byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            int iBatterySWFPlaying = (int) BY_GameGlobalParam.kBatterySWFPlaying.BUTTERFLY;

            if (tableItem.m_screenStatus != iBatterySWFPlaying)
            {
                // Frame lag = server frame minus local toll-gate frame. For example, server 150
                // and local 120 give 30, so SkipFrame(30) runs; a lag of 20 or less, or a negative
                // lag where the local side is ahead, changes nothing.
                int iSkipFrames = tableItem.m_iServerFrameIndex - m_fishTollGate.GetNowTollGateFrameIndex();
            if(iSkipFrames>20)
                m_gameContain.SkipFrame(iSkipFrames);
            }
        }

        private void HandleUdpBossAppearNotice(byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            // This local reads GDUtil.tableItem again and shadows the cached field.
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            // Takes the first MAX_CREATE_COUNT entries of the boss create array, so that array
            // needs at least that many entries.
            for (int i = 0; i < (int) BY_GameGlobalParam.kBossAppear.MAX_CREATE_COUNT; i++)
            {
                LogicSpeFishCreateInfo createInfo = tableItem.m_lastBossCreateInfo.creates[i];

                // Each entry's create frame is overwritten with the current toll-gate frame before
                // it is queued, so the boss spawn is timed from now and not from any frame the
                // entry carried.
                createInfo.iCreateFrame = m_fishTollGate.GetNowTollGateFrameIndex();
                m_fishTollGate.AddSpeFishCreateInfo(createInfo);
            }
            // Updates the fish container right away, without waiting for the next regular tick.
            m_fishContain.Update();
        }

        private void HandlePlayernumInfuluence(byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            var playerNuminfluence = XConvert.ToObject<PlayerNumInfluenceCoefficient>(pMsg);
            Debug.Log("=============playerNuminfluence.cCoefficient:" + playerNuminfluence.cCoefficient);
            // A start frame of 0 means the new coefficient applies at once and any pending delay
            // is cancelled.
            if (playerNuminfluence.usStartFrameIndex == 0)
            {
                tableItem.m_iDelayInfluenceTime = 0;
                tableItem.m_iCurInfluenceCoefficient = playerNuminfluence.cCoefficient;
            }
            else
            {
                // The delay is the start frame minus the current toll-gate frame. For example,
                // start 500 at frame 480 gives 20: the coefficient is stored as the next value,
                // and UpdateFiftyMs applies it after 20 calls. Start 470 gives -10, which is
                // clamped to 0 and applied now.
                tableItem.m_iDelayInfluenceTime = (playerNuminfluence.usStartFrameIndex -
                                                   m_fishTollGate.GetNowTollGateFrameIndex());
                if (tableItem.m_iDelayInfluenceTime <= 0)
                {
                    tableItem.m_iDelayInfluenceTime = 0;
                    tableItem.m_iCurInfluenceCoefficient = playerNuminfluence.cCoefficient;
                }
                else
                {
                    tableItem.m_iNextInfluenceCoefficient = playerNuminfluence.cCoefficient;
                }
            }
        }

        private void HandleDupModelStart(byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            // Entering this mode stops any pending toll-gate change and moves the toll-gate frame
            // index to the stored boss frame.
            m_bgContain.StopChangeTollGate();
            m_fishTollGate.SetNowTollGateFrameIndex(tableItem.m_iDupBossFrame);
        }

        private void HandleDupModelEnd(byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            // Leaving the mode ends it in the background container, removes every fish and then
            // prepares the next toll-gate change, in that order.
            m_bgContain.EndDup();
            m_fishContain.DestroyAllFish();
            m_bgContain.ReadyChangeTollGate();
        }

        private void HandleDupFishRoundNotice(byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            var drfnDef = XConvert.ToObject<DupFishRoundNotiDef>(pMsg);

            // Either flag clears the field, whether the notice asks for a clear or the first round
            // is starting.
            if (drfnDef.cClearFish == 1)
            {
                m_fishContain.DestroyAllFish();
            }

            if (drfnDef.cCurRound == 1)
            {
                m_fishContain.DestroyAllFish();
            }
        }

        private void HandleWorldBossKilledNotice(byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            var wbKilledNotice = XConvert.ToObject<UdpWorldBossKilledNotice>(pMsg);

            List<DropPropInfo> lisDropProp = new List<DropPropInfo>();
            // Pairs each prop ID with the count at the same index, so sDropPropNum needs at least
            // as many entries as sDropProp.
            for (int i = 0; i < wbKilledNotice.sDropProp.Length; i++)
            {
                DropPropInfo dropPropInfo = new DropPropInfo();
                dropPropInfo.iPropID = wbKilledNotice.sDropProp[i];
                dropPropInfo.iPropNum = wbKilledNotice.sDropPropNum[i];
                lisDropProp.Add(dropPropInfo);
            }
            // The main ID is cast to int and the killer ID, name, gold and drop list go to
            // SpeFishDead.
            m_fishContain.SpeFishDead((int) wbKilledNotice.iMainID, wbKilledNotice.iKillerID,
                wbKilledNotice.szKillerName, wbKilledNotice.iGold, lisDropProp);
        }

        private void HandleUdpSpeFishCreateMsg(byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            LogicSpeFishCreateInfo speFishCreateInfo = tableItem.m_lastSpeFishCreate;
            if (speFishCreateInfo.iFishType == (int) BY_GameGlobalParam.kFishType.WORLD_BOSS)
            {
                // A world-boss spawn goes to the background container instead of the toll-gate
                // queue when a boss frame is already set or the background's enter update count is
                // over 20. All other spawns are queued normally.
                if ((tableItem.m_iDupBossFrame > 0) || (m_bgContain.GetEnterDupUpdateCount() > 20))
                {
                    m_bgContain.SetDupBossCreateInfo(speFishCreateInfo);
                    return;
                }
            }
            m_fishTollGate.AddSpeFishCreateInfo(speFishCreateInfo);
        }

        private void HandleTollGateMsg(byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            var castMsg = XConvert.ToObject<UdpTollGateNoticeDef>(pMsg);
            // Only the low two bits of cShowEffect select the close-screen effect; for example
            // 0x06 & 3 = 2.
            byte cEffectCloseType = (byte) ((int) castMsg.cShowEffect & (int) 3);
            // Level data comes from the table item, not from the decoded notice; general fish data
            // is cleared before the switch.
            m_fishTollGate.SetNowTollGateInfo(tableItem.m_iTollGateId, tableItem.m_iRandSwatchId, tableItem.m_iLineupId,
                tableItem.m_iServerFrameIndex, tableItem.m_iEnterMainIDs, tableItem.m_iEnterSubIDs);
            m_gameContain.ClearFishGeneral();

            // With no effect, the fish container switches levels and the background is prepared at
            // once; any other effect type goes through the background's ChangeTollGate.
            if (cEffectCloseType == (byte) BY_GameGlobalParam.kCloseScreenEffectType.NO_EFFECT)
            {
                m_fishContain.TollGate();
                m_bgContain.ReadyChangeTollGate();
            }
            else
            {
                m_bgContain.ChangeTollGate();
            }
        }

        private void HandleUdpLoginRes(byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            // On login, the toll gate is set up from the table item, and every entry-time fish
            // create info is queued regardless of screen status.
            m_fishTollGate.SetNowTollGateInfo(tableItem.m_iTollGateId, tableItem.m_iRandSwatchId, tableItem.m_iLineupId,
                tableItem.m_iServerFrameIndex, tableItem.m_iEnterMainIDs, tableItem.m_iEnterSubIDs);
            for (int i = 0; i < tableItem.m_lisEnterFishCreateInfo.Count; i++)
            {
                if (tableItem.m_screenStatus == (int) BY_GameGlobalParam.kIDFrameStatus.EnterDupEnd)
                {
                    m_fishTollGate.AddSpeFishCreateInfo(tableItem.m_lisEnterFishCreateInfo[i]);
                }
                else
                {
                    m_fishTollGate.AddSpeFishCreateInfo(tableItem.m_lisEnterFishCreateInfo[i]);
                }
            }

            // The game container and the background start only after the toll gate has its level
            // and queued fish.
            m_gameContain.GameStart();
            m_bgContain.GameStart();

            // When login happens in the EnterDupEnd state, toll-gate changes are stopped and the
            // background switches to the boss angle view.
            if (tableItem.m_screenStatus == (int) BY_GameGlobalParam.kIDFrameStatus.EnterDupEnd)
            {
                m_bgContain.StopChangeTollGate();
                m_bgContain.SetDupBossAngleView();
            }
        }

        #region 游戏内部消息

        /// <summary>
        /// Handles string-keyed messages raised inside the client. The type of msgContent depends
        /// on the key, and a direct cast throws when the wrong type arrives; unknown keys fall to
        /// the empty default.
        /// </summary>
        public void HandleInsideMsg(string strMsgType, object msgContent)
        {
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameGlobalParam globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            switch (strMsgType)
            {
                case "addFishSpeStatus":
                {
                    object[] param = msgContent as object[];
                    // The array holds two ints passed as the first two arguments, then an int
                    // status cast to FishSpeStatus.
                    m_fishContain.AddSpeStatus((int)param[0], (int)param[1], (BY_GameGlobalParam.FishSpeStatus)(int)param[2]);
                }
                    break;

                case "removeFishSpeStatus":
                {
                    object[] param = msgContent as object[];
                    m_fishContain.RemoveSpeStatus((int)param[0], (int)param[1], (BY_GameGlobalParam.FishSpeStatus)(int)param[2]);
                }
                    break;
                // Both keys share one handler; msgContent is a boxed int fish type, and only
                // BOSS_FISH and ALLIANCE_FISH trigger a background reaction.
                case "addGaintFish":
                case "figureAppear":
                {
                    var fishtype = (int) msgContent;
                    if (fishtype == (int) BY_GameGlobalParam.kFishType.BOSS_FISH)
                    {
                        m_bgContain.FishBossAppear();
                    }
                    else if (fishtype == (int) BY_GameGlobalParam.kFishType.ALLIANCE_FISH)
                    {
                        m_bgContain.FishFigureAppear();
                    }
                }
                    break;

                // The mirror of the appear case: the same two fish types trigger the disappear
                // reactions.
                case "removeGaintFish":
                case "figureDisAppear":
                {
                    var fishType = (int) msgContent;
                    if (fishType == (int) BY_GameGlobalParam.kFishType.BOSS_FISH)
                    {
                        m_bgContain.FishBossDisAppear();
                    }
                    else if (fishType == (int) BY_GameGlobalParam.kFishType.ALLIANCE_FISH)
                    {
                        m_bgContain.FishFigureDisAppear();
                    }
                }
                    break;

                case "EjectUrchin":
                {
                    object[] param = msgContent as object[];
                    int iShotID = (int) param[0];
                    int iNewUrchinCnt = (int) param[1];
                    int iUrchinIndex = (int) param[2];
                    int iUrchinMultiple = (int) param[3];

                    // Gives the ejection to the first bomb fish whose shot ID is still -1, then
                    // returns out of the whole method; the log runs only when no such urchin
                    // exists. Bomb-fish entries are cast to BY_Urchins.
                    for (int i = 0; i < m_fishContain.m_lisFishs.Count; ++i)
                    {
                        if (m_fishContain.m_lisFishs[i].m_iFishType == (int) BY_GameGlobalParam.kFishType.BOMB_FISH)
                        {
                            BY_Urchins tmpUrchin = m_fishContain.m_lisFishs[i] as BY_Urchins;
                            if (tmpUrchin.m_iShotID == -1)
                            {
                                tmpUrchin.HandleEjection(iShotID, iNewUrchinCnt, iUrchinIndex, iUrchinMultiple);
                                return;
                            }
                        }
                    }
                    Debug.Log("Can not find urchin to Eject!!");
                }
                    break;

                case "UrchinTrack":
                {
                    object[] param = msgContent as object[];
                    int iShotID = (int) param[0];
                    int iTargetIndex = (int) param[1];

                    // Finds the bomb fish whose shot ID matches and hands it the target index;
                    // only the first match is used.
                    foreach (var item in m_fishContain.m_lisFishs)
                    {
                        if (item.m_iFishType == (int) BY_GameGlobalParam.kFishType.BOMB_FISH)
                        {
                            BY_Urchins tmpUrchin = item as BY_Urchins;
                            if (tmpUrchin.m_iShotID == iShotID)
                            {
                                tmpUrchin.HanleTrackTarget(iTargetIndex);
                                return;
                            }
                        }
                    }
                    Debug.Log("Can not find urchin to Track!!");
                }
                    break;
                case "HermitCrabCalfAppear":
                {
                    // The array holds an int and two Vector3 values, passed in order to
                    // HandleEjection.
                    object[] param = msgContent as object[];
                    foreach (var item in m_fishContain.m_lisFishs)
                    {
                        if (item.m_iFishType == (int) BY_GameGlobalParam.kFishType.GAME_RULE)
                        {
                            BY_HermitCrabCalf tmpHermitCalf = item as BY_HermitCrabCalf;
                            // Only a crab calf still in HIDEN status can eject; the first one found is
                            // used.
                            if (tmpHermitCalf.m_eNowStatus == BY_HermitCrabCalf.ActionStatus.HIDEN)
                            {
                                tmpHermitCalf.HandleEjection((int) param[0], (Vector3) param[1], (Vector3) param[2]);
                                return;
                            }
                        }
                    }
                    Debug.Log("Can not find Hermit Crab to Eject!!");
                }
                    break;
                case BUY_SCENE_RECORD:
                {
                    RecordBuySceneMsgDef rbs = new RecordBuySceneMsgDef();
                    rbs.cBuyID = (byte) msgContent;
                    rbs.cMsgType = (byte) kServerMsgType.C_MSG_RECORD_BUY_SCENE;
                    // Every slot is zeroed first, so a slot that is not written below is sent as
                    // 0.
                    for (int i = 0; i < rbs.cSceneCnt.Length; i++)
                    {
                        rbs.cSceneCnt[i] = 0;
                    }
                    // Slots 0 and 1 count golden or else attack fish; slot 3 counts sea crocs and
                    // slot 2 other giant fish. The two checks are separate, so one fish can be
                    // counted in one slot of each pair.
                    foreach (var item in m_fishContain.m_lisFishs)
                    {
                        if (BY_GameGlobalParam.IsGoldenFish(item.m_iFishType))
                        {
                            rbs.cSceneCnt[0]++;
                        }
                        else if (BY_GameGlobalParam.IsAttackFish(item.m_iFishType))
                        {
                            rbs.cSceneCnt[1]++;
                        }
                        if (item.m_iFishType == (int) BY_GameGlobalParam.kFishType.SEA_CROC)
                        {
                            rbs.cSceneCnt[3]++;
                        }
                        else if (BY_GameGlobalParam.IsGaintFish(item.m_iFishType))
                        {
                            rbs.cSceneCnt[2]++;
                        }
                    }

                    // Slot 4 carries the current task only when one is set; with -1 it stays 0.
                    if (myPlayer.m_iNowDoingTask != -1)
                    {
                        rbs.cSceneCnt[4] = (ushort) myPlayer.m_iNowDoingTask;
                    }
                    rbs.cSceneCnt[5] = (ushort) myPlayer.m_iBlood;
                    rbs.cSceneCnt[6] = (ushort) myPlayer.GetEnergy();
                    // The filled snapshot goes out under the fish child key in globalParams.
                    DispatcherUtil.SendMsg((int) kServerMsgType.C_MSG_RECORD_BUY_SCENE, rbs,
                        globalParams.m_strFishChildKey);
                }
                    break;
                case "EnteredDup":
                {
                    // Entering this mode clears every fish.
                    m_fishContain.DestroyAllFish();
                }
                    break;
                case "EndEnteredDup":
                {
                    // A null payload queues nothing; otherwise the payload is a spawn info added
                    // to the toll gate.
                    if (msgContent != null)
                    {
                        m_fishTollGate.AddSpeFishCreateInfo((LogicSpeFishCreateInfo) msgContent);
                    }
                }
                    break;
                case "DelayEnterDup":
                {
                    m_bgContain.EnterDup();
                }
                    break;
                case "LittleGameStart":
                {
                    // Acts only while the player's little-game status is 0. The toll gate is reset
                    // to zero IDs and frame with empty entry lists.
                    if (myPlayer.m_iLittleGameStatus == 0)
                    {
                        m_fishTollGate.SetNowTollGateInfo(0, 0, 0, 0, new List<int>(), new List<int>());
                        m_gameContain.ClearFishGeneral();

                        // A payload of 0 switches the level through the fish and background
                        // containers; any other value only removes all fish.
                        if ((int)msgContent == 0)
                        {
                            m_fishContain.TollGate();
                            m_bgContain.ReadyChangeTollGate();
                        }
                        else { m_fishContain.DestroyAllFish(); }
                    }
                }
                    break;
                case "NewTollGateStart":
                {
                    // A toll-gate ID of 100 triggers a LittleGameStart inside message with the
                    // Start status; other IDs do nothing here.
                    if(tableItem.m_iTollGateId == 100)
                        InsideMsgUtil.SendInsideMsg("LittleGameStart", (int)BY_GameGlobalParam.kLittleGameStatusConst.Start, globalParams.m_strFishChildKey);
                }
                    break;
                case "LittleGameHitFish":
                {
                    var fishInfo = (LittleGameHitFishDef)msgContent;
                        // The fish at iIndex drops with the combined score; for example 30 plus a
                        // combo of 10 drops 40.
                        m_fishContain.FishDrop(fishInfo.iIndex, fishInfo.iScore + fishInfo.iComboScore);
                }
                    break;
                case "SmallGameFinish":
                {
                    m_fishContain.DestroyAllFish();
                }
                    break;
                case "SmallGameMouseDown":
                {
                    m_fishContain.FishClick();
                }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Counts down a pending coefficient change by one per call and applies the stored next
        /// coefficient when the count reaches 0. For example, a delay of 3 applies it on the third
        /// call; a count of 0 or less does nothing.
        /// </summary>
        public void UpdateFiftyMs()
        {
            var tableItem = GDUtil.tableItem as BY_GameTableItem;

            if (tableItem.m_iDelayInfluenceTime <= 0) return;

            tableItem.m_iDelayInfluenceTime--;
            if (tableItem.m_iDelayInfluenceTime == 0)
            {
                tableItem.m_iCurInfluenceCoefficient = tableItem.m_iNextInfluenceCoefficient;
            }
        }

        #endregion
    }
}
