/*
 * Drops a supply box, first-aid or needle by m_iPropId, near the support position and, after its
 * drop animation, replaces it with a card effect. SetSupportInfo creates and places the box, and
 * GetBox sets the frame on which it lands. Update switches DROPED to MEETED on that frame, sends
 * the support request when the support is the local player's, and then counts m_iDestroyFrame
 * updates before Destroy removes the card.
 */
using Happy_BuYu.GlobalVO;
using PokerCommon.Music;
using PokerCommon.Util;
using PokerUtil;
using UnityEngine;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// 箱子攻击类
    /// 从外边经过抛线到达屏幕，外面干掉多少鱼后触发到达
    /// </summary>
    public class BY_SupportLogistic : BY_SupportBase
    {
        /// <summary>
        /// Subtracted from the support position to place the box; its x part also shifts the
        /// mirrored box for seat 0.
        /// </summary>
        static Vector3 m_logisticOffset = new Vector3(-0.7f, -9.28f, 2.12f);
        GameObject m_lisLogisticEff;
        /// <summary>
        /// Static and set by GetBox, so the last box created sets the landing frame for every
        /// instance.
        /// </summary>
        static int m_iTotalDeadTimes=0;
        static int m_iDestroyFrame = 40;
        int m_iCurDestroyFrame;
        enum LogisticStatus
        {
            DROPED = 0,
            MEETED,
        }
        LogisticStatus m_logisticStatus;

        public override void SetSupportInfo(SupportGeneralInfo supportGeneralInfo, GameObject parent)
        {
            base.SetSupportInfo(supportGeneralInfo, parent);
            m_lisLogisticEff = null;
            m_logisticStatus = LogisticStatus.DROPED;
            m_iCurDestroyFrame = m_iDestroyFrame;
            m_type = BY_GameGlobalParam.SupportClassType.SUPPORT_LOGISTIC;
            m_body = GetBox();
            m_body.SetActive(true);
            m_body.transform.parent = parent.transform;
            m_body.transform.localPosition = supportGeneralInfo.position - m_logisticOffset;
            // Seat 0 mirrors the box in x and shifts it by twice offset.x: with offset.x -0.7 its
            // x goes from pos.x + 0.7 to pos.x - 0.7.
            if (m_iPos==0)
            {
                m_body.transform.localScale = new Vector3(-1f, 1f, 1f);
                m_body.transform.localPosition += new Vector3(m_logisticOffset.x * 2, 0, 0);
            }
            if (m_bSelf)
            {
                //播放降落的声音
                MusicManage.Play2DEffMusic("support/by_down");
            }
        }

        public override void Update()
        {
            base.Update();
            // The base frame counter must equal the landing frame exactly while still DROPED;
            // switching to MEETED keeps this block from running twice.
            if (m_iCurFrame == m_iTotalDeadTimes && m_logisticStatus == LogisticStatus.DROPED)
            {
                m_logisticStatus = LogisticStatus.MEETED;
                m_lisLogisticEff = GetLogisticEff();
                m_lisLogisticEff.SetActive(true);
                m_lisLogisticEff.transform.parent = m_parent.transform;
                // The card appears at the box's first child, in world space under m_parent.
                m_lisLogisticEff.transform.position = m_body.transform.GetChild(0).position;
                GameObject.Destroy(m_body);
                m_body = null;
                if (m_bSelf)
                {
                    SupportReq support = new SupportReq();
                    support.cMsgType = (byte)UdpHead.CS_SHOT_SUPPORT_LOGISTIC;
                    int temp1 = 0;//本地判断技能在鱼塘哪一边。
                    // Side is 1 when the card sits at positive world x, else 0; seat 3 on that
                    // side gives 3 << 4 | 1 = 49.
                    if (m_lisLogisticEff.transform.position.x > 0)
                    {
                        temp1 = 1;
                    }
                    support.cPosAndAimPos = (byte)(m_iPos << 4 | (temp1));//判断在鱼塘哪一边，技能是谁发出的。
                    support.sPropId = (ushort)m_iPropId;
                    DispatcherUtil.SendMsg((int)UdpHead.CS_SHOT_SUPPORT_LOGISTIC, support, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                    switch (m_iPropId)
                    {
                        case (int)(BY_GameGlobalParam.SuperWeaponType.BLOOD):
                            PokerCommon.Music.MusicManage.Play2DEffMusic("plane/by_bloodreturn");
                            break;
                        case (int)(BY_GameGlobalParam.SuperWeaponType.NEEDLE):
                            PokerCommon.Music.MusicManage.Play2DEffMusic("plane/by_needle");
                            break;
                        default:
                            break;
                    }
                    PokerCommon.Music.MusicManage.Play2DEffMusic("");
                }
                return;//这里return别忘了
            }
            if (m_logisticStatus == LogisticStatus.MEETED)
            {
                // Counts updates: Destroy runs on the 40th update after landing.
                m_iCurDestroyFrame--;
                if (m_iCurDestroyFrame <=0)
                {
                    Destroy();
                }                
            }            
        }
        protected override void Destroy()
        {
            base.Destroy();
            GameObject.Destroy(m_lisLogisticEff);
            m_lisLogisticEff = null;
        }

        private GameObject GetBox()
        {
            GameObject tempRes = null;
            Animation tempAni = null;
            switch (m_iPropId)
            {
                case (int)BY_GameGlobalParam.SuperWeaponType.BLOOD://急救箱
                    {
                        tempRes = GameObject.Instantiate(AssetUtil.GetAsset(0, "Game/zhiyuan/prefab/box/jijiuxiang")) as GameObject;
                        tempAni = PokerUtil.TransforUtil.GetBone("jijiuxiang_anim", tempRes.transform).gameObject.GetComponent<Animation>();
                        tempAni["jijuxiang_drop"].speed = 1.5f;
                        // Landing frame: clip length in ms divided by 50 ms per frame, times 0.67
                        // because the clip plays at 1.5x speed (1 / 1.5 ≈ 0.67). A 1.2 s clip
                        // gives 1200 / 50 * 0.67 = 16.08, truncated to 16.
                        m_iTotalDeadTimes = (int)(tempAni["jijuxiang_drop"].clip.length * 1000 / 50f * 0.67f);
                        return tempRes;
                    }
                case (int)BY_GameGlobalParam.SuperWeaponType.NEEDLE:
                    {
                        tempRes = GameObject.Instantiate(AssetUtil.GetAsset(0, "Game/zhiyuan/prefab/box/zhentong")) as GameObject;

                        tempAni = PokerUtil.TransforUtil.GetBone("zhentong_anim", tempRes.transform).gameObject.GetComponent<Animation>();
                        // The needle box uses the same clip name and timing as the first-aid box.
                        tempAni["jijuxiang_drop"].speed = 1.5f;
                        m_iTotalDeadTimes = (int)(tempAni["jijuxiang_drop"].clip.length * 1000 / 50f * 0.67f);
                        return tempRes;

                    }
                default: return null;
            }            
        }
        private GameObject GetLogisticEff()
        {            
            // One card per box type; any other prop id returns null.
            switch (m_iPropId)
            {
                case (int)BY_GameGlobalParam.SuperWeaponType.BLOOD://急救箱
                    return GameObject.Instantiate(AssetUtil.GetAsset(0, "Game/zhiyuan/prefab/box/skillcard_yiliaoka")) as GameObject;
                case (int)BY_GameGlobalParam.SuperWeaponType.NEEDLE:
                    return GameObject.Instantiate(AssetUtil.GetAsset(0, "Game/zhiyuan/prefab/box/skillcard_jieyaoji")) as GameObject;
                default: return null;
            }            
        }
    }
}
