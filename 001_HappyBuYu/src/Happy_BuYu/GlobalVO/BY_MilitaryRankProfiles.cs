/*
 * Holds the military rank table from game config in one static list and answers lookups against
 * it. By level it returns a rank's row, name, threshold or equipment name. By accumulated rank
 * value it returns the reached level, the reached rows and the summed blood and power bonuses.
 * ParseConfig must run first, since every lookup reads the shared list and the fallback paths
 * index its last entry. The value-based methods rely on the rows being ordered by ascending
 * iRankVal with consecutive iLevel numbers.
 */
using System;
using System.Collections.Generic;

namespace Happy_BuYu.GlobalVO
{
	public class BY_MilitaryRankProfiles
	{
		/// <summary>
		/// Shared by every method here; ParseConfig replaces it with the config's own list object,
		/// so both refer to the same rows.
		/// </summary>
		public static List<MilitaryRankAttribute> m_lisMilitaryRankAttribute = new List<MilitaryRankAttribute>();

		public static bool ParseConfig(ConfGameData data)
		{
			BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute = data.m_lisMilitaryRankAttri;
			return true;
		}

		/// <summary>
		/// Returns, in table order, every row whose threshold iRankVal the given value has reached;
		/// an empty table or a value below every threshold yields an empty list.
		/// </summary>
		public static List<MilitaryRankAttribute> GetMilitaryRankList(int iRankVal)
		{
			List<MilitaryRankAttribute> list = new List<MilitaryRankAttribute>();
			for (int i = 0; i < BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute.Count; i++)
			{
				if (BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute[i].iRankVal <= iRankVal)
				{
					list.Add(BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute[i]);
				}
			}
			return list;
		}

		/// <summary>
		/// Finds the row with the given level; an unknown level falls back to the last row, and an
		/// empty table makes that index -1 so the indexer throws.
		/// </summary>
		public static MilitaryRankAttribute GetMilitaryRank(int iLevel)
		{
			for (int i = 0; i < BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute.Count; i++)
			{
				if (BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute[i].iLevel == iLevel)
				{
					return BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute[i];
				}
			}
			return BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute[BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute.Count - 1];
		}

		/// <summary>
		/// Walks the rows to the first threshold above the given value and answers one level below
		/// that row. With rows (level 1, 0), (2, 100), (3, 300), a value of 150 stops at level 3
		/// and returns 2, and 500 passes every row and returns the last level, 3. A value under the
		/// first threshold returns the first level minus one.
		/// </summary>
		public static int GetMilitaryRankLevel(int iRankVal)
		{
			for (int i = 0; i < BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute.Count; i++)
			{
				if (BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute[i].iRankVal > iRankVal)
				{
					return BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute[i].iLevel - 1;
				}
			}
			return BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute[BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute.Count - 1].iLevel;
		}

		/// <summary>
		/// Same level lookup and last-row fallback as GetMilitaryRank, reading the name.
		/// </summary>
		public static string GetMilitaryRankName(int iLevel)
		{
			for (int i = 0; i < BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute.Count; i++)
			{
				if (BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute[i].iLevel == iLevel)
				{
					return BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute[i].szName;
				}
			}
			return BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute[BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute.Count - 1].szName;
		}

		public static int GetMilitaryRankVal(int iLevel)
		{
			for (int i = 0; i < BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute.Count; i++)
			{
				if (BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute[i].iLevel == iLevel)
				{
					return BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute[i].iRankVal;
				}
			}
			return BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute[BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute.Count - 1].iRankVal;
		}

		public static string GetEquipmentName(int iLevel)
		{
			for (int i = 0; i < BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute.Count; i++)
			{
				if (BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute[i].iLevel == iLevel)
				{
					return BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute[i].szEquipmentName;
				}
			}
			return BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute[BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute.Count - 1].szEquipmentName;
		}

		/// <summary>
		/// Bonuses stack: every reached row adds its iAddMaxBlood, so two reached rows giving 10
		/// and 20 return 30.
		/// </summary>
		public static int GetAddBlood(int iRankVal)
		{
			int num = 0;
			for (int i = 0; i < BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute.Count; i++)
			{
				if (BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute[i].iRankVal <= iRankVal)
				{
					num += BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute[i].iAddMaxBlood;
				}
			}
			return num;
		}

		/// <summary>
		/// Same cumulative sum as GetAddBlood, over iAddMaxPower.
		/// </summary>
		public static int GetAddPower(int iRankVal)
		{
			int num = 0;
			for (int i = 0; i < BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute.Count; i++)
			{
				if (BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute[i].iRankVal <= iRankVal)
				{
					num += BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute[i].iAddMaxPower;
				}
			}
			return num;
		}

		/// <summary>
		/// Returns 0 when both values resolve to the same level, otherwise the new level, including
		/// when it is lower than the old one.
		/// </summary>
		public static int GetMilitaryRankUpLevel(int iNewMilitaryRankVal, int iOldMilitaryRankVal)
		{
			int militaryRankLevel = BY_MilitaryRankProfiles.GetMilitaryRankLevel(iNewMilitaryRankVal);
			int militaryRankLevel2 = BY_MilitaryRankProfiles.GetMilitaryRankLevel(iOldMilitaryRankVal);
			if (militaryRankLevel == militaryRankLevel2)
			{
				return 0;
			}
			return militaryRankLevel;
		}

		/// <summary>
		/// Reads the last row, so it equals the highest level only while the table is sorted
		/// ascending.
		/// </summary>
		public static int iMaxMilitaryRankLevel
		{
			get
			{
				return BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute[BY_MilitaryRankProfiles.m_lisMilitaryRankAttribute.Count - 1].iLevel;
			}
		}
	}
	/// <summary>
	/// One config row of the rank table; iRankVal is the threshold that GetMilitaryRankLevel and
	/// the summing methods compare against.
	/// </summary>
	[Serializable]
	public class MilitaryRankAttribute
	{
		public int iLevel;

		public string szName;

		public int iRankVal;

		public int iAddMaxBlood;

		public int iAddMaxPower;

		public int iAddViolentTime;

		public int iAddSpeedTime;

		public int iAddMaxSpeed;

		public int iEquipmentId;

		public string szEquipmentName;

		public string szPrivilegeDes;
	}
}
