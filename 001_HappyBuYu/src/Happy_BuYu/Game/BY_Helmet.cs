/*
 * Shielded fish that turns on its glow effect at setup and shows a shield effect and closed
 * animation while protected. It also gives a greeting once per user, remembered in PlayerPrefs
 * under a key ending with the user id.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game {
public class BY_Helmet :BY_FishBase
{
	GameObject m_effect;
	GameObject m_hudunEffect;
	const string KEY_NEW_SPEAK = "HelmetNewSpeak";
	static int m_newPlayerSpeak = -1;

	public override bool SetFishInfo (FishGeneralInfo fishGeneralInfo)
	{
		// The base result is ignored, and true is always returned.
		base.SetFishInfo (fishGeneralInfo);
		m_effect = m_pFishBodyInfo.transform.FindChild("eff").gameObject;
		m_effect.SetActive(true);
		m_hudunEffect = m_pFishBodyInfo.transform.FindChild("hudun").gameObject;
		m_hudunEffect.SetActive(false);
		if(m_newPlayerSpeak == -1)
		{
			// A value of -1 means not yet checked since InitFishStaticData. The saved key stops
			// the greeting on later runs.
			if(PlayerPrefs.HasKey(KEY_NEW_SPEAK + BY_GlobalData.g_iUserID))
			{
				m_newPlayerSpeak = 1;
			}
			else
			{
				m_newPlayerSpeak = 0;
				HandleSpeak(FishSpeakType.NORMAL);
				PlayerPrefs.SetInt(KEY_NEW_SPEAK + BY_GlobalData.g_iUserID,1);
				PlayerPrefs.Save();
			}
		}
		return true;
	}

	protected override void HandleDead (bool bMan, int iExtraMoney)
	{
		base.HandleDead (bMan, iExtraMoney);
		m_effect.SetActive(false);
	}

	protected override void HandleAddDefenseStatus()
	{
		if(!ChangeFishStatus(FishStatus.PROTECTION_FISH_STATUS))
		{
			return;
		}
		// Turning the shield off and then on re-enables it even if it was already active.
		m_hudunEffect.SetActive(false);
		m_hudunEffect.SetActive(true);
		BY_FishContain.m_animManage.Play(this,"close0");
	}
	
	protected override void HandleRemoveDefenseStatus()
	{
		m_hudunEffect.SetActive(false);
		BY_FishContain.m_animManage.Play(this,"swim0");
		m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
	}
	
	protected override void FishOutBoardUpdate()
	{
		m_effect.SetActive(false);
		base.FishOutBoardUpdate();
	}

	protected override void Destory ()
	{
		m_effect.SetActive(true);
		m_hudunEffect.SetActive(true);
		base.Destory ();
	}

	public static void InitFishStaticData()
	{
		m_newPlayerSpeak = -1;
	}
}
}
