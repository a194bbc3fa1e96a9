/*
 * Octopus ice bullet: maps the target attack point to the one or two gun seats it touches. On
 * explosion it shows the blast at that point. It reports a hit only when one of those seats is
 * this client's display seat.
 */
using UnityEngine;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
	public class BY_OctIceShot:BY_FishShotBase
	{
		private int m_bAttackGun1 = -1;	     //攻击的枪
		private int m_bAttackGun2 = -1;      //攻击的枪

		public BY_OctIceShot ()
		{
		}

		override public void SetShotInfo (FishShotGeneralInfo fishShotGeneral ,GameObject parent)
		{
			base.SetShotInfo(fishShotGeneral,parent);

			m_bAttackGun1 = m_bAttackGun2 = -1;
			// 设置攻击的枪
			if (m_iTarget < 3)
			{
				m_bAttackGun1 = 0;
			}
			else if (m_iTarget == 3)
			{
				m_bAttackGun1 = 0;
				m_bAttackGun2 = 1;
			}
			else if (m_iTarget >= 4 && m_iTarget < 7)
			{
				m_bAttackGun1 = 1;
			}
			else if(m_iTarget == 7)
			{
				m_bAttackGun1 = 1;
				m_bAttackGun2 = 2;
			}
			else if(m_iTarget >= 8 && m_iTarget < 11)
			{
				m_bAttackGun1 = 2;
			}
			else if(m_iTarget == 11)
			{
				m_bAttackGun1 = 2;
				m_bAttackGun2 = 3;
			}
			else if(m_iTarget >= 12)
			{
				m_bAttackGun1 = 3;
			}

			// Flight distance is cut by 0.4 and m_bSelfExplosion is set.
			m_fDistance -= 0.4f ;
			m_fSpeed = 0.6f;
			m_bSelfExplosion = true;
			m_type = BY_GameGlobalParam.FishShotType.FS_OCT_ICE_SHOT;
		}

		override public void Explosion()
		{
			m_body.SetActive(false);
			m_explosionBody.SetActive(true);
			// The blast goes at the octopus attack point, not at a gun.
			m_explosionBody.transform.position = BY_Octopus.m_staAttckPoint[m_iTarget];

			m_status = FishShotStatus.EXPLOSION;

			int displayPos = (GDUtil.myPlay as BY_GamePlayerNode).m_iDisplayPos;
			if (m_bAttackGun1 == displayPos || m_bAttackGun2 == displayPos)
			{
				FishShotHitGunDef fishShotHitGun = new FishShotHitGunDef();
				fishShotHitGun.cMsgType = 32;
				fishShotHitGun.cShotID = (byte)m_iShotId;
				fishShotHitGun.cIndex = (byte)0;

				DispatcherUtil.SendMsg(32,fishShotHitGun,(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}

			InsideMsgUtil.SendInsideMsg(FISH_SHOT_EXPLOR,m_iFishType,(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
		}

	}
}
