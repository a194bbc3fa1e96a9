/*
 * Holds the gun strengthening table from config and looks rows up by gun level. The first and last
 * rows are taken as the minimum and maximum, so the table must be in ascending gun-level order and
 * not empty.
 */
using System;
using System.Collections.Generic;

namespace Happy_BuYu.GlobalVO
{
	public class BY_StrengthenProfiles
	{
		public static List<StrengthenAttribute> m_lisStrengthenAttribute = new List<StrengthenAttribute>();

		public static bool ParseConfig(ConfGameData data)
		{
			BY_StrengthenProfiles.m_lisStrengthenAttribute = data.m_lisStrengthenAttri;
			return true;
		}

		/// <summary>
		/// An unknown gun level falls back to the last row.
		/// </summary>
		public static StrengthenAttribute GetStrengthen(int iGunLev)
		{
			for (int i = 0; i < BY_StrengthenProfiles.m_lisStrengthenAttribute.Count; i++)
			{
				if (BY_StrengthenProfiles.m_lisStrengthenAttribute[i].iGunLev == iGunLev)
				{
					return BY_StrengthenProfiles.m_lisStrengthenAttribute[i];
				}
			}
			return BY_StrengthenProfiles.m_lisStrengthenAttribute[BY_StrengthenProfiles.m_lisStrengthenAttribute.Count - 1];
		}

		public static StrengthenAttribute GetMinStrengthen()
		{
			return BY_StrengthenProfiles.m_lisStrengthenAttribute[0];
		}

		public static StrengthenAttribute GetMaxStrengthen()
		{
			return BY_StrengthenProfiles.m_lisStrengthenAttribute[BY_StrengthenProfiles.m_lisStrengthenAttribute.Count - 1];
		}

		/// <summary>
		/// Buckets a rate into one of four labels, highest first: 2000 and up, 500 and up, 50 and
		/// up, and below 50; a rate of 600 gets the second label.
		/// </summary>
		public static string GetSuccessRate(int iSuccessRate)
		{
			if (iSuccessRate >= 2000)
			{
				return "较高";
			}
			if (iSuccessRate >= 500)
			{
				return "高";
			}
			if (iSuccessRate >= 50)
			{
				return "中";
			}
			return "低";
		}

		public static int iMinStrengthenGunLev
		{
			get
			{
				return BY_StrengthenProfiles.m_lisStrengthenAttribute[0].iGunLev;
			}
		}

		public static int iMaxStrengthenGunLev
		{
			get
			{
				return BY_StrengthenProfiles.m_lisStrengthenAttribute[BY_StrengthenProfiles.m_lisStrengthenAttribute.Count - 1].iGunLev;
			}
		}
	}
	[Serializable]
	public class StrengthenAttribute
	{
		public int iGunLev;

		public int iStrengthenLev;

		public int iSuccessRate;

		public int iAddLuckPoint;

		public int iLuckPoint;

		public List<int> m_listPropID = new List<int>();

		public List<int> m_listPropNum = new List<int>();
	}
}
