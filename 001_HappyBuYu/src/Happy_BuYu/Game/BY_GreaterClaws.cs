/*
 * Drives a boss that stays hidden until an attack order arrives, then appears at one of seven
 * slots near the targeted seat, plays an attack and fires one bullet. HandleAttack either attacks
 * in place, starts a disappear when the slot is wrong, or brings the hidden body in. AttackUpdate
 * then advances one countdown per tick, in the order disappear, appear, attack. Slot occupancy
 * lives in a static array shared by every instance; GetAppearPos claims a slot, and
 * ReleaseAppearPos or Destory frees it. Animation lengths are cached statically on the first
 * SetFishInfo, and InitFishStaticData clears them along with the slots.
 */
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game {
public class BY_GreaterClaws : BY_FishBase
{
	public const string GREATER_CLAWS_APPEAR = "GreaterClawsAppear";
	/// <summary>
	/// Ticks the claws stay in standby after an attack. HandleAttack treats a positive value as
	/// idle in the wrong slot and starts a disappear.
	/// </summary>
	const int m_iStandByMaxTime = 40;
	/// <summary>
	/// Animation durations in update ticks, shared by all instances. A value of -1 means not yet
	/// measured, so the next SetFishInfo fills them.
	/// </summary>
	static int m_iDisappearMaxTime = -1;
	static int m_iAppearMaxTime = -1;
	static int m_iAttackMaxTime = -1;
	/// <summary>
	/// Phase countdowns. AttackUpdate advances at most one of them per tick.
	/// </summary>
	int m_iDisappearLeftTime;
	int m_iAppearLeftTime;
	int m_iAttackLeftTime;
	int m_iStandByLeftTime;
	GameObject m_goFirePos;

	/// <summary>
	/// Seven stand slots, 1.5 units apart along x. A seat with display position t is centred on
	/// slot 2t, with neighbours 2t-1 and 2t+1.
	/// </summary>
	readonly Vector3[] m_position = 
	{
		new Vector3(-4.5f,-98f,-2f),
		new Vector3(-3f,-98f,-2f),
		new Vector3(-1.5f,-98f,-2f),
		new Vector3(0f,-98f,-2f),
		new Vector3(1.5f,-98f,-2f),
		new Vector3(3f,-98f,-2f),
		new Vector3(4.5f,-98f,-2f)
	};
	int m_iNowStandPosition = -1;
	int m_iAttackTarget = -1;
	int m_iShotID = -1;
	/// <summary>
	/// Occupied flags for the seven slots, shared across every claws instance so that two of them
	/// do not take the same slot.
	/// </summary>
	public static bool[] m_bGreaterClawsAppear = new bool[7];
	/// <summary>
	/// Elapsed attack ticks before the bullet leaves. With an attack length of 31, the shot fires
	/// when m_iAttackLeftTime falls to 24.
	/// </summary>
	int m_iShotAttackEffTime = 7;

	public override bool SetFishInfo (FishGeneralInfo fishGeneralInfo)
	{
		if(base.SetFishInfo(fishGeneralInfo) == false)
		{
			return false;
		}
		m_iNowStandPosition = -1;
		m_iShotID = -1;

		BY_GameTableItem gameTable = GDUtil.tableItem as BY_GameTableItem;
		// Lifetime in frames comes from the special-life table, keyed by this fish's main id.
		m_iExistFrames = gameTable.m_dicLogicSpeLife[(uint)m_iMainID].iFishLeftTime;

		m_iDisappearLeftTime = 0;
		m_iAppearLeftTime = 0;
		m_iAttackLeftTime = 0;
		m_iStandByLeftTime = 0;
		// The body starts hidden. HandleAttack shows it when the first attack arrives.
		m_pFishBodyInfo.SetActive(false);

		// The fire point is created only once and kept under the body, so setting up the same
		// object again does not add another.
		if(m_goFirePos == null)
		{
			m_goFirePos = new GameObject("firePos");
			m_goFirePos.transform.parent = m_pFishBodyInfo.transform;
			m_goFirePos.transform.localPosition = new Vector3(0.13f,-2.5f,2.07f);
		}

		if(m_iDisappearMaxTime == -1)
		{
			// Clip seconds times 20 gives ticks. For example, a 1.5 s clip yields 30 for disappear
			// (30.5 truncated), 32 for appear and 31 for attack.
			m_iDisappearMaxTime = (int)(m_pAnimation.GetClip("disappear0").length * 20f + 0.5f);
			m_iAppearMaxTime = (int)(m_pAnimation.GetClip("appear0").length * 20f + 2f);
			m_iAttackMaxTime = (int)(m_pAnimation.GetClip("attack0").length * 20f + 1f);
		}

		m_iHitInterval = 2000;
		
		//no deadshrink
		m_bDeadShrink = false;

		return true;
	}

	public override string GetFishAppearAni()
	{
		return "appear0";
	}

	protected override void Destory()
	{
		// Frees the slot this instance holds so later claws can use it. A value of -1 means no
		// slot was taken.
		if(m_iNowStandPosition >= 0 && m_iNowStandPosition <= 6)
		{
			Debug.Log("GreaterClaws Dead");
			ReleaseAppearPos(m_iNowStandPosition);
		}

		base.Destory();
	}

	protected override void NormalUpdate()
	{
		// Only counts frames. A negative count or one past m_iExistFrames sends the fish out
		// through HandleOutBoard.
		m_iUpdateCountNum ++;
		if(m_iUpdateCountNum < 0 || m_iUpdateCountNum > m_iExistFrames)
		{
			HandleOutBoard();
			return;
		}
	}

	protected override void AttackUpdate()
	{
		m_iUpdateCountNum ++;
		if(m_iUpdateCountNum < 0 || m_iUpdateCountNum > m_iExistFrames)
		{
			HandleOutBoard();
			return;
		}

		// The else-if chain runs only one phase per tick, so disappear, appear and attack follow
		// one after another.
		if(m_iDisappearLeftTime > 0)
		{
			m_iDisappearLeftTime --;
			if(m_iDisappearLeftTime == 0)
			{
				if(m_iNowStandPosition<0 || m_iNowStandPosition>6)
				{
					Debug.LogError("m_iNowStandPosition:"+m_iNowStandPosition);
				}
				// The old slot is freed before a new one near the target is claimed, so the old
				// slot can be chosen again.
				ReleaseAppearPos(m_iNowStandPosition);
				m_iNowStandPosition = GetAppearPos(m_iAttackTarget);
				// With no valid slot, the old one is already free and the body keeps its old
				// place; only the status drops back to normal.
				if(m_iNowStandPosition == -1)
				{
					Debug.LogError("m_iNowStandPosition:"+m_iNowStandPosition + "m_iAttackTarget" + m_iAttackTarget);
					m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
					return;
				}
				m_pFishBodyInfo.transform.localPosition = m_position[m_iNowStandPosition];
				// Faces toward the target seat: 205 when standing right of its centre slot, 155
				// when left, 180 when on it.
				if(m_iNowStandPosition == m_iAttackTarget*2 + 1)
				{
					m_pFishBodyInfo.transform.eulerAngles = new Vector3(0f,205f,0f);
				}
				else if(m_iNowStandPosition == m_iAttackTarget*2 - 1)
				{
					m_pFishBodyInfo.transform.eulerAngles = new Vector3(0f,155f,0f);
				}
				else
				{
					m_pFishBodyInfo.transform.eulerAngles = new Vector3(0f,180f,0f);
				}
				PlayAnimation("appear0");
				m_iAppearLeftTime = m_iAppearMaxTime;
				Debug.Log("m_iAppearLeftTime:"+m_iAppearLeftTime);
				//send noticemsg
				InsideMsgUtil.SendInsideMsg(GREATER_CLAWS_APPEAR,null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}
		}
		else if(m_iAppearLeftTime > 0)
		{
			m_iAppearLeftTime --;
			if(m_iAppearLeftTime == 0)
			{
				PlayAnimation("attack0");
				m_iAttackLeftTime = m_iAttackMaxTime;
				Debug.Log("m_iAttackLeftTime:"+m_iAttackLeftTime);
				//play anim and wait for shot
			}
		}
		else if(m_iAttackLeftTime > 0)
		{
			m_iAttackLeftTime --;
			// Four ticks into the attack, the FISH_ATTACK message goes out with the fish type.
			if(m_iAttackLeftTime == (m_iAttackMaxTime - 4))
			{
				//send attack effect
				InsideMsgUtil.SendInsideMsg(FISH_ATTACK,m_iFishType, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}
			if(m_iShotAttackEffTime == (m_iAttackMaxTime - m_iAttackLeftTime))
			{
				//shot
				ShotBullet();
			}
			// When the attack ends, the fish returns to normal status and standby, which lets the
			// next HandleAttack decide again.
			if(m_iAttackLeftTime == 0)
			{
				m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
				PlayAnimation("standby0");
				m_iStandByLeftTime = m_iStandByMaxTime;
				Debug.Log("m_iStandByLeftTime:"+m_iStandByLeftTime);
			}
		}
	}

	protected override string GetNormalSwimAniName ()
	{
		return "standby0";
	}

	/// <summary>
	/// Takes an idle shot record from the shared pool and fills it from the fire point's world
	/// position and rotation, plus the shot id and display target set by HandleAttack. It then
	/// hands the record back to the container.
	/// </summary>
	void ShotBullet()
	{
		FishShotGeneralInfo shotInfo = BY_GameContain.Instance().GetIdleFishShotGeneral();
		shotInfo.targetPosition = m_goFirePos.transform.position;
		shotInfo.iShotID = m_iShotID;
		shotInfo.iShotType = BY_FishShotContain.GetFishRealShotType(m_iFishType,0);
		shotInfo.position = m_goFirePos.transform.eulerAngles;
		shotInfo.iFishType = m_iFishType;
		shotInfo.iMainID = m_iMainID;
		shotInfo.iSubID = m_iSubID;
		shotInfo.iTarget = m_iAttackTarget;
		shotInfo.fSpeed = 0.7f;
		BY_GameContain.Instance().AddFishShotGeneralInfo(shotInfo);
		Debug.Log("ShotBullet start:" + shotInfo.position + " end:" +shotInfo.targetPosition);
	}

	/// <summary>
	/// Picks a slot for display positions 0 to 3, trying flank slots before the centre; for
	/// example, target 2 tries 3, then 5, then 4. When all are taken it still returns the centre
	/// and logs an error. Any other target gives -1. A returned slot is marked occupied.
	/// </summary>
	static int GetAppearPos(int iAttackTarget)
	{
		int pos = -1;
		if(iAttackTarget == 0)
		{
			if(m_bGreaterClawsAppear[1] == false)
			{
				pos = 1;
			}
			else if(m_bGreaterClawsAppear[0] == false)
			{
				pos = 0;
			}
			else
			{
				pos = 0;
				Debug.LogError("GetAppearPos Wrong:"+pos);
			}
		}
		else if(iAttackTarget == 1)
		{
			if(m_bGreaterClawsAppear[1] == false)
			{
				pos = 1;
			}
			else if(m_bGreaterClawsAppear[3] == false)
			{
				pos = 3;
			}
			else if(m_bGreaterClawsAppear[2] == false)
			{
				pos = 2;
			}
			else
			{
				pos = 2;
				Debug.LogError("GetAppearPos Wrong:"+pos);
			}
		}
		else if(iAttackTarget == 2)
		{
			if(m_bGreaterClawsAppear[3] == false)
			{
				pos = 3;
			}
			else if(m_bGreaterClawsAppear[5] == false)
			{
				pos = 5;
			}
			else if(m_bGreaterClawsAppear[4] == false)
			{
				pos = 4;
			}
			else
			{
				pos = 4;
				Debug.LogError("GetAppearPos Wrong:"+pos);
			}
		}
		else if(iAttackTarget == 3)
		{
			if(m_bGreaterClawsAppear[5] == false)
			{
				pos = 5;
			}
			else if(m_bGreaterClawsAppear[6] == false)
			{
				pos = 6;
			}
			else
			{
				pos = 6;
				Debug.LogError("GetAppearPos Wrong:"+pos);
			}
		}
		if(pos>=0 && pos<=6)
		{
			m_bGreaterClawsAppear[pos] = true;
			for(int i=0;i<6;i++)
			{
				Debug.Log(m_bGreaterClawsAppear[i]);
			}
		}
		else
		{
			Debug.LogError("GetAppearPos Wrong:"+pos);
		}
		return pos;
	}
	/// <summary>
	/// Expects pos in 0 to 6, because the array index is not checked.
	/// </summary>
	static void ReleaseAppearPos(int pos)
	{
		m_bGreaterClawsAppear[pos] = false;
	}

	/// <summary>
	/// Maps the server seat index to a display position. A visible body at or next to that seat's
	/// centre slot turns and attacks at once, clearing the other timers. A hidden body claims a
	/// slot, shows itself and starts the appear phase.
	/// </summary>
	protected override void HandleAttack (int iTarget,int iShotId,int iShotType)
	{
		m_iAttackTarget = (GDUtil.tableItem.m_ArrSPlayers[iTarget] as BY_GamePlayerNode).m_iDisplayPos;
		m_iShotID = iShotId;
		Debug.Log("BY_GreaterClaws HandleAttack target:"+m_iAttackTarget + " iShotId" +iShotId);

		//play feixingluodan anim /effect and shotbullet;
		if(m_pFishBodyInfo.activeSelf)
		{
			if(m_iNowStandPosition == m_iAttackTarget*2 + 1)
			{
				m_pFishBodyInfo.transform.eulerAngles = new Vector3(0f,205f,0f);
				PlayAnimation("attack0");
				m_iAttackLeftTime = m_iAttackMaxTime;
			}
			else if(m_iNowStandPosition == m_iAttackTarget*2 - 1)
			{
				m_pFishBodyInfo.transform.eulerAngles = new Vector3(0f,155f,0f);
				PlayAnimation("attack0");
				m_iAttackLeftTime = m_iAttackMaxTime;
			}
			else if(m_iNowStandPosition == m_iAttackTarget*2 )
			{
				m_pFishBodyInfo.transform.eulerAngles = new Vector3(0f,180f,0f);
				PlayAnimation("attack0");
				m_iAttackLeftTime = m_iAttackMaxTime;
			}
			else
			{
				// Standby means idle in the wrong slot, so the claws start to disappear. If a
				// disappear is already running, the new target is used when it ends.
				if(m_iStandByLeftTime > 0)
				{
					PlayAnimation("disappear0");
					m_iStandByLeftTime = 0;
					m_iDisappearLeftTime = m_iDisappearMaxTime;
				}
				else if(m_iDisappearLeftTime > 0)
				{
					
				}
				else
				{
					Debug.Log("HandleAttack Error 3");
				}
				return;
			}
			Debug.Log("m_iAttackLeftTime:"+m_iAttackLeftTime);
			m_iDisappearLeftTime = 0;
			m_iAppearLeftTime = 0;
			m_iStandByLeftTime = 0;
		}
		else
		{
			m_iNowStandPosition = GetAppearPos(m_iAttackTarget);
			Debug.Log("getOut!");
			if(m_iNowStandPosition == -1)
			{
				Debug.LogError("2m_iNowStandPosition:"+m_iNowStandPosition + "m_iAttackTarget" + m_iAttackTarget);
				m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
				return;
			}
			m_pFishBodyInfo.SetActive(true);
			m_pFishBodyInfo.transform.localPosition = m_position[m_iNowStandPosition];
			// Same facing rule as AttackUpdate, using greater or less than the centre slot.
			if(m_iNowStandPosition > m_iAttackTarget * 2)
			{
				m_pFishBodyInfo.transform.eulerAngles = new Vector3(0f,205f,0f);
			}
			else if(m_iNowStandPosition < m_iAttackTarget * 2)
			{
				m_pFishBodyInfo.transform.eulerAngles = new Vector3(0f,155f,0f);
			}
			else
			{
				m_pFishBodyInfo.transform.eulerAngles = new Vector3(0f,180f,0f);
			}
			PlayAnimation("appear0");
			
			m_iAppearLeftTime = m_iAppearMaxTime;
			
			m_iDisappearLeftTime = 0;
			m_iStandByLeftTime = 0;
			//send noticemsg
			InsideMsgUtil.SendInsideMsg(GREATER_CLAWS_APPEAR,null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
		}
	}

	/// <summary>
	/// Clears the cached animation lengths and frees all seven slots, so the next SetFishInfo
	/// measures again and no slot stays marked.
	/// </summary>
	public static void InitFishStaticData()
	{
		m_iDisappearMaxTime = -1;
		m_iAppearMaxTime = -1;
		m_iAttackMaxTime = -1;
		for(int i=0;i<7;i++)
		{
			m_bGreaterClawsAppear[i] = false;
		}
	}
}
}
