/*
 * Sets up a large attacking fish that aims at one of fifteen fixed points along a row, chosen
 * directly by the target number. AttackTargetCheck rejects targets outside 0 to 14, which keeps
 * GetAttackTarget inside the array. On attack tick 13 it announces the attack. ShotBullet queues a
 * pooled shot from the fire point toward the chosen point.
 */
namespace Happy_BuYu.Game
{
	using UnityEngine;
	using PokerCommon.Util;
	using PokerCommon;
	using Happy_BuYu.GlobalVO;

	public class BY_Octopus : BY_GaintAttackFish
	{
		/// <summary>
		/// The index equals the target number 0 to 14, ordered left to right by x.
		/// </summary>
		public static readonly Vector3[] m_staAttckPoint = {
			new Vector3(-5.51f, -102f, -3f), 
			new Vector3(-4.67f, -102f, -3f), 
			new Vector3(-3.76f, -102f, -3f), 
			new Vector3(-3.11f, -102f, -3f), 
			new Vector3(-2.41f, -102f, -3f), 
			new Vector3(-1.59f, -102f, -3f), 
			new Vector3(-0.68f, -102f, -3f), 
			new Vector3(-0.06f, -102f, -3f), 
			new Vector3(0.73f,  -102f, -3f), 
			new Vector3(1.49f,  -102f, -3f), 
			new Vector3(2.38f,  -102f, -3f), 
			new Vector3(3.01f,  -102f, -3f), 
			new Vector3(3.72f,  -102f, -3f), 
			new Vector3(4.61f,  -102f, -3f), 
			new Vector3(5.41f,  -102f, -3f)
		};

		public BY_Octopus()
		{

		}

		public override bool SetFishInfo (FishGeneralInfo fishGeneralInfo)
		{
			if (!base.SetFishInfo (fishGeneralInfo)) {
				return false;
			}

			// Shot timing value used by the base attack logic.
			m_iShotAppearTime = 15;
			if (m_oVoilentEffect != null) {
				// Puts the violent effect on the same layer as the body.
				BY_GlobalMethod.SetLayer(m_oVoilentEffect.transform, m_pFishBodyInfo.transform);
			}
			m_bDeadShrink = false;
			return true;
		}

		public override bool AttackTargetCheck (int iTarget)
		{
			if (iTarget < 0 || iTarget > 14) {
				return false;
			}
			return true;
		}

		public override Vector3 GetAttackTarget (int target, ref int index)
		{
			// The chosen index is written back through ref so the caller knows which point was
			// used.
			index = target;
			return m_staAttckPoint [index];
		}

		public override Vector3 GetShotStartPos (bool violent)
		{
			return new Vector3 (0.43f, 0.54f, 2.12f);
		}

		protected override void AttackUpdate ()
		{
			base.AttackUpdate ();

			if (m_iAttackTimes == 13) {
				InsideMsgUtil.SendInsideMsg(FISH_ATTACK, m_iFishType, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
			}
		}

		protected override void ShotBullet ()
		{
			FishShotGeneralInfo shotGeneralInfo = BY_GameContain.Instance ().GetIdleFishShotGeneral ();
			shotGeneralInfo.targetPosition = m_v3AttackTarget;
			shotGeneralInfo.iShotID = m_iShotID;
			// The real shot type is mapped from the fish type and the stored shot type.
			shotGeneralInfo.iShotType = BY_FishShotContain.GetFishRealShotType (m_iFishType, m_iShotType);
			shotGeneralInfo.position = m_goFirePos.transform.position;
			shotGeneralInfo.iFishType = m_iFishType;
			shotGeneralInfo.iMainID = m_iMainID;
			shotGeneralInfo.iSubID = m_iSubID;
			shotGeneralInfo.iTarget = m_iAttackTarget;

			BY_GameContain.Instance ().AddFishShotGeneralInfo (shotGeneralInfo);
		}
	}
}
