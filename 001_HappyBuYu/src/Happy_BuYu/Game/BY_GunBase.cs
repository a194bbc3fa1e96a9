/*
 * Drives one seat's cannon in the fishing game: Init takes the gun body and base from the pooled
 * BY_GameContain, places them for the display seat and attaches effect objects. An external caller
 * must run UpdateGun once per tick to move m_status through its frame-counted phases: ENTER,
 * CHANGE_GUN and ATTACK each fall back to NORMAL after a set number of calls. For every seat, Fire
 * turns the table's last shot record into a visual shot. For the local player only, Update reads
 * the mouse. It either sends shot requests through FireSendMsg, gated by CanShot, or, while the
 * robot fish card status is active, locks onto a fish that AutoAttack then fires at repeatedly.
 * Equipment statuses are kept as spawned effect objects in m_dicStatus, and some of them change
 * shooting behaviour.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using Common.Panel;
using PokerUtil;
using PokerCommon.Util;
using Happy_BuYu.Common;


namespace Happy_BuYu.Game
{

    /// <summary>
    /// Implements IMyTweenCallBack because AutoAttackFish passes this component as the aim tween's
    /// "myoncomplete" target, and DoTweenCallBack then starts the endless aim spin.
    /// </summary>
    public class BY_GunBase : MonoBehaviour ,IMyTweenCallBack
    {
        /// <summary>
        /// Inside-message key that UpdateGun sends, with m_iPos as payload, when the entry wait
        /// ends.
        /// </summary>
        public const string ENTER_FINALY = "enterFinaly";
        /// <summary>
        /// Inside-message key that Destroy sends, carrying m_iDisplayPos, so listeners can release
        /// that display seat.
        /// </summary>
        public const string REMOVE_GUN_DISPLAY_POS = "removeGunDisplayPos";

        /// <summary>
        /// Within this class m_status is only ever set to ENTER, NORMAL, CHANGE_GUN, ATTACK or
        /// DESTROY. CanShot passes only in NORMAL, and Fire plays the recoil only in NORMAL or
        /// ATTACK.
        /// </summary>
        public enum GunStatus
        {
            ENTER,
            NORMAL,
            CHANGE_GUN,
            ATTACK,
            DESTROY,
            // gun statuses from the server (BY_GameGlobalParam.GunStatus)
            DIE = (int)BY_GameGlobalParam.GunStatus.GUNBASE_DIZZY_STATUS,
            FROZEN = (int)BY_GameGlobalParam.GunStatus.GUNBASE_FRONST_STATUS,
        }

        /// <summary>
        /// Default gun base prefab, used when GetGunBaseKey finds no active fashion base skin for
        /// the seat.
        /// </summary>
        public const string GUN_BASE_KEY = "Game/gunBase/prefab/gunBase1";

        //是否是自己
        protected bool m_bSelf = false;
        //当前炮台等级
        protected int m_iGunLevel;
        //炮台座号
        protected int m_iPos = 0;
        //界面显示座号
        protected int m_iDisplayPos = 0;
        //当前开炮的MainID
        protected int m_iNowShotMainID;
        //按下鼠标
        protected bool m_bDown = false;

        /// <summary>
        /// Set by AddStatus for ADD_SPEC_BARREL and copied into every shot Fire spawns as bViolent.
        /// </summary>
        protected bool m_bViolent = false;

        //批量转身体
        protected GameObject m_parentObj;

        //炮台组件
        protected GameObject m_gunBody = null;
        //炮座本身
        protected GameObject m_gunBaseBody = null;
        //炮发射点
        protected GameObject fire = null;
        /// <summary>
        /// World position of the gun body, captured in ChangeSeat. FireSendMsg measures both the
        /// aim angle and the super gun distance from this point.
        /// </summary>
        protected Vector3 m_gunPos = new Vector3();
        //状态
        protected GunStatus m_status = GunStatus.ENTER;
        //位置特效
        protected GameObject m_weizhiEff;
        //要锁定的鱼
        protected BY_FishBase m_aimFishBase = null;

        protected int m_iPlaneID = 1;
        /// <summary>
        /// Pool keys the body and base were taken under; Destroy and ChangeGunLevel hand objects
        /// back under the same key.
        /// </summary>
        protected string m_gunBodyKey = string.Empty;
        protected string m_gunBaseBodyKey = string.Empty;

        /// <summary>
        /// Maps shot ID to the exact float angle from FireSendMsg. The server only receives the
        /// truncated integer (37.8 is sent as 37), so Fire uses the stored 37.8 for the local
        /// player's own shots.
        /// </summary>
        protected Dictionary<int, float> m_dicShotAngle = new Dictionary<int, float>();

        protected Vector3 m_gunStatusOffset = new Vector3(-0.05f, -0.300f, 0.090f);

        /// <summary>
        /// Status code to spawned effect object. Each code may appear once: AddStatus uses
        /// Dictionary.Add, which throws on a repeated key, so RemoveStatus must run before the same
        /// code is added again.
        /// </summary>
        protected Dictionary<int, GameObject> m_dicStatus = new Dictionary<int, GameObject>();

        //炮座位置偏移
        protected Vector3 m_gunBaseOffset = new Vector3(0.0f, 0.335f, -0.09f);

        //锁定时的准星
        private GameObject m_aim = null;
        //开炮按钮特效
        private GameObject m_pressBtn = null;
        //准星原始大小
        private Vector3 m_orignAimCtrolScale = new Vector3();

        //锁定UI的菜单
        private GameObject m_selectPanel = null;

        /// <summary>
        /// Reused screen position for AutoAttack. Only x and y are overwritten, and z stays 0.
        /// </summary>
        public Vector3 m_autoAttackPos = new Vector3(600, 600, 0);

        /// <summary>
        /// Animation found under the current gun body. It must be fetched again after every body
        /// swap because the old body goes back to the pool.
        /// </summary>
        public Animation m_pAniInfo = null;

        //进入的时候等待的帧数
        static public int m_iEnterTime = 0;
        //当前进入的帧数
        public int m_iCurEnterTime = 0;
        //换炮的时候等待的帧数
        static public int m_iChangeGunTime = 6;
        //当前换炮的帧数
        public int m_iCurChangeGunTime = 0;
        //攻击时等待的帧数
        static public int m_iAttackTime = 0;
        //当前攻击的帧数
        public int m_iCurAttackTime = 0;

        /// <summary>
        /// Level requested by ChangeGun, applied only on the third change tick by ChangeGunLevel.
        /// </summary>
        private int m_iTempGunLevel;

        static public Dictionary<int, Vector2> m_dicGunLevelOffset = new Dictionary<int, Vector2>();

        /// <summary>
        /// Effect children of the gun body, rebound by AppointExtraView. Their AutoDisappear
        /// lifetimes are 0.2 s for fire, 0.5 s for change and 1.5 s for seat entry.
        /// </summary>
        private GameObject m_changeGunEff;
        private GameObject m_ruzuoGunEff;
        /// <summary>
        /// Shown only by ChangeGunLevel when the new level is 99 or more. Init creates it hidden.
        /// </summary>
        private GameObject m_gunEff99;
        private GameObject m_fireEff;

        private AutoDisappear m_autoDisappear;
        private AutoDisappear m_autoruzuoDisappear;
        private AutoDisappear m_autofireDisappear;

        /// <summary>
        /// True while the ROBOT_FISH_CARD status is active on the local gun. It switches
        /// JudgeAttack from direct firing to fish locking.
        /// </summary>
        protected bool m_bAutoAttackCard = false;

        /// <summary>
        /// True while AutoAttack is scheduled with InvokeRepeating. It prevents a second schedule
        /// and tells cancel paths to call CancelInvoke.
        /// </summary>
        protected bool m_bAutoAttackOn = false;

        //个人特性
        #region
        protected float m_distance = 0;
        #endregion

        /// <summary>
        /// Must run before any other method, since every later call uses m_gunBody, m_gunBaseBody
        /// and the effect references set here.
        /// </summary>
        virtual public void Init(int iGunLevel, bool bSelf, int iPos, int iDisplayPos, GameObject parentObj)
        {
            m_bSelf = bSelf;
            m_iPos = iPos;
            m_iGunLevel = iGunLevel;
            m_iDisplayPos = iDisplayPos;
            m_parentObj = parentObj;
            //创建view
            if (m_gunBody == null)
            {
                // The prefab key depends on m_iPos and the player's skins, so m_iPos is assigned
                // first.
                m_gunBodyKey = GetGunKey(m_iGunLevel);
                m_gunBody = BY_GameContain.Instance().GetGameObject(m_gunBodyKey);
                m_gunBody.transform.parent = parentObj.transform;
                m_gunBody.transform.localScale = new Vector3(1, 1, 1);
            }

            if (m_gunBaseBody == null)
            {
                m_gunBaseBodyKey = GetGunBaseKey();
                m_gunBaseBody = BY_GameContain.Instance().GetGameObject(m_gunBaseBodyKey);
                m_gunBaseBody.transform.parent = parentObj.transform;
            }

            // AppointExtraView must come before ChangeSeat, because ChangeSeat restarts
            // m_ruzuoGunEff and its AutoDisappear, which are bound here.
            AppointExtraView();
            ChangeSeat(m_iDisplayPos);
            // May raise m_iGunLevel to the table minimum before the label is written.
            ChangeGunNum();

            if (m_bSelf)
            {
                // The lock aim and the press marker exist only for the local player and are
                // parented under the scene object named BY_SelectPanel, so they live in that UI
                // space.
                m_aim = AssetUtil.GetAsset(0, "Game/uieffect/prefab/baiozhi_suoding") as GameObject;
                m_selectPanel = GameObject.Find("BY_SelectPanel");
                m_aim.transform.parent = m_selectPanel.transform;
                m_orignAimCtrolScale = m_aim.transform.localScale;
                m_orignAimCtrolScale.x = 360;
                m_orignAimCtrolScale.y = m_orignAimCtrolScale.x;
                m_orignAimCtrolScale.z = m_orignAimCtrolScale.x;
                m_aim.transform.localScale = m_orignAimCtrolScale;

                m_pressBtn = AssetUtil.GetAsset(0, "Game/uieffect/prefab/baiozhi_zidangmiaozhun") as GameObject;
                m_pressBtn.transform.parent = m_selectPanel.transform;
                // On the Windows player and editor the press marker is scaled to 360 / 2.2, about
                // 163.6; other platforms keep the prefab's scale.
                if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
                {
                    m_pressBtn.transform.localScale = Vector3.one * 360 / 2.2f;
                }
            }

            if (m_bSelf)
            {
                // Seat marker, with different prefabs for self and others. It sits 0.4 units back
                // in z, and ChangeSeat reapplies the same offset.
                m_weizhiEff = Instantiate(AssetUtil.GetAsset(0, "Game/effect/gun/prefab/eff_guninfo_weizhi")) as GameObject;
            }
            else
            {
                m_weizhiEff = Instantiate(AssetUtil.GetAsset(0, "Game/effect/gun/prefab/eff_guninfo_weizhi_other")) as GameObject;
            }
            m_weizhiEff.transform.parent = m_gunBody.transform.parent;
            m_weizhiEff.transform.position = m_gunBody.transform.position - new Vector3(0, 0, 0.4f);
            m_weizhiEff.name = "m_weizhiEff";
            m_weizhiEff.SetActive(true);

            // Placed 0.8 units forward in z from the gun; ChangeSeat keeps that offset.
            m_gunEff99 = Instantiate(AssetUtil.GetAsset(0, "Game/effect/gun/prefab/eff_guninfo_99")) as GameObject;
            m_gunEff99.transform.parent = m_gunBody.transform.parent;
            m_gunEff99.transform.position = m_gunBody.transform.position + new Vector3(0, 0, 0.8f);
            m_gunEff99.name = "m_gunEff9";
            m_gunEff99.SetActive(false);

            // Stopped so the gun rests until UpdateGun ends the entry phase.
            m_pAniInfo = m_gunBody.transform.GetComponentInChildren<Animation>();
            m_pAniInfo.Stop();

            m_status = GunStatus.ENTER;

            // Static, so only the first gun initialised with a zero value sets the shared attack
            // wait.
            if (m_iAttackTime == 0)
            {
                m_iAttackTime = 4;
            }
            m_iCurAttackTime = 0;
        }

        /// <summary>
        /// Looks up the children "fire", "m_fireEff", "m_changeGunEff" and "m_ruzuoGunEff" directly
        /// under the current gun body. It adds AutoDisappear where absent, sets each lifetime,
        /// resets it and hides the effect. It must run again after every body swap because the old
        /// references point at the pooled object.
        /// </summary>
        private void AppointExtraView()
        {
            Transform obj = m_gunBody.transform.FindChild("fire");
            fire = obj.gameObject;

            Transform objAni_1 = m_gunBody.transform.FindChild("m_fireEff");
            m_fireEff = objAni_1.gameObject;
            m_autofireDisappear = objAni_1.GetComponent<AutoDisappear>();
            if (m_autofireDisappear == null)
            {
                m_autofireDisappear = m_fireEff.AddComponent<AutoDisappear>();
            }
            m_autofireDisappear.fLife = 0.2f;
            m_autofireDisappear.Rest();
            m_fireEff.SetActive(false);

            Transform objAni_4 = m_gunBody.transform.FindChild("m_changeGunEff");
            m_changeGunEff = objAni_4.gameObject;
            m_autoDisappear = m_changeGunEff.GetComponent<AutoDisappear>();
            if (m_autoDisappear == null)
            {
                m_autoDisappear = m_changeGunEff.AddComponent<AutoDisappear>();
            }
            m_autoDisappear.fLife = 0.5f;
            m_autoDisappear.Rest();
            m_changeGunEff.SetActive(false);

            Transform objAni_5 = m_gunBody.transform.FindChild("m_ruzuoGunEff");
            m_ruzuoGunEff = objAni_5.gameObject;
            m_autoruzuoDisappear = m_ruzuoGunEff.GetComponent<AutoDisappear>();
            if (m_autoruzuoDisappear == null)
            {
                m_autoruzuoDisappear = m_ruzuoGunEff.AddComponent<AutoDisappear>();
            }
            m_autoruzuoDisappear.fLife = 1.5f;
            m_autoruzuoDisappear.Rest();
            m_ruzuoGunEff.SetActive(false);
        }

        /// <summary>
        /// Maps a gun level to the shot net level that selects the level-based gun prefab in
        /// GetGunKey.
        /// </summary>
        private int GetGunType(int iGunLevel)
        {
            return BY_GunProfiles.GetGunShotNetLevel(iGunLevel);
        }

        /// <summary>
        /// Clears the entry counter and shows the body.
        /// </summary>
        private void DelayPlay()
        {
            m_iCurEnterTime = 0;
            m_gunBody.SetActive(true);
        }

        /// <summary>
        /// Sends the seat release while m_iDisplayPos is still set, then tears down status effects
        /// and returns pooled parts.
        /// </summary>
        virtual public void Destroy()
        {
            InsideMsgUtil.SendInsideMsg(REMOVE_GUN_DISPLAY_POS, m_iDisplayPos, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            foreach (KeyValuePair<int, GameObject> pair in m_dicStatus)
            {
                Destroy(pair.Value);
            }
            m_dicStatus.Clear();

            if (m_gunBody != null)
            {
                // Scale is reset to 1 because a change sequence may have left the body at 0.6 or
                // 0.3 when it goes back to the pool.
                m_gunBody.transform.localScale = new Vector3(1, 1, 1);
                BY_GameContain.Instance().ReturnGameObject(m_gunBodyKey, m_gunBody);
                m_gunBodyKey = string.Empty;
                m_gunBody = null;
            }

            if (m_gunBaseBody != null)
            {
                BY_GameContain.Instance().ReturnGameObject(m_gunBaseBodyKey, m_gunBaseBody);
                m_gunBaseBody = null;
            }

            if (m_weizhiEff != null)
            {
                Destroy(m_weizhiEff);
                m_weizhiEff = null;
            }

            if (m_gunEff99 != null)
            {
                Destroy(m_gunEff99);
                m_gunEff99 = null;
            }

            // DESTROY matches no branch in UpdateGun and fails CanShot, so the gun stops advancing
            // and shooting.
            m_status = GunStatus.DESTROY;
        }

        /// <summary>
        /// Spawns the visual shot for the table's last base shot, for any seat. The body turns to
        /// the shot angle in every status, but recoil plays only in NORMAL or ATTACK.
        /// </summary>
        virtual public void Fire(bool bSpe)
        {
            LogicShotInfo lastBaseShot = (GDUtil.tableItem as BY_GameTableItem).m_lastBaseShot;
            float fAngleValue = lastBaseShot.fAngleValue;
            // Own shots use the float angle stored by FireSendMsg. Other seats, or IDs not stored,
            // use the server's value.
            if (m_bSelf && m_dicShotAngle.ContainsKey(lastBaseShot.iShotID))
            {
                fAngleValue = m_dicShotAngle[lastBaseShot.iShotID];
            }
            m_gunBody.transform.localRotation = Quaternion.Euler(new Vector3(0, fAngleValue, 0));
            if (m_status == GunStatus.NORMAL || m_status == GunStatus.ATTACK)
            {
                // Resetting the counter restarts the ATTACK phase, so rapid shots keep the gun in
                // ATTACK until four quiet UpdateGun calls pass.
                m_iCurAttackTime = 0;
                m_status = GunStatus.ATTACK;
                m_pAniInfo.Play("Take 001");

                // Turning the effect off and on again restarts it even if it is still showing from
                // the previous shot.
                m_fireEff.gameObject.SetActive(false);
                m_fireEff.gameObject.SetActive(true);
                m_autofireDisappear.Rest();
                m_autofireDisappear.enabled = true;

                m_gunBody.transform.localScale = new Vector3(1, 1, 1);
            }
            // Takes an idle record from the container's pool, fills it, and hands it back through
            // AddShotGeneral.
            ShotGeneralInfo data = BY_GameContain.Instance().GetIdleShotGeneral();
            data.position = fire.transform.position;
            data.iShotLevel = m_iGunLevel;
            data.iPos = lastBaseShot.iPos;
            data.fAngle = fAngleValue;
            data.iBetValue = (GDUtil.tableItem as BY_GameTableItem).m_iBetValue;
            data.iShotID = lastBaseShot.iShotID;
            data.shotType = BY_RoomContain.Instance().SHOT_TYPE;
            data.bViolent = m_bViolent;
            data.uiAimFishMainID = lastBaseShot.uiAimFishMainID;
            data.uiAimFishSubID = lastBaseShot.uiAimFishSubID;
            // Levels 99 and above become super shots. For the local player the distance measured
            // in FireSendMsg is stored under the shot ID.
            if (data.iShotLevel >= 99)
            {
                data.shotType = BY_GameGlobalParam.ShotClassType.SHOT_SUPER;
                if (m_bSelf)
                {
                    BY_GamePlayerNode node = GDUtil.myPlay as BY_GamePlayerNode;
                    node.m_dicSuperGunPos[lastBaseShot.iShotID] = m_distance;
                }
            }

            BY_GameContain.Instance().AddShotGeneral(data);

        }

        /// <summary>
        /// Auto-lock choice for the robot fish card, local player only. An on-screen coin-type fish
        /// (83, 84, 216) wins over everything, and the last one in the list is used. Otherwise it
        /// takes the on-screen fish with the highest gold strictly above 10; for example, visible
        /// gold values 12, 30 and 20 give 30.
        /// </summary>
        private void SelectAFishToLock()
        {
            if (!m_bSelf)
            {
                return;
            }
            List<BY_FishBase> fishs = BY_GameContain.Instance().GetFishs();
            BY_FishBase fish = null;
            int iMinGold = 10;
            BY_FishBase FishCoin = null;
            foreach (BY_FishBase temp in fishs)
            {
                //破穿没有木桶鱼
                if (temp.m_iFishType == 78 || temp.m_iFishType == 1002)
                {
                    BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
                    if (playerNode.WhichDisplayFun(BY_EquipmentProfiles.EQUIPMENT_TYPE.ADD_SPEC_SCREW) == -1)
                    {
                        continue;
                    }
                }
                //进阶状态的鱼不锁定
                if (temp.m_fishStatus == BY_FishBase.FishStatus.DEAD_FISH_STATUS || temp.m_fishStatus == BY_FishBase.FishStatus.FISH_DESTROY_STATUS || temp.m_fishStatus == BY_FishBase.FishStatus.FISH_OUT_BOARD_STATUS)
                {
                    continue;
                }

                // A coin-type fish whose gold exceeds the running maximum takes this gold branch,
                // not the coin branch below.
                if (temp.m_iGold > iMinGold)
                {
                    Vector3 temp2 = GetFishWorldToScreenPoint(temp.m_iFishType, temp.m_pFishBodyInfo.transform.position);
                    BY_GlobalMethod.WorldPosToNGUIPos(ref temp2);
                    float fX = temp2.x;
                    float fY = temp2.y;
                    // NGUI coordinates are centred, so this box is a 1200 by 720 area around the
                    // screen centre.
                    if (fX > -600 && fX < 600 && fY > -360 && fY < 360)
                    {
                        iMinGold = temp.m_iGold;
                        fish = temp;
                    }
                }
                else if (temp.m_iFishType == 83 || temp.m_iFishType == 84 || temp.m_iFishType == 216)
                {
                    Vector3 temp2 = GetFishWorldToScreenPoint(temp.m_iFishType, temp.m_pFishBodyInfo.transform.position);
                    BY_GlobalMethod.WorldPosToNGUIPos(ref temp2);
                    float fX = temp2.x;
                    float fY = temp2.y;
                    if (fX > -600 && fX < 600 && fY > -360 && fY < 360)
                    {
                        FishCoin = temp;
                    }
                }
            }
            if (FishCoin != null)
            {
                AutoAttackFish(FishCoin);
            }
            else if (fish != null)
            {
                AutoAttackFish(fish);
            }
        }

        /// <summary>
        /// Sets any behaviour flag first, then spawns the status effect. If the effect asset is
        /// missing, it returns without recording the code in m_dicStatus.
        /// </summary>
        virtual public void AddStatus(int iStatus)
        {
            BY_GameGlobalParam globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            if (iStatus == (int)BY_EquipmentProfiles.EQUIPMENT_TYPE.ADD_SPEC_BARREL)
            {
                m_bViolent = true;
            }
            else if (iStatus == (int)BY_EquipmentProfiles.EQUIPMENT_TYPE.ROBOT_FISH_CARD)
            {
                if (m_bSelf)
                {
                    m_bAutoAttackCard = true;
                    // The card starts locking immediately instead of waiting for the next click.
                    SelectAFishToLock();
                }
            }
            Object gunStatus = AssetUtil.GetAsset(0, "Game/effect/gunStatus/prefab/gun_status_" + globalParams.GetDisplayStatus(iStatus));
            if (gunStatus == null)
            {
                return;
            }
            GameObject objStatus = Instantiate(gunStatus) as GameObject;
            objStatus.transform.parent = m_gunBody.transform.parent;
            objStatus.transform.position = m_gunBody.transform.position;
            objStatus.SetActive(true);
            m_dicStatus.Add(iStatus, objStatus);
            // Effects that display over the gun are lifted one unit in y.
            if (globalParams.StatusOverGun(iStatus))
            {
                objStatus.transform.position = objStatus.transform.position + new Vector3(0, 1, 0);
            }
        }
        /// <summary>
        /// The robot card's lock is cancelled before the dictionary check, so it stops even if no
        /// effect was recorded.
        /// </summary>
        virtual public void RemoveStatus(int iStatus)
        {
            if (iStatus == (int)BY_EquipmentProfiles.EQUIPMENT_TYPE.ROBOT_FISH_CARD)
            {
                if (m_bSelf)
                {
                    m_bAutoAttackCard = false;
                    CancelAutoFire();
                }
            }
            if (!m_dicStatus.ContainsKey(iStatus))
            {
                return;
            }
            // m_bViolent is cleared only when the code was found in m_dicStatus.
            if (iStatus == (int)BY_EquipmentProfiles.EQUIPMENT_TYPE.ADD_SPEC_BARREL)
            {
                m_bViolent = false;
            }
            Destroy(m_dicStatus[iStatus]);
            m_dicStatus.Remove(iStatus);
        }

        /// <summary>
        /// Clears the target and the player's lock flag. Hiding the aim, hiding the lock line and
        /// stopping AutoAttack run only when m_aim exists.
        /// </summary>
        virtual public void CancelAutoFire()
        {
            if (!m_bSelf)
            {
                return;
            }
            m_aimFishBase = null;
            BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            playerNode.m_bLockFishOn = false;
            if (m_aim != null)
            {
                m_aim.SetActive(false);
                BY_UIMediator.Instance.m_selectPanel.HideShowLockLine();

                if (m_bAutoAttackOn)
                {
                    m_bAutoAttackOn = false;
                    CancelInvoke("AutoAttack");
                }
            }
        }

        /// <summary>
        /// Advances one tick per call; Update does not call it, so the owner drives it. Each phase
        /// counts calls, not time.
        /// </summary>
        virtual public void UpdateGun()
        {
            if (m_status == GunStatus.ENTER)
            {
                m_iCurEnterTime++;
                if (m_iCurEnterTime >= m_iEnterTime)
                {
                    m_status = GunStatus.NORMAL;
                    // Play followed by Stop leaves the gun at the clip's start pose instead of
                    // mid-animation.
                    m_pAniInfo.Play("Take 001");
                    m_pAniInfo.Stop();

                    InsideMsgUtil.SendInsideMsg(BY_GunBase.ENTER_FINALY, m_iPos, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                }
            }
            else if (m_status == GunStatus.CHANGE_GUN)
            {
                m_iCurChangeGunTime++;
                // Change sequence: tick 1 shrinks to 0.6 and tick 2 to 0.3, tick 3 swaps the body
                // while it is small, tick 4 grows to 0.6 and tick 5 to full size.
                switch (m_iCurChangeGunTime)
                {
                    case 1:
                        {
                            m_gunBody.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                            break;
                        }

                    case 2:
                        {
                            m_gunBody.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
                            break;
                        }

                    case 3:
                        {
                            ChangeGunLevel();
                            break;
                        }

                    case 4:
                        {
                            m_gunBody.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                            break;
                        }

                    case 5:
                        {
                            m_gunBody.transform.localScale = new Vector3(1, 1, 1);
                            break;
                        }

                    default:
                        {
                            break;
                        }
                }
                if (m_iCurChangeGunTime >= m_iChangeGunTime)
                {
                    m_status = GunStatus.NORMAL;
                    // Removes any leftover iTween on the new body so it cannot fight the final
                    // scale set below.
                    iTween chuizi = m_gunBody.GetComponent<iTween>();
                    if (chuizi != null)
                    {
                        DestroyImmediate(chuizi);
                    }

                    m_gunBody.transform.localScale = new Vector3(1, 1, 1);
                    m_pAniInfo.Play("Take 001");
                    m_pAniInfo.Stop();
                }
            }
            else if (m_status == GunStatus.ATTACK)
            {
                m_iCurAttackTime++;
                if (m_iCurAttackTime >= m_iAttackTime)
                {
                    m_pAniInfo.Stop();
                    m_status = GunStatus.NORMAL;
                }
            }

            // While locked, draws the line from the muzzle's screen position to the aim in NGUI
            // space every tick.
            if (m_aim != null && m_aim.activeSelf)
            {
                Vector3 temp2 = BY_GameContain.Instance().m_gunCamera.WorldToScreenPoint(fire.transform.position);
                BY_GlobalMethod.WorldPosToNGUIPos(ref temp2);
                BY_UIMediator.Instance.m_selectPanel.ShowLockLine(temp2, m_aim.transform.localPosition);
            }
        }

        /// <summary>
        /// Only records the request. The actual swap happens on the third UpdateGun tick, and
        /// calling again mid-change restarts the count.
        /// </summary>
        virtual public void ChangeGun(int iGunLevel)
        {
            m_iTempGunLevel = iGunLevel;
            m_pAniInfo.Stop();
            m_status = GunStatus.CHANGE_GUN;
            m_iCurChangeGunTime = 0;
        }

        /// <summary>
        /// Swaps the body for the prefab of the pending level while keeping the current rotation.
        /// </summary>
        private void ChangeGunLevel()
        {
            m_iGunLevel = m_iTempGunLevel;
            Quaternion savedGunRotation = m_gunBody.transform.localRotation;

            m_gunBody.transform.localScale = new Vector3(1, 1, 1);

            // These children still belong to the outgoing body; they are re-enabled before it is
            // returned to the pool.
            fire.SetActive(true);

            m_fireEff.SetActive(true);
            m_changeGunEff.SetActive(true);
            m_ruzuoGunEff.SetActive(true);

            BY_GameContain.Instance().ReturnGameObject(m_gunBodyKey, m_gunBody);

            m_gunBodyKey = GetGunKey(m_iGunLevel);
            m_gunBody = BY_GameContain.Instance().GetGameObject(m_gunBodyKey);
            // The new body is placed at the display seat's slot with zero rotation, then
            // AppointExtraView rebinds its children before the saved rotation is restored.
            m_gunBody.transform.localPosition = BY_GunContain.m_arrGunPos[m_iDisplayPos];
            m_gunBody.transform.localRotation = Quaternion.Euler(Vector3.zero);

            AppointExtraView();
            m_gunBody.transform.localRotation = savedGunRotation;
            m_gunBody.transform.parent = m_parentObj.transform;
            m_gunBody.SetActive(true);

            m_pAniInfo = m_gunBody.transform.GetComponentInChildren<Animation>();
            m_pAniInfo.Play("Take 001");
            m_pAniInfo.Stop();
            ChangeGunNum();

            // Toggling off and on restarts the change effect, and resetting AutoDisappear gives it
            // a fresh 0.5 s.
            m_changeGunEff.SetActive(false);
            m_changeGunEff.SetActive(true);
            m_autoDisappear.Rest();
            m_autoDisappear.enabled = true;

            if (m_iGunLevel >= 99)
            {
                m_gunEff99.SetActive(false);
                m_gunEff99.SetActive(true);
            }
            else
            {
                m_gunEff99.SetActive(false);
            }
        }

        /// <summary>
        /// Local player only. Order matters: a mouse release clears m_bDown before JudgeAttack
        /// reads it, and a dead target is dropped before UpdateAim positions the aim.
        /// </summary>
        void Update()
        {
            if (m_bSelf)
            {
                JudgeCancelAttack();
                if (m_status == GunStatus.NORMAL || m_status == GunStatus.ATTACK)
                {
                    JudgeAttack();
                }
                JudgeCancelAutoFire();

                if (m_status == GunStatus.NORMAL || m_status == GunStatus.ATTACK)
                {
                    UpdatePressBtn();
                    UpdateAim();
                }
            }
        }

        /// <summary>
        /// Releasing the left button ends the press, which stops both direct firing and scanning.
        /// </summary>
        private void JudgeCancelAttack()
        {
            if (!m_bSelf)
            {
                return;
            }
            if (Input.GetMouseButtonUp(0))
            {
                m_bDown = false;
                return;
            }
        }

        /// <summary>
        /// Called by InvokeRepeating every 0.05 s after a 0.5 s delay, so CanShot's throttle sets
        /// the real rate. It passes type 0, so the main fish camera is used for the target's screen
        /// point.
        /// </summary>
        private void AutoAttack()
        {
            if (m_aimFishBase != null && m_aimFishBase.m_pFishBodyInfo != null && m_bAutoAttackOn && CanShot())
            {
                Vector3 temp2 = GetFishWorldToScreenPoint(0, m_aimFishBase.m_pAutoFirePos.transform.position);
                m_autoAttackPos.x = temp2.x;
                m_autoAttackPos.y = temp2.y;
                // A raw screen position is passed, not an NGUI one, because FireSendMsg casts a
                // ray from screen space.
                FireSendMsg(m_autoAttackPos);
            }
        }

        /// <summary>
        /// Gate for lock mode, a subset of CanShot without the timing, shot-count or money checks.
        /// JudgeLeaveGame code 1 sends NoFireNum, code 3 opens the buy confirmation, code 5 shows a
        /// top-up message, and each of these calls StopShot.
        /// </summary>
        virtual protected bool CanLock()
        {

            if (!m_bSelf)
            {
                return false;
            }
            if (BY_GlobalData.g_bPlayerDead)
            {
                return false;
            }

            BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            int iCode = playerNode.JudgeLeaveGame();
            if (iCode == 1)
            {
                InsideMsgUtil.SendInsideMsg("NoFireNum", null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                StopShot();
                return false;
            }
            //炮弹不足以开炮
            if (iCode == 3)
            {
                int iNeedMoney = playerNode.GetInfullPokerMoney();
                BY_ConfirmBuyPanel.Instance.ShowConfirmBuy(iNeedMoney, new MessageCallBack2(ConfirmBuy));
                StopShot();
                return false;
            }
            else if (iCode == 5)
            {
                // Only with the lobby top-up flag does the box carry a callback to
                // GamePlatform.Infull.
                if (GamePlatform.Instance().m_bJalberoLobbyInfull)
                {
                    BY_MessageBoxPanel.Instance.NormalBox(GamePlatform.Instance().GetInfullTips(-1), new MessageCallBack(GamePlatform.Instance().Infull));
                }
                else
                {
                    BY_MessageBoxPanel.Instance.NormalBox(GamePlatform.Instance().GetInfullTips(-1));
                }
                StopShot();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Callback from the buy confirmation with the needed amount. Military rank level 6 or
        /// higher leaves the game. Without RMB top-up, it sends a money request carrying the
        /// amount. Otherwise it starts a platform top-up for the first buy entry with exactly that
        /// amount, and does nothing if none matches.
        /// </summary>
        private void ConfirmBuy(int iMoney)
        {
            BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            if (BY_MilitaryRankProfiles.GetMilitaryRankLevel(playerNode.m_iMilitaryRankVal) >= 6)
            {
                BY_GlobalData.LeaveByMilitaryRank();
            }
            else if (!GamePlatform.Instance().m_bRMBInfull)
            {
                InfullMoneyReq pokerMoneyReq = new InfullMoneyReq();
                pokerMoneyReq.iPokerMoney = (uint)iMoney;
                Debug.Log("UDP_INFULL_MONEY_REQQQQQ");
                DispatcherUtil.SendMsg(113, pokerMoneyReq, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }
            else
            {
                if (BY_BuyProfiles.m_listBuyAttri.Count > 0)
                {
                    foreach (BuyAttribute buyAttri in BY_BuyProfiles.m_listBuyAttri)
                    {
                        if (buyAttri.iPokerMoney == iMoney)
                        {
                            BY_GlobalData.g_iBuyPointPokerMoney = (int)buyAttri.iPokerMoney;
                            InfullParameter param = new InfullParameter();
                            param.iHappyPoint = (int)buyAttri.iHappyPoint;
                            param.strGoodName = buyAttri.strIconName;
                            GamePlatform.Instance().SetInfullParam(param);
                            GamePlatform.Instance().Infull();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks run in order and the first failure returns false. The JudgeLeaveGame branches
        /// also show dialogs and stop shooting, so they come after the plain checks.
        /// </summary>
        virtual protected bool CanShot()
        {
            if (!m_bSelf)
            {
                return false;
            }
            if (m_status != GunStatus.NORMAL)
            {
                return false;
            }
            if (BY_GlobalData.g_bPlayerDead)
            {
                return false;
            }

            BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;

            if (!playerNode.m_bPlayerCanShot)
            {
                return false;
            }

            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            if (BY_RoomContain.Instance().bLimitShotNum && playerNode.m_iActivityShotNum >= tableItem.m_iMatchShotNum)
            {
                return false;
            }

            // Ticks are 100 ns units, so dividing by 10000 gives milliseconds.
            long iNowTime = (System.DateTime.Now).ToUniversalTime().Ticks / (10000);
            // The minimum gap is (level gap + fire frequency change) * 50 ms; for example, 4 + 0
            // gives 200 ms between requests.
            if (iNowTime - playerNode.GetShotReqTime() < (BY_GunProfiles.m_gunAttri.GetShotTimeGap(playerNode.m_iCurGunLevel) + (GDUtil.myPlay as BY_GamePlayerNode).iChangeFireFreq()) * 50)
            {
                return false;
            }

            // At most 20 of the player's shots may exist at once.
            if (playerNode.m_iCurExistsShot >= 20)
            {
                Debug.Log("playerNode.m_iCurExistsShot >= 20," + playerNode.m_iCurExistsShot);
                return false;
            }

            int iCode = playerNode.JudgeLeaveGame();
            if (iCode == 1)
            {
                InsideMsgUtil.SendInsideMsg("NoFireNum", null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                StopShot();
                return false;
            }
            //炮弹不足以开炮
            if (iCode == 3)
            {
                int iNeedMoney = playerNode.GetInfullPokerMoney();
                BY_ConfirmBuyPanel.Instance.ShowConfirmBuy(iNeedMoney, new MessageCallBack2(ConfirmBuy));
                StopShot();
                return false;
            }
            else if (iCode == 5)
            {
                if (GamePlatform.Instance().m_bJalberoLobbyInfull)
                {
                    BY_MessageBoxPanel.Instance.NormalBox(GamePlatform.Instance().GetInfullTips(-1), new MessageCallBack(GamePlatform.Instance().Infull));
                }
                else
                {
                    BY_MessageBoxPanel.Instance.NormalBox(GamePlatform.Instance().GetInfullTips(-1));
                }
                StopShot();
                return false;
            }
            // Blocks while a request is pending. FireSendMsg sets this flag, and only code outside
            // this class clears it.
            if (playerNode.GetAlreadyShotReq())
            {
                return false;
            }
            if (m_dicStatus.ContainsKey((int)BY_EquipmentProfiles.EQUIPMENT_TYPE.TEMPORA_LOCK_SCREEN))
            {
                return false;
            }
            // The shot costs the level's base cost times the player's multiplier, checked against
            // the money shown on the main panel.
            if (BY_PlayMainPanel.m_iMoneyNum < BY_GunProfiles.m_gunAttri.GetShotCostMoney(playerNode.m_iCurGunLevel) * playerNode.iGunLevelMuch())
            {
                return false;
            }
            return true;
        }

        virtual public void StopShot()
        {
            m_bDown = false;
            CancelAutoFire();
        }

        /// <summary>
        /// A press that starts on a UI collider, as seen through the UI camera, never counts as a
        /// shot press. While held, every frame tries to fire, and CanShot's timing does the
        /// throttling.
        /// </summary>
        virtual protected void JudgeAttack()
        {
            if (!m_bSelf)
            {
                return;
            }
            if (Input.GetMouseButtonDown(0))
            {
                m_bDown = true;
                if (BY_GameContain.Instance().m_uiCamera != null)
                {
                    RaycastHit hit;
                    Ray ray = BY_GameContain.Instance().m_uiCamera.ScreenPointToRay(Input.mousePosition);

                    if (Physics.Raycast(ray, out hit))
                    {
                        m_bDown = false;
                    }
                }
            }
            if (m_bDown)
            {
                if (!m_bAutoAttackCard)
                {
                    if (!CanShot())
                    {
                        return;
                    }
                    // Presses off-screen or in the bottom 50 pixels send nothing.
                    if (Input.mousePosition.x < 0 || Input.mousePosition.x > Screen.width || Input.mousePosition.y < 50 || Input.mousePosition.y > Screen.height)
                    {
                        return;
                    }
                    FireSendMsg(Input.mousePosition);
                }
                else
                {
                    if (!CanLock())
                    {
                        return;
                    }
                    ScanFish();
                }
            }
        }

        /// <summary>
        /// Converts the mouse to centre-origin coordinates scaled to a 720-high UI. For example, on
        /// 1920x1080 a mouse at (1440, 810) gives (480, 270) / 1.5 = (320, 180).
        /// </summary>
        virtual protected void UpdatePressBtn()
        {
            if (m_bDown)
            {
                //坐标正确
                float fX = Input.mousePosition.x - Screen.width / 2;
                float fY = Input.mousePosition.y - Screen.height / 2;
                float fScale = Screen.height / 720f;

                m_pressBtn.transform.localPosition = new Vector3(fX / fScale, fY / fScale, 0);
                if (!m_pressBtn.activeSelf)
                {
                    m_pressBtn.SetActive(true);
                }
            }
            else
            {
                if (m_pressBtn.activeSelf)
                {
                    m_pressBtn.SetActive(false);
                }
            }
        }

        //扫描附近的鱼
        private void ScanFish()
        {
            // Runs only while the press is held. It switches target only when the fish under the
            // cursor differs by MainID, and an empty pick keeps the current lock.
            if (!m_bDown)
            {
                return;
            }

            BY_FishBase temp = m_aimFishBase;
            BY_FishBase newFish = SelectFish();
            if (newFish != null)
            {
                if (temp == null || newFish.m_iMainID != temp.m_iMainID)
                {
                    AutoAttackFish(newFish);
                }
            }
        }

        /// <summary>
        /// Sets the target and animates the aim. A hidden aim zooms from 8x to rest over 0.5 s with
        /// a 180 degree twist, and its completion starts the endless spin through DoTweenCallBack.
        /// A visible aim snaps to rest and spins at once.
        /// </summary>
        private void AutoAttackFish(BY_FishBase fish)
        {
            if (!m_bSelf)
            {
                return;
            }
            m_aimFishBase = fish;
            if (m_aimFishBase != null)
            {
                // Old tweens are removed immediately so the new ones do not stack with them.
                iTween[] temp = m_aim.GetComponents<iTween>();
                for (int i = 0; i < temp.Length; i++)
                {
                    DestroyImmediate(temp[i]);
                }

                if (!m_aim.activeSelf)
                {
                    m_aim.transform.localScale = m_orignAimCtrolScale * 8;
                    Hashtable hash = new Hashtable();

                    hash = new Hashtable();
                    hash.Add("scale", m_orignAimCtrolScale);
                    hash.Add("time", 0.5f);
                    hash.Add("easetype", iTween.EaseType.linear);
                    hash.Add("myoncomplete", this);
                    m_aim.SetActive(true);
                    iTween.ScaleTo(m_aim, hash);

                    hash = new Hashtable();
                    hash.Add("amount", new Vector3(0, 0, 180));
                    hash.Add("time", 0.5f);
                    hash.Add("easetype", iTween.EaseType.linear);
                    iTween.RotateAdd(m_aim, hash);
                }
                else
                {
                    m_aim.transform.localScale = m_orignAimCtrolScale;
                    iTween[] action = m_aim.GetComponents<iTween>();
                    for (int i = 0; i < action.Length; i++)
                    {
                        Destroy(action[i]);
                    }
                    Hashtable hash = new Hashtable();
                    hash.Add("amount", new Vector3(0, 0, 360));
                    hash.Add("time", 2f);
                    hash.Add("looptype", iTween.LoopType.loop);
                    hash.Add("easetype", iTween.EaseType.linear);
                    iTween.RotateAdd(m_aim, hash);
                }

                // AutoAttack is scheduled once, and later retargets only change m_aimFishBase.
                if (!m_bAutoAttackOn)
                {
                    m_bAutoAttackOn = true;
                    CancelInvoke("AutoAttack");
                    InvokeRepeating("AutoAttack", 0.5f, 0.05f);
                }
                BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
                playerNode.m_bLockFishOn = true;
            }
        }

        /// <summary>
        /// Completion of the zoom-in. It ignores the parameters, removes the finished tweens and
        /// starts a 360 degree spin every 2 s, looping.
        /// </summary>
        virtual public void DoTweenCallBack(Hashtable hashParam)
        {
            iTween[] temp = m_aim.GetComponents<iTween>();
            for (int i = 0; i < temp.Length; i++)
            {
                Destroy(temp[i]);
            }

            Hashtable rotateHash = new Hashtable();
            rotateHash.Add("amount", new Vector3(0, 0, 360));
            rotateHash.Add("time", 2f);
            rotateHash.Add("looptype", iTween.LoopType.loop);
            rotateHash.Add("easetype", iTween.EaseType.linear);
            iTween.RotateAdd(m_aim, rotateHash);
        }

        /// <summary>
        /// Returns the fish under the cursor. A fish qualifies if its gold is at least the running
        /// threshold, which starts at 15, or it is coin type, and the threshold then becomes its
        /// gold. So hits with gold 20, then a coin fish with gold 5, then gold 10 end on the gold
        /// 10 fish.
        /// </summary>
        private BY_FishBase SelectFish()
        {
            List<BY_FishBase> fishs = BY_GameContain.Instance().GetFishs();
            CollisionPoint dianji = new CollisionPoint();
            dianji.x = (int)Input.mousePosition.x;
            dianji.y = (int)Input.mousePosition.y;
            List<CollisionPoint> lstCollisionPoint = new List<CollisionPoint>();
            lstCollisionPoint.Add(dianji);
            List<BY_FishBase> fishResult = new List<BY_FishBase>();
            for (int i = 0; i < fishs.Count; i++)
            {
                if (BY_FishCollision.OccurCollision(fishs[i].GetCollision(), lstCollisionPoint))
                {
                    fishResult.Add(fishs[i]);
                }
            }
            // No fish under the cursor gives null, which ScanFish treats as keeping the current
            // lock.
            if (fishResult.Count <= 0)
            {
                return null;
            }
            int defineScore = 15;
            BY_FishBase result = null;
            for (int i = 0; i < fishResult.Count; i++)
            {
                if (defineScore <= fishResult[i].m_iGold || fishResult[i].m_iFishType == 83 || fishResult[i].m_iFishType == 84 || fishResult[i].m_iFishType == 216)
                {
                    defineScore = fishResult[i].m_iGold;
                    result = fishResult[i];
                }
            }
            return result;
        }

        /// <summary>
        /// Drops a dead, destroyed or off-board target. When the card is active, it re-shows the
        /// aim before picking a new fish, so AutoAttackFish takes the visible-aim branch and snaps
        /// instead of zooming. If nothing is found, UpdateAim hides the aim again next frame.
        /// </summary>
        private void JudgeCancelAutoFire()
        {
            bool bCancel = false;
            if (m_aimFishBase != null)
            {
                if (m_aimFishBase.m_fishStatus == BY_FishBase.FishStatus.DEAD_FISH_STATUS || m_aimFishBase.m_fishStatus == BY_FishBase.FishStatus.FISH_DESTROY_STATUS || m_aimFishBase.m_fishStatus == BY_FishBase.FishStatus.FISH_OUT_BOARD_STATUS)
                {
                    CancelAutoFire();
                    bCancel = true;
                }

                if (bCancel)
                {
                    if (!m_aim.activeSelf)
                    {
                        if (m_bAutoAttackCard)
                        {
                            m_aim.SetActive(true);
                            SelectAFishToLock();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Type 77 is projected with the figure camera and every other type with the main fish
        /// camera.
        /// </summary>
        private Vector3 GetFishWorldToScreenPoint(int iFishType, Vector3 pos)
        {
            if (iFishType == 77)
            {
                return BY_BackGroundContain.m_FishFigureCamera.WorldToScreenPoint(pos);
            }
            return BY_BackGroundContain.m_FishMainCamera.WorldToScreenPoint(pos);
        }

        /// <summary>
        /// A target without body info counts as gone: the aim and lock line are hidden and
        /// AutoAttack is stopped.
        /// </summary>
        private void UpdateAim()
        {
            if (!m_bSelf)
            {
                return;
            }
            if (m_aimFishBase != null && m_aimFishBase.m_pFishBodyInfo != null)
            {
                m_aim.SetActive(true);
                Vector3 temp3 = GetFishWorldToScreenPoint(m_aimFishBase.m_iFishType, m_aimFishBase.m_pAutoFirePos.transform.position);
                BY_GlobalMethod.WorldPosToNGUIPos(ref temp3);
                m_aim.transform.localPosition = temp3;
            }
            else
            {
                m_aim.SetActive(false);
                BY_UIMediator.Instance.m_selectPanel.HideShowLockLine();
                if (m_bAutoAttackOn)
                {
                    m_bAutoAttackOn = false;
                    CancelInvoke("AutoAttack");
                }
            }
        }

        /// <summary>
        /// Aims at the world point under the cursor, sends the shot request and marks it pending.
        /// If the ray hits nothing it sends nothing and only re-arms the card lock.
        /// </summary>
        virtual protected void FireSendMsg(Vector3 cursorScreenPosition)
        {
            if (!m_bSelf)
            {
                return;
            }

            BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;

            RaycastHit hit;
            Ray ray = BY_GameContain.Instance().m_gunCamera.ScreenPointToRay(cursorScreenPosition);

            //如果没有点到UI上,点到世界上
            {
                if (!Physics.Raycast(ray, out hit))
                {
                    ContinueAutoFire();
                    return;
                }
            }

            // Atan2(dx, dz) gives degrees from +z toward +x; for example, dx = 1 and dz = 1 give
            // 45.
            double dAngle = (double)(System.Math.Atan2(hit.point.x - m_gunPos.x, hit.point.z - m_gunPos.z) * 180.0 / System.Math.PI);
            Vector3 rotateVector = new Vector3(0, (float)dAngle, 0);
            m_gunBody.transform.localRotation = Quaternion.Euler(rotateVector);

            //发送角度,位置,等级
            UdpShotReqDef data = new UdpShotReqDef();
            // The cast truncates toward zero, so 45.7 becomes 45 and -45.7 becomes -45. The ID is
            // narrowed to a byte, and the float angle is stored under that byte value.
            int realDAngle = (int)(dAngle);
            data.cPos = (byte)m_iPos;
            data.sAngleValue = (short)realDAngle;
            data.usShotLevel = (ushort)m_iGunLevel;
            data.cShotID = (byte)playerNode.GetShotMainID();

            m_dicShotAngle[data.cShotID] = (float)dAngle;

            DispatcherUtil.SendMsg(5, data, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            playerNode.SetAlreadyShotReq(true);

            // For super guns the distance to the clicked point is kept, and Fire later stores it
            // under the shot ID.
            if (m_iGunLevel >= 99)
            {
                m_distance = Vector3.Distance(hit.point, m_gunPos);
            }
            #region
            // Target IDs are 0 when nothing is locked.
            uint iMainID = 0;
            uint iSubID = 0;
            if (m_aimFishBase != null)
            {
                iMainID = (uint)m_aimFishBase.m_iMainID;
                iSubID = (uint)m_aimFishBase.m_iSubID;
            }
            // Sends the request data plus the target's IDs inside the client.
            InsideMsgUtil.SendInsideMsg("advanceMyselfShot", new object[3] { data, iMainID, iSubID }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            #endregion
        }

        /// <summary>
        /// Moves the gun to the display seat's slot in BY_GunContain.m_arrGunPos, puts the base at
        /// the fixed offset, refreshes m_gunPos and replays the seat-entry effect.
        /// </summary>
        public void ChangeSeat(int iDisplayPos)
        {
            m_gunBody.transform.localPosition = BY_GunContain.m_arrGunPos[iDisplayPos];
            m_gunBaseBody.transform.localPosition = m_gunBody.transform.localPosition + m_gunBaseOffset;
            m_gunPos = m_gunBody.transform.position;
            m_gunBody.transform.localEulerAngles = Vector3.zero;

            m_iDisplayPos = iDisplayPos;
            m_gunBody.SetActive(true);
            m_gunBaseBody.SetActive(true);
            m_ruzuoGunEff.SetActive(false);
            m_ruzuoGunEff.SetActive(true);
            m_autoruzuoDisappear.Rest();
            m_autoruzuoDisappear.enabled = true;

            // Status effects are moved to the body's position, without the one-unit lift AddStatus
            // gives over-gun effects.
            foreach (KeyValuePair<int, GameObject> pair in m_dicStatus)
            {
                pair.Value.transform.position = m_gunBody.transform.position;
            }
            if (m_weizhiEff != null)
            {
                m_weizhiEff.transform.position = m_gunBody.transform.position - new Vector3(0, 0, 0.4f);
            }
            if (m_gunEff99 != null)
            {
                m_gunEff99.transform.position = m_gunBody.transform.position + new Vector3(0, 0, 0.8f);
            }
        }

        /// <summary>
        /// DESTROY here stops UpdateGun and CanShot without returning pooled objects, so Show can
        /// bring the gun back.
        /// </summary>
        virtual public void Hide()
        {
            m_gunBody.SetActive(false);
            m_gunBaseBody.SetActive(false);
            m_status = GunStatus.DESTROY;
            if (m_bAutoAttackOn)
            {
                CancelAutoFire();
            }
            if (m_pressBtn != null)
            {
                m_pressBtn.SetActive(false);
            }
        }

        public void Show()
        {
            // Shows the gun after 0.5 s through Invoke by method name.
            Invoke("ShowGun", 0.5f);
        }

        /// <summary>
        /// Returns straight to NORMAL, skipping ENTER and its ENTER_FINALY message. It does nothing
        /// after Destroy has cleared m_gunBody.
        /// </summary>
        public void ShowGun()
        {
            if (m_gunBody != null)
            {
                m_gunBody.SetActive(true);
                m_gunBaseBody.SetActive(true);
                m_pAniInfo.Play("Take 001");
                m_pAniInfo.Stop();

                m_status = GunStatus.NORMAL;
                ContinueAutoFire();
            }
        }

        /// <summary>
        /// Re-locks a fish if the player's logic status list contains the robot card; this reads
        /// the player node, not m_bAutoAttackCard.
        /// </summary>
        private void ContinueAutoFire()
        {
            if (!m_bSelf)
            {
                return;
            }
            BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            if (playerNode.m_dicLogicGunStatus.ContainsKey((int)BY_EquipmentProfiles.EQUIPMENT_TYPE.ROBOT_FISH_CARD))
            {
                SelectAFishToLock();
            }
        }

        /// <summary>
        /// Raises the level to the table minimum and writes it to the "Label" child under the gun
        /// body.
        /// </summary>
        private void ChangeGunNum()
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            if (m_iGunLevel < tableItem.m_iMinGunLev)
            {
                m_iGunLevel = tableItem.m_iMinGunLev;
            }
            UILabel gunLevel = TransforUtil.GetBone("Label", m_gunBody.transform).GetComponent<UILabel>();
            gunLevel.text = m_iGunLevel.ToString();
        }

        /// <summary>
        /// Only seats 0 to 3 with a player are checked; a remaining fashion base skin time above 0
        /// selects the alternate base.
        /// </summary>
        private string GetGunBaseKey()
        {
            if (m_iPos >= 0 && m_iPos <= 3 && GDUtil.tableItem.m_ArrSPlayers[m_iPos] != null)
            {
                BY_GamePlayerNode playerNode = GDUtil.tableItem.m_ArrSPlayers[m_iPos] as BY_GamePlayerNode;
                //炮座形象
                if (playerNode.m_iFashGunBaseSkinLastTime > 0)
                {
                    return "Game/gunBase/prefab/gunBase3";
                }
            }
            return GUN_BASE_KEY;
        }

        /// <summary>
        /// Priority: skin 100 gives the frozen gun, skin 20 or more gives vip(skin - 19) (for
        /// example 22 gives vip3), and an active VIP gun prop gives vip1. Otherwise the prefab
        /// follows the level's shot type.
        /// </summary>
        virtual protected string GetGunKey(int iGunLev)
        {
            if (m_iPos >= 0 && m_iPos <= 3 && GDUtil.tableItem.m_ArrSPlayers[m_iPos] != null)
            {
                BY_GamePlayerNode playerNode = GDUtil.tableItem.m_ArrSPlayers[m_iPos] as BY_GamePlayerNode;
                if (playerNode.m_iGunSkin == 100)
                {
                    return "Game/gunInfo/prefab/guninfo_bingdong";
                }
                else if (playerNode.m_iGunSkin >= 20)
                {
                    return "Game/gunInfo/prefab/guninfo_vip" + (playerNode.m_iGunSkin - 19);
                }

                if (playerNode.GetPropIDInfo((int)BY_PropProfiles.PROP_ID.VIP_GUN_STATUS) != null && playerNode.GetPropIDInfo((int)BY_PropProfiles.PROP_ID.VIP_GUN_STATUS).iLastTime > BY_GlobalData.g_iServerTime)
                {
                    return "Game/gunInfo/prefab/guninfo_vip1";
                }
            }

            int iShotType = GetGunType(iGunLev);
            return "Game/gunInfo/prefab/guninfo_" + iShotType + "_1";
        }

        /// <summary>
        /// Lets owners test the phase, for example to know whether the gun is hidden or still
        /// changing.
        /// </summary>
        public GunStatus GetGunStatus()
        {
            return m_status;
        }
    }

}
