/*
 * Sets up a ranged attacking fish whose auto-fire point shifts to one side depending on which way
 * it moves along x.
 */
namespace Happy_BuYu.Game
{
	using UnityEngine;
	using Happy_BuYu.GlobalVO;

	public class BY_SmallOctopus : BY_RemoteAttackFish
	{
		private bool m_bLeft;

		public BY_SmallOctopus()
		{

		}

		public override bool SetFishInfo (FishGeneralInfo fishGeneralInfo)
		{
			if (!base.SetFishInfo (fishGeneralInfo)) {
				return false;
			}

			// Starts with a tilt of 352 on x; NormalUpdate resets the rotation to (0, 180, 0) on
			// each update.
			m_pFishBodyInfo.transform.localRotation = Quaternion.Euler (new Vector3 (352f, 180f, 0f));

			// m_bLeft holds whatever the last NormalUpdate set, and is false before any update has
			// run.
			if (m_bLeft) {
				m_pAutoFirePos.transform.localPosition = new Vector3 (-1f, 0f, 0f);
			} else {
				m_pAutoFirePos.transform.localPosition = new Vector3 (1f, 0f, 0f);
			}

			return true;
		}
		
		protected override void NormalUpdate ()
		{
			Vector3 pos = m_pFishBodyInfo.transform.position;

			base.NormalUpdate ();

			m_pFishBodyInfo.transform.localRotation = Quaternion.Euler (new Vector3 (0f, 180f, 0f));

			// Moving toward larger x during this update clears m_bLeft; no movement counts as
			// left.
			if (m_pFishBodyInfo.transform.position.x > pos.x) {
				m_bLeft = false;
			} else {
				m_bLeft = true;
			}

			if (m_bLeft) {
				m_pAutoFirePos.transform.localPosition = new Vector3 (0.3f, 0f, 0f);
			} else {
				m_pAutoFirePos.transform.localPosition = new Vector3 (-0.3f, 0f, 0f);
			}
		}
	}
}
