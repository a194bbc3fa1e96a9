// Part of the stand-in for the game's servers (not a rebuild): the state they share, seeded from Data/seed.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Server
{
    /// <summary>
    /// Reads the seed file into a ServerState. One record a line: a kind, then key=value pairs
    /// (a value with spaces in double quotes); blank lines and lines starting with '#' are skipped.
    /// The kinds and their keys are described at the top of Data/seed.txt.
    /// </summary>
    public class SeedReader
    {
        private ServerState m_pState;
        private string m_strFile;
        private int m_iLine;

        public static ServerState Load(string strFile)
        {
            SeedReader pReader = new SeedReader();
            pReader.m_pState = new ServerState();
            pReader.m_strFile = strFile;
            string[] arrLines = File.ReadAllLines(strFile, Encoding.UTF8);
            for (int i = 0; i < arrLines.Length; i++)
            {
                pReader.m_iLine = i + 1;
                pReader.ReadLine(arrLines[i].Trim());
            }
            return pReader.m_pState;
        }

        private void ReadLine(string strLine)
        {
            if (strLine.Length == 0 || strLine.StartsWith("#"))
            {
                return;
            }
            string strKind;
            Dictionary<string, string> dicValues = Split(strLine, out strKind);
            switch (strKind)
            {
                case "setting":
                    foreach (KeyValuePair<string, string> pair in dicValues)
                    {
                        m_pState.m_dicSettings[pair.Key] = pair.Value;
                    }
                    break;
                case "user":
                    ReadUser(dicValues);
                    break;
                case "prop":
                    GetUser(dicValues).AddProp(Int(dicValues, "id"), Int(dicValues, "num"), Int(dicValues, "time", 0));
                    break;
                case "equip":
                    {
                        ServerEquip pEquip = m_pState.AddEquip(GetUser(dicValues), Int(dicValues, "id"), Int(dicValues, "uuid", 0));
                        pEquip.m_iLevel = Int(dicValues, "level", 1);
                        pEquip.m_iExp = Int(dicValues, "exp", 0);
                        pEquip.m_bEquipped = Int(dicValues, "equipped", 0) != 0;
                    }
                    break;
                case "goods":
                    m_pState.m_lisGoods.Add(ReadGoods(dicValues));
                    break;
                case "sellback":
                    m_pState.m_lisSellBack.Add(ReadGoods(dicValues));
                    break;
                case "mail":
                    {
                        ServerMail pMail = new ServerMail();
                        pMail.m_iToUserID = Int(dicValues, "to");
                        pMail.m_iFromUserID = Int(dicValues, "from");
                        pMail.m_iPropID = Int(dicValues, "prop");
                        pMail.m_iPropNum = Int(dicValues, "num");
                        pMail.m_strMessage = Str(dicValues, "text", string.Empty);
                        m_pState.m_lisMails.Add(pMail);
                    }
                    break;
                case "server":
                    {
                        ServerAddress pServer = new ServerAddress();
                        pServer.m_iServerID = Int(dicValues, "id");
                        m_pState.m_lisServers.Add(pServer);
                    }
                    break;
                case "room":
                    {
                        ServerRoom pRoom = new ServerRoom();
                        pRoom.m_iRoomID = Int(dicValues, "id");
                        pRoom.m_iEnterType = Int(dicValues, "type");
                        pRoom.m_iMinMoney = Int(dicValues, "min", 0);
                        pRoom.m_iMaxMoney = Int(dicValues, "max", 0);
                        pRoom.m_iServerID = Int(dicValues, "server");
                        pRoom.m_iBeginHour = Int(dicValues, "begin", 0);
                        pRoom.m_iHours = Int(dicValues, "hours", 24);
                        pRoom.m_bChecked = Int(dicValues, "checked", 1) != 0;
                        m_pState.m_lisRooms.Add(pRoom);
                    }
                    break;
                case "notice":
                    {
                        ServerNotice pNotice = new ServerNotice();
                        pNotice.m_strTime = Str(dicValues, "time", string.Empty);
                        pNotice.m_strTitle = Str(dicValues, "title", string.Empty);
                        pNotice.m_strText = Str(dicValues, "text", string.Empty);
                        m_pState.m_lisNotices.Add(pNotice);
                    }
                    break;
                case "propname":
                    m_pState.m_dicPropNames[Int(dicValues, "id")] = Str(dicValues, "name", string.Empty);
                    break;
                case "sign":
                    m_pState.m_lisSignRewards.Add(ReadReward(Str(dicValues, "day", null), dicValues, "prop"));
                    break;
                case "levelgift":
                    m_pState.m_lisLevelGifts.Add(ReadReward(Str(dicValues, "level", null), dicValues, "id"));
                    break;
                case "box":
                    m_pState.m_lisBoxRewards.Add(ReadReward(Str(dicValues, "prop", null), dicValues, "id"));
                    break;
                case "giftcode":
                    m_pState.m_lisGiftCodes.Add(ReadReward(Str(dicValues, "code", null), dicValues, "prop"));
                    break;
                case "giftbag":
                    {
                        ServerGiftBag pBag = new ServerGiftBag();
                        pBag.m_iGiftID = Int(dicValues, "id");
                        pBag.m_iPrice = Int(dicValues, "price");
                        m_pState.m_lisGiftBags.Add(pBag);
                    }
                    break;
                case "giftbagitem":
                    {
                        ServerGiftBag pBag = m_pState.FindGiftBag(Int(dicValues, "bag"));
                        if (pBag == null)
                        {
                            throw Error("gift bag " + Str(dicValues, "bag", "") + " not declared above");
                        }
                        pBag.m_lisItems.Add(ReadReward(Str(dicValues, "bag", null), dicValues, "prop"));
                    }
                    break;
                case "strengthen":
                    {
                        ServerStrengthen pStep = new ServerStrengthen();
                        pStep.m_iLevel = Int(dicValues, "level");
                        pStep.m_iNextLevel = Int(dicValues, "next");
                        ReadPropList(Str(dicValues, "cost", string.Empty), pStep.m_lisPropID, pStep.m_lisPropNum);
                        pStep.m_iSuccessRate = Int(dicValues, "rate", 100);
                        pStep.m_iAddLuckPoint = Int(dicValues, "addluck", 0);
                        pStep.m_iLuckPoint = Int(dicValues, "luck", 100);
                        m_pState.m_lisStrengthen.Add(pStep);
                    }
                    break;
                case "munition":
                    {
                        ServerMunition pTask = new ServerMunition();
                        pTask.m_iTaskID = Int(dicValues, "task");
                        ReadPropList(Str(dicValues, "need", string.Empty), pTask.m_lisPropID, pTask.m_lisPropNum);
                        if (pTask.m_lisPropID.Count > 5)
                        {
                            throw Error("a munition task needs at most five things");
                        }
                        pTask.m_iRewardType = Int(dicValues, "reward");
                        pTask.m_iPropID = Int(dicValues, "prop", 0);
                        pTask.m_iRewardNum = Int(dicValues, "num");
                        m_pState.m_lisMunitions.Add(pTask);
                    }
                    break;
                default:
                    throw Error("unknown kind '" + strKind + "'");
            }
        }

        private void ReadUser(Dictionary<string, string> dicValues)
        {
            ServerUser pUser = new ServerUser();
            pUser.m_iUserID = Int(dicValues, "id");
            pUser.m_strName = Str(dicValues, "name", null);
            pUser.m_strPassword = Str(dicValues, "password", null);
            pUser.m_strToken = Str(dicValues, "token", null);
            pUser.m_strNickName = Str(dicValues, "nick", pUser.m_strName);
            pUser.m_iMoney = Int(dicValues, "money", 0);
            pUser.m_iPokerMoney = Int(dicValues, "poker", 0);
            pUser.m_iTicket = Int(dicValues, "ticket", 0);
            pUser.m_iLevel = Int(dicValues, "level", 1);
            pUser.m_iExp = Int(dicValues, "exp", 0);
            pUser.m_iVip = Int(dicValues, "vip", 0);
            pUser.m_iMilitaryRankVal = Int(dicValues, "military", 0);
            pUser.m_iMaxHP = Int(dicValues, "maxhp", 100);
            pUser.m_iBlood = Int(dicValues, "blood", pUser.m_iMaxHP);
            pUser.m_iGunLev = Int(dicValues, "gunlev", 1);
            pUser.m_iGender = Int(dicValues, "gender", 0);
            pUser.m_iIcon = Int(dicValues, "icon", 0);
            pUser.m_iNewPlayer = Int(dicValues, "newplayer", 0);
            pUser.m_iChargeCount = Int(dicValues, "charges", 0);
            if (m_pState.FindUserById(pUser.m_iUserID) != null || m_pState.FindUserByName(pUser.m_strName) != null)
            {
                throw Error("user " + pUser.m_iUserID + " " + pUser.m_strName + " declared twice");
            }
            m_pState.AddUser(pUser);
        }

        private ServerGoods ReadGoods(Dictionary<string, string> dicValues)
        {
            ServerGoods pGoods = new ServerGoods();
            pGoods.m_iGoodsID = Int(dicValues, "id");
            pGoods.m_iGoodsType = Int(dicValues, "type");
            pGoods.m_iPropID = Int(dicValues, "prop");
            pGoods.m_iSellNum = Int(dicValues, "num", 1);
            pGoods.m_iPriceType = Int(dicValues, "pricetype", 0);
            pGoods.m_iSellPrice = Int(dicValues, "price");
            pGoods.m_iSalePrice = Int(dicValues, "sale", 0);
            pGoods.m_iSaleEndTime = Int(dicValues, "saleend", 0);
            return pGoods;
        }

        private ServerReward ReadReward(string strKey, Dictionary<string, string> dicValues, string strIdKey)
        {
            ServerReward pReward = new ServerReward();
            pReward.m_strKey = strKey;
            pReward.m_iType = Int(dicValues, "type", 0);
            pReward.m_iPropID = Int(dicValues, strIdKey, 0);
            pReward.m_iNum = Int(dicValues, "num");
            pReward.m_iTime = Int(dicValues, "time", 0);
            return pReward;
        }

        // "550:1,551:2" -> ids and counts
        private void ReadPropList(string strList, List<int> lisID, List<int> lisNum)
        {
            foreach (string strPair in strList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] arrPart = strPair.Split(':');
                int iID, iNum;
                if (arrPart.Length != 2 || !int.TryParse(arrPart[0], out iID) || !int.TryParse(arrPart[1], out iNum))
                {
                    throw Error("'" + strPair + "' is not id:count");
                }
                lisID.Add(iID);
                lisNum.Add(iNum);
            }
        }

        private ServerUser GetUser(Dictionary<string, string> dicValues)
        {
            ServerUser pUser = m_pState.FindUserById(Int(dicValues, "user"));
            if (pUser == null)
            {
                throw Error("user " + Str(dicValues, "user", "") + " not declared above");
            }
            return pUser;
        }

        private Dictionary<string, string> Split(string strLine, out string strKind)
        {
            Dictionary<string, string> dicValues = new Dictionary<string, string>();
            int iPos = 0;
            strKind = NextToken(strLine, ref iPos);
            while (true)
            {
                string strToken = NextToken(strLine, ref iPos);
                if (strToken == null)
                {
                    break;
                }
                int iEq = strToken.IndexOf('=');
                if (iEq <= 0)
                {
                    throw Error("'" + strToken + "' is not key=value");
                }
                dicValues[strToken.Substring(0, iEq)] = strToken.Substring(iEq + 1);
            }
            return dicValues;
        }

        // a token ends at white space outside double quotes; the quotes are dropped
        private string NextToken(string strLine, ref int iPos)
        {
            while (iPos < strLine.Length && char.IsWhiteSpace(strLine[iPos]))
            {
                iPos++;
            }
            if (iPos >= strLine.Length)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            bool bQuoted = false;
            while (iPos < strLine.Length && (bQuoted || !char.IsWhiteSpace(strLine[iPos])))
            {
                if (strLine[iPos] == '"')
                {
                    bQuoted = !bQuoted;
                }
                else
                {
                    sb.Append(strLine[iPos]);
                }
                iPos++;
            }
            return sb.ToString();
        }

        private int Int(Dictionary<string, string> dicValues, string strKey)
        {
            string strValue;
            int iValue;
            if (!dicValues.TryGetValue(strKey, out strValue))
            {
                throw Error("missing " + strKey + "=");
            }
            if (!int.TryParse(strValue, out iValue))
            {
                throw Error(strKey + "=" + strValue + " is not a number");
            }
            return iValue;
        }

        private int Int(Dictionary<string, string> dicValues, string strKey, int iDefault)
        {
            return dicValues.ContainsKey(strKey) ? Int(dicValues, strKey) : iDefault;
        }

        private string Str(Dictionary<string, string> dicValues, string strKey, string strDefault)
        {
            string strValue;
            if (dicValues.TryGetValue(strKey, out strValue))
            {
                return strValue;
            }
            if (strDefault == null)
            {
                throw Error("missing " + strKey + "=");
            }
            return strDefault;
        }

        private Exception Error(string strWhat)
        {
            return new FormatException(m_strFile + ":" + m_iLine + ": " + strWhat);
        }
    }
}
