/*
 * Runs a scrolling announcement banner and a countdown for the table's dup mode. Display, or
 * DelayDesplay after a delay, formats the text with colour tags and places the label just past the
 * right edge of the clip panel. DelayHorseLights then moves it left by one unit per tick until it
 * is fully past the left edge, and DelayCancelBull hides the banner. ShowDupLeftTime starts a
 * once-a-second tick that decrements the shared table's m_iDupLeftTime and updates either the boss
 * treasure labels or the time label.
 */
using UnityEngine;
using PokerBase.UI;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    public class BY_BullPanel : BasePanel
    {
        public GameObject m_goDupTime;
        public UILabel dup_time_lab;
        private TweenColor tween_color;

        public UIObject treasure;
        public UILabel dup_boss_num_lab;
        public UILabel dup_boss_time_lab;

        public UISprite bull_bg_spr;
        public UISprite mr_spr;
        public UIPanel pmdeng_panel;
        public UILabel word_pmd_lab;
        public UIObject eff_bull_boss;
        public UISprite trumpet_spr;
        
        /// <summary>
        /// Display does nothing until SetDisplayBull(true) is called.
        /// </summary>
        private bool m_bDisplayBull;

        /// <summary>
        /// Arguments held for DelayBull; a newer DelayDesplay call overwrites them and cancels the
        /// pending one.
        /// </summary>
        private int m_iDelayVip;
        private int m_iDelayRoom;
        private float m_fClicpLen;
        private string m_strDelbyBull = string.Empty;

        public override void Start()
        {
            base.Start();
            bull_bg_spr.gameObject.SetActive(false);
            pmdeng_panel.gameObject.SetActive(false);
            mr_spr.gameObject.SetActive(false);
            eff_bull_boss.gameObject.SetActive(false);

            tween_color = dup_time_lab.GetComponent<TweenColor>();
            tween_color.enabled = false;
            dup_time_lab.color = new Color(1f, 1f, 1f);
            m_goDupTime = transform.Find("dup_time").gameObject;
            m_goDupTime.SetActive(false);
            treasure.gameObject.SetActive(false);

            // Width of the banner's clip area, used for both the start and end positions of the
            // scroll.
            m_fClicpLen = pmdeng_panel.GetViewSize().x;
        }

        public void Display(int vipType, string content, int iRoomType)
        {
            if (!m_bDisplayBull)
                return;

            bull_bg_spr.gameObject.SetActive(true);
            pmdeng_panel.gameObject.SetActive(true);

            content = OnSystemNotice(content, iRoomType);

            if(vipType > 0)
            {
                mr_spr.gameObject.SetActive(true);
                mr_spr.spriteName = "hl_tools_0" + vipType;

                // The extra spaces leave room for the rank sprite placed at the label's left.
                word_pmd_lab.text = "恭喜：         " + content;
                word_pmd_lab.MakePixelPerfect();
            }
            else
            {
                mr_spr.gameObject.SetActive(false);

                word_pmd_lab.text = "恭喜：" + content;
                word_pmd_lab.MakePixelPerfect();
            }
            
            // The boss effect is switched on here and stays on until DelayCancelBull hides it at
            // the end of the scroll.
            if (content.IndexOf(BY_FishProfiles.GetFishName(103)) != -1)
            {
                eff_bull_boss.gameObject.SetActive(true);
            }
            
            word_pmd_lab.pivot = UIWidget.Pivot.Left;
            // The label uses a left pivot so its x is its left edge. With a clip width of 600, it
            // starts at x = 330, just outside the right edge.
            word_pmd_lab.gameObject.transform.localPosition = new Vector3(m_fClicpLen / 2.0f + 30.0f, 0.0f, 0.0f);
            mr_spr.gameObject.transform.localPosition = new Vector3(mr_spr.width / 2 + 82, 4.0f, 0.0f);

            CancelInvoke("DelayHorseLights");
            // Restarting cancels any scroll in progress, so a new announcement replaces the old
            // one.
            InvokeRepeating("DelayHorseLights", 1.0f, 0.01f);
        }

        public void DelayDesplay(int vipType, string content, int iRoomType, float delaytm)
        {
            m_strDelbyBull = content;
            m_iDelayVip = vipType;
            m_iDelayRoom = iRoomType;
            CancelInvoke("DelayBull");
            Invoke("DelayBull", delaytm);
        }

        void DelayBull()
        {
            Display(m_iDelayVip, m_strDelbyBull, m_iDelayRoom);
        }

        void DelayCancelBull()
        {
            bull_bg_spr.gameObject.SetActive(false);
            pmdeng_panel.gameObject.SetActive(false);
            mr_spr.gameObject.SetActive(false);
            eff_bull_boss.gameObject.SetActive(false);
        }

        void DelayHorseLights()
        {
            word_pmd_lab.gameObject.transform.localPosition -= new Vector3(1f, 0f, 0f);

            // Stops once the right edge has passed the left clip edge. With a clip width of 600
            // and a label 400 wide, that is when x < -700, so about 1030 one-unit steps from x =
            // 330.
            if (word_pmd_lab.gameObject.transform.localPosition.x + word_pmd_lab.width < -(m_fClicpLen / 2.0f))
            {
                CancelInvoke("DelayHorseLights");
                DelayCancelBull();
            }
        }

        string OnSystemNotice(string szContent, int iRoomType)
        {
            // Rewrites two fixed phrases; the second one gets the room name for iRoomType. The
            // text is then wrapped in colour tags: a yellow tag at the start, a "[-]" close right
            // after the last double quote, and another yellow tag before the marker text found
            // with IndexOf.
            szContent = szContent.Replace("在星海渔乐寄居蟹大作战", "在寄居蟹大作战");
            szContent = szContent.Replace("在星海渔乐击杀", "在" + BY_RoomProfiles.GetRoomName(iRoomType) + "击杀");

            szContent = szContent.Insert(0, "[FCFF13]");
            szContent = szContent.Insert(szContent.LastIndexOf('"') + 1, "[-]");
            szContent = szContent.Insert(szContent.IndexOf("获得"), "[FCFF13]");

            return szContent;
        }

        public void SetDisplayBull(bool bDisplayBull)
        {
            m_bDisplayBull = bDisplayBull;
        }

        public void ShowDupLeftTime()
        {
            BY_GameTableItem table = GDUtil.tableItem as BY_GameTableItem;
            if (table.m_iDupType == 2)
            {
                m_goDupTime.SetActive(false);
                treasure.gameObject.SetActive(true);
            }
            else
            {
                m_goDupTime.SetActive(true);
                treasure.gameObject.SetActive(false);
            }
            
            CancelInvoke("UpdateDupLeft");
            // With a zero first delay, the first tick runs immediately, so a count of 60 shows
            // "00:59" at once.
            InvokeRepeating("UpdateDupLeft", 0.0f, 1.0f);
        }

        public void HideDupLeftTime()
        {
            m_goDupTime.SetActive(false);
            treasure.gameObject.SetActive(false);
            CancelInvoke("UpdateDupLeft");
        }

        void UpdateDupLeft()
        {
            // Ticks do nothing while both displays are hidden.
            if (!m_goDupTime.activeSelf && !treasure.gameObject.activeSelf)
            {
                return;
            }
            
            BY_GameTableItem table = GDUtil.tableItem as BY_GameTableItem;
            table.m_iDupLeftTime--;
            if (table.m_iDupLeftTime <= 0)
            {
                HideDupLeftTime();
            }
            else
            {
                string strTime = string.Empty;
                int iMin = table.m_iDupLeftTime / 60;
                int iSec = table.m_iDupLeftTime % 60;
                // Minutes and seconds are padded to two digits, so 125 seconds shows "02:05".
                strTime = iMin.ToString("d2") + ":" + iSec.ToString("d2");

                if (table.m_iDupType == 2)
                {
                    dup_boss_num_lab.text = (table.m_iTotalWorldBossBombMoney).ToString();
                    dup_boss_time_lab.text = strTime;

                    // Fires only on the tick that lands exactly on 2 seconds left, so it is sent
                    // once per countdown.
                    if (table.m_iDupLeftTime == 2)
                    {
                        InsideMsgUtil.SendInsideMsg("DupWorldBossEnd", null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                    }
                }
                else
                {
                    dup_time_lab.text = strTime;

                    // Under 30 seconds, a tick that finds the colour tween off switches it on. Any
                    // tick that finds it on rewinds it, turns it off and resets the label to
                    // white.
                    if (table.m_iDupLeftTime < 30 && !tween_color.enabled)
                    {
                        tween_color.enabled = true;
                    }
                    else if (tween_color.enabled)
                    {
                        tween_color.ResetToBeginning();
                        tween_color.enabled = false;
                        dup_time_lab.color = new Color(1f, 1f, 1f);
                    }
                }
            }
        }
    }
}
