/*
 * Keeps a remote-attacking jellyfish at a fixed yaw of 180 and moves its auto-fire point to one
 * side or the other depending on which way it last moved horizontally.
 */
using Happy_BuYu.Game;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Game
{
    public class BY_JellyFish : BY_RemoteAttackFish
    {
        /// <summary>
        /// True when the last normal update did not move the body to the right; kept across setups.
        /// </summary>
        private bool m_bLeft;

        public BY_JellyFish()
        {
            // Sets the base class's attack offset to 5 units down on y.
            m_iAttackOffset = new Vector3(0, -5, 0);
        }

        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            if (!base.SetFishInfo(fishGeneralInfo))
            {
                return false;
            }

            // Uses the last direction this object recorded; a new object starts false and gets +1.
            if (m_bLeft)
            {
                m_pAutoFirePos.transform.localPosition = new Vector3(-1f, 0, 0);
            }
            else
            {
                m_pAutoFirePos.transform.localPosition = new Vector3(1f, 0, 0);
            }

            return true;
        }

        protected override void NormalUpdate()
        {
            Vector3 oldPos = m_pFishBodyInfo.transform.position;
            base.NormalUpdate();
            m_pFishBodyInfo.transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));

            // Equal x counts as left.
            if (m_pFishBodyInfo.transform.position.x > oldPos.x)
            {
                m_bLeft = false;
            }
            else
            {
                m_bLeft = true;
            }

            if (m_bLeft)
            {
                m_pAutoFirePos.transform.localPosition = new Vector3(0.4f, 0, 0);
            }
            else
            {
                m_pAutoFirePos.transform.localPosition = new Vector3(-0.4f, 0, 0);
            }
        }

        protected override void HandleAttack(int iTarget, int iShotId, int iShotType)
        {
            base.HandleAttack(iTarget, iShotId, iShotType);

            // Resets the yaw to 180 after the base attack handling.
            m_pFishBodyInfo.transform.rotation = Quaternion.Euler(new Vector3(0f, 180, 0));
        }
    }
}
