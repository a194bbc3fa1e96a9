/*
 * Shows timed full-screen banners for several game events: a task start, a match start or end, a
 * copy entry warning, a boss figure, and a boss appear or leave notice with a 3-2-1 countdown. At
 * any moment only one of three child groups (task, boss, baozang) is shown. The task-style calls
 * route through Play, which starts the animation, begins a fade after 2 s via PlayCancel, and
 * hides everything 1 s later via NoView. Every delay uses Unity's string-named Invoke, so the
 * method names must match those strings exactly. Start must run first, because it caches the
 * Animation and TweenScale, adds the TweenAlpha, and fills the countdown list.
 */
using PokerCommon.Music;
using PokerCommon.Util;
using PokerBase.UI;
using System.Collections.Generic;
using UnityEngine;

namespace Happy_BuYu.Game
{
    public class BY_CentTipsPanel : BasePanel
    {
        public const string MISSION_REALY_START = "missionRealyStart";
        public const string DUP_DELAY_ENTER = "DelayEnterDup";

        public UIObject boss;
        public UIObject task;
        public UIObject baozang;
        public UISprite content_spr;
        public UISprite content_spr_L;
        public UISprite content_spr_d;
        public UISprite BZ_text_spr;
        public UISprite BZ_text_spr_L;
        public UISprite BZ_text_spr_R;
        public UISprite bg_spr;
        public UISprite boss_spr;
        public UISprite boss_text_spr;
        public UISprite tiao_down_spr;
        public UISprite tiao_top_spr;
        public UISprite cd_num1_spr;
        public UISprite cd_num2_spr;
        public UISprite cd_num3_spr;

        /// <summary>
        /// Cached from the task object and stopped in Start, so the clip plays only when Play asks
        /// for it.
        /// </summary>
        private Animation		m_animation;	//动画对象
        /// <summary>
        /// Added at runtime to the task object and set to fade from 1 to 0 over 0.5 s; it stays
        /// disabled until PlayCancel runs it.
        /// </summary>
        private TweenAlpha		m_alpha;		//渐隐
        private TweenScale		m_scale;	
        /// <summary>
        /// Index of the next countdown sprite in m_lisCountdown, reset to 0 when a boss-appear
        /// countdown starts.
        /// </summary>
        private int				m_iCountdownNum;
        /// <summary>
        /// Holds the digits in display order 3, 2, 1, so index 0 shows first.
        /// </summary>
        private List<UISprite>	m_lisCountdown = new List<UISprite>();

        public override void Start()
        {
            base.Start();

            m_animation = task.gameObject.GetComponent<Animation>();
            m_animation.Stop();

            m_alpha = task.gameObject.AddComponent<TweenAlpha>();
            m_alpha.duration = 0.5f;
            m_alpha.from = 1;
            m_alpha.to = 0;
            // Rewinding before disabling leaves the task object fully opaque for the first Play.
            m_alpha.ResetToBeginning();

            m_alpha.enabled = false;

            m_scale = boss.gameObject.GetComponent<TweenScale>();
            m_scale.ResetToBeginning();
            m_scale.enabled = false;

            m_lisCountdown.Add(cd_num3_spr);
            m_lisCountdown.Add(cd_num2_spr);
            m_lisCountdown.Add(cd_num1_spr);

            boss.gameObject.SetActive(false);
            task.gameObject.SetActive(false);
            baozang.gameObject.SetActive(false);
            // Everything, including the panel itself, starts hidden until one of the public entry
            // points activates it.
            gameObject.SetActive(false);
        }

        //任务出现
        public void TaskAppear()
        {
            boss.gameObject.SetActive(false);
            task.gameObject.SetActive(true);
            baozang.gameObject.SetActive(false);

            content_spr.spriteName = "hlby_gcdh_rwks";
            content_spr.MakePixelPerfect();
            // MakePixelPerfect restores the sprite's native size first, so the 1.2 scale doesn't
            // compound across calls; for example 200×100 becomes 240×120, and the int cast
            // truncates fractions.
            content_spr.SetDimensions((int)(content_spr.width * 1.2f), (int)(content_spr.height * 1.2f));

            bg_spr.gameObject.SetActive(true);
            bg_spr.spriteName = "hl_gameui_di1";
            tiao_down_spr.spriteName = "hl_gameui_di2";
            tiao_top_spr.spriteName = "hl_gameui_di2";
            Play();

            // Fires at the same moment NoView hides the banner (2 s + 1 s); TaskFinal cancels it
            // if the task ends earlier.
            Invoke("DelaySendMission", 3.0f);
        }

        //任务完成或者失败
        public void TaskFinal()
        {
            // A hidden panel has nothing to stop, so the call returns without touching it.
            if (gameObject.activeSelf == false)
            {
                return;
            }

            // The three task-banner timers are cancelled before the immediate hide, so none of
            // them fires afterwards on a new banner.
            CancelInvoke("DelaySendMission");
            CancelInvoke("PlayCancel");
            CancelInvoke("NoView");
            m_animation.Stop();
            m_alpha.ResetToBeginning();

            NoView();
        }

        //副本标，警示出现
        public void DupDragonAppear()
        {
            boss.gameObject.SetActive(false);
            task.gameObject.SetActive(true);
            baozang.gameObject.SetActive(false);

            content_spr.spriteName = "hlby_gcdh_bsjs";
            content_spr.MakePixelPerfect();
            content_spr.SetDimensions((int)(content_spr.width * 1.2f), (int)(content_spr.height * 1.2f));

            bg_spr.gameObject.SetActive(true);
            bg_spr.spriteName = "hl_fubendi2";
            tiao_down_spr.spriteName = "hl_fubendi3";
            tiao_top_spr.spriteName = "hl_fubendi3";

            Play();

            // DUP_DELAY_ENTER holds the same text as the method name DelayEnterDup, so the
            // constant works both as the Invoke target and as the message name.
            Invoke(DUP_DELAY_ENTER, 2.0f);

            MusicManage.StopBackMusic();
            MusicManage.Play2DEffMusic("dup/dup_enter");
        }

        //副本boss出现，消失
        public void DupBossAppear(bool appear)
        {
            boss.gameObject.SetActive(false);
            task.gameObject.SetActive(false);
            baozang.gameObject.SetActive(true);

            // All countdown digits are hidden up front, so the countdown builds up from none
            // visible.
            cd_num1_spr.gameObject.SetActive(false);
            cd_num2_spr.gameObject.SetActive(false);
            cd_num3_spr.gameObject.SetActive(false);

            gameObject.SetActive(true);

            if (appear)
            {
                BZ_text_spr.spriteName = "hl_boss_bzcx";
                BZ_text_spr_L.spriteName = "hl_boss_bzcx";
                BZ_text_spr_R.spriteName = "hl_boss_bzcx";

                Waring();

                // Pending timers are cleared before scheduling, so repeated calls don't stack
                // countdowns or hide the panel mid-count.
                m_iCountdownNum = 0;
                CancelInvoke("NoView");
                CancelInvoke("DupBossAppearCountdown");
                Invoke("DupBossAppearCountdown", 1.5f);
            }
            else
            {
                BZ_text_spr.spriteName = "hl_boss_bzxs";
                BZ_text_spr_L.spriteName = "hl_boss_bzxs";
                BZ_text_spr_R.spriteName = "hl_boss_bzxs";

                CancelInvoke("NoView");
                CancelInvoke("DupBossAppearCountdown");
                Invoke("NoView", 2.0f);
            }
        }

        //boss出现倒计时
        private void DupBossAppearCountdown()
        {
            // Timeline from DupBossAppear(true) at t=0: digits 3, 2 and 1 appear at 1.5, 2.5 and
            // 3.5 s; at 4.5 s the index equals Count (3), so the panel hides and the player may
            // shoot again.
            if (m_iCountdownNum < m_lisCountdown.Count)
            {
                m_lisCountdown[m_iCountdownNum].gameObject.SetActive(true);
                MusicManage.Play2DEffMusic("dup/dup_countdown");
                m_iCountdownNum++;

                CancelInvoke("DupBossAppearCountdown");
                Invoke("DupBossAppearCountdown", 1.0f);
            }
            else
            {
                NoView();
                ((BY_GamePlayerNode)GDUtil.myPlay).m_bPlayerCanShot = true;
            }
        }

        //boss形象出现
        public void FigureAppear(int iFishType)
        {
            // Type 77 shows the boss sprite and shifts the text 47.6 to the right to make room;
            // any other type hides the sprite and centres the text at x 0.
            if (iFishType == 77)
            {
                boss_spr.gameObject.SetActive(true);
                boss_text_spr.gameObject.transform.SetLocalPositionX(47.6f);
            }
            else
            {
                boss_spr.gameObject.SetActive(false);
                boss_text_spr.gameObject.transform.SetLocalPositionX(0);
            }

            boss.gameObject.SetActive(true);
            task.gameObject.SetActive(false);
            baozang.gameObject.SetActive(false);
            // The scale tween is rewound before playing, so every call replays it from the start.
            m_scale.ResetToBeginning();
            m_scale.PlayForward();
            MusicManage.Play2DEffMusic("dup/dup_enter");

            Waring();

            gameObject.SetActive(true);

            CancelInvoke("NoView");
            Invoke("NoView", 4.0f);
        }

        private void Waring()
        {
            MusicManage.Play2DEffMusic("prop/by_waring");
            // Plays the warning sound and sends "ShowWaring" with one float argument, 6.0, to the
            // receiver keyed by m_strFishChildKey.
            InsideMsgUtil.SendInsideMsg("ShowWaring", new object[] { 6.0f }, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
        }

        private void DelayEnterDup()
        {
            InsideMsgUtil.SendInsideMsg(DUP_DELAY_ENTER, null, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
        }

        //比赛开始
        public void MatchStart()
        {
            boss.gameObject.SetActive(false);
            task.gameObject.SetActive(true);
            baozang.gameObject.SetActive(false);

			content_spr.spriteName = "hlby_gcdh_ksks";
            content_spr.MakePixelPerfect();
            content_spr.SetDimensions((int)(content_spr.width * 1.2f), (int)(content_spr.height * 1.2f));

            // The background stays hidden here, though its sprite names are still set for later
            // calls.
            bg_spr.gameObject.SetActive(false);
            bg_spr.spriteName = "hl_gameui_di1";
            tiao_down_spr.spriteName = "hl_gameui_di2";
            tiao_top_spr.spriteName = "hl_gameui_di2";

            Play();
        }

        //比赛结束
        public void MatchEnd()
        {
            boss.gameObject.SetActive(false);
            task.gameObject.SetActive(true);
            baozang.gameObject.SetActive(false);

			// Background and strip sprites are not touched, so they keep whatever the previous
			// entry point set.
			content_spr.spriteName = "hlby_gcdh_bsjs";
            content_spr.MakePixelPerfect();
            content_spr.SetDimensions((int)(content_spr.width * 1.2f), (int)(content_spr.height * 1.2f));

            Play();
        }

        /// <summary>
        /// Shared display step: copies the content sprite into the two duplicate sprites at the
        /// same 1.2 scale, and restores full opacity on the panel and the task fade. Then it
        /// restarts the "BY_BSJS" clip and schedules the fade for 2 s later.
        /// </summary>
        private void Play()
        {
            content_spr_L.spriteName = content_spr.spriteName;
            content_spr_d.spriteName = content_spr.spriteName;

            content_spr_L.MakePixelPerfect();
            content_spr_d.MakePixelPerfect();

            content_spr_L.SetDimensions((int)(content_spr_L.width * 1.2f), (int)(content_spr_L.height * 1.2f));
            content_spr_d.SetDimensions((int)(content_spr_d.width * 1.2f), (int)(content_spr_d.height * 1.2f));

            gameObject.GetComponent<UIPanel>().alpha = 1;
            gameObject.GetComponent<UIPanel>().Refresh();
            m_alpha.ResetToBeginning();
            // Disabling the rewound fade undoes any fade left over from an earlier banner.
            m_alpha.enabled = false;

            m_animation.Stop();
            m_animation.Play("BY_BSJS");
            gameObject.SetActive(true);

            CancelInvoke("PlayCancel");
            Invoke("PlayCancel", 2.0f);
        }

        private void PlayCancel()
        {
            // The fade runs for 0.5 s, and NoView follows 1 s after this point, i.e. 3 s after
            // Play.
            m_alpha.ResetToBeginning();
            m_alpha.PlayForward();

            CancelInvoke("NoView");
            Invoke("NoView", 1.0f);
        }

        private void DelaySendMission()
        {
            InsideMsgUtil.SendInsideMsg(MISSION_REALY_START, null, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
        }

        /// <summary>
        /// Hides all three groups and the panel itself; each path ends here.
        /// </summary>
        private void NoView()
        {
            boss.gameObject.SetActive(false);
            task.gameObject.SetActive(false);
            baozang.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
    }
}
