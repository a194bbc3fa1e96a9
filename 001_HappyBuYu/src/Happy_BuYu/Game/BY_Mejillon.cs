/*
 * Shows a stationary fish at one of three fixed spots chosen by track ID. It fades in, lives for a
 * number of updates set by the table, can close into a shielded state, and fades out when its time
 * runs out or the screen status ends it. SetFishInfo prepares the position, the lifetime, a
 * private material copy and the effects. NormalUpdate counts life down and raises alpha, and
 * FishOutBoardUpdate lowers alpha until the base exit runs. HandleDead swaps the body for a pooled
 * death effect, which Destory returns to the pool. A static flag shared by all instances, and
 * reset by InitFishStaticData, lets the first instance per user trigger a one-time speech recorded
 * in PlayerPrefs.
 */
namespace Happy_BuYu.Game
{
	using PokerCommon;
	using Happy_BuYu.GlobalVO;
	using PokerCommon.Util;
	using UnityEngine;

	public class BY_Mejillon : BY_FishBase
	{
		public const string KEY_NEW_SPEAK = "MejillonNewSpeak";
		
		/// <summary>
		/// -1 means PlayerPrefs has not been checked yet, 0 means the speech was triggered by this
		/// check, and 1 means it had already been shown for this user.
		/// </summary>
		private static int m_newPlayerSpeak = -1;

		private GameObject m_effect;
		private GameObject m_deadEffect;
		private GameObject m_appearEffect;
		private GameObject m_defenseEffect;
		private int m_iPos;
		private string m_dead_effect_key = "Game/effect/fish/prefab/eff_dead_1002";

		/// <summary>
		/// Indexed by track ID, so a track ID must be 1 to 3; index 0 is never reached
		/// through SetFishInfo.
		/// </summary>
		private readonly Vector3[] m_position = {
			Vector3.zero,
			new Vector3(-1.7f,	-101f,	0.95f),
			new Vector3(0.6f, 	-101f,	2.35f),
			new Vector3(3.05f, 	-101f, 	1.9f)
		};

		public BY_Mejillon()
		{

		}

		public override bool SetFishInfo (FishGeneralInfo fishGeneralInfo)
		{
			// Read before the base call; it picks the row of m_position applied below.
			m_iPos = fishGeneralInfo.iTrackID;
			base.SetFishInfo (fishGeneralInfo);
			m_bCycle = true;
			m_pFishBodyInfo.transform.localPosition = m_position[m_iPos];
			m_pFishBodyInfo.transform.rotation = Quaternion.Euler(Vector3.zero);
			BY_GameTableItem tableItem = (BY_GameTableItem)GDUtil.tableItem;
			// Lifetime counted in NormalUpdate calls, looked up by main ID.
			m_iExistFrames = tableItem.m_dicLogicSpeLife[(uint)m_iMainID].iFishLeftTime;

			m_effect = m_pFishBodyInfo.transform.FindChild ("eff").gameObject;
			m_effect.SetActive (true);

			// Unity appends "(Clone)" to instantiated names, so the material is copied only once
			// and later calls keep fading the same private copy rather than the shared asset.
			if (!m_fishRender.material.name.Contains ("Clone")) {
				m_fishRender.material = Object.Instantiate (m_fishRender.material) as Material;
				m_orginMaterial = m_fishRender.material;
			}
			// Starts fully transparent; NormalUpdate adds 0.1 per update, so about ten updates
			// reach full alpha.
			m_fishRender.material.color = new Color (1f, 1f, 1f, 0f);

			m_appearEffect = m_pFishBodyInfo.transform.FindChild ("eff_chuxian").gameObject;
			// Turning it off first restarts the appear effect even if it was still active.
			m_appearEffect.SetActive (false);
			m_appearEffect.SetActive (true);

			m_defenseEffect = m_pFishBodyInfo.transform.FindChild ("hudun").gameObject;
			m_defenseEffect.SetActive (false);

			if (m_newPlayerSpeak == -1)
			{
				// The key includes the user ID, so each user gets the speech once across sessions;
				// Save writes it to disk immediately.
				if (PlayerPrefs.HasKey (KEY_NEW_SPEAK + BY_GlobalData.g_iUserID)) {
					m_newPlayerSpeak = 1;
				} else {
					m_newPlayerSpeak = 0;
					HandleSpeak (FishSpeakType.NORMAL);
					PlayerPrefs.SetInt (KEY_NEW_SPEAK + BY_GlobalData.g_iUserID, 1);
					PlayerPrefs.Save ();
				}
			}
			return true;
		}

		protected override void NormalUpdate ()
		{
			m_iExistFrames--;

			// Life ran out: switch to out-board status, whose update then fades the fish away.
			if (m_iExistFrames <= 0) {
				m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
				return;			
			}

			// Also leave when cycling and the table's screen status is 1.
			if (m_bCycle && ((BY_GameTableItem)GDUtil.tableItem).m_screenStatus == 1)
            {
                m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
                return;
            }

			Color tmpAlpha = m_fishRender.material.color;
			// Fade in by 0.1 per update until alpha reaches 1.
			if (m_fishRender.material.color.a < 1f) {
				m_fishRender.material.color = new Color (tmpAlpha.r, tmpAlpha.g, tmpAlpha.b, tmpAlpha.a + 0.1f);
			}
		}

		protected override void HandleDead (bool bMan, int iExtraMoney)
		{
			base.HandleDead(bMan, iExtraMoney);
			m_effect.SetActive (false);
			
			// The death effect comes from the pool under m_dead_effect_key and is placed at the
			// body's local position under the same parent, so it shows where the fish was while
			// the body is hidden.
			m_deadEffect = BY_GameContain.Instance().GetGameObject (m_dead_effect_key);
			m_deadEffect.transform.parent = m_pFishBodyInfo.transform.parent;
			m_deadEffect.transform.localPosition = m_pFishBodyInfo.transform.localPosition;
			m_deadEffect.SetActive (true);
			// DeadUpdate ends the death after m_iTotalDeadTimes[m_iFishType] updates; this sets a
			// 40-update span under key 1002.
			BY_FishBase.m_iTotalDeadTimes[1002] = 40;
			m_pFishBodyInfo.SetActive (false);
			
			m_appearEffect.SetActive (false);
			// While hidden, the body moves back 0.7 on local z.
			m_pFishBodyInfo.transform.localPosition -=  new Vector3(0, 0, 0.7f);
		}

		protected override void HandleAddDefenseStatus ()
        {
            // If the status change is refused, neither the close animation nor the shield is
            // shown.
            if (!ChangeFishStatus(FishStatus.PROTECTION_FISH_STATUS)) {
				return;
			}
			BY_FishContain.m_animManage.Play (this, "close0");
			m_defenseEffect.SetActive (true);
		}

		protected override void HandleRemoveDefenseStatus ()
		{
			BY_FishContain.m_animManage.Play (this, "open0");
			// The status is set directly here, not through ChangeFishStatus.
			m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
			m_defenseEffect.SetActive (false);
		}

		protected override void FishOutBoardUpdate ()
        {
			m_effect.SetActive (false);
			
			Color tmpAlpha = m_fishRender.material.color;
			// Fades by 0.1 per update; from alpha 1 the base exit runs after about ten updates.
			m_fishRender.material.color = new Color (tmpAlpha.r, tmpAlpha.g, tmpAlpha.b, tmpAlpha.a - 0.1f);
			if (m_fishRender.material.color.a <= 0f) {
				base.FishOutBoardUpdate ();
			}
			m_appearEffect.SetActive (false);
		}

		protected override void DeadUpdate ()
		{
			m_iCurDeadTime++;
			// Counts updates since death against the span set in HandleDead.
			if (m_iCurDeadTime >= BY_FishBase.m_iTotalDeadTimes[m_iFishType]) {
				m_fishStatus = FishStatus.FISH_DESTROY_STATUS;
				Destory ();
				return;
			}
		}

		protected override void Destory ()
		{
			// Returns the death effect under the same pool key it came from, then clears the field
			// so a second Destory does not return it again.
			if (m_deadEffect != null) {
				BY_GameContain.Instance ().ReturnGameObject (m_dead_effect_key, m_deadEffect);
				m_deadEffect = null;
			}

			// Shows the body hidden in HandleDead again before base cleanup.
			m_pFishBodyInfo.SetActive (true);
			base.Destory();
		}

		public new static void InitFishStaticData ()
		{
			// Makes the next SetFishInfo check PlayerPrefs again.
			m_newPlayerSpeak = -1;
		}
	}
}
