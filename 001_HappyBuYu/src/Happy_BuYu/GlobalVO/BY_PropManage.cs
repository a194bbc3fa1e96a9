/*
 * Keeps the prop config in a static dictionary keyed by prop ID and answers per-prop questions
 * from it. These cover maximum count, cooldown, and whether a prop sits in the pack, opens or can
 * be given away, plus fixed ID sets for pickup and value handling. ParseConfig fills both the
 * description table and a table of one-time prompts. GetPropPromptContent then hands each prompt
 * out once per user, recording shown prompts in PlayerPrefs under a key built from PROP_PROMPT,
 * the prop ID and the user ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Happy_BuYu.GlobalVO
{
	public class BY_PropManage
	{
		public const int g_iIntegralID = 1;

		public const int g_iJalberoPoint = 0;

		public const int g_sc_iActHappyPointID3 = 3;

		public const int g_sc_iActGoldCoin5 = 5;

		public const int m_sc_iCPID = 27;

		public const int g_i_IceGunSkin = 222;

		public const int g_i_IceGunSkinUsed = 312;

		public const int g_i_FashGunBaseSkinUsed = 313;

		public const int g_iMedicalCardID = 300;

		public const int g_iAntidoteCardID = 301;

		public const int g_iFighterCardID = 302;

		public const int g_iBomberCardID = 303;

		public const int g_iSpSuppleCardID = 304;

		public const int m_sc_iAddSpeedCardID = 305;

		public const int m_sc_iViolentCardID = 306;

		public const int m_sc_iWeakAddSpeedCardID = 307;

		public const int m_sc_iWeakViolentCardID = 308;

		public const int m_sc_iAutoPickCardID = 309;

		public const int m_sc_iAntimissileCardID = 310;

		public const int m_sc_iPowerAddFiveCardID = 311;

		public const int m_sc_iExpPotionID = 315;

		public const int m_sc_iSkillStoneID = 323;

		public const int m_sc_MedicalBubblesID = 361;

		public const int m_sc_MedicalBoxID = 362;

		public const int m_sc_EnergyID = 363;

		public const int m_sc_iGourdID = 364;

		public const int m_sc_iMineID = 365;

		public const int m_sc_iViolentBottle = 367;

		public const int m_sc_iNukeCardID = 368;

		public const int m_sc_iGunShot99ID = 369;

		public const int m_sc_iGunShot99NumID = 370;

		public const int m_sc_iGoldBullionID = 550;

		public const int m_sc_iSilverBullionID = 551;

		public const int m_sc_iCopperBullionID = 552;

		public const int m_sc_iTreasureBoxID = 600;

		public const int m_sc_iBoxKeyID = 601;

		public const int m_sc_iSilverBoxID = 602;

		public const int m_sc_iSilverKeyID = 603;

		public const int m_sc_iAngelBoxID = 604;

		public const int m_sc_iAngelKeyID = 605;

		public const int m_sc_iIntegralBoxID = 606;

		public const int m_sc_iActivttyJar = 611;

		public const int m_sc_iAutoPick = 612;

		public const int m_sc_iGiftBox = 620;

		public const int m_sc_iSocks = 621;

		public const int m_sc_iSnowball = 622;
		// temple playing cards (card props dropped in the temple rooms)
		public const int TEMPLE_CARD_THREE = m_sc_iWeakAddSpeedCardID;
		public const int TEMPLE_CARD_FOUR = m_sc_iMineID;
		public const int TEMPLE_CARD_FIVE = m_sc_iWeakViolentCardID;
		public const int TEMPLE_CARD_SIX = m_sc_iGunShot99ID;
		public const int TEMPLE_CARD_SEVEN = m_sc_iNukeCardID;
		public const int TEMPLE_CARD_EIGHT = m_sc_iAddSpeedCardID;
		public const int TEMPLE_CARD_NINE = m_sc_iViolentCardID;
		public const int TEMPLE_CARD_TEN = m_sc_iPowerAddFiveCardID;
		// buy path (RecordBuySceneMsgDef.cBuyID)
		public enum enumBuy_Path
		{
			BUY_PANEL = 1,
		}

		public const string PROP_PROMPT = "propPrompta";

		/// <summary>
		/// Filled by ParseConfig; lookups answer 0, false or null for IDs missing here.
		/// </summary>
		public static Dictionary<int, PropDescription> m_dicPropDes = new Dictionary<int, PropDescription>();

		/// <summary>
		/// Prompts not yet shown to the current user; entries leave as they are shown or are found
		/// already recorded in PlayerPrefs.
		/// </summary>
		private static Dictionary<int, string> m_dicPorpPromptMap = new Dictionary<int, string>();

		/// <summary>
		/// False until GetPropPromptContent has pruned the prompt map against PlayerPrefs once.
		/// </summary>
		private static bool m_bPropPromptInit = false;

		public static bool ParseConfig(ConfGameData data)
		{
			BY_PropManage.m_dicPropDes.Clear();
			BY_PropManage.m_dicPorpPromptMap.Clear();
			foreach (PropDescription current in data.m_lisPropConfData)
			{
				// Dictionary.Add throws on a repeated prop ID, so the config must list each ID
				// once.
				BY_PropManage.m_dicPropDes.Add(current.iPropID, current);
				if (current.strPropPrompt != string.Empty)
				{
					BY_PropManage.m_dicPorpPromptMap.Add(current.iPropID, current.strPropPrompt);
				}
			}
			// Reset here, so the PlayerPrefs pruning in GetPropPromptContent runs again
			// after every parse.
			BY_PropManage.m_bPropPromptInit = false;
			return true;
		}

		public static PropDescription GetPropDes(int iPropId)
		{
			if (BY_PropManage.m_dicPropDes.ContainsKey(iPropId))
			{
				return BY_PropManage.m_dicPropDes[iPropId];
			}
			return null;
		}

		public static int GetPropMaxNum(int iPropId)
		{
			if (BY_PropManage.m_dicPropDes.ContainsKey(iPropId))
			{
				return BY_PropManage.m_dicPropDes[iPropId].iMaxNum;
			}
			return 0;
		}

		/// <summary>
		/// Concatenates every description string of every prop, in dictionary enumeration order,
		/// into one string.
		/// </summary>
		public static string GetPropManageUseAllText()
		{
			string text = string.Empty;
			foreach (KeyValuePair<int, PropDescription> current in BY_PropManage.m_dicPropDes)
			{
				for (int i = 0; i < current.Value.strPropDepict.Length; i++)
				{
					text += current.Value.strPropDepict[i];
				}
			}
			return text;
		}

		public static int GetPropUseCDTime(int iPropId)
		{
			if (BY_PropManage.m_dicPropDes.ContainsKey(iPropId))
			{
				return BY_PropManage.m_dicPropDes[iPropId].iUseCDTime;
			}
			return 0;
		}

		public static bool CheckPropIfInPack(int iPropID)
		{
			return BY_PropManage.m_dicPropDes.ContainsKey(iPropID) && BY_PropManage.m_dicPropDes[iPropID].iInPack > 0;
		}

		public static bool CheckPropIfCanOpen(int iPropID)
		{
			return BY_PropManage.m_dicPropDes.ContainsKey(iPropID) && BY_PropManage.m_dicPropDes[iPropID].iCanOpen > 0;
		}

		public static void SetPropCanPresent(int iPropID)
		{
			if (BY_PropManage.m_dicPropDes.ContainsKey(iPropID))
			{
				BY_PropManage.m_dicPropDes[iPropID].iCanPrecent = 1;
			}
		}

		/// <summary>
		/// iCanPrecent serves as both flag and minimum count: the global PresentValid switch must
		/// be on and the held count must reach it, so with iCanPrecent 10 a holding of 9 fails.
		/// After SetPropCanPresent it is 1, and any count of at least 1 passes.
		/// </summary>
		public static bool CheckPropIfCanPresent(int iPropID, int iPropNum)
		{
			return BY_VersionProfiles.PresentValid && (BY_PropManage.m_dicPropDes.ContainsKey(iPropID) && BY_PropManage.m_dicPropDes[iPropID].iCanPrecent > 0 && iPropNum >= BY_PropManage.m_dicPropDes[iPropID].iCanPrecent);
		}

		/// <summary>
		/// The IDs match g_iIntegralID, g_i_IceGunSkin, m_sc_iGiftBox and m_sc_iSocks.
		/// </summary>
		public static bool NoNeedPickProp(int iPropID)
		{
			switch (iPropID)
			{
			case 1:
			case 222:
			case 620:
			case 621:
				return true;
			}
			return false;
		}

		/// <summary>
		/// The IDs match g_i_IceGunSkin and the three key props m_sc_iBoxKeyID, m_sc_iSilverKeyID
		/// and m_sc_iAngelKeyID.
		/// </summary>
		public static bool ServerAutoPickProp(int iPorpID)
		{
			return iPorpID == 222 || iPorpID == 601 || iPorpID == 603 || iPorpID == 605;
		}

		/// <summary>
		/// Covers g_iIntegralID, g_i_IceGunSkin and the box and key IDs from m_sc_iTreasureBoxID
		/// through m_sc_iAngelKeyID.
		/// </summary>
		public static bool IsWorthy(int iPorpID)
		{
			switch (iPorpID)
			{
			case 1:
			case 222:
			case 600:
			case 601:
			case 602:
			case 603:
			case 604:
			case 605:
				return true;
			}
			return false;
		}

		public static string GetPropPromptContent(int iPropID)
		{
			if (!BY_PropManage.m_bPropPromptInit)
			{
				BY_PropManage.m_bPropPromptInit = true;
				// The keys are copied first because removing from a dictionary while enumerating
				// its own Keys would throw.
				List<int> list = new List<int>(BY_PropManage.m_dicPorpPromptMap.Keys);
				using (List<int>.Enumerator enumerator = list.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						int current = enumerator.Current;
						// The key is plain concatenation, so prop 300 for user 12345 reads
						// propPrompta30012345.
						if (PlayerPrefs.HasKey(BY_PropManage.PROP_PROMPT + current + BY_GlobalData.g_iUserID))
						{
							BY_PropManage.m_dicPorpPromptMap.Remove(current);
						}
					}
				}
			}
			if (BY_PropManage.m_dicPorpPromptMap.ContainsKey(iPropID))
			{
				// Returning the prompt consumes it: it leaves the map and its PlayerPrefs key is
				// saved at once, so later calls for this prop and user return an empty string,
				// even after ParseConfig refills the map, because the pruning drops it again.
				string result = BY_PropManage.m_dicPorpPromptMap[iPropID];
				BY_PropManage.m_dicPorpPromptMap.Remove(iPropID);
				PlayerPrefs.SetInt(BY_PropManage.PROP_PROMPT + iPropID + BY_GlobalData.g_iUserID, 1);
				PlayerPrefs.Save();
				return result;
			}
			return string.Empty;
		}
	}
	/// <summary>
	/// Plain record of one prop a user holds, filled through the constructor.
	/// </summary>
	public class UserProp
	{
		public int iPropID;

		public int iPropNum;

		public int iPropUsed;

		public int iLastTime;

		public UserProp(int propId, int propNum, int propUsed, int propTime)
		{
			this.iPropID = propId;
			this.iPropNum = propNum;
			this.iPropUsed = propUsed;
			this.iLastTime = propTime;
		}
	}
	[Serializable]
	public class PropDescription
	{
		public int iPropID;

		public int iMaxNum;

		/// <summary>
		/// Defaults to five empty entries, so GetPropName and GetPropManageUseAllText still work on
		/// a row that keeps the default.
		/// </summary>
		public string[] strPropDepict = new string[]
		{
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty
		};

		public int iInPack;

		public int iCanOpen;

		public int iCanPrecent;

		public int iUseCDTime;

		public string strPropPrompt;

		/// <summary>
		/// The first description entry serves as the display name.
		/// </summary>
		public string GetPropName()
		{
			return this.strPropDepict[0];
		}
	}
}
