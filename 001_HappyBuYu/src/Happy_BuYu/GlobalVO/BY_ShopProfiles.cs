/*
 * Holds the shop's sell and buy tables in static lists and looks entries up by goods type and ID.
 * ParseConfig takes the sell and buy lists from config, while the Lb sell list is left as it is.
 * That list grows through AddSysLbSellGoods and AddSpeGoods, and AddSpeGoods also marks existing
 * entries as special. Every lookup is a linear scan returning the first match or null.
 */
using System;
using System.Collections.Generic;

namespace Happy_BuYu.GlobalVO
{
	public class BY_ShopProfiles
	{
		/// <summary>
		/// Goods types compared against m_iGoodsType: 1 for props, 2 for equipment.
		/// </summary>
		public enum GOODS_TYPE
		{
			PROP_TYPE = 1,
			EQUIPMENT_TYPE
		}

		public static List<SysSellAttribute> m_listSysSellAttri = new List<SysSellAttribute>();

		public static List<SysSellAttribute> m_listSysLbSellAttri = new List<SysSellAttribute>();

		public static List<SysBuyAttribute> m_listSysBuyAttri = new List<SysBuyAttribute>();

		public static bool ParseConfig(ConfGameData data)
		{
			// Both lists are the config's own objects, so goods added later with AddSysBuyGoods
			// also appear in data.m_listSysBuyAttri.
			BY_ShopProfiles.m_listSysSellAttri = data.m_listSysSellAttri;
			BY_ShopProfiles.m_listSysBuyAttri = data.m_listSysBuyAttri;
			return true;
		}

		public static SysSellAttribute GetSysSellAttri(int iGoodsType, int iGoodsID)
		{
			for (int i = 0; i < BY_ShopProfiles.m_listSysSellAttri.Count; i++)
			{
				if (BY_ShopProfiles.m_listSysSellAttri[i].m_iGoodsType == iGoodsType && BY_ShopProfiles.m_listSysSellAttri[i].m_iGoodsID == iGoodsID)
				{
					return BY_ShopProfiles.m_listSysSellAttri[i];
				}
			}
			return null;
		}

		public static SysSellAttribute GetSysLbSellAttri(int iGoodsType, int iGoodsID)
		{
			for (int i = 0; i < BY_ShopProfiles.m_listSysLbSellAttri.Count; i++)
			{
				if (BY_ShopProfiles.m_listSysLbSellAttri[i].m_iGoodsType == iGoodsType && BY_ShopProfiles.m_listSysLbSellAttri[i].m_iGoodsID == iGoodsID)
				{
					return BY_ShopProfiles.m_listSysLbSellAttri[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Matches on goods ID alone, so when types share an ID the earliest entry wins.
		/// </summary>
		public static SysSellAttribute GetSysLbSellAttri(int iGoodsID)
		{
			for (int i = 0; i < BY_ShopProfiles.m_listSysLbSellAttri.Count; i++)
			{
				if (BY_ShopProfiles.m_listSysLbSellAttri[i].m_iGoodsID == iGoodsID)
				{
					return BY_ShopProfiles.m_listSysLbSellAttri[i];
				}
			}
			return null;
		}

		public static SysBuyAttribute GetSysBuyAttri(int iGoodsType, int iGoodsID)
		{
			for (int i = 0; i < BY_ShopProfiles.m_listSysBuyAttri.Count; i++)
			{
				if (BY_ShopProfiles.m_listSysBuyAttri[i].m_iGoodsType == iGoodsType && BY_ShopProfiles.m_listSysBuyAttri[i].m_iGoodsID == iGoodsID)
				{
					return BY_ShopProfiles.m_listSysBuyAttri[i];
				}
			}
			return null;
		}

		public static string GetShopProUseAllText()
		{
			return string.Empty;
		}

		public static void AddSysBuyGoods(SysBuyAttribute sysBuyAttri)
		{
			BY_ShopProfiles.m_listSysBuyAttri.Add(sysBuyAttri);
		}

		public static void AddSysLbSellGoods(SysSellAttribute sysSellAttri)
		{
			BY_ShopProfiles.m_listSysLbSellAttri.Add(sysSellAttri);
		}

		/// <summary>
		/// An entry with the same type, ID and group size is marked special and takes the new price
		/// type, keeping its other prices. With no such entry, the passed object is appended as is,
		/// with whatever m_bSpe it carries.
		/// </summary>
		public static void AddSpeGoods(SysSellAttribute sysSellAttri)
		{
			for (int i = 0; i < BY_ShopProfiles.m_listSysLbSellAttri.Count; i++)
			{
				if (BY_ShopProfiles.m_listSysLbSellAttri[i].m_iGoodsType == sysSellAttri.m_iGoodsType && BY_ShopProfiles.m_listSysLbSellAttri[i].m_iGoodsID == sysSellAttri.m_iGoodsID && BY_ShopProfiles.m_listSysLbSellAttri[i].m_iSellGroupNum == sysSellAttri.m_iSellGroupNum)
				{
					BY_ShopProfiles.m_listSysLbSellAttri[i].m_bSpe = true;
					BY_ShopProfiles.m_listSysLbSellAttri[i].m_iPriceType = sysSellAttri.m_iPriceType;
					return;
				}
			}
			BY_ShopProfiles.m_listSysLbSellAttri.Add(sysSellAttri);
		}
	}
	[Serializable]
	public class SysSellAttribute
	{
		public int m_iGoodsID;

		public int m_iGoodsType;

		public int m_iPropID;

		public int m_iSellGroupNum;

		public int m_iPriceType;

		public int m_iSellPrice;

		public int m_iSalePrice;

		public bool m_bSpe;

		public int m_iSaleEndTime;
	}
	[Serializable]
	public class SysBuyAttribute
	{
		public int m_iGoodsType;

		public int m_iGoodsID;

		public int m_iPriceType;

		public int m_iBuyPrice;

		public int m_iBuyGroupNum;
	}
}
