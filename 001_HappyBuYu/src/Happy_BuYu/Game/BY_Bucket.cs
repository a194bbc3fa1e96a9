/*
 * Runs a stationary fish that is placed in one of four fixed slots chosen by its track ID, fades
 * in while alive and fades out before leaving. Its lifetime in frames comes from the table's
 * special-life data, and it leaves early when the table's screen status is 1. A hit plays a short
 * beaten animation. On death the body is hidden and a pooled dead effect is shown in its place. A
 * per-user PlayerPrefs key limits the first-appearance speech to the first time it is seen for
 * that user, and a static flag caches that check until InitFishStaticData clears it.
 */
using UnityEngine;
using PokerCommon.Music;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    public class BY_Bucket:BY_FishBase
    {
        /// <summary>
        /// Indexed by track ID minus one, so track IDs 1 to 4 pick these slots.
        /// </summary>
        public readonly Vector3[] m_position = new Vector3[]
        {
            new Vector3(-3.75f,-98.5f,2.5f),
            new Vector3(-0.68f, -98.5f, 3.62f),
            new Vector3(2.57f, -98.5f, 4),
            new Vector3(4.4f, -98.5f,2.62f),
        };

        public const string BUCKET_DEAD_EFF_PATH = "Game/effect/fish/prefab/eff_dead_";

        private const string KEY_NEW_SPEAK="BuckerNewSpeak";
        /// <summary>
        /// -1 means the PlayerPrefs check has not run since the last InitFishStaticData; afterwards
        /// it is 0 or 1.
        /// </summary>
        private static int m_newPlayerSpeak = -1;

        Animation m_animation;
        GameObject m_deadEffect = null;
        GameObject m_effect=null;
        string m_dead_effect_key;
        GameObject m_appearEffect;
        int m_iPos;

        private bool bFirstUpdated=false;//首次UPDATE时把位置调整为正确的位置
   
        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            // The track ID doubles as the 1-based slot into m_position and as part of the pool key
            // from GetKey.
            m_iPos = fishGeneralInfo.iTrackID;
            base.SetFishInfo(fishGeneralInfo);

            m_bCycle = true;
            m_pFishBodyInfo.transform.rotation = Quaternion.Euler(Vector3.zero);
            BY_GameTableItem tableItem=GDUtil.tableItem as BY_GameTableItem;
            // NormalUpdate counts this down by one per frame and sends the bucket out of board at
            // zero.
            m_iExistFrames = tableItem.m_dicLogicSpeLife[(uint)m_iMainID].iFishLeftTime;
            m_effect=m_pFishBodyInfo.transform.FindChild("eff").gameObject;
            m_effect.SetActive(true);
            Debug.Log("m_iPos:" + m_iPos+" pos:"+m_pFishBodyInfo.transform.localPosition);
            //设定为半透明度
            if (!m_fishRender.material.name.Contains("Clone"))
            {
                // The material is cloned so alpha changes touch only this instance; a name already
                // containing Clone is taken as a copy made earlier, so a reused bucket is not
                // cloned again.
                m_fishRender.material=Object.Instantiate(m_fishRender.material) as Material;
                m_orginMaterial = m_fishRender.material;
            }
            // Starts fully transparent; NormalUpdate adds 0.1 alpha per frame, so it is opaque
            // after about ten frames.
            m_fishRender.material.color = new Color(1, 1, 1, 0);

            m_bGoldFountain = true;

            m_dead_effect_key = BUCKET_DEAD_EFF_PATH + m_iFishType;

            m_appearEffect= m_pFishBodyInfo.transform.FindChild("eff_chuxian").gameObject;
            m_appearEffect.SetActive(false);
            // Switching off and then on restarts the appear effect when a pooled bucket is reused.
            m_appearEffect.SetActive(true);
            
            // The first bucket after a reset checks the user's key; if the key is absent it speaks
            // once and saves the key, so later buckets and later sessions skip the speech.
            if (m_newPlayerSpeak == -1)
            {
                if (PlayerPrefs.HasKey(KEY_NEW_SPEAK + BY_GlobalData.g_iUserID))
                    m_newPlayerSpeak = 1;
                else
                {
                    m_newPlayerSpeak = 0;
                    HandleSpeak(FishSpeakType.NORMAL);
                    PlayerPrefs.SetInt(KEY_NEW_SPEAK + BY_GlobalData.g_iUserID, 1);
                    PlayerPrefs.Save();
                }
            }
            bFirstUpdated = false;
            return true;
        }

        protected override void InitAnim()
        {
            m_animation = m_pFishBodyInfo.transform.FindChild(m_iFishType+string.Empty).animation;
            m_animation.Stop();
        }

        public override void Hit()
        {
            if (true == ChangeFishStatus(FishStatus.HIT_FISH_STATUS))
            {
                HandleHit();
            }
        }

        protected override void HandleHit()
        {
            if (!m_iTotalHitTimes.ContainsKey(m_iFishType))
            {
                // Any type without an entry gets a hit animation lasting five updates.
                m_iTotalHitTimes[m_iFishType] = 5;
            }

            m_iCurHitTime = 0;
            m_animation.Stop();
            m_animation.Play("beaten0");
            switch (m_iFishType)
            {
                case 1000:
                    MusicManage.Play2DEffMusic("fish/hit_bucket");
                    break;
                case 1001:
                    MusicManage.Play2DEffMusic("fish/hit_drum");
                    break;
            }
        }

        protected override void HitUpdate()
        {
            m_iCurHitTime++;
            // For example, five updates after a hit the counter reaches 5, the status returns to
            // normal and the animation stops.
            if (m_iCurHitTime >= m_iTotalHitTimes[m_iFishType])
            {
                ChangeFishStatus(FishStatus.NORMAL_FISH_STATUS);
                m_animation.Stop();
            }
        }

        //key是独一无二的
        protected override string GetKey()
        {
            // For example, type 1000 in slot 2 gives Game/fish/prefab/1000_2.
            return "Game/fish/prefab/" + m_iFishType +"_"+ m_iPos;
        }

        protected override void NormalUpdate()
        {
            if (!bFirstUpdated)
            {
                // m_iPos is expected to be 1 to 4 here.
                m_pFishBodyInfo.transform.localPosition = m_position[m_iPos - 1];
                bFirstUpdated = true;
            }

            m_iExistFrames--;

            if (m_iExistFrames <= 0)
            {
                m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
                return;
            }

            // While cycling, a table screen status of 1 makes the bucket leave at once.
            if (m_bCycle&&(GDUtil.tableItem as BY_GameTableItem).m_screenStatus == 1)
            {
                m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
                return;
            }

            Color color = m_fishRender.material.color;
            if (m_fishRender.material.color.a < 1)
            {
                m_fishRender.material.color = new Color(color.r, color.g, color.b, color.a + 0.1f);
            }
        }

        protected override void HandleDead(bool bMan,int iExtraMoney)
        {
            m_iCurDeadTime = 0;
            m_lisCollsion3dPoint.Clear();
            m_lisCollisionPoint.Clear();

            if (bMan == true)
            {
                HandleDrop(iExtraMoney);
            }

            m_pFishBodyInfo.gameObject.SetActive(false);
            m_deadEffect = BY_GameContain.Instance().GetGameObject(m_dead_effect_key);
            m_deadEffect.transform.parent = m_pFishBodyInfo.transform.parent;
            m_deadEffect.transform.localPosition = m_pFishBodyInfo.transform.localPosition;
            m_deadEffect.SetActive(true);
            // The dead phase is fixed at 40 frames for every bucket type.
            m_iTotalDeadTimes[m_iFishType] = (int)40;

            m_effect.SetActive(false);

            //only dead type will speak.
            HandleSpeak(FishSpeakType.DEAD);
            // This test is false only when the current speak type is DEAD and its numeric value is
            // 0; otherwise the speech state is cleared and FISH_SPEAK_FINALY is sent with the main
            // and sub IDs.
            if (m_curSpeakType!=FishSpeakType.DEAD || (int)m_curSpeakType != 0)
            {
                m_curSpeakType = FishSpeakType.NONE;
                m_iSpeakTime = 0;
                InsideMsgUtil.SendInsideMsg(FISH_SPEAK_FINALY, new int[] { m_iMainID, m_iSubID }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }
            m_appearEffect.SetActive(false);
        }

        protected override void FishOutBoardUpdate()
        {
            m_effect.SetActive(false);
            Color color = m_fishRender.material.color;
            // Alpha falls 0.1 per frame, so from fully opaque the base out-of-board handling is
            // reached after about ten frames.
            m_fishRender.material.color = new Color(color.r, color.g, color.b, color.a - 0.1f);

            if (m_fishRender.material.color.a <= 0)
            {
                base.FishOutBoardUpdate();
            }
            m_appearEffect.SetActive(false);
        }

        protected override void Destory()
        {
            // The body child's scale is reset to 1 before the object goes back to the pool.
            m_pFishBodyInfo.transform.FindChild(m_iFishType+string.Empty).transform.localScale = new Vector3(1,1,1);
            if (m_deadEffect != null)
            {
                BY_GameContain.Instance().ReturnGameObject(m_dead_effect_key, m_deadEffect);
                m_deadEffect = null;
            }
            base.Destory();
        }

        public static void InitFishStaticData()
        {
            // Clears the cached result so the next bucket reads the PlayerPrefs key again.
            m_newPlayerSpeak = -1;
        }
    }
}
