// Stand-in for the lobby web server (not a rebuild): level gift bags — their list (52) and
// taking one whose level the user has reached (53).
using System.Collections.Generic;
using PokerUtil;
using Happy_BuYu.Lobby;

namespace Server.Web
{
    public static class LevelGiftHandler
    {
        public const int MSG_LEVEL_GIFT_INFO = 52;
        public const int MSG_RECEIVE_LEVEL_GIFT = 53;

        // LevelGiftBagAwardInfoDef.iAwardType: 0 points, 1 yuanbao, otherwise prop iAwardId
        private const int AWARD_POINTS = 0;
        private const int AWARD_YUANBAO = 1;

        public static void Register(WebRouter pRouter)
        {
            pRouter.AddLobby(MSG_LEVEL_GIFT_INFO, GetLevelGiftInfo);
            pRouter.AddLobby(MSG_RECEIVE_LEVEL_GIFT, ReceiveLevelGift);
        }

        private static List<int> Levels(ServerState pState)
        {
            List<int> lisLevels = new List<int>();
            foreach (ServerReward pReward in pState.m_lisLevelGifts)
            {
                int iLevel = int.Parse(pReward.m_strKey);
                if (!lisLevels.Contains(iLevel))
                {
                    lisLevels.Add(iLevel);
                }
            }
            lisLevels.Sort();
            return lisLevels;
        }

        private static byte[] GetLevelGiftInfo(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            XConvert.ToObject<LevelGiftBagInfoReqDef>(arrMsg);
            List<object> lisParts = new List<object>();
            List<int> lisLevels = Levels(pState);
            LevelGiftBagInfoResDef res = new LevelGiftBagInfoResDef();
            res.iResult = 0;
            res.iGiftNum = lisLevels.Count;
            lisParts.Add(res);
            foreach (int iLevel in lisLevels)
            {
                List<ServerReward> lisAwards = pState.m_lisLevelGifts.FindAll(r => r.m_strKey == iLevel.ToString());
                LevelGiftBagInfoDef bag = new LevelGiftBagInfoDef();
                bag.iLevel = iLevel;
                bag.iReceiveFlag = pUser.m_setLevelGifts.Contains(iLevel) ? 1 : 0;
                bag.iContentNum = lisAwards.Count;
                lisParts.Add(bag);
                foreach (ServerReward pReward in lisAwards)
                {
                    LevelGiftBagAwardInfoDef award = new LevelGiftBagAwardInfoDef();
                    award.iAwardType = pReward.m_iType;
                    award.iAwardId = pReward.m_iPropID;
                    award.iAwardNum = pReward.m_iNum;
                    award.iInvalidTime = pReward.m_iTime;
                    lisParts.Add(award);
                }
            }
            return WebUtil.Pack(lisParts);
        }

        /// <summary>
        /// Result 1 no gift at that level, 2 level not reached, 3 already taken.
        /// </summary>
        private static byte[] ReceiveLevelGift(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            ReceiveLevelGiftBagReqDef req = XConvert.ToObject<ReceiveLevelGiftBagReqDef>(arrMsg);
            ReceiveLevelGiftBagResDef res = new ReceiveLevelGiftBagResDef();
            List<ServerReward> lisAwards = pState.m_lisLevelGifts.FindAll(r => r.m_strKey == req.iGiftLevel.ToString());
            if (lisAwards.Count == 0)
            {
                res.iResult = 1;
            }
            else if (pUser.m_iLevel < req.iGiftLevel)
            {
                res.iResult = 2;
            }
            else if (!pUser.m_setLevelGifts.Add(req.iGiftLevel))
            {
                res.iResult = 3;
            }
            else
            {
                foreach (ServerReward pReward in lisAwards)
                {
                    if (pReward.m_iType == AWARD_POINTS)
                    {
                        pUser.m_iMoney += pReward.m_iNum;
                    }
                    else if (pReward.m_iType == AWARD_YUANBAO)
                    {
                        pUser.AddProp(1, pReward.m_iNum);
                    }
                    else
                    {
                        pUser.AddProp(pReward.m_iPropID, pReward.m_iNum, pReward.m_iTime > 0 ? WebUtil.Now() + pReward.m_iTime : 0);
                    }
                }
                res.iResult = 0;
            }
            return XConvert.ToByte(res);
        }
    }
}
