/*
 * Drives a large boss-type fish that can turn violent and fire shots at a player's gun.
 * SetFishInfo builds the fire point, the violent animation and the violent effect once per
 * instance, and caches the attack length per fish type. AddSpeStatus starts the violent state
 * through BecomeViolent; VoilentUpdate then counts it down, swaps in the violent texture and
 * returns the fish to normal. HandleAttack aims at a seat and starts the attack animation, and
 * AttackUpdate fires one shot through ShotBullet partway through, ending the attack when the
 * cached length runs out. Destory puts back the texture saved at setup, since the violent phase
 * replaces it on the material.
 */
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;

//boss鱼
public class BY_GaintAttackFish : BY_FishBase
{
    public const string FISH_VIOLENT = "FishViolent";
    protected uint m_iVoilentCurTime = 0;
    protected GameObject m_oVoilentEffect = null;
    protected int m_iAttackTimes = 0;
    //射击出现的时间
    protected int m_iShotAppearTime = 0;
    //攻击的目标
    protected int m_iAttackTarget = 0;
    //攻击子弹
    protected int m_iShotID = 0;
    protected int m_iShotType = 0;
    //攻击目标位置
    protected Vector3 m_v3AttackTarget = new Vector3();
    //发射位置
    protected GameObject m_goFirePos = null;
    /// <summary>
    /// Number of VoilentUpdate calls the violent effect plays before the texture swap. The swap
    /// happens on the 24th call, when the counter first exceeds 23.
    /// </summary>
    protected uint m_iVoilentTotalTime = 23;
    protected Texture m_oraignTexture = null;
    protected Animation m_kaungbaoAni = null;
    //fazhen特效
    protected GameObject m_goKuangBaoFaZhenEff = null;
    protected GameObject m_goFaZhenEff = null;

    /// <summary>
    /// Gun positions indexed by a player's display position 0 to 3. GetAttackTarget uses them as
    /// the attack target.
    /// </summary>
    public static Vector3[] m_AttackGunPos = new Vector3[] { new Vector3(-4.87f, -103, -3), new Vector3(-1.6f, -103, -3), new Vector3(1.6f, -103, -3), new Vector3(4.87f, -103, -3) };
    public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
    {
        if (!base.SetFishInfo(fishGeneralInfo))
            return false;
        m_iVoilentCurTime = 0;
        // Saved so Destory can restore it after VoilentUpdate replaces the material texture.
        m_oraignTexture = m_fishRender.material.mainTexture;
        // AttackUpdate fires the shot on exactly the 15th update of an attack.
        m_iShotAppearTime = 15;
        // The null checks mean these objects are created only on the first setup of an instance
        // and reused when it is set up again.
        if (m_goFirePos == null)
        {
            m_goFirePos = new GameObject("bulletPos");
            m_goFirePos.transform.parent = m_pFishBodyInfo.transform;
            // The fire point is a child of the fish body, so it follows the fish. The base
            // GetShotStartPos puts it at the body's origin.
            m_goFirePos.transform.localPosition = GetShotStartPos(false);
        }
        if (m_kaungbaoAni == null)
        {
            m_kaungbaoAni = m_pFishBodyInfo.AddComponent<Animation>();
            AnimationClip clip = GameObject.Instantiate(AssetUtil.GetAsset(0, "Game/fish/anim/eff_fish_kuangbao")) as AnimationClip;
            m_kaungbaoAni.AddClip(clip, "eff_fish_kuangbao");
            m_kaungbaoAni.Stop();
        }
        if (m_oVoilentEffect == null)
        {
            m_oVoilentEffect = GameObject.Instantiate(AssetUtil.GetAsset(0, "Game/effect/fish/prefab/eff_kuangbao")) as GameObject;
            // Parented to the body's parent, not the body itself, so BecomeViolent copies the
            // body's local position to place it.
            m_oVoilentEffect.transform.parent = m_pFishBodyInfo.transform.parent;
            m_oVoilentEffect.SetActive(false);
            m_oVoilentEffect.transform.rotation = Quaternion.Euler(Vector3.zero);
        }
        if (m_goFaZhenEff == null)
        {
            Transform transform = m_pFishBodyInfo.transform.Find("eff_fish_fazhen");
            if (transform != null)
                m_goFaZhenEff = transform.gameObject;
        }
        // The eff_fish_fazhen effect is shown on every setup and hidden again in HandleDead. The
        // eff_fish_fazhen_kb effect stays hidden until VoilentUpdate finishes.
        if (m_goFaZhenEff != null)
            m_goFaZhenEff.SetActive(true);
        if (m_goKuangBaoFaZhenEff == null)
        {
            Transform transform = m_pFishBodyInfo.transform.Find("eff_fish_fazhen_kb");
            if (transform != null)
                m_goKuangBaoFaZhenEff = transform.gameObject;
        }
        if (m_goKuangBaoFaZhenEff != null)
            m_goKuangBaoFaZhenEff.SetActive(false);
        // The attack length is cached once per fish type in a shared dictionary and read by
        // AttackUpdate. With an Animation component, a clip of length 1.5 gives (int)(1.5*20+0.5)
        // = 30 updates. Otherwise an animation time of 1.5 gives 1.5*1000/50*2 = 60.
        if (!BY_FishContain.m_iAttackTimeMax.ContainsKey(m_iFishType))
        {
            if (m_pAnimation != null)
                BY_FishContain.m_iAttackTimeMax[m_iFishType] = (int)(m_pAnimation.GetClip("attack0").length * 20 + 0.5f);
            else
                BY_FishContain.m_iAttackTimeMax[m_iFishType] = (int)(BY_FishContain.m_animManage.GetAnimTime(m_iFishType, "attack0") * 1000 / 50f * 2);
        }
        return true;
    }

    public override void AddSpeStatus(BY_GameGlobalParam.FishSpeStatus speStatus)
    {
        Debug.Log("AddSpeStatus sta:" + speStatus);
        // Only the violent status is handled here; every other status goes to the base class.
        if (speStatus == BY_GameGlobalParam.FishSpeStatus.VIOLENT_FISH_STATUS)
        {
            m_fishStatus = FishStatus.VIOLENT_FISH_STATUS;
            BecomeViolent();
        }
        else
            base.AddSpeStatus(speStatus);
    }

    protected override void NormalUpdate()
    {
        base.NormalUpdate();
        // Hides a violent effect that is still showing once the fish is back in normal updates.
        if (m_oVoilentEffect.activeSelf)
        {
            m_oVoilentEffect.SetActive(false);
            m_kaungbaoAni.Stop();
        }
    }

    public virtual void BecomeViolent()
    {
        m_oVoilentEffect.transform.localPosition = m_pFishBodyInfo.transform.localPosition;
        // Turning the effect off and then on restarts it, even if it was already active.
        m_oVoilentEffect.SetActive(false);
        m_oVoilentEffect.SetActive(true);
        // Resets the countdown, so a second violent status during the first one starts the full
        // duration again.
        m_iVoilentCurTime = 0;
        m_kaungbaoAni.Stop();
        m_kaungbaoAni.Play("eff_fish_kuangbao");
        InsideMsgUtil.SendInsideMsg(FISH_VIOLENT, null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
    }

    protected override void VoilentUpdate()
    {
        // Counts one step per call. HandlePauseUpdate also calls this, so the countdown keeps
        // running while paused.
        m_iVoilentCurTime++;
        if (m_iVoilentCurTime > m_iVoilentTotalTime)
        {
            m_fishRender.material.mainTexture = GetViolentTexture();
            if (m_goKuangBaoFaZhenEff != null)
                m_goKuangBaoFaZhenEff.SetActive(true);
            m_oVoilentEffect.SetActive(false);
            m_kaungbaoAni.Stop();
            m_iVoilentCurTime = 0;
            m_fishStatus = FishStatus.NORMAL_FISH_STATUS;

            // This one fish type is scaled to 1.1 after turning violent; all others are scaled to
            // 1.2.
            if (m_iFishType == (int)Happy_BuYu.GlobalVO.BY_FishCommon.FishType.BaiSeHaiSuLao)
            {
                m_pFishBodyInfo.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            }
            else
            {
                m_pFishBodyInfo.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            }
            PlayAnimation("swim0");
        }
    }

    public virtual Texture2D GetViolentTexture()
    {
        // Loads the asset named after the fish type with a "_2" suffix and returns an instantiated
        // copy.
        string strPath = "Game/fish/Texture/" + m_iFishType + "_2";
        return GameObject.Instantiate(AssetUtil.GetAsset(0, strPath)) as Texture2D;
    }

    protected override void HandlePauseUpdate()
    {
        // While paused, only the violent countdown advances; every other state stands still.
        if (m_fishStatus == FishStatus.VIOLENT_FISH_STATUS)
        {
            VoilentUpdate();
        }
    }

    public virtual Vector3 GetShotStartPos(bool violent)
    {
        // Subclasses override this to move the fire point. Setup passes false.
        return new Vector3(0, 0, 0);
    }

    protected override void HandleAttack(int iTarget, int iShotId, int iShotType)
    {
        // Converts the seat index into a gun position and stores the display position in
        // m_iAttackTarget for ShotBullet.
        m_v3AttackTarget = GetAttackTarget(iTarget, ref m_iAttackTarget);
        m_pFishBodyInfo.transform.LookAt(m_v3AttackTarget);
        PlayAnimation("attack0");
        // Resets the counter that AttackUpdate uses both for the shot timing and for ending the
        // attack.
        m_iAttackTimes = 0;
        m_iShotID = iShotId;
    }

    protected override void AttackUpdate()
    {
        m_iAttackTimes++;
        if (m_iAttackTimes == m_iShotAppearTime)
        {
            ShotBullet();
        }
        // Ends the attack once the per-type length cached in SetFishInfo is reached, e.g. 30
        // updates for a clip of length 1.5.
        if (m_iAttackTimes >= BY_FishContain.m_iAttackTimeMax[m_iFishType])
        {
            m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
            PlayAnimation("swim0");
        }
    }

    protected virtual void ShotBullet()
    {
        // Fills an idle shot record from the container with the target and the fire point's world
        // position, then hands it back to the container.
        FishShotGeneralInfo fishShotGeneralInfo = BY_GameContain.Instance().GetIdleFishShotGeneral();
        fishShotGeneralInfo.targetPosition = m_v3AttackTarget;
        fishShotGeneralInfo.iShotID = m_iShotID;
        fishShotGeneralInfo.iShotType = BY_FishShotContain.GetFishRealShotType(m_iFishType, m_iShotType);
        fishShotGeneralInfo.position = m_goFirePos.transform.position;
        fishShotGeneralInfo.iFishType = m_iFishType;
        fishShotGeneralInfo.iMainID = m_iMainID;
        fishShotGeneralInfo.iSubID = m_iSubID;
        fishShotGeneralInfo.iTarget = m_iAttackTarget;
        BY_GameContain.Instance().AddFishShotGeneralInfo(fishShotGeneralInfo);
    }

    public virtual Vector3 GetAttackTarget(int target, ref int index)
    {
        // The target is a seat index into the player array. That player's display position picks
        // one of the four m_AttackGunPos entries and is also written back through index.
        index = ((BY_GamePlayerNode)GDUtil.tableItem.m_ArrSPlayers[target]).m_iDisplayPos;
        return m_AttackGunPos[index];
    }

    protected override void Destory()
    {
        // Puts back the texture saved in SetFishInfo before the base teardown runs.
        m_fishRender.material.mainTexture = m_oraignTexture;
        m_oraignTexture = null;
        base.Destory();
    }

    protected override void HandleDead(bool bMan, int iExtraMoney)
    {
        base.HandleDead(bMan, iExtraMoney);
        // Hidden after the base death handling; SetFishInfo shows it again when the fish is set up
        // anew.
        if (m_goFaZhenEff != null) m_goFaZhenEff.SetActive(false);
    }
}
