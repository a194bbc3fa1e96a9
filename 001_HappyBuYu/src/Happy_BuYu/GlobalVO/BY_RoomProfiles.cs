/*
 * Holds room config keyed by room ID and answers per-room questions such as entry gun and rank
 * limits, bet, backgrounds, shot colour, fish lists and which fish can be lock-attacked. Most
 * lookups go through CacheRoomConfig, which keeps the last requested room and a
 * gun-level-to-shot-index map built from it, so repeated calls for the same room skip the
 * dictionary. GetRoomShotIndex reads that map and falls back to fixed gun-level bands. Enter types
 * are a second room numbering that GetEnterRoomType and GetRoomTypeFromEnterType convert between.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Happy_BuYu.GlobalVO
{
	public class BY_RoomProfiles
	{
		/// <summary>
		/// The gun levels a room's m_lisGunShotIndex entries map to, by position: the first entry
		/// belongs to level 1, the second to level 5, and so on.
		/// </summary>
		public static int[] iGunLevelAll = new int[]
		{
			1,
			5,
			10,
			15,
			20,
			25,
			30,
			35,
			40,
			45,
			50
		};

		public static Dictionary<int, RoomAttribute> m_dicRoomAttri = new Dictionary<int, RoomAttribute>();

		/// <summary>
		/// Built by CacheRoomConfig for the cached room.
		/// </summary>
		private static Dictionary<int, int> m_dicGunLevShotIndex = new Dictionary<int, int>();

		/// <summary>
		/// Single-entry cache; the starting -1 and null force the first lookup to load.
		/// </summary>
		private static int m_iNowRoomType = -1;

		private static RoomAttribute m_nowRoomAttribute = null;

		public static bool ParseConfig(ConfGameData data)
		{
			BY_RoomProfiles.m_dicRoomAttri.Clear();
			foreach (RoomAttribute current in data.m_lisRoomConfData)
			{
				// Dictionary.Add throws on a repeated room ID.
				BY_RoomProfiles.m_dicRoomAttri.Add(current.m_iRoomID, current);
			}
			return true;
		}

		public static RoomAttribute GetRoomAttri(int iRoomID)
		{
			BY_RoomProfiles.CacheRoomConfig(iRoomID);
			return BY_RoomProfiles.m_nowRoomAttribute;
		}

		public static List<int> GetRoomUseFish(int iRoomID)
		{
			BY_RoomProfiles.CacheRoomConfig(iRoomID);
			if (BY_RoomProfiles.m_nowRoomAttribute != null)
			{
				return BY_RoomProfiles.m_nowRoomAttribute.m_listUseFish;
			}
			return new List<int>();
		}

		public static int GetRoomEnterMinGun(int iRoomType)
		{
			BY_RoomProfiles.CacheRoomConfig(iRoomType);
			if (BY_RoomProfiles.m_nowRoomAttribute != null)
			{
				return BY_RoomProfiles.m_nowRoomAttribute.m_iMinGunLev;
			}
			return -1;
		}

		public static int GetRoomEnterMaxGun(int iRoomType)
		{
			BY_RoomProfiles.CacheRoomConfig(iRoomType);
			if (BY_RoomProfiles.m_nowRoomAttribute != null)
			{
				return BY_RoomProfiles.m_nowRoomAttribute.m_iMaxGunLev;
			}
			return -1;
		}

		public static int GetRoomEnterMinMRLev(int iRoomType)
		{
			BY_RoomProfiles.CacheRoomConfig(iRoomType);
			if (BY_RoomProfiles.m_nowRoomAttribute != null)
			{
				return BY_RoomProfiles.m_nowRoomAttribute.m_iMinMRLev;
			}
			return 0;
		}

		private static void CacheRoomConfig(int iRoomType)
		{
			// Reloads when another room is asked for or the last lookup found nothing, so an
			// unknown room is searched again on every call.
			if (BY_RoomProfiles.m_iNowRoomType != iRoomType || BY_RoomProfiles.m_nowRoomAttribute == null)
			{
				BY_RoomProfiles.m_iNowRoomType = iRoomType;
				BY_RoomProfiles.m_dicRoomAttri.TryGetValue(BY_RoomProfiles.m_iNowRoomType, out BY_RoomProfiles.m_nowRoomAttribute);
				if (BY_RoomProfiles.m_nowRoomAttribute != null)
				{
					BY_RoomProfiles.m_dicGunLevShotIndex.Clear();
					for (int i = 0; i < BY_RoomProfiles.iGunLevelAll.Length; i++)
					{
						// A room listing fewer than eleven shot indexes leaves the higher gun
						// levels out of the map, and GetRoomShotIndex then answers them from its
						// fixed bands.
						if (i < BY_RoomProfiles.m_nowRoomAttribute.m_lisGunShotIndex.Count)
						{
							BY_RoomProfiles.m_dicGunLevShotIndex.Add(BY_RoomProfiles.iGunLevelAll[i], BY_RoomProfiles.m_nowRoomAttribute.m_lisGunShotIndex[i]);
						}
					}
				}
			}
		}

		public static string GetRoomName(int iRoomType)
		{
			if (BY_RoomProfiles.m_dicRoomAttri.ContainsKey(iRoomType))
			{
				return BY_RoomProfiles.m_dicRoomAttri[iRoomType].m_strRoomName;
			}
			return string.Empty;
		}

		public static RoomAttribute GetRoomConfByBet(int iBetValue)
		{
			foreach (KeyValuePair<int, RoomAttribute> current in BY_RoomProfiles.m_dicRoomAttri)
			{
				// Returns the first match in dictionary enumeration order among rooms with ID 5 or
				// above; lower room IDs never match.
				if (current.Value.m_iRoomBet == iBetValue && current.Value.m_iRoomID >= 5)
				{
					return current.Value;
				}
			}
			return null;
		}

		public static int GetRoomBet(int iRoomType)
		{
			if (BY_RoomProfiles.m_dicRoomAttri.ContainsKey(iRoomType))
			{
				return BY_RoomProfiles.m_dicRoomAttri[iRoomType].m_iRoomBet;
			}
			// Unknown rooms count as bet 1.
			return 1;
		}

		public static List<int> GetRoomBGList(int iRoomType)
		{
			BY_RoomProfiles.CacheRoomConfig(iRoomType);
			if (BY_RoomProfiles.m_nowRoomAttribute != null)
			{
				return BY_RoomProfiles.m_nowRoomAttribute.m_listBGID;
			}
			return new List<int>
			{
				1
			};
		}

		public static int GetRoomShotColor(int iRoomType)
		{
			BY_RoomProfiles.CacheRoomConfig(iRoomType);
			if (BY_RoomProfiles.m_nowRoomAttribute != null)
			{
				return BY_RoomProfiles.m_nowRoomAttribute.m_iShotColor;
			}
			return 1;
		}

		public static int GetRoomNetColor(int iRoomType)
		{
			BY_RoomProfiles.CacheRoomConfig(iRoomType);
			if (BY_RoomProfiles.m_nowRoomAttribute != null)
			{
				return BY_RoomProfiles.m_nowRoomAttribute.m_iShotColor;
			}
			return 1;
		}

		public static bool CanLockAttack(int iRoomType, int iFishType)
		{
			BY_RoomProfiles.CacheRoomConfig(iRoomType);
			return BY_RoomProfiles.m_nowRoomAttribute != null && BY_RoomProfiles.m_nowRoomAttribute.m_lisCanLockFish.Contains(iFishType);
		}

		/// <summary>
		/// The room's own mapping wins; otherwise the bands apply, with 99 tested first so it gets
		/// 4 rather than the 5 of other levels above 50. For example, level 35 with no mapping
		/// gives 3, level 45 gives 4 and level 20 gives 1.
		/// </summary>
		public static int GetRoomShotIndex(int iRoomType, int iGunLev)
		{
			BY_RoomProfiles.CacheRoomConfig(iRoomType);
			if (BY_RoomProfiles.m_dicGunLevShotIndex.ContainsKey(iGunLev))
			{
				return BY_RoomProfiles.m_dicGunLevShotIndex[iGunLev];
			}
			if (iGunLev == 99)
			{
				return 4;
			}
			if (iGunLev > 50)
			{
				return 5;
			}
			if (iGunLev > 40)
			{
				return 4;
			}
			if (iGunLev > 30)
			{
				return 3;
			}
			if (iGunLev > 20)
			{
				return 2;
			}
			return 1;
		}

		public static int GetEnterRoomType(int iRoomType)
		{
			if (BY_RoomProfiles.m_dicRoomAttri.ContainsKey(iRoomType))
			{
				return BY_RoomProfiles.m_dicRoomAttri[iRoomType].m_iEnterRoomType;
			}
			return iRoomType;
		}

		/// <summary>
		/// Reverse of GetEnterRoomType: returns the first room whose enter type matches, or logs an
		/// error and returns 0.
		/// </summary>
		public static int GetRoomTypeFromEnterType(int iEnterRoomType)
		{
			foreach (KeyValuePair<int, RoomAttribute> current in BY_RoomProfiles.m_dicRoomAttri)
			{
				if (iEnterRoomType == current.Value.m_iEnterRoomType)
				{
					return current.Value.m_iRoomID;
				}
			}
			Debug.LogError("GetEnterRoomType Error, iRoomType:" + iEnterRoomType);
			return 0;
		}
	}
	/// <summary>
	/// One room's config row; m_lisGunShotIndex pairs by position with iGunLevelAll.
	/// </summary>
	[Serializable]
	public class RoomAttribute
	{
		public int m_iRoomID;

		public int m_iEnterRoomType;

		public string m_strRoomName;

		public int m_iRoomBet;

		public int m_iMinGunLev;

		public int m_iMaxGunLev;

		public int m_iMinMRLev;

		public int m_iShotColor;

		public List<int> m_listUseFish = new List<int>();

		public List<int> m_listBGID = new List<int>();

		public List<int> m_lisCanLockFish = new List<int>();

		public List<int> m_lisGunShotIndex = new List<int>();
	}
}
