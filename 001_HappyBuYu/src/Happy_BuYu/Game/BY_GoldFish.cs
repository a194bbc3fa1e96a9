/*
 * Adds a glow effect to a fish: after the base setup, the body's child named "eff" is shown, then
 * hidden again when the fish dies or while it is leaving the board.
 */
using UnityEngine;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
	public class BY_GoldFish : BY_FishBase
	{
		public const string ADD_GOLD_FISH = "addGoldFish";
		public const string REMOVE_GOLD_FISH = "removeGoldFish";
		
		GameObject m_effect;

		public override bool SetFishInfo (FishGeneralInfo fishGeneralInfo)
		{
			base.SetFishInfo(fishGeneralInfo);

			// The fish body needs a direct child named "eff".
			m_effect = m_pFishBodyInfo.transform.FindChild("eff").gameObject;
			m_effect.SetActive(true);

			return true;
		}

		protected override void HandleDead (bool bMan, int iExtraMoney)
		{
			base.HandleDead (bMan, iExtraMoney);
			m_effect.SetActive(false);
		}

		protected override void FishOutBoardUpdate ()
		{
			base.FishOutBoardUpdate ();
			// Runs on every out-of-board update, after the base handling.
			m_effect.SetActive(false);
		}

		protected override void Destory ()
		{
			base.Destory ();
		}
	}
}
