// Stand-in for the lobby web server (not a rebuild): the munition (research) tasks (26, 27), the
// collection tickets (5, 13) and the integral box (54).
using System;
using System.Collections.Generic;
using PokerUtil;
using Happy_BuYu.Lobby;

namespace Server.Web
{
    public static class MunitionHandler
    {
        public const int MSG_COLLECT_EXCHANGE_TICKET = 5;
        public const int MSG_COLLECT_INFO = 13;
        public const int MSG_MUNITION_INFO = 26;
        public const int MSG_MUNITION_EXCHANGE = 27;
        public const int MSG_OPEN_INTEGRAL_BOX = 54;

        // MunitionInfoDef.iRewardType / MunitionExchangeResDef.iRewardType
        private const int REWARD_PROP = 1;
        private const int REWARD_EQUIPMENT = 2;
        private const int REWARD_YUANBAO = 4;
        // MunitionExchangeResDef.iType of a slot handed in
        private const int SLOT_PROP = 1;
        private const int SLOT_EQUIPMENT = 2;

        private const int INTEGRAL_KEY_PROP = 606;

        public static void Register(WebRouter pRouter)
        {
            pRouter.AddLobby(MSG_COLLECT_EXCHANGE_TICKET, CollectExchangeTicket);
            pRouter.AddLobby(MSG_COLLECT_INFO, GetCollectInfo);
            pRouter.AddLobby(MSG_MUNITION_INFO, GetMunitionInfo);
            pRouter.AddLobby(MSG_MUNITION_EXCHANGE, MunitionExchange);
            pRouter.AddLobby(MSG_OPEN_INTEGRAL_BOX, OpenIntegralBox);
        }

        private static byte[] GetMunitionInfo(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            XConvert.ToObject<GetMunitionInfoReqDef>(arrMsg);
            List<MunitionInfoDef> lisTasks = new List<MunitionInfoDef>();
            foreach (ServerMunition pTask in pState.m_lisMunitions)
            {
                MunitionInfoDef info = new MunitionInfoDef();
                info.iTaskID = pTask.m_iTaskID;
                info.iMunitionPropID = new int[5];
                info.iMunitionPropNum = new int[5];
                for (int i = 0; i < pTask.m_lisPropID.Count; i++)
                {
                    info.iMunitionPropID[i] = pTask.m_lisPropID[i];
                    info.iMunitionPropNum[i] = pTask.m_lisPropNum[i];
                }
                info.iRewardType = pTask.m_iRewardType;
                info.iPropID = pTask.m_iPropID;
                info.iRewardNum = pTask.m_iRewardNum;
                info.iIfReceived = pUser.m_setMunitions.Contains(pTask.m_iTaskID) ? 1 : 0;
                lisTasks.Add(info);
            }
            GetMunitionInfoResDef res = new GetMunitionInfoResDef();
            res.iResult = 0;
            res.iLeftTime = WebUtil.SecondsToMidnight();
            res.iCollectGroupNum = lisTasks.Count;
            return WebUtil.Pack(res, lisTasks);
        }

        /// <summary>
        /// Hands in a task's things (a prop by count, or one piece of equipment of that id by its
        /// uuid) for its reward. Result 1 unknown task, 2 already done, 3 something missing.
        /// </summary>
        private static byte[] MunitionExchange(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            MunitionExchangeReqDef req = XConvert.ToObject<MunitionExchangeReqDef>(arrMsg);
            MunitionExchangeResDef res = new MunitionExchangeResDef();
            res.iType = new int[5];
            res.iPropIdOrUUID = new int[5];
            res.iCollectPropNum = new int[5];
            ServerMunition pTask = pState.m_lisMunitions.Find(t => t.m_iTaskID == req.iTaskID);
            if (pTask == null)
            {
                res.iResult = 1;
                return XConvert.ToByte(res);
            }
            if (pUser.m_setMunitions.Contains(pTask.m_iTaskID))
            {
                res.iResult = 2;
                return XConvert.ToByte(res);
            }
            List<ServerEquip> lisEquips = new List<ServerEquip>();
            for (int i = 0; i < pTask.m_lisPropID.Count; i++)
            {
                int iID = pTask.m_lisPropID[i];
                if (pUser.GetPropNum(iID) >= pTask.m_lisPropNum[i])
                {
                    res.iType[i] = SLOT_PROP;
                    res.iPropIdOrUUID[i] = iID;
                    res.iCollectPropNum[i] = pTask.m_lisPropNum[i];
                    continue;
                }
                ServerEquip pEquip = pUser.m_lisEquips.Find(e => e.m_iEquipmentID == iID && !lisEquips.Contains(e));
                if (pTask.m_lisPropNum[i] == 1 && pEquip != null)
                {
                    lisEquips.Add(pEquip);
                    res.iType[i] = SLOT_EQUIPMENT;
                    res.iPropIdOrUUID[i] = pEquip.m_iUUID;
                    res.iCollectPropNum[i] = 1;
                    continue;
                }
                res = new MunitionExchangeResDef();
                res.iResult = 3;
                return XConvert.ToByte(res);
            }
            for (int i = 0; i < pTask.m_lisPropID.Count; i++)
            {
                if (res.iType[i] == SLOT_PROP)
                {
                    pUser.UseProp(pTask.m_lisPropID[i], pTask.m_lisPropNum[i]);
                }
            }
            foreach (ServerEquip pEquip in lisEquips)
            {
                pUser.m_lisEquips.Remove(pEquip);
            }
            pUser.m_setMunitions.Add(pTask.m_iTaskID);

            res.iResult = 0;
            res.iRewardType = pTask.m_iRewardType;
            res.iPropID = pTask.m_iPropID;
            res.iRewardNum = pTask.m_iRewardNum;
            if (pTask.m_iRewardType == REWARD_PROP)
            {
                pUser.AddProp(pTask.m_iPropID, pTask.m_iRewardNum);
            }
            else if (pTask.m_iRewardType == REWARD_EQUIPMENT)
            {
                res.iUUID = pState.AddEquip(pUser, pTask.m_iPropID).m_iUUID;
            }
            else if (pTask.m_iRewardType == REWARD_YUANBAO)
            {
                pUser.AddProp(1, pTask.m_iRewardNum);
            }
            return XConvert.ToByte(res);
        }

        /// <summary>
        /// Turns up to four kinds of collected props into tickets, one a prop. Answer: int result
        /// (1 something missing) and the ticket count.
        /// </summary>
        private static byte[] CollectExchangeTicket(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            CollectExchangeTicketReqDef req = XConvert.ToObject<CollectExchangeTicketReqDef>(arrMsg);
            int iTotal = 0;
            for (int i = 0; i < req.iCollectPropID.Length; i++)
            {
                if (req.iCollectPropID[i] <= 0 || req.iCollectPropNum[i] <= 0)
                {
                    continue;
                }
                if (pUser.GetPropNum(req.iCollectPropID[i]) < req.iCollectPropNum[i])
                {
                    return WebUtil.Pack(1, pUser.m_iTicket);
                }
                iTotal += req.iCollectPropNum[i];
            }
            for (int i = 0; i < req.iCollectPropID.Length; i++)
            {
                if (req.iCollectPropID[i] > 0 && req.iCollectPropNum[i] > 0)
                {
                    pUser.UseProp(req.iCollectPropID[i], req.iCollectPropNum[i]);
                }
            }
            pUser.m_iTicket += iTotal;
            return WebUtil.Pack(0, pUser.m_iTicket);
        }

        /// <summary>
        /// Answer: int result, the ticket count, the number of collectable props held, then
        /// (prop id, count) of each: the props the munition tasks ask for.
        /// </summary>
        private static byte[] GetCollectInfo(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            XConvert.ToObject<GetCollectInfoReqDef>(arrMsg);
            List<int> lisPairs = new List<int>();
            HashSet<int> setSeen = new HashSet<int>();
            foreach (ServerMunition pTask in pState.m_lisMunitions)
            {
                foreach (int iID in pTask.m_lisPropID)
                {
                    if (setSeen.Add(iID) && pUser.GetPropNum(iID) > 0)
                    {
                        lisPairs.Add(iID);
                        lisPairs.Add(pUser.GetPropNum(iID));
                    }
                }
            }
            return WebUtil.Pack(0, pUser.m_iTicket, lisPairs.Count / 2, lisPairs);
        }

        /// <summary>
        /// Opens the integral box: integral_box_cost of prop 606 and one poker money (the client
        /// takes the same) for integral_box_award yuanbao. Result 1 when short.
        /// </summary>
        private static byte[] OpenIntegralBox(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            XConvert.ToObject<OpenIntegralBoxReqDef>(arrMsg);
            OpenIntegralBoxResDef res = new OpenIntegralBoxResDef();
            int iCost = pState.GetSetting("integral_box_cost", 10);
            if (pUser.m_iPokerMoney < 1 || pUser.GetPropNum(INTEGRAL_KEY_PROP) < iCost)
            {
                res.iResult = 1;
                return XConvert.ToByte(res);
            }
            pUser.m_iPokerMoney -= 1;
            pUser.UseProp(INTEGRAL_KEY_PROP, iCost);
            res.iResult = 0;
            res.iCostPropNum = iCost;
            res.iAwardIntegral = pState.GetSetting("integral_box_award", 10);
            pUser.AddProp(1, res.iAwardIntegral);
            return XConvert.ToByte(res);
        }
    }
}
