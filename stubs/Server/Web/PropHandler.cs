// Stand-in for the lobby web server (not a rebuild): the knapsack — props and equipment (3),
// medals (4, 12), opening boxes (8), refilling blood (25), the ice gun skin (39) and gun
// strengthening (49).
using System;
using System.Collections.Generic;
using PokerUtil;
using Happy_BuYu.Lobby;

namespace Server.Web
{
    public static class PropHandler
    {
        public const int MSG_PROP_EQUIPMENT = 3;
        public const int MSG_EQUIP_MEDAL = 4;
        public const int MSG_OPEN_PROP = 8;
        public const int MSG_ADD_MEDAL_EXP = 12;
        public const int MSG_ADD_FULL_BLOOD = 25;
        public const int MSG_EQUIP_GUN_SKIN = 39;
        public const int MSG_GUN_STRENGTHEN = 49;

        // PropOpenResDef.iErrorType, as BY_LbMainMediator reads it
        private const int OPEN_PROP_NUM_ERROR = 1;
        private const int OPEN_PROP_NOT_FOUND = 2;
        // PropOpenResDef.iAwardType, as the box effect hands it to "lbOpenBoxFinal"
        private const int AWARD_POINTS = 0;
        private const int AWARD_TICKET = 1;
        private const int AWARD_PROP = 2;
        private const int AWARD_EQUIPMENT = 3;
        private const int AWARD_YUANBAO = 4;

        public static void Register(WebRouter pRouter)
        {
            pRouter.AddLobby(MSG_PROP_EQUIPMENT, GetPropAndEquipment);
            pRouter.AddLobby(MSG_EQUIP_MEDAL, EquipMedal);
            pRouter.AddLobby(MSG_OPEN_PROP, OpenProp);
            pRouter.AddLobby(MSG_ADD_MEDAL_EXP, AddMedalExp);
            pRouter.AddLobby(MSG_ADD_FULL_BLOOD, AddFullBlood);
            pRouter.AddLobby(MSG_EQUIP_GUN_SKIN, EquipGunSkin);
            pRouter.AddLobby(MSG_GUN_STRENGTHEN, Strengthen);
        }

        private static byte[] GetPropAndEquipment(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            XConvert.ToObject<GetPropAndEquipmentReqDef>(arrMsg);
            List<UserPropDef> lisProps = new List<UserPropDef>();
            foreach (ServerProp pProp in pUser.m_dicProps.Values)
            {
                UserPropDef prop = new UserPropDef();
                prop.iPropID = pProp.m_iPropID;
                prop.iPropNum = pProp.m_iNum;
                prop.iPropUsed = pProp.m_iUsed;
                prop.iLastTime = pProp.m_iLastTime;
                lisProps.Add(prop);
            }
            List<EquipmentInfoDef> lisEquips = new List<EquipmentInfoDef>();
            foreach (ServerEquip pEquip in pUser.m_lisEquips)
            {
                EquipmentInfoDef equip = new EquipmentInfoDef();
                equip.iUUID = pEquip.m_iUUID;
                equip.iEquipmentID = pEquip.m_iEquipmentID;
                equip.iLevel = pEquip.m_iLevel;
                equip.iExp = pEquip.m_iExp;
                lisEquips.Add(equip);
            }
            GetPropAndEquipmentResDef res = new GetPropAndEquipmentResDef();
            res.iResult = 0;
            res.iPropNum = lisProps.Count;
            res.iEquipmentNum = lisEquips.Count;
            return WebUtil.Pack(res, lisProps, lisEquips);
        }

        /// <summary>
        /// Wears the listed medals and takes off the others listed; answer: int result (1 when a
        /// uuid is not the user's) and the number of medals worn.
        /// </summary>
        private static byte[] EquipMedal(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            EquipMedalReqDef req = XConvert.ToObject<EquipMedalReqDef>(arrMsg);
            int iResult = 0;
            foreach (int iUUID in req.iUnEquipUUID)
            {
                ServerEquip pEquip = iUUID > 0 ? pUser.FindEquip(iUUID) : null;
                if (pEquip != null)
                {
                    pEquip.m_bEquipped = false;
                }
                else if (iUUID > 0)
                {
                    iResult = 1;
                }
            }
            foreach (int iUUID in req.iEquipUUID)
            {
                ServerEquip pEquip = iUUID > 0 ? pUser.FindEquip(iUUID) : null;
                if (pEquip != null)
                {
                    pEquip.m_bEquipped = true;
                }
                else if (iUUID > 0)
                {
                    iResult = 1;
                }
            }
            return WebUtil.Pack(iResult, pUser.m_lisEquips.FindAll(e => e.m_bEquipped).Count);
        }

        /// <summary>
        /// Opens a box: every listed prop must be held; the box (the listed prop with seeded
        /// rewards: the client sends a pair key first, box second, e.g. {601, 600}) gives its
        /// seeded rewards in turn, the n-th opening the n-th reward.
        /// </summary>
        private static byte[] OpenProp(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            PropOpenReqDef req = XConvert.ToObject<PropOpenReqDef>(arrMsg);
            PropOpenResDef res = new PropOpenResDef();
            res.iPropID = new int[] { req.iPropID[0], req.iPropID[1] };
            int iBox = 0;
            List<ServerReward> lisRewards = new List<ServerReward>();
            for (int i = 0; i < 2 && lisRewards.Count == 0; i++)
            {
                iBox = req.iPropID[i];
                lisRewards = pState.m_lisBoxRewards.FindAll(r => r.m_strKey == iBox.ToString());
            }
            if (iBox <= 0 || lisRewards.Count == 0)
            {
                res.iErrorType = OPEN_PROP_NOT_FOUND;
                return XConvert.ToByte(res);
            }
            for (int i = 0; i < 2; i++)
            {
                if (req.iPropID[i] > 0 && (req.iPropNum[i] <= 0 || pUser.GetPropNum(req.iPropID[i]) < req.iPropNum[i]))
                {
                    res.iErrorType = OPEN_PROP_NUM_ERROR;
                    return XConvert.ToByte(res);
                }
            }
            for (int i = 0; i < 2; i++)
            {
                if (req.iPropID[i] > 0)
                {
                    pUser.UseProp(req.iPropID[i], req.iPropNum[i]);
                }
            }
            int iOpened;
            pUser.m_dicBoxOpens.TryGetValue(iBox, out iOpened);
            pUser.m_dicBoxOpens[iBox] = iOpened + 1;
            ServerReward pReward = lisRewards[iOpened % lisRewards.Count];

            res.iErrorType = 0;
            res.iAwardType = pReward.m_iType;
            res.iAwardValue = pReward.m_iNum;
            res.iAwardPropID = pReward.m_iPropID;
            switch (pReward.m_iType)
            {
                case AWARD_POINTS:
                    pUser.m_iMoney += pReward.m_iNum;
                    break;
                case AWARD_TICKET:
                    pUser.m_iTicket += pReward.m_iNum;
                    break;
                case AWARD_PROP:
                    pUser.AddProp(pReward.m_iPropID, pReward.m_iNum);
                    break;
                case AWARD_YUANBAO:
                    pUser.AddProp(1, pReward.m_iNum);
                    break;
                case AWARD_EQUIPMENT:
                    res.iUUID = pState.AddEquip(pUser, pReward.m_iPropID).m_iUUID;
                    break;
            }
            return XConvert.ToByte(res);
        }

        /// <summary>
        /// Feeds props to a medal: medal_exp_per_prop experience each, a level every
        /// medal_exp_per_level. Answer: result (1 no such medal, 2 props missing), uuid, level, exp.
        /// </summary>
        private static byte[] AddMedalExp(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            AddMedalExpReqDef req = XConvert.ToObject<AddMedalExpReqDef>(arrMsg);
            ServerEquip pEquip = pUser.FindEquip(req.iUUID);
            if (pEquip == null)
            {
                return WebUtil.Pack(1, req.iUUID, 0, 0);
            }
            if (req.iPropNum <= 0 || !pUser.UseProp(req.iPropID, req.iPropNum))
            {
                return WebUtil.Pack(2, req.iUUID, pEquip.m_iLevel, pEquip.m_iExp);
            }
            pEquip.m_iExp += req.iPropNum * pState.GetSetting("medal_exp_per_prop", 10);
            pEquip.m_iLevel = 1 + pEquip.m_iExp / Math.Max(1, pState.GetSetting("medal_exp_per_level", 100));
            return WebUtil.Pack(0, req.iUUID, pEquip.m_iLevel, pEquip.m_iExp);
        }

        /// <summary>
        /// Refills blood for recover_cost points; result 1 when the points are short.
        /// </summary>
        private static byte[] AddFullBlood(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            XConvert.ToObject<AddFullBloodReqDef>(arrMsg);
            AddFullBloodResDef res = new AddFullBloodResDef();
            int iCost = pState.GetSetting("recover_cost", 1000);
            if (pUser.m_iMoney < iCost)
            {
                res.iResult = 1;
                return XConvert.ToByte(res);
            }
            pUser.m_iMoney -= iCost;
            pUser.m_iBlood = pUser.m_iMaxHP;
            res.iResult = 0;
            res.iCostMoney = iCost;
            return XConvert.ToByte(res);
        }

        /// <summary>
        /// Uses one iUsePropID card to lengthen the skin iEquipSkinID by gun_skin_days days from
        /// now or from its current expiry, whichever is later.
        /// </summary>
        private static byte[] EquipGunSkin(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            EquipGunSkinReqMsg req = XConvert.ToObject<EquipGunSkinReqMsg>(arrMsg);
            EquipGunSkinResMsg res = new EquipGunSkinResMsg();
            if (!pUser.UseProp(req.iUsePropID, 1))
            {
                res.iRes = 1;
                return XConvert.ToByte(res);
            }
            ServerProp pSkin;
            int iFrom = WebUtil.Now();
            if (pUser.m_dicProps.TryGetValue(req.iEquipSkinID, out pSkin) && pSkin.m_iLastTime > iFrom)
            {
                iFrom = pSkin.m_iLastTime;
            }
            int iLastTime = iFrom + pState.GetSetting("gun_skin_days", 7) * 24 * 3600;
            pUser.AddProp(req.iEquipSkinID, 0, iLastTime);
            pUser.m_dicProps[req.iEquipSkinID].m_iUsed = 1;
            res.iRes = 0;
            res.iLastTime = iLastTime;
            return XConvert.ToByte(res);
        }

        /// <summary>
        /// Tries to raise the max gun level one seeded step; the step's props are used either way
        /// (the client uses the same ones, from its own table at the level before). The n-th try at
        /// a level succeeds when it brings the count of successes due at the step's rate up by one
        /// (rate 50: every second try), or when the luck has reached the step's full luck; a failure
        /// adds the step's luck. Result 1 at the top level, 2 when props are missing.
        /// </summary>
        private static byte[] Strengthen(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            XConvert.ToObject<GunStrengthenReqDef>(arrMsg);
            GunStrengthenResDef res = new GunStrengthenResDef();
            res.iGunLev = pUser.m_iGunLev;
            res.iLuckVal = pUser.m_iLuckVal;
            ServerStrengthen pStep = pState.m_lisStrengthen.Find(s => s.m_iLevel == pUser.m_iGunLev);
            if (pStep == null)
            {
                res.iResult = 1;
                return XConvert.ToByte(res);
            }
            for (int i = 0; i < pStep.m_lisPropID.Count; i++)
            {
                if (pUser.GetPropNum(pStep.m_lisPropID[i]) < pStep.m_lisPropNum[i])
                {
                    res.iResult = 2;
                    return XConvert.ToByte(res);
                }
            }
            for (int i = 0; i < pStep.m_lisPropID.Count; i++)
            {
                pUser.UseProp(pStep.m_lisPropID[i], pStep.m_lisPropNum[i]);
            }
            int iTries;
            pUser.m_dicStrengthenTries.TryGetValue(pStep.m_iLevel, out iTries);
            pUser.m_dicStrengthenTries[pStep.m_iLevel] = iTries + 1;
            bool bSuccess = pUser.m_iLuckVal >= pStep.m_iLuckPoint
                || (iTries + 1) * pStep.m_iSuccessRate / 100 > iTries * pStep.m_iSuccessRate / 100;
            if (bSuccess)
            {
                pUser.m_iGunLev = pStep.m_iNextLevel;
                pUser.m_iLuckVal = 0;
            }
            else
            {
                pUser.m_iLuckVal = Math.Min(pStep.m_iLuckPoint, pUser.m_iLuckVal + pStep.m_iAddLuckPoint);
            }
            res.iResult = 0;
            res.iGunLev = pUser.m_iGunLev;
            res.iLuckVal = pUser.m_iLuckVal;
            return XConvert.ToByte(res);
        }
    }
}
