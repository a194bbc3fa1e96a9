/*
 * Runs a gun whose barrel tracks the mouse and which carries a timed full-screen freeze shot.
 * UpdateGunRotation, invoked every 0.03 s, points the own gun's barrel at the cursor.
 * ReadyForPassiveIceShot starts the freeze sequence or, for other seats, jumps it to charging.
 * UpdateGun advances a counter through the steps in m_iScreenShotStep and fires through
 * ScreenIceShotFire. While a step is set, CanShot refuses normal shots and JudgeAttack only waits
 * for the aiming click; Hide and the 220-count timeout reset the step and broadcast
 * SCREEN_ICE_SHOT_END.
 */
using System;
using UnityEngine;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using PokerCommon.Music;
using PokerUtil;

namespace Happy_BuYu.Game
{
    public class BY_FollowCursorGun : BY_GunBase
    {
        /// <summary>
        /// Counter values in UpdateGun calls: 220 ends the sequence, 20 ends preparation, 190 (220
        /// - 30) forces the release and 207 (220 - 13) fires, so charging lasts 207 - 190 = 17
        /// counts.
        /// </summary>
        private const int m_iPassiveSkillIceMaxTime = 220;
        private const int m_iPrepareSkillIceMaxTime = 20;
        private const int m_iSkillIceShotMaxTime = 30;
        private const int m_iAnimalPowerMaxTime = 17;

        //全屏冰冻
        private int m_iPassiveSkillIceCount;
        public const string SCREEN_ICE_SHOT_END = "ScreenIceShotEnd";
        public GameObject m_goScreenIceEff;
        private GameObject m_goIceShotLight;
        private GameObject m_goIceShotPower;
        private Vector3 m_FirePos = new Vector3();
        /// <summary>
        /// Shot ID taken from ReadyForPassiveIceShot and reused when the freeze shot is fired, also
        /// as the key for its recorded distance.
        /// </summary>
        private int m_iPassiveSkillIceShotID;

        private int m_iScreenShotStep; //0:未开始, 1:准备，2：瞄准，3：蓄力，4：已发射

        public BY_FollowCursorGun()
        {
            // Starts after 0.5 s and repeats every 0.03 s, independently of UpdateGun.
            InvokeRepeating("UpdateGunRotation", 0.5f, 0.03f);
        }
        public void UpdateGunRotation()
        {
            if (m_bSelf && (Application.platform == RuntimePlatform.WindowsPlayer) && !m_bAutoAttackCard)
            {
                //因为有的机器人鼠标坐标不在屏幕坐标系，过滤掉
                if (Input.mousePosition.x > 0 && Input.mousePosition.x < Screen.width
                    && Input.mousePosition.y > 50 && Input.mousePosition.y < Screen.height)
                {
                    // From charging (step 3) onward the mouse no longer moves the barrel, so the
                    // aim stays fixed for the release.
                    if (m_iScreenShotStep >= 3)
                    {
                        return;
                    }
                    RaycastHit hitInfo;
                    Ray ray = BY_GameContain.Instance().m_gunCamera.ScreenPointToRay(Input.mousePosition);
                    bool bJudge = Physics.Raycast(ray, out hitInfo);
                    if (!bJudge)
                    {
                        return;
                    }
                    float deltaX = hitInfo.point.x - m_gunPos.x;
                    float deltaY = hitInfo.point.z - m_gunPos.z;
                    // Atan2(x, z) times 180/π gives the yaw in degrees clockwise from +z, e.g.
                    // dx=1, dz=1 gives 45.
                    double tan = Math.Atan2(deltaX, (double)deltaY);
                    double angleValue = tan * 57.29577951308238;
                    Vector3 vector = new Vector3(0.0f, (float)angleValue, 0f);
                    if (m_gunBody != null)
                    {
                        m_gunBody.transform.localRotation = Quaternion.Euler(vector);
                    }
                }
            }
        }

        protected override bool CanShot()
        {
            // Any active freeze step blocks normal shots, including step 4 after firing, until the
            // counter reaches 220.
            if (m_iScreenShotStep > 0)
            {
                return false;
            }
            return base.CanShot();
        }

        protected override void JudgeAttack()
        {
            if (m_iScreenShotStep > 0)
            {
                // A left click while aiming jumps the counter to 190, the same value the automatic
                // release uses, so firing follows at 207 either way.
                if (m_iScreenShotStep == 2 && Input.GetMouseButtonDown(0))
                {
                    m_iScreenShotStep = 3;
                    m_iPassiveSkillIceCount = 190;
                    m_FirePos = Input.mousePosition;
                    m_goIceShotPower.SetActive(true);
                    Debug.Log("JudgeAttack GetMouseButtonDown firePos:" + m_FirePos);
                    //发送射击消息
                    if (m_bSelf)
                    {
                        PassiveSkillExecuteMsg msg = new PassiveSkillExecuteMsg();
                        msg.cPos = (byte)m_iPos;
                        // Extra info 1 matches the iExtraInfo == 1 branch of
                        // ReadyForPassiveIceShot, which moves other seats' copies of this gun into
                        // charging at the sent target.
                        msg.cExtraInfo = 1;
                        msg.cMsgType = 121;
                        msg.cSkillType = 150;
                        // The screen coordinates are truncated to whole ushort values.
                        msg.usTargetX = (ushort)m_FirePos.x;
                        msg.usTargetY = (ushort)m_FirePos.y;
                        DispatcherUtil.SendMsg(121, msg, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                    }
                }
            }
            else
            {
                base.JudgeAttack();
            }
        }

        public void ReadyForPassiveIceShot(int iShotID, int iExtraInfo, Vector3 target)
        {
            // Each of the three effects is created on first use and kept until Destroy; later
            // calls only toggle them.
            if (m_goIceShotLight == null)
            {
                m_goIceShotLight = GameObject.Instantiate(AssetUtil.GetAsset(0,
                    "Game/effect/gun/prefab/eff_gun_skill_150")) as GameObject;
                m_goIceShotLight.transform.parent = this.m_gunBody.transform.parent;
                m_goIceShotLight.transform.position = BY_GunContain.m_arrGunPos[m_iDisplayPos];
                m_goIceShotLight.SetActive(false);
            }
            if (m_goIceShotPower == null)
            {
                m_goIceShotPower = GameObject.Instantiate(AssetUtil.GetAsset(0,
                    "Game/effect/gun/prefab/eff_gun_skill_150_2")) as GameObject;
                m_goIceShotPower.transform.parent = this.m_gunBody.transform;
                m_goIceShotPower.transform.position = this.fire.transform.position;
                m_goIceShotPower.SetActive(false);
            }
            if (m_goScreenIceEff == null)
            {
                m_goScreenIceEff = BY_GameContain.Instance().GetGameObject("Game/net/prefab/net_skill_150_2");
                m_goScreenIceEff.transform.parent = this.m_gunBody.transform.parent;
                m_goScreenIceEff.transform.localPosition = new Vector3(0f, -97.5f, -1.4f);
                // Scales the screen effect with the resolution, e.g. 1920x1080 gives 1.6 * 1.15 =
                // 1.84 wide and 1.5 * 1.15 = 1.725 deep.
                float scaleW = (Screen.width) / (1200f) * 1.15f;
                float scaleH = (Screen.height) / (720f) * 1.15f;
                m_goScreenIceEff.transform.localScale = new Vector3(scaleW, 1f, scaleH);
                m_goScreenIceEff.SetActive(false);
            }

            // Extra info 0 starts the sequence at step 1 with the counter at 0 and remembers the
            // shot ID. The full-screen effect and the start sound appear only on the own gun.
            if (iExtraInfo == 0)
            {
                m_iPassiveSkillIceShotID = iShotID;
                m_iPassiveSkillIceCount = 0;//累加时长
                m_iScreenShotStep = 1;
                m_goIceShotLight.SetActive(true);//冰冻瞄准准备
                m_goIceShotPower.SetActive(false);
                if (m_bSelf)
                {
                    m_goScreenIceEff.SetActive(true);//全屏冰冻开始
                    MusicManage.Play2DEffMusic("gun_status/bingdong_start");
                }
            }
            else if (iExtraInfo == 1)
            {
                //代入其他人瞄准发射
                if (!m_bSelf)
                {
                    // Only a seat that is still preparing or aiming is moved on, so a repeated
                    // fire message does not restart charging.
                    if (m_iScreenShotStep > 0 && m_iScreenShotStep <= 2)
                    {
                        m_iScreenShotStep = 3;
                        m_iPassiveSkillIceCount = 190;
                        m_FirePos = target;
                        m_goIceShotPower.SetActive(true);
                        Debug.Log("JudgeAttack GetMouseButtonDown firePos:" + m_FirePos);
                    }
                }
            }

            // Runs after either branch, so every call stops normal shooting.
            this.StopShot();
        }

        public override void Destroy()
        {
            base.Destroy();
            if (m_goIceShotLight != null)
            {
                GameObject.Destroy(m_goIceShotLight);
                m_goIceShotLight = null;
            }
            if (m_goIceShotPower != null)
            {
                GameObject.Destroy(m_goIceShotPower);
                m_goIceShotPower = null;
            }
            if (m_goScreenIceEff != null)
            {
                GameObject.Destroy(m_goScreenIceEff);
                m_goScreenIceEff = null;
            }
        }

        public override void Hide()
        {
            base.Hide();
            if (m_goIceShotLight)
            {
                m_goIceShotLight.SetActive(false);
                m_goIceShotPower.SetActive(false);
                m_goScreenIceEff.SetActive(false);
            }
            // Cancels any freeze in progress and tells listeners it ended, the same way the
            // timeout in UpdateGun does.
            m_iPassiveSkillIceCount = 0;
            m_iScreenShotStep = 0;
            InsideMsgUtil.SendInsideMsg(BY_FollowCursorGun.SCREEN_ICE_SHOT_END, null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
        }

        /// <summary>
        /// Aims at the given screen point and launches the freeze shot; it returns false without
        /// firing when the ray hits nothing.
        /// </summary>
        private bool ScreenIceShotFire(Vector3 firePos)
        {
            RaycastHit hitInfo;
            Ray ray = BY_GameContain.Instance().m_gunCamera.ScreenPointToRay(firePos);
            bool bJudge = Physics.Raycast(ray, out hitInfo);
            if (!bJudge)
            {
                return false;
            }

            float deltaX = hitInfo.point.x - m_gunPos.x;
            float deltaY = hitInfo.point.z - m_gunPos.z;
            double tan = Math.Atan2(deltaX, (double)deltaY);
            double angleValue = tan * 57.29577951308238;
            Vector3 vector = new Vector3(0.0f, (float)angleValue, 0f);
            m_gunBody.transform.localRotation = Quaternion.Euler(vector);

            m_iCurAttackTime = 0;
            m_status = GunStatus.ATTACK;
            m_pAniInfo.Play("Take 001");

            // The shot is built from a pooled ShotGeneralInfo, typed as PASSIVE_SKILL_SHOT_ICE,
            // and handed back with AddShotGeneral.
            ShotGeneralInfo shotGeneralInfo = BY_GameContain.Instance().GetIdleShotGeneral();
            shotGeneralInfo.position = fire.transform.position;
            shotGeneralInfo.iShotLevel = m_iGunLevel;
            shotGeneralInfo.iPos = m_iPos;
            shotGeneralInfo.fAngle = (float)angleValue;
            shotGeneralInfo.iShotID = m_iPassiveSkillIceShotID;
            shotGeneralInfo.shotType = BY_GameGlobalParam.ShotClassType.PASSIVE_SKILL_SHOT_ICE;
             
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;

            float distance;
            distance = Vector3.Distance(hitInfo.point, m_gunPos);

            // The distance from the gun to the hit point is stored on the local player node under
            // the freeze shot's ID, whichever seat fired.
            myPlayer.m_dicSuperGunPos[shotGeneralInfo.iShotID] = distance;
             
            BY_GameContain.Instance().AddShotGeneral(shotGeneralInfo);

            MusicManage.Play2DEffMusic("fishAttack/by_fishAttack_16");
            return true;
        }
		
        public override void UpdateGun()
        {
            base.UpdateGun();
            if (m_iScreenShotStep > 0)
            {
                // The counter advances once per call while any step is set, including step 4 after
                // firing.
                m_iPassiveSkillIceCount++;
                if (m_iPassiveSkillIceCount == 10 && m_bSelf)
                {
                    MusicManage.Play2DEffMusic("gun_status/bingdong_gongji");
                }
                // The timeout check runs before the step checks, so at 220 the sequence resets to
                // 0 in the same call.
                if (m_iPassiveSkillIceCount >= m_iPassiveSkillIceMaxTime)
                {
                    this.StopShot();
                    m_goIceShotLight.SetActive(false);//冰冻瞄准
                    m_goIceShotPower.SetActive(false);
                    m_iPassiveSkillIceCount = 0;
                    m_iScreenShotStep = 0;
                    InsideMsgUtil.SendInsideMsg(BY_FollowCursorGun.SCREEN_ICE_SHOT_END, null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                }

                //20帧后从准备到准备完毕状态
                if (m_iScreenShotStep == 1 && m_iPassiveSkillIceCount == m_iPrepareSkillIceMaxTime)
                {
                    m_iScreenShotStep = 2;
                }

                //机器人代入定时器
                if (m_iScreenShotStep == 2 && m_iPassiveSkillIceCount == m_iPassiveSkillIceMaxTime - 30)
                {
                    m_iScreenShotStep = 3;
                    // Without a click by count 190, the gun releases at the fixed screen point
                    // (600, 350).
                    m_FirePos = new Vector3(600, 350, 0);
                    m_goIceShotPower.SetActive(true);
                    if (m_bSelf)
                    {
                        PassiveSkillExecuteMsg msg = new PassiveSkillExecuteMsg();
                        msg.cPos = (byte)m_iPos;
                        msg.cExtraInfo = 1;
                        msg.cMsgType = 121;
                        msg.cSkillType = 150;
                        msg.usTargetX = (ushort)m_FirePos.x;
                        msg.usTargetY = (ushort)m_FirePos.y;
                        DispatcherUtil.SendMsg(121, msg, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                    }
                    RaycastHit hitInfo;
                    Ray ray = BY_GameContain.Instance().m_gunCamera.ScreenPointToRay(m_FirePos);
                    bool bJudge = Physics.Raycast(ray, out hitInfo);
                    // A missed ray returns from UpdateGun here, after the step has become 3. The
                    // barrel keeps its old yaw, and the later checks and the light position update
                    // are skipped for this call.
                    if (!bJudge)
                    {
                        return;
                    }
                    float deltaX = hitInfo.point.x - m_gunPos.x;
                    float deltaY = hitInfo.point.z - m_gunPos.z;
                    double tan = Math.Atan2(deltaX, (double)deltaY);
                    double angleValue = tan * 57.29577951308238;
                    Vector3 vector = new Vector3(0.0f, (float)angleValue, 0f);
                    m_gunBody.transform.localRotation = Quaternion.Euler(vector);
                }

                //蓄力完毕后发射
                if (m_iScreenShotStep == 3 && m_iPassiveSkillIceCount == m_iPassiveSkillIceMaxTime - 13)
                {
                    // Fires 17 counts after charging began, whether charging came from a click,
                    // the automatic release or another seat's message.
                    this.ScreenIceShotFire(m_FirePos);
                    m_iScreenShotStep = 4;
                }

                // With the release at 190, these three tips appear at counts 170, 150 and 130,
                // only on the own gun while it is aiming.
                if (m_bSelf && m_iScreenShotStep == 2 && 190 - m_iPassiveSkillIceCount == m_iPrepareSkillIceMaxTime)
                {
                    InsideMsgUtil.SendInsideMsg("tipsShow", "1秒后自动释放全屏冰冻", (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                }

                if (m_bSelf && m_iScreenShotStep == 2 && 190 - m_iPassiveSkillIceCount == 40)
                {
                    InsideMsgUtil.SendInsideMsg("tipsShow", "2秒后自动释放全屏冰冻", (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                }

                if (m_bSelf && m_iScreenShotStep == 2 && 190 - m_iPassiveSkillIceCount == 60)
                {
                    InsideMsgUtil.SendInsideMsg("tipsShow", "3秒后自动释放全屏冰冻", (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                }
            }

            //冰冻特效跟随炮台旋转
            if (m_goIceShotLight != null && m_goIceShotLight.activeSelf)
            {
                m_goIceShotLight.transform.position = BY_GunContain.m_arrGunPos[m_iDisplayPos];
            }
        }
    }
}
