/*
 * Adds an idle animation loop and a prop and gold drop to a track-following fish. Every 500 normal
 * updates it plays standby0 for a span measured in SetFishInfo, then goes back to swim0. Drop
 * finds this fish's entry in the table's last-dead list and spawns each listed prop near the
 * fish's screen point with random scatter. It also adds a gold drop when extra money is positive.
 * HandleHit switches the status back to normal only while this fish type's total hit count is
 * zero.
 */
namespace Happy_BuYu.Game
{
	using UnityEngine;
	using Happy_BuYu.GlobalVO;
	using PokerCommon.Util;
	using System.Collections.Generic;
	using PokerCommon;

	public class BY_Naga : BY_TrackFish
	{
		private int m_iNormalTime;
		/// <summary>
		/// Updates left in the current standby; 0 means swim0 is playing.
		/// </summary>
		private int m_iStandbyTime;
		/// <summary>
		/// The standby clip's length in update steps, taken at SetFishInfo; the standby timer
		/// counts it down to swim0.
		/// </summary>
		private int m_iTotalStandbyTime;
		/// <summary>
		/// Number of normal updates between standby plays.
		/// </summary>
		private int m_iPlayStandbyTime = 500;

		public BY_Naga()
		{

		}

		public override bool SetFishInfo (FishGeneralInfo fishGeneralInfo)
		{
			base.SetFishInfo (fishGeneralInfo);
			// Clip seconds times m_iAppearTimes, divided by animation speed and rounded: a 2 s
			// clip with m_iAppearTimes 20 at speed 1 gives 40 steps.
			m_iTotalStandbyTime = (int)(m_pAnimation.GetClip ("standby0").length * m_iAppearTimes * (1.0f/GetAnimationSpeed ()) + 0.5f);
			return true;
		}

		protected override void NormalUpdate ()
		{
			base.NormalUpdate ();

			m_iNormalTime++;
			
			// With 500, standby starts on the 500th update and the counter starts again from 0.
			if (m_iNormalTime >= m_iPlayStandbyTime) {
				m_iNormalTime = 0;
				m_iStandbyTime = m_iTotalStandbyTime;
				PlayAnimation ("standby0");
			}

			// The standby countdown runs alongside the normal timer; reaching 0 switches back to
			// swim0 once.
			if (m_iStandbyTime > 0) {
				m_iStandbyTime--;
				if (m_iStandbyTime == 0) {
					PlayAnimation ("swim0");
				}
			}
		}

		public override void Drop (int iExtraMoney)
		{
			BY_GameTableItem tableItem = (BY_GameTableItem)GDUtil.tableItem;
			BY_GamePlayerNode myPlayer = (BY_GamePlayerNode)GDUtil.myPlay;
			bool bSelf = false;
			// Drops count as the player's own when the table's last hitting position is this
			// player's seat.
			if (tableItem.m_iLastPos == myPlayer.m_iTableNumExtra) {
				bSelf = true;
			}
			
			Vector3 pos = GetFishWorldToScreenPoint ();
			// Keeps the drop point's y at least 10 before it is converted to NGUI coordinates.
			if (pos.y < 10f) {
				pos.y = 10f;
			}
			BY_GlobalMethod.WorldPosToNGUIPos (ref pos);

			List<LogicFishDeadInfo> lisInfo = tableItem.m_lisLastDeadFishInfo;
			for (int index = 0; index < lisInfo.Count; ++index) {
				// Only the first entry matching both main and sub ID is used; the break below ends
				// the search.
				if (lisInfo [index].iMainID == m_iMainID && lisInfo [index].iSubID == m_iSubID) {
					for (int propIndex = 0; propIndex < lisInfo[index].lisPropInfo.Count; ++propIndex) {
						int iProp = lisInfo [index].lisPropInfo [propIndex].iPropID;
						int iNum = lisInfo [index].lisPropInfo [propIndex].iPropNum;
						int iClickID = lisInfo [index].lisPropInfo [propIndex].iClickID;
						// Entries with a non-positive prop ID or count produce nothing.
						if (iProp <= 0 || iNum <= 0) {
							continue;
						}
						List<PropGeneralInfo> lisPropGeneralInfo = AddDropProp (bSelf, iProp, iNum, iClickID);

						foreach (PropGeneralInfo propGeneralInfo in lisPropGeneralInfo) {
							propGeneralInfo.iPos = tableItem.m_iLastPos;
							propGeneralInfo.position = pos;
							// Integer Random.Range excludes its maximum, so the offset is -50 to
							// 149 on each axis; prop 1 gets a further -30 to 29.
							propGeneralInfo.position += new Vector3 (Random.Range (0, 200) - 50, Random.Range (0, 200) - 50, 0);
							if (propGeneralInfo.iPropId == 1) {
								propGeneralInfo.position += new Vector3 (Random.Range (0, 60) - 30, Random.Range (0, 60) - 30, 0);
							}
							propGeneralInfo.iShotId = tableItem.m_iLastShotId;
							propGeneralInfo.m_iDropFish = m_iFishType;
							Debug.Log("AddPropGeneralInfo prop:"+propGeneralInfo.iPropId+" num:"+propGeneralInfo.iPropNum+" cid:"+propGeneralInfo.iClickId);
							BY_GameContain.Instance().AddPropGeneralInfo(propGeneralInfo);
						}
					}

					break;
				}
			}

			// Gold goes out as prop ID 0 with iExtraMoney as its count and the table's last bet
			// and shot ID.
			if (iExtraMoney > 0) {
				PropGeneralInfo goldInfo = BY_GameContain.Instance().GetIdlePropGeneral();
				goldInfo.iPos = tableItem.m_iLastPos;
				goldInfo.position = pos;
				goldInfo.iPropId = 0;
				goldInfo.iBetValue = tableItem.m_iLastBetValue;
				goldInfo.iShotId = tableItem.m_iLastShotId;
				goldInfo.m_bFountain = m_bGoldFountain;
				goldInfo.m_bDisplayGoldNum = true;
				goldInfo.m_iExtraData = 0;
				goldInfo.m_iDropFish = m_iFishType;
				goldInfo.m_iLeijiGold = 0;
				goldInfo.iPropNum = iExtraMoney;
				BY_GameContain.Instance().AddPropGeneralInfo(goldInfo);
			}
		}

		protected override void HandleHit ()
		{
			// Creates a zero entry so the lookup below cannot miss.
			if (!BY_FishBase.m_iTotalHitTimes.ContainsKey (m_iFishType)) {
				BY_FishBase.m_iTotalHitTimes [m_iFishType] = 0;
			}
			
			// A zero total switches the fish back to normal; any other value leaves this override
			// doing nothing.
			if (BY_FishBase.m_iTotalHitTimes [m_iFishType] == 0) {
				ChangeFishStatus (FishStatus.NORMAL_FISH_STATUS);
				return;
			}
		}
	}
}
