/*
 * Fish that fades in from full transparency, is held at a fixed height and facing while swimming,
 * and fades out before leaving the board. It shows a shield effect and closed animation while
 * protected and gives a greeting once per user, tracked by a PlayerPrefs key. Its glow, appear
 * effect and shadow stay on until death or exit.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game {
public class BY_HermitCrab : BY_FishBase
{
	GameObject m_effect;
	GameObject m_yiying;
	GameObject m_appearEffect;
	GameObject m_defenseEffect;
	const string KEY_NEW_SPEAK = "HermitCrabNewSpeak";
	static int m_newPlayerSpeak = -1;

	public override bool SetFishInfo (FishGeneralInfo fishGeneralInfo)
	{
		base.SetFishInfo (fishGeneralInfo);
		m_effect = m_pFishBodyInfo.transform.FindChild("eff").gameObject;
		m_effect.SetActive(true);
		m_yiying = m_pFishBodyInfo.transform.FindChild(m_iFishType + string.Empty).FindChild("78_yinying").gameObject;
		// Instantiate names its copy with Clone, so the material is copied only once per object
		// and recorded as m_orginMaterial. This keeps alpha changes off the source material.
		if(!m_fishRender.material.name.Contains("Clone"))
		{
            m_fishRender.material = Object.Instantiate(m_fishRender.material) as Material;
			m_orginMaterial = m_fishRender.material;
		}
		m_fishRender.material.color = new Color(1f,1f,1f,0f);
		m_appearEffect = m_pFishBodyInfo.transform.FindChild("eff_chuxian").gameObject;
		m_appearEffect.SetActive(false);
		m_appearEffect.SetActive(true);
		m_yiying.SetActive(true);
		m_defenseEffect = m_pFishBodyInfo.transform.FindChild("hudun").gameObject;
		m_defenseEffect.SetActive(false);
		if(m_newPlayerSpeak == -1)
		{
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

	protected override void NormalUpdate ()
	{
		base.NormalUpdate ();
		Vector3 pos = m_pFishBodyInfo.transform.localPosition;
		// Each tick pins y to -101 and yaw to 270, whatever the base update set.
		m_pFishBodyInfo.transform.localPosition = new Vector3(pos.x,-101f,pos.z);
		m_pFishBodyInfo.transform.localRotation = Quaternion.Euler(new Vector3(0f,270f,0f));
		Color orginColor = m_fishRender.material.color;
		// Fading in adds 0.1 alpha per tick, so from 0 the fish is opaque in about 10 ticks.
		if(m_fishRender.material.color.a < 1f)
		{
			m_fishRender.material.color = new Color(orginColor.r,orginColor.g,orginColor.b,orginColor.a + 0.1f);
		}
	}

	protected override void HandleDead (bool bMan, int iExtraMoney)
	{
		base.HandleDead (bMan, iExtraMoney);
		// Pushes the body 0.7 back along z when it dies.
		m_pFishBodyInfo.transform.localPosition -= new Vector3(0,0,0.7f);
		m_effect.SetActive(false);
		m_appearEffect.SetActive(false);
	}
	protected override void DeadUpdate ()
	{
		base.DeadUpdate ();
		if(m_pFishBodyInfo != null)
		{
			// Resets scale to 1 on each dead tick, undoing any scaling from the base update.
			m_pFishBodyInfo.transform.localScale = new Vector3(1f,1f,1f);
		}
	}

	protected override void HandleAddDefenseStatus()
	{
		if(!ChangeFishStatus(FishStatus.PROTECTION_FISH_STATUS))
		{
			return;
		}
		m_defenseEffect.SetActive(true);
		BY_FishContain.m_animManage.Play(this,"close0");
	}
	
	protected override void HandleRemoveDefenseStatus()
	{
		m_defenseEffect.SetActive(false);
		BY_FishContain.m_animManage.Play(this,"swim0");
		m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
	}
	
	protected override void FishOutBoardUpdate()
	{
		m_effect.SetActive(false);
		m_appearEffect.SetActive(false);
		if(m_yiying!=null)
		{
			m_yiying.SetActive(false);
		}
		// Fades out by 0.1 alpha per tick. The base exit runs only once alpha reaches 0, about 10
		// ticks from opaque.
		Color color = m_fishRender.material.color;
		m_fishRender.material.color = new Color(color.r,color.g,color.b,color.a - 0.1f);
		if(m_fishRender.material.color.a <= 0)
		{
			base.FishOutBoardUpdate();
		}
	}

	public static void InitFishStaticData()
	{
		m_newPlayerSpeak = -1;
	}
}
}
