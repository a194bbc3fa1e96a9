/*
 * Runs a track-following fish whose render child is turned to face the main fish camera on every
 * normal frame. On death it takes a dead effect from the object pool and places it where the body
 * was, under the same parent. Destory returns that effect to the pool before the base cleanup
 * runs.
 */
using UnityEngine;

namespace Happy_BuYu.Game
{
    public class BY_BubbleIntegral : BY_TrackFish
    {
        Transform m_tRendererBody;
        GameObject m_deadEffect;

        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            base.SetFishInfo(fishGeneralInfo);
            // The renderer child is named by the fish type number alone, for example type 1000
            // looks for a child named 1000.
            m_tRendererBody = m_pFishBodyInfo.transform.FindChild(m_iFishType + string.Empty);
            return true;
        }

        protected override void NormalUpdate()
        {
            base.NormalUpdate();
            m_tRendererBody.LookAt(BY_BackGroundContain.m_FishMainCamera.transform);
        }

        protected override void HandleDead(bool bMan,int iExtraMoney)
        {
            base.HandleDead(bMan,iExtraMoney);

            // Destory builds the same pool path to return the effect, so the two strings must stay
            // identical.
            m_deadEffect = BY_GameContain.Instance().GetGameObject("Game/effect/fish/prefab/eff_dead_" + m_iFishType);
            if (m_deadEffect != null)
            {
                m_deadEffect.transform.parent = m_pFishBodyInfo.transform.parent;
                m_deadEffect.transform.localPosition = m_pFishBodyInfo.transform.localPosition;
                m_deadEffect.SetActive(true);
            }
        }

        protected override void Destory()
        {
            if (m_deadEffect != null)
            {
                BY_GameContain.Instance().ReturnGameObject("Game/effect/fish/prefab/eff_dead_" + m_iFishType, m_deadEffect);
                m_deadEffect = null;
            }

            base.Destory();
        }

    }
}
