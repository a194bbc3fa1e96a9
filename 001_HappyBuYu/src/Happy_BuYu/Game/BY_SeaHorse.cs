/*
 * Sets up a large attacking fish with its own fire effect, created once and parented to the body.
 * AttackUpdate replaces the base version: tick 1 shows the effect, tick 8 announces the attack and
 * tick 9 fires through ShotBullet. At the per-type maximum it hides the effect and resumes
 * swimming.
 */
namespace Happy_BuYu.Game
{
	using UnityEngine;
	using Happy_BuYu.GlobalVO;
	using PokerCommon;
	using PokerCommon.Util;
	
	public class BY_SeaHorse : BY_GaintAttackFish
	{
		private const int m_iEffAppearTime = 5;
		private GameObject m_goFireEffect;
		
		public BY_SeaHorse()
		{
			
		}
		
		public override bool SetFishInfo (FishGeneralInfo fishGeneralInfo)
		{
			if (!base.SetFishInfo (fishGeneralInfo)) {
				return false;
			}

			// Created on the first SetFishInfo only and kept on later calls.
			if (m_goFireEffect == null) {
				m_goFireEffect = Object.Instantiate(AssetUtil.GetAsset(0, "Game/effect/fish/prefab/eff_4_attack")) as GameObject;
				m_goFireEffect.SetActive(false);
				m_goFireEffect.transform.parent = m_pFishBodyInfo.transform;
			}
			
			m_iShotAppearTime = 9;

			return true;
		}
		
		protected override void ShotBullet ()
		{
			FishShotGeneralInfo shotGeneralInfo = BY_GameContain.Instance ().GetIdleFishShotGeneral ();
			shotGeneralInfo.targetPosition = m_v3AttackTarget;
			shotGeneralInfo.iShotID = m_iShotID;
			shotGeneralInfo.iShotType = BY_FishShotContain.GetFishRealShotType (m_iFishType, m_iShotType);
			// Copied component by component from the fire point's world position.
			shotGeneralInfo.position.x = m_goFirePos.transform.position.x;
			shotGeneralInfo.position.y = m_goFirePos.transform.position.y;
			shotGeneralInfo.position.z = m_goFirePos.transform.position.z;
			shotGeneralInfo.iFishType = m_iFishType;
			shotGeneralInfo.iMainID = m_iMainID;
			shotGeneralInfo.iSubID = m_iSubID;
			shotGeneralInfo.iTarget = m_iAttackTarget;
			
			BY_GameContain.Instance ().AddFishShotGeneralInfo (shotGeneralInfo);
		}
		
		protected override void AttackUpdate ()
		{
			m_iAttackTimes++;
			
			if (m_iAttackTimes == 1) {
				m_goFireEffect.SetActive(true);
			}
			if(m_iAttackTimes == 8)
			{
				InsideMsgUtil.SendInsideMsg(FISH_ATTACK, m_iFishType, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
			}
			if (m_iAttackTimes == m_iShotAppearTime) {
				ShotBullet ();
			}
			// Because the check uses >=, the attack ends on any tick at or past the per-type
			// maximum.
			if (m_iAttackTimes >= BY_FishContain.m_iAttackTimeMax [m_iFishType]) {
				m_goFireEffect.SetActive(false);
				m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
				PlayAnimation ("swim0");
			}
		}
		
		public override Vector3 GetShotStartPos (bool violent)
		{
			return new Vector3 (0.014f, 1.52f, 1.868f);;
		}
	}
}
