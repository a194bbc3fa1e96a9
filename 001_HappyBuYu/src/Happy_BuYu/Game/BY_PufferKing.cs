/*
 * Configures a large attacking fish with a shot timing of 4 that announces its attack on attack
 * tick 1 and starts its shots at the origin offset.
 */
namespace Happy_BuYu.Game
{
	using UnityEngine;
	using Happy_BuYu.GlobalVO;
	using PokerCommon;
	using PokerCommon.Util;

	public class BY_PufferKing : BY_GaintAttackFish
	{
		public BY_PufferKing()
		{
			
		}

		public override bool SetFishInfo (FishGeneralInfo fishGeneralInfo)
		{
			if (!base.SetFishInfo (fishGeneralInfo)) {
				return false;
			}
			
			// Shot timing value used by the base attack logic.
			m_iShotAppearTime = 4;

			return true;
		}

		protected override void AttackUpdate ()
		{
			base.AttackUpdate ();

			if(m_iAttackTimes == 1)
			{
				InsideMsgUtil.SendInsideMsg(FISH_ATTACK, m_iFishType, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
			}
		}

		public override Vector3 GetShotStartPos (bool violent)
		{
			return new Vector3 (0f, 0f, 0f);;
		}
	}
}
