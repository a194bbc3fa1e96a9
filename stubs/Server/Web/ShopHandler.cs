// Stand-in for the lobby web server (not a rebuild): the shop — goods list (31), buying (32) with
// the price checked and taken, selling back (7) and exchanging poker money for points (9).
using System;
using System.Collections.Generic;
using PokerUtil;
using Happy_BuYu.Lobby;

namespace Server.Web
{
    public static class ShopHandler
    {
        public const int MSG_SELL_GOODS = 7;
        public const int MSG_EXCHANGE_HAPPY_POINT = 9;
        public const int MSG_SHOP_LIST = 31;
        public const int MSG_BUY_GOODS = 32;

        // BuyGoodsResDef.iErrorType (the client's DefCommon.BUY_GOODS_ERROR_*)
        private const int BUY_NUM_ERROR = 3;
        private const int BUY_MONEY_NOT_ENOUGH = 4;
        private const int BUY_GOODS_NOT_FOUND = 5;
        // SellGoodsResDef.iErrorType (DefCommon.SELL_GOODS_ERROR_*)
        private const int SELL_GOODSNUM_ERROR = 1;
        private const int SELL_GOODSID_ERROR = 2;

        private const int GOODS_PROP = 1;
        private const int GOODS_EQUIPMENT = 2;
        private const int PRICE_POINTS = 0;
        private const int PRICE_POKER_MONEY = 1;

        public static void Register(WebRouter pRouter)
        {
            pRouter.AddLobby(MSG_SELL_GOODS, SellGoods);
            pRouter.AddLobby(MSG_EXCHANGE_HAPPY_POINT, ExchangeHappyPoint);
            pRouter.AddLobby(MSG_SHOP_LIST, GetShopGoods);
            pRouter.AddLobby(MSG_BUY_GOODS, BuyGoods);
        }

        private static byte[] GetShopGoods(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            XConvert.ToObject<GetShopGoodsReqDef>(arrMsg);
            List<ShopGoodsInfo> lisGoods = new List<ShopGoodsInfo>();
            foreach (ServerGoods pGoods in pState.m_lisGoods)
            {
                ShopGoodsInfo info = new ShopGoodsInfo();
                info.iGoodsID = pGoods.m_iGoodsID;
                info.iGoodsType = pGoods.m_iGoodsType;
                info.iPropID = pGoods.m_iPropID;
                info.iSellNum = pGoods.m_iSellNum;
                info.iPriceType = pGoods.m_iPriceType;
                info.iSellPrice = pGoods.m_iSellPrice;
                info.iSalePrice = pGoods.m_iSalePrice;
                info.iSaleEndTime = pGoods.m_iSaleEndTime;
                lisGoods.Add(info);
            }
            GetShopGoodsResDef res = new GetShopGoodsResDef();
            res.iResult = 0;
            res.iSysSellGoodsNum = lisGoods.Count;
            return WebUtil.Pack(res, lisGoods);
        }

        /// <summary>
        /// Sells one group of seeded goods: the sale price while the sale runs, the list price
        /// otherwise, in points or poker money, checked against the user's balance and taken.
        /// </summary>
        private static byte[] BuyGoods(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            BuyGoodsReqDef req = XConvert.ToObject<BuyGoodsReqDef>(arrMsg);
            BuyGoodsResDef res = new BuyGoodsResDef();
            ServerGoods pGoods = pState.m_lisGoods.Find(g => g.m_iGoodsID == req.iGoodsID);
            if (pGoods == null)
            {
                res.iErrorType = BUY_GOODS_NOT_FOUND;
                return XConvert.ToByte(res);
            }
            int iPrice = (pGoods.m_iSalePrice > 0 && pGoods.m_iSaleEndTime > WebUtil.Now()) ? pGoods.m_iSalePrice : pGoods.m_iSellPrice;
            int iHeld = pGoods.m_iPriceType == PRICE_POKER_MONEY ? pUser.m_iPokerMoney : pUser.m_iMoney;
            if (pGoods.m_iSellNum <= 0 || iPrice < 0)
            {
                res.iErrorType = BUY_NUM_ERROR;
                return XConvert.ToByte(res);
            }
            if (iHeld < iPrice)
            {
                res.iErrorType = BUY_MONEY_NOT_ENOUGH;
                return XConvert.ToByte(res);
            }
            if (pGoods.m_iPriceType == PRICE_POKER_MONEY)
            {
                pUser.m_iPokerMoney -= iPrice;
            }
            else
            {
                pUser.m_iMoney -= iPrice;
            }

            res.iErrorType = 0;
            res.iGoodsType = pGoods.m_iGoodsType;
            res.iBuyGoodsId = pGoods.m_iPropID;
            res.iBuyNum = pGoods.m_iSellNum;
            res.iCostType = pGoods.m_iPriceType;
            res.iCostNum = iPrice;
            if (pGoods.m_iGoodsType == GOODS_EQUIPMENT)
            {
                res.iUUID = pState.AddEquip(pUser, pGoods.m_iPropID).m_iUUID;
            }
            else
            {
                pUser.AddProp(pGoods.m_iPropID, pGoods.m_iSellNum);
            }
            return XConvert.ToByte(res);
        }

        /// <summary>
        /// Buys back seeded goods (sellback lines) for points: whole groups of a prop, or the one
        /// piece of equipment named by its uuid.
        /// </summary>
        private static byte[] SellGoods(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            SellGoodsReqDef req = XConvert.ToObject<SellGoodsReqDef>(arrMsg);
            SellGoodsResDef res = new SellGoodsResDef();
            res.iGoodsType = req.iGoodsType;
            res.iUUID = req.iUUID;
            res.iSellNum = req.iSellNum;
            ServerGoods pGoods = pState.m_lisSellBack.Find(g => g.m_iGoodsID == req.iSellGoodsId && g.m_iGoodsType == req.iGoodsType);
            if (pGoods == null)
            {
                res.iErrorType = SELL_GOODSID_ERROR;
                return XConvert.ToByte(res);
            }
            res.iGoodsID = pGoods.m_iPropID;
            int iGroups;
            if (req.iGoodsType == GOODS_EQUIPMENT)
            {
                ServerEquip pEquip = pUser.FindEquip(req.iUUID);
                if (pEquip == null || pEquip.m_iEquipmentID != pGoods.m_iPropID)
                {
                    res.iErrorType = SELL_GOODSNUM_ERROR;
                    return XConvert.ToByte(res);
                }
                pUser.m_lisEquips.Remove(pEquip);
                iGroups = 1;
            }
            else
            {
                int iGroup = Math.Max(1, pGoods.m_iSellNum);
                if (req.iSellNum <= 0 || req.iSellNum % iGroup != 0 || !pUser.UseProp(pGoods.m_iPropID, req.iSellNum))
                {
                    res.iErrorType = SELL_GOODSNUM_ERROR;
                    return XConvert.ToByte(res);
                }
                iGroups = req.iSellNum / iGroup;
            }
            res.iErrorType = 0;
            res.iGetType = PRICE_POINTS;
            res.iGetNum = pGoods.m_iSellPrice * iGroups;
            pUser.m_iMoney += res.iGetNum;
            return XConvert.ToByte(res);
        }

        /// <summary>
        /// Poker money for points at points_per_poker_money, military value at
        /// military_per_poker_money; the first exchange of each poker money tier gives double points
        /// (the tiers go back in the authentication's iBuyPointDouble). Result 1 when the poker
        /// money is short.
        /// </summary>
        private static byte[] ExchangeHappyPoint(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            ExchangeHappyPointReqDef req = XConvert.ToObject<ExchangeHappyPointReqDef>(arrMsg);
            ExchangeHappyPointResDef res = new ExchangeHappyPointResDef();
            int iRate = Math.Max(1, pState.GetSetting("points_per_poker_money", 1000));
            int iCost = (req.iHappyPointNum + iRate - 1) / iRate;
            if (req.iHappyPointNum <= 0 || pUser.m_iPokerMoney < iCost)
            {
                res.iResult = 1;
                return XConvert.ToByte(res);
            }
            int iPoints = req.iHappyPointNum;
            if (pState.GetSetting("double_first_exchange", 0) != 0 && !pUser.m_lisBuyPointDouble.Contains(iCost)
                && pUser.m_lisBuyPointDouble.Count < 8)
            {
                pUser.m_lisBuyPointDouble.Add(iCost);
                iPoints *= 2;
            }
            pUser.m_iPokerMoney -= iCost;
            pUser.m_iMoney += iPoints;
            int iMilitary = iCost * pState.GetSetting("military_per_poker_money", 10);
            pUser.m_iMilitaryRankVal += iMilitary;
            res.iResult = 0;
            res.iPokerMoneyNum = iCost;
            res.iHappyPointNum = iPoints;
            res.iMilitaryRankVal = iMilitary;
            res.iActivityGold = 0;
            return XConvert.ToByte(res);
        }
    }
}
