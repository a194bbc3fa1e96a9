/*
 * Unity asset that gathers the game's configuration in one place. It holds lists of fish, prop,
 * room, buy and sell, rank, strengthen and equipment records, and lists of tip, tutorial and word
 * strings. It also holds single int, float and string settings for shooting, blood, medals,
 * activities, build checks and screen switches. Values are set on the asset or by other code. The
 * class itself only logs a few list sizes in TestCount and empties lists in Clear, so nothing here
 * checks or derives a value.
 */
using System;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using UnityEngine;

public class ConfGameData : ScriptableObject
{
	#region 构造
	public List<FishAttribute> m_lisFishConfData = new List<FishAttribute>();
	public List<PropDescription> m_lisPropConfData = new List<PropDescription>();
	public List<RoomAttribute> m_lisRoomConfData = new List<RoomAttribute>();
	public List<SysSellAttribute> m_listSysSellAttri = new List<SysSellAttribute>();
	public List<SysBuyAttribute> m_listSysBuyAttri = new List<SysBuyAttribute>();
	public List<BuyAttribute> m_listBuyAttri = new List<BuyAttribute>();
	public List<MilitaryRankAttribute> m_lisMilitaryRankAttri = new List<MilitaryRankAttribute>();
	public List<StrengthenAttribute> m_lisStrengthenAttri = new List<StrengthenAttribute>();
	public List<int> m_lisPlayerLevelConf = new List<int>();
	/// <summary>
	/// These defaults apply only when the serialized asset holds no value of its own, since Unity
	/// replaces them with whatever was saved in the asset.
	/// </summary>
	public int m_iShotTimeGap = 9;
	public int m_iShotFlySpeed = 21;
	public int m_iShotBombRange = 65;
	public int m_iGunChangeAngleSpeed = 24;
	public int iSuperGunShotNum = 2;
	public int iMaxMedalNum = 5;
	public int iInitBlood = 50;
	public int iMaxBlood = 99;
	public int iLittleBloodTip = 10;
	public int iGunLevBomb = 15;
	public int iGunLevShake = 20;
	public int iDailyGetMoney = 0;
	public List<BaseAtt> m_lisEquimentAtt = new List<BaseAtt>();
	public List<string> m_listTips = new List<string>();
	public List<string> m_lisNewPlayKey = new List<string>();
	public List<string> m_lisNewPlayTips = new List<string>();
	public List<string> m_lisBadWords = new List<string>();
	public string szActivityTips = string.Empty;
	public int iActivityId = 0;
	public int iActivityPeriod = 0;
	public string strActivityUrlCS = string.Empty;
	public string strActivityUrlZS = string.Empty;
	public int iRoomActivityStartTime = 0;
	public int iRoomActivityEndTime = 0;
	public int iActivityRoomOpenTime = 0;
	public int iActivityRoomCloseTime = 0;
	public int iWebActivityStartTime = 0;
	public int iWebActivityEndTime = 0;
	public int iActivityWebWidth = 0;
	public int iActivityWebHeight = 0;
	public int iActivityMoneyPresentStartTime = 0;
	public int iActivityMoneyPresentEndTime = 0;
	
	// store version
	public float fBundleVersion = 0f;
	public int iBuildVerion = 0;
	public string strPromptContent = string.Empty;
	public string strPromptUrl = string.Empty;
	public int iShowGift = 0;
	public int iCanPresent = 0;
	public int iShowExchangePage = 0;
	public int iShowLogin = 0;
	public int iCanRMBInfull = 0;
	/// <summary>
	/// The switches below are plain ints rather than bools; nothing in this class reads them, so
	/// their meaning lives with the code that does.
	/// </summary>
	public int iLoginPrompt = 0;
	
	//level gift
	public int iShowLevelGift = 0;
	//rank
	public int iShowRank = 0;
	
	//评论功能
	public int iCanComment = 0;
	public int iOpenRecorder = 0;
	
	//phone
	public int iPromptOpenUrl = 0;
	
	//more game button
	public int iShowMoreGame = 0;
	public string strMoreGameScheme = string.Empty;
	public string strMoreGameButton = string.Empty;
	public string strMoreGameContent = string.Empty;
	public string strMoreGameUrl = string.Empty;

	#region save data

	#endregion

	#region load data

	#endregion
	#endregion

	#region methods
	/// <summary>
	/// Debug aid that prints the sizes of three lists, handy after loading to see whether the asset
	/// was filled; it changes no state.
	/// </summary>
	public void TestCount()
	{
		Debug.Log("Test Count");
		Debug.Log("m_lisFishConfData:" + m_lisFishConfData.Count);
		Debug.Log("m_lisNewPlayKey:" + m_lisNewPlayKey.Count);
		Debug.Log("m_lisNewPlayTips:" + m_lisNewPlayTips.Count);
	}

	/// <summary>
	/// Empties the record and text lists, but leaves m_lisBadWords and every scalar and string
	/// field as they were, so those keep their earlier values.
	/// </summary>
	public void Clear()
	{
		m_lisFishConfData.Clear();
		m_lisPropConfData.Clear();
		m_lisRoomConfData.Clear();
		m_listSysSellAttri.Clear();
		m_listSysBuyAttri.Clear();
		m_lisPlayerLevelConf.Clear();
		m_listBuyAttri.Clear();
		m_lisEquimentAtt.Clear();
		m_lisMilitaryRankAttri.Clear();
		m_lisStrengthenAttri.Clear();
		m_listTips.Clear();
		m_lisNewPlayKey.Clear();
		m_lisNewPlayTips.Clear();
	}
	#endregion
}
