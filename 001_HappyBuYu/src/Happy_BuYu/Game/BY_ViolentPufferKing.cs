/*
 * Sets up a fish that plays the "appear1" animation and a call sound when placed. On appearance it
 * shows a revival effect prefab, which an AutoDestroy component removes after 3 seconds. The
 * static m_bInitAppearOne is set on the first successful setup and cleared by InitFishStaticData.
 */
using UnityEngine;
using PokerUtil;
using PokerCommon.Util;
using PokerCommon.Music;

namespace Happy_BuYu.Game
{
    public class BY_ViolentPufferKing : BY_FishBase
    {
        public BY_ViolentPufferKing()
        {
            //这里不要写初始化静态数据，静态已经被赋值，会出错误
        }

        GameObject m_fuhuo = null;

        static bool m_bInitAppearOne = false;

        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            // Stops before the animation and sound if the base setup fails.
            if (!base.SetFishInfo(fishGeneralInfo))
            {
                return false;
            }

            m_fuhuo = null;

            if (!m_bInitAppearOne)
            {
                m_bInitAppearOne = true;
            }

            BY_FishContain.m_animManage.Play(this, "appear1");
            MusicManage.Play2DEffMusic("fish/by_fishcall");
            return true;
        }

        protected override void DisplayAppearEffect()
        {
            m_fuhuo = Object.Instantiate(AssetUtil.GetAsset(0, "Game/effect/fish/prefab/24_fuhuo")) as GameObject;
            // Parenting to the body first puts the effect at the body's position. The body's layer
            // is then copied to the effect's root and its direct children only.
            m_fuhuo.transform.parent = m_pFishBodyInfo.transform;
            m_fuhuo.SetActive(true);
            m_fuhuo.transform.localPosition = Vector3.zero;
            m_fuhuo.transform.localRotation = Quaternion.Euler(Vector3.zero);
            AutoDestroy auto = m_fuhuo.AddComponent<AutoDestroy>();
            auto.fLife = 3f;

            for (int i = 0; i < m_fuhuo.transform.childCount; i++)
            {
                m_fuhuo.transform.GetChild(i).gameObject.layer = m_pFishBodyInfo.layer;
            }

            m_fuhuo.layer = m_pFishBodyInfo.layer;

            // Reparenting to the body's parent keeps the world position, so the effect stays where
            // the fish appeared. It is then shifted by (0, -4, -2) in that parent's space.
            m_fuhuo.transform.parent = m_pFishBodyInfo.transform.parent;
            m_fuhuo.transform.localRotation = Quaternion.Euler(Vector3.zero);
            m_fuhuo.transform.localPosition += new Vector3(0f, -4f, -2f);
        }

        public static void InitFishStaticData()
        {
            m_bInitAppearOne = false;
        }

    }
}
