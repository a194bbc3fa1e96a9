/*
 * Shows the giant claw strike: it takes the base setup, then places the body at the target point
 * and the explosion on the struck seat's gun, and goes straight to EXPLOSION.
 */
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
	public class BY_GreaterClawShot:BY_FishShotBase
	{
		public BY_GreaterClawShot ()
		{
		}


		override public void SetShotInfo (FishShotGeneralInfo fishShotGeneral ,GameObject parent)
		{
			base.SetShotInfo (fishShotGeneral, parent);

			foreach (ParticleSystem par in m_lisParticles)
			{
				// Looping is turned off so the particles play once.
				par.loop = false;
			}
			
			m_body.SetActive(true);
			
			m_body.transform.position = m_lisEndPos;
			m_body.transform.eulerAngles = m_lisStartPos;
			
			
			m_explosionBody.SetActive(true);
			m_explosionBody.transform.position = BY_GaintAttackFish.m_AttackGunPos[m_iTarget];
			m_status = FishShotStatus.EXPLOSION;
			
			m_type = BY_GameGlobalParam.FishShotType.FS_GREATERCLAW_SHOT;
			
			int displayPos = (GDUtil.myPlay as BY_GamePlayerNode).m_iDisplayPos;
			// Only the client whose display seat was struck reports the hit in message 32 and
			// shakes the screen.
			if (m_iTarget == displayPos)
			{
				FishShotHitGunDef fishShotHitGun = new FishShotHitGunDef();
				fishShotHitGun.cMsgType = 32;
				fishShotHitGun.cShotID = (byte)m_iShotId;
				fishShotHitGun.cIndex = (byte)0;
				DispatcherUtil.SendMsg(32,fishShotHitGun,(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);

				BY_SupportContain.DoShake(3);
			}
		}


	}
}
