/*
 * A boss fish with a scripted entrance. SetFishInfo puts it in enter-screen status, plays appear0
 * and turns each animation length into an update count, cached per fish type in static
 * dictionaries shared by every boss. EnterScreenUpdate counts updates until appear0 has had its
 * time. With no story ID the boss then swims in normal status; with one it plays speak0 and waits
 * in the SPEAK state until HandleBossSpeakFinal. A call signal plays call0, and the boss returns
 * to normal swimming once the call count runs out.
 */
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    public class BY_BossFish : BY_FishBase
    {
        public enum EnterScreenStatus
        {
            ENTER,//进场
            SPEAK,//说话
            CHANGE,//变身
        }
        protected int m_iEnterTime;
        protected int m_iAttackTime;
        protected int m_iCallTime;
        protected int m_iStoryId;
        /// <summary>
        /// Fixed facing, 180 degrees about Y, applied at setup and again after every base
        /// NormalUpdate, so the boss keeps this orientation whatever the base movement does to
        /// rotation.
        /// </summary>
        protected Vector3 m_fishRotation = new Vector3(0, 180, 0);
        protected EnterScreenStatus m_enterScreenStatus;

        /// <summary>
        /// Keyed by fish type and filled the first time a boss of that type is set up; values are
        /// update counts compared against the per-update counters, not seconds.
        /// </summary>
        public static Dictionary<int, int> m_iEnterScreenTimeMax = new Dictionary<int, int>();
        public static Dictionary<int, int> m_iSpeakTimeMax = new Dictionary<int, int>();
        public static Dictionary<int, int> m_iCallTimeMax = new Dictionary<int, int>();
        public static Dictionary<int, int> m_iAttackTimeMax = new Dictionary<int, int>();

        public const string SPEAK_START = "speakStart";//对话开始

        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            if (!base.SetFishInfo(fishGeneralInfo))
            {
                return false;
            }
            m_iEnterTime = 0;
            m_iAttackTime = 0;
            m_iSpeakTime = 0;
            m_iCallTime = 0;
            // Reads the table's last stored boss creation info rather than fishGeneralInfo; a
            // story ID of 0 skips the speech phase in UpdateEnter.
            m_iStoryId = (GDUtil.tableItem as BY_GameTableItem).m_lastBossCreateInfo.cStoryId;
            m_fishStatus = FishStatus.ENTER_SCREEN_STATUS;
            m_enterScreenStatus = EnterScreenStatus.ENTER;
            m_pFishBodyInfo.transform.localRotation = Quaternion.Euler(m_fishRotation);
            BY_FishContain.m_animManage.Play(this, "appear0");
            m_pAutoFirePos.transform.localPosition = Vector3.zero;
            // Only the enter-time dictionary is checked because all four dictionaries are filled
            // together for a type.
            if (!m_iEnterScreenTimeMax.ContainsKey(m_iFishType))
            {
                // Animation seconds × 2 × 1000 / 50, truncated to int: a 1.5 s animation gives 1.5
                // × 2 × 1000 / 50 = 60 updates.
                m_iEnterScreenTimeMax[m_iFishType] = (int)(BY_FishContain.m_animManage.GetAnimTime(m_iFishType, "appear0") * 2f * 1000f / 50f);
                m_iSpeakTimeMax[m_iFishType] = (int)(BY_FishContain.m_animManage.GetAnimTime(m_iFishType, "speak0") * 2f * 1000f / 50f);
                m_iAttackTimeMax[m_iFishType] = (int)(BY_FishContain.m_animManage.GetAnimTime(m_iFishType, "attack0") * 2f * 1000f / 50f);
                m_iCallTimeMax[m_iFishType] = (int)(BY_FishContain.m_animManage.GetAnimTime(m_iFishType, "call0") * 2f * 1000f / 50f);
            }

            return true;
        }

        protected override GameObject GetFishBody()
        {
            // Each boss gets its own new instance of the asset stored under m_key.
            return Object.Instantiate(PokerCommon.Util.AssetUtil.GetAsset(0, m_key)) as GameObject;
        }

        /// <summary>
        /// Left empty so the base appear effect is not shown; the entrance is carried by the
        /// appear0 animation.
        /// </summary>
        protected override void DisplayAppearEffect()
        {
        }

        protected override void NormalUpdate()
        {
            base.NormalUpdate();
            m_pFishBodyInfo.transform.localRotation = Quaternion.Euler(m_fishRotation);
        }


        protected override void HandleCall()
        {
            //播放召唤动作
            BY_FishContain.m_animManage.Play(this, "call0");
            m_iCallTime = 0;
        }

        public virtual void HandleBossSpeakFinal()
        {
            m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
            BY_FishContain.m_animManage.Play(this, "swim0");
        }

        protected override void CallFishUpdate()
        {
            m_iCallTime++;
            // The counter restarts in HandleCall, so a new call signal during a call lengthens it
            // to a full call0 duration again.
            if (m_iCallTime >= m_iCallTimeMax[m_iFishType])
            {
                BY_FishContain.m_animManage.Play(this, "swim0");
                m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
            }
        }
        
        protected override void EnterScreenUpdate()
        {
            // SPEAK has no case: nothing advances during speech, and only HandleBossSpeakFinal
            // moves the boss on to normal status. CHANGE goes to UpdateChange, which is empty here
            // for subclasses to fill.
            switch (m_enterScreenStatus)
            {
                case EnterScreenStatus.ENTER:
                    UpdateEnter();
                    break;
                case EnterScreenStatus.CHANGE:
                    UpdateChange();
                    break;
            }
        }

        protected virtual void UpdateEnter()
        {
            m_iEnterTime++;
            if (m_iEnterTime >= m_iEnterScreenTimeMax[m_iFishType])
            {
                if (m_iStoryId == 0)
                {
                    HandleBossNoStroy();
                }
                else
                {
                    HandleBossStory();
                }
                // SPEAK_START is broadcast on the fish channel key in both branches, whether or
                // not a story follows.
                InsideMsgUtil.SendInsideMsg(SPEAK_START, null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }
        }

        protected virtual void UpdateChange()
        {
        }

        protected virtual void HandleBossStory()
        {
            m_enterScreenStatus = EnterScreenStatus.SPEAK;
            BY_FishContain.m_animManage.Play(this, "speak0");
        }

        protected virtual void HandleBossNoStroy()
        {
            m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
            BY_FishContain.m_animManage.Play(this, "swim0");
        }
        
        /// <summary>
        /// Destroys the instantiated body, drops both references and asks the shared animation
        /// manager to clear this fish.
        /// </summary>
        protected override void Destory()
        {
            GameObject.Destroy(m_pFishBodyInfo);
            m_pFishBodyInfo = null;
            m_pAutoFirePos = null;
            BY_FishContain.m_animManage.Clear(this);
        }
    }
}
