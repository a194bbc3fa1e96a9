/*
 * Snow ball shot that reuses the base setup, relabels its type as SHOT_SNOWBALL, and chooses its
 * normal or frenzy visual from the gun status of the player in its seat.
 */
using Happy_BuYu.GlobalVO;
using PokerCommon.Music;
using UnityEngine;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// 冰冻球子弹实现文件
    /// </summary>
    public class BY_SnowBallShot : BY_ShotBase
    {

        public BY_SnowBallShot()
        {
        }

        public override void SetShotInfo(ShotGeneralInfo shotGeneral, GameObject parentObj)
        {
            base.SetShotInfo(shotGeneral, parentObj);
            m_iShotType = BY_GameGlobalParam.ShotClassType.SHOT_SNOWBALL;

        }

		/// <summary>
		/// Shows m_kuangBao when the seat's player has gun status key 2 or 7, and m_normal
		/// otherwise; an empty seat leaves both untouched.
		/// </summary>
		protected override void SetShotKuangBao()
		{
			if (GDUtil.tableItem.m_ArrSPlayers [m_iPos] != null) {
				BY_GamePlayerNode player = GDUtil.tableItem.m_ArrSPlayers [m_iPos] as BY_GamePlayerNode;
				if (player.m_dicLogicGunStatus.ContainsKey (2) || player.m_dicLogicGunStatus.ContainsKey (7)) {
					m_normal.SetActive (false);
					m_kuangBao.SetActive (true);
				} else {
					m_normal.SetActive (true);
					m_kuangBao.SetActive (false);
				}
			}
		}
	}
}
