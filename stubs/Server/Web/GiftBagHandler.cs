// Stand-in for the lobby web server (not a rebuild): gift bags (month cards) — their list with the
// user's rights (36), buying one for poker money (37), the daily claim of its rights (38), and the
// two awards paid from gift bag contents: the military rank award (57) and the comment award (64).
// The client keeps each bag by its id (1 noble, 2 month card, 3 double package, 4 first charge,
// 7 the rank award's items, 8 the comment award's items).
using System;
using System.Collections.Generic;
using PokerUtil;
using Happy_BuYu.Lobby;

namespace Server.Web
{
    public static class GiftBagHandler
    {
        public const int MSG_GIFT_BAG_INFO = 36;
        public const int MSG_BUY_GIFT_BAG = 37;
        public const int MSG_RECEIVE_GIFT_BAG = 38;
        public const int MSG_RECEIVE_MR_AWARD = 57;
        public const int MSG_RECEIVE_COMMENT_AWARD = 64;
        // the bags whose contents the two awards pay, as the client reads them
        public const int GIFT_RANK_AWARD = 7;
        public const int GIFT_COMMENT_AWARD = 8;

        // ServerReward.m_iType of a gift bag item (the client's eGiftBag_Content_Type)
        private const int ITEM_MONTH_RIGHTS = 0;
        private const int ITEM_EQUIPMENT = 3;
        private const int ITEM_MILITARY = 6;
        // props whose count is a time: the purchase sets their expiry to the end of the rights
        private static readonly int[] TIMED_PROPS = { 312, 313 };

        public static void Register(WebRouter pRouter)
        {
            pRouter.AddLobby(MSG_GIFT_BAG_INFO, GetGiftBagInfo);
            pRouter.AddLobby(MSG_BUY_GIFT_BAG, BuyGiftBag);
            pRouter.AddLobby(MSG_RECEIVE_GIFT_BAG, ReceiveGiftBag);
            pRouter.AddLobby(MSG_RECEIVE_MR_AWARD, ReceiveMRAward);
            pRouter.AddLobby(MSG_RECEIVE_COMMENT_AWARD, ReceiveCommentAward);
        }

        /// <summary>
        /// Each bag: GiftBagDef, then one month-rights entry (RightTypeGiftBagInfo and its
        /// GiftBagNormalGood list) when the bag has rights items, then one GiftBagTimevalGood entry
        /// per other item.
        /// </summary>
        private static byte[] GetGiftBagInfo(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            XConvert.ToObject<GiftBagReq>(arrMsg);
            List<object> lisParts = new List<object>();
            GiftBagRes res = new GiftBagRes();
            res.iRes = 0;
            res.iGiftBagNum = pState.m_lisGiftBags.Count;
            lisParts.Add(res);
            foreach (ServerGiftBag pBag in pState.m_lisGiftBags)
            {
                List<ServerReward> lisRights = pBag.m_lisItems.FindAll(r => r.m_iType == ITEM_MONTH_RIGHTS);
                List<ServerReward> lisOthers = pBag.m_lisItems.FindAll(r => r.m_iType != ITEM_MONTH_RIGHTS);
                GiftBagDef bag = new GiftBagDef();
                bag.iGiftID = pBag.m_iGiftID;
                bag.iMoney = pBag.m_iPrice;
                bag.iGiftBagContentNum = (lisRights.Count > 0 ? 1 : 0) + lisOthers.Count;
                lisParts.Add(bag);
                if (lisRights.Count > 0)
                {
                    ServerRights pRights;
                    pUser.m_dicRights.TryGetValue(pBag.m_iGiftID, out pRights);
                    GiftBagType type = new GiftBagType();
                    type.iType = ITEM_MONTH_RIGHTS;
                    RightTypeGiftBagInfo rights = new RightTypeGiftBagInfo();
                    rights.RightsStartTime = pRights != null ? pRights.m_iStartTime : 0;
                    rights.RightsEndTime = pRights != null ? pRights.m_iEndTime : 0;
                    rights.LastReciveTime = pRights != null ? pRights.m_iLastReceiveTime : 0;
                    rights.iDailyReceiveTimes = (pRights != null && ReceivedToday(pRights)) ? 1 : 0;
                    rights.RightsQty = lisRights.Count;
                    lisParts.Add(type);
                    lisParts.Add(rights);
                    foreach (ServerReward pItem in lisRights)
                    {
                        GiftBagNormalGood good = new GiftBagNormalGood();
                        good.iPropID = pItem.m_iPropID;
                        good.iReceiveNum = pItem.m_iNum;
                        lisParts.Add(good);
                    }
                }
                foreach (ServerReward pItem in lisOthers)
                {
                    GiftBagType type = new GiftBagType();
                    type.iType = pItem.m_iType;
                    GiftBagTimevalGood good = new GiftBagTimevalGood();
                    good.iPropID = pItem.m_iPropID;
                    good.iGetNum = pItem.m_iNum;
                    lisParts.Add(type);
                    lisParts.Add(good);
                }
            }
            return WebUtil.Pack(lisParts);
        }

        /// <summary>
        /// Buys a bag for its price in poker money (result 1 unknown bag, 2 short of money): the
        /// rights run 30 calendar days to the end of a day; the other items come at once, new
        /// equipment listed with its uuid.
        /// </summary>
        private static byte[] BuyGiftBag(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            BuyGiftBag req = XConvert.ToObject<BuyGiftBag>(arrMsg);
            BuyGiftRes res = new BuyGiftRes();
            ServerGiftBag pBag = pState.FindGiftBag(req.iGiftID);
            if (pBag == null)
            {
                res.iRes = 1;
                return XConvert.ToByte(res);
            }
            if (pUser.m_iPokerMoney < pBag.m_iPrice)
            {
                res.iRes = 2;
                return XConvert.ToByte(res);
            }
            pUser.m_iPokerMoney -= pBag.m_iPrice;
            int iNow = WebUtil.Now();
            int iEnd = iNow + 29 * 24 * 3600 + WebUtil.SecondsToMidnight() - 1;
            ServerRights pRights;
            if (!pUser.m_dicRights.TryGetValue(pBag.m_iGiftID, out pRights))
            {
                pRights = new ServerRights();
                pRights.m_iGiftID = pBag.m_iGiftID;
                pUser.m_dicRights.Add(pBag.m_iGiftID, pRights);
            }
            pRights.m_iStartTime = iNow;
            pRights.m_iEndTime = iEnd;

            List<BuyEquipmentType> lisEquips = new List<BuyEquipmentType>();
            foreach (ServerReward pItem in pBag.m_lisItems)
            {
                if (pItem.m_iType == ITEM_MONTH_RIGHTS)
                {
                    continue;
                }
                if (pItem.m_iType == ITEM_EQUIPMENT)
                {
                    if (lisEquips.Exists(e => e.iPropid == pItem.m_iPropID))
                    {
                        continue;
                    }
                    BuyEquipmentType equip = new BuyEquipmentType();
                    equip.iPropid = pItem.m_iPropID;
                    equip.iUuid = pState.AddEquip(pUser, pItem.m_iPropID).m_iUUID;
                    lisEquips.Add(equip);
                }
                else if (pItem.m_iType == ITEM_MILITARY)
                {
                    pUser.m_iMilitaryRankVal += pItem.m_iNum;
                }
                else if (Array.IndexOf(TIMED_PROPS, pItem.m_iPropID) >= 0)
                {
                    pUser.AddProp(pItem.m_iPropID, 0, iEnd);
                }
                else
                {
                    pUser.AddProp(pItem.m_iPropID, pItem.m_iNum);
                }
            }
            res.iRes = 0;
            res.iEquiNum = lisEquips.Count;
            return WebUtil.Pack(res, lisEquips);
        }

        /// <summary>
        /// The daily claim of a bag's rights: result 1 without running rights, 2 when already
        /// claimed today.
        /// </summary>
        private static byte[] ReceiveGiftBag(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            GetGiftBag req = XConvert.ToObject<GetGiftBag>(arrMsg);
            BuyGiftRes res = new BuyGiftRes();
            ServerRights pRights;
            ServerGiftBag pBag = pState.FindGiftBag(req.iGiftID);
            if (pBag == null || !pUser.m_dicRights.TryGetValue(req.iGiftID, out pRights) || pRights.m_iEndTime <= WebUtil.Now())
            {
                res.iRes = 1;
                return XConvert.ToByte(res);
            }
            if (ReceivedToday(pRights))
            {
                res.iRes = 2;
                return XConvert.ToByte(res);
            }
            foreach (ServerReward pItem in pBag.m_lisItems.FindAll(r => r.m_iType == ITEM_MONTH_RIGHTS))
            {
                pUser.AddProp(pItem.m_iPropID, pItem.m_iNum);
            }
            pRights.m_iLastReceiveTime = WebUtil.Now();
            res.iRes = 0;
            return XConvert.ToByte(res);
        }

        /// <summary>
        /// Once per user: the rights items of gift bag 7 (the client pays the same, the rights list
        /// it keeps for gift 7). Result 1 when already taken.
        /// </summary>
        private static byte[] ReceiveMRAward(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            XConvert.ToObject<ReceiveMRAwardReqDef>(arrMsg);
            ReceiveMRAwardResDef res = new ReceiveMRAwardResDef();
            if (pUser.m_iReceiveMRAward != 0)
            {
                res.iResult = 1;
                return XConvert.ToByte(res);
            }
            pUser.m_iReceiveMRAward = 1;
            GiveItems(pState, pUser, GIFT_RANK_AWARD, true);
            res.iResult = 0;
            return XConvert.ToByte(res);
        }

        /// <summary>
        /// Once per comment version: the other items of gift bag 8 (the client pays the same, the
        /// content list it keeps for gift 8). Result 1 for a version already rewarded.
        /// </summary>
        private static byte[] ReceiveCommentAward(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            ReceiveCommentAwardReqDef req = XConvert.ToObject<ReceiveCommentAwardReqDef>(arrMsg);
            ReceiveCommentAwardResDef res = new ReceiveCommentAwardResDef();
            if (req.iCommentVersion <= pUser.m_iLastCommentVersion)
            {
                res.iResult = 1;
                return XConvert.ToByte(res);
            }
            pUser.m_iLastCommentVersion = req.iCommentVersion;
            GiveItems(pState, pUser, GIFT_COMMENT_AWARD, false);
            res.iResult = 0;
            return XConvert.ToByte(res);
        }

        private static void GiveItems(ServerState pState, ServerUser pUser, int iGiftID, bool bRights)
        {
            foreach (ServerGiftBag pBag in pState.m_lisGiftBags.FindAll(b => b.m_iGiftID == iGiftID))
            {
                foreach (ServerReward pItem in pBag.m_lisItems)
                {
                    if ((pItem.m_iType == ITEM_MONTH_RIGHTS) == bRights)
                    {
                        pUser.AddProp(pItem.m_iPropID, pItem.m_iNum);
                    }
                }
            }
        }

        private static bool ReceivedToday(ServerRights pRights)
        {
            return pRights.m_iLastReceiveTime > 0 && WebUtil.FromUnix(pRights.m_iLastReceiveTime).Date == DateTime.Now.Date;
        }
    }
}
