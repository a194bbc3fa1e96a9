/*
 * Manages full-screen overlays during play: a background mask, a click-blocking collider that
 * answers clicks with a rest tip, and a hit effect. The hit effect's glow tween plays on heavy
 * hits or loops for a set time as a low-blood warning. Start must run first, since it finds the
 * effect child and its tween.
 */
using UnityEngine;
using PokerBase.UI;
using PokerCommon.Util;
using Happy_BuYu.Game;

namespace Happy_BuYu.Game
{
    public class BY_MaskPanel : BasePanel
    {
        public UISprite bg_mask;
        public UISprite mask_collider;
        private GameObject attacked_eff;
        private TweenAlpha m_hurtEff1;
        private bool m_bLittleBloodTips = false;

        public override void Start()
        {
            base.Start();
            
            attacked_eff = base.gameObject.transform.Find("eff_pingmu_shouji").gameObject;
            attacked_eff.SetActive(false);
            GameObject go = attacked_eff.transform.FindChild("glow_1").gameObject;
            m_hurtEff1 = go.GetComponent<TweenAlpha>();
            m_hurtEff1.ResetToBeginning();
            m_hurtEff1.enabled = false;
            bg_mask.gameObject.SetActive(false);
            mask_collider.gameObject.SetActive(false);
        }

        public void TollGate(bool bTollGate)
        {
            mask_collider.gameObject.SetActive(bTollGate);
        }

        public void DisplayMask(bool bVisible)
        {
            bg_mask.gameObject.SetActive(bVisible);
        }

        /// <summary>
        /// Restarts the glow as a loop; cancelling the pending stop first means a repeated call
        /// extends the warning to the new time instead of ending at the old one.
        /// </summary>
        public void DisplayWaring(float time)
        {
            if (!attacked_eff.gameObject.activeSelf)
            {
                attacked_eff.gameObject.SetActive(true);
            }
            m_hurtEff1.ResetToBeginning();
            m_hurtEff1.style = UITweener.Style.Loop;
            m_hurtEff1.PlayForward();
            CancelInvoke("StopHurtEff1");
            Invoke("StopHurtEff1", time);
        }

        public void DisplayPlayerAttacked(int iValue)
        {
            // Only negative values have any effect.
            if (iValue < 0)
            {
                if (!attacked_eff.gameObject.activeSelf)
                {
                    attacked_eff.gameObject.SetActive(true);
                }

                BY_GamePlayerNode my = (BY_GamePlayerNode)GDUtil.myPlay;
                // The warning fires once when blood falls to 30 or below; the flag clears only on
                // a later hit with blood above 30, so staying low does not fire it again.
                if (my.m_iBlood <= 30)
                {
                    if (m_bLittleBloodTips == false)
                    {
                        m_bLittleBloodTips = true;
                        DisplayWaring(7.0f);
                    }
                }
                else
                {
                    m_bLittleBloodTips = false;
                }

                // Values of -4 or lower replay the glow: -4 and -10 do, -3 does not. The tween
                // keeps its current style, so during a warning this restarts the loop.
                if (iValue <= -4)
                {
                    m_hurtEff1.ResetToBeginning();
                    m_hurtEff1.PlayForward();
                }
            }
        }

        /// <summary>
        /// Returns the glow to a single, disabled play, so later heavy hits play it once.
        /// </summary>
        private void StopHurtEff1()
        {
            m_hurtEff1.ResetToBeginning();
            m_hurtEff1.style = UITweener.Style.Once;
            m_hurtEff1.enabled = false;
        }

        protected override void OnClick(GameObject go)
        {
            if (go == mask_collider.gameObject)
            {
                OnClickMusic();
                InsideMsgUtil.SendInsideMsg("tipsShow", "鱼潮来临,请先休息会喔!", ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
            }
        }
    }
}
