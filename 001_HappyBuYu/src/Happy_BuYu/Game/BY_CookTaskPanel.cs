/*
 * Shows the player's current task on a panel that slides in and out: a timed mission read from the
 * player node's m_task, or an untimed new-player task read from m_newPlayerTask. Mission or
 * NewPlayerTask fills the icons and labels, stores the task ID in the player node's
 * m_iNowDoingTask and starts the slide-in. ChangeFishNum and UpdateNewPlayerTask then refresh
 * progress. For missions, Update drives a once-per-second countdown through DisplayTaskTime. Final
 * plays the result effect and schedules the exit, and Close removes the panel at once; timeout,
 * Final and Close all set m_iNowDoingTask back to -1.
 */
using UnityEngine;
using PokerBase.UI;
using PokerCommon;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    public class BY_CookTaskPanel : BasePanel
    {
        /// <summary>
        /// Serves as both the Invoke method name, so it must match ShowTaskAward exactly, and the
        /// name of the inside message that method sends.
        /// </summary>
        public const string SHOW_TASK_AWARD = "ShowTaskAward";

        public UISprite cook_bg_spr;
        public UILabel daojishi_lab;
        public UISprite fish_spr;
        public UISprite item_icon_spr;
        public UILabel item_num_lab;
        public UIObject mission;
        public UILabel fish_name_lab;
        public UILabel fish_num_cur_lab;
        public UILabel fish_num_max_lab;
        public UILabel fish_xie_lab;
        public UISprite eff_result_spr;

        public UIObject new_player_task;
        public UISprite nptjd_spr;
        public UILabel nptjd_num_lab;
        public UISprite equiment_spr;
        public UISprite prop_spr;
        public UISprite spe_spr;
        public UISprite spe2_spr;

        /// <summary>
        /// Colour tween on the countdown label. It is kept disabled until 15 seconds remain, so it
        /// does not play when a task first appears.
        /// </summary>
        TweenColor daojishi_lab_color_tween;

        /// <summary>
        /// Child effect object that Final switches off and on for either result, so its tweens
        /// replay from the start.
        /// </summary>
        GameObject m_effFail;

        /// <summary>
        /// Seconds left on the mission countdown. Each DisplayTaskTime call shows it and then
        /// decrements it; once it goes below zero the countdown ends.
        /// </summary>
        int m_taskTime;
        /// <summary>
        /// Set while a new-player task is shown; Update then skips the countdown entirely.
        /// </summary>
        bool m_bNewPlayerTask;
        /// <summary>
        /// Enables the countdown in Update. It is cleared on timeout, in Final and in Close.
        /// </summary>
        bool m_bTaskTimeStart;

        /// <summary>
        /// Millisecond time (UTC ticks / 10000) of the last counted second.
        /// </summary>
        long m_iLastTime;

        public override void Start()
        {
            base.Start();

            // The panel, both task sections and the failure effect start hidden until a task is
            // shown.
            this.gameObject.SetActive(false);

            daojishi_lab_color_tween = this.daojishi_lab.GetComponent<TweenColor>();
            daojishi_lab_color_tween.enabled = false;

            // Looked up by child name, so this transform must have a child called
            // eff_renwu_shibai.
            m_effFail = this.transform.FindChild("eff_renwu_shibai").gameObject;
            m_effFail.SetActive(false);

            mission.gameObject.SetActive(false);
            new_player_task.gameObject.SetActive(false);
        }

        /// <summary>
        /// Movement for BasePanel's enter and leave tween: 100 units vertically over 1.5 s, linear.
        /// Mission and NewPlayerTask shorten it to 0.1 s before entering, and the delayed exits set
        /// it back to 1.5 s.
        /// </summary>
        protected override bool SetMoveTween(ref float offsetX, ref float offsetY, ref float duration, ref UITweener.Method method)
        {
            offsetX = 0;
            offsetY = 100;
            duration = 1.5f;
            method = UITweener.Method.Linear;
            return true;
        }

        public void Mission()
        {
            BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;

            //任务内容
            MissionStartNotice missionNotice = playerNode.m_task;
            // Without a mission on the player node, the panel is left as it is.
            if (missionNotice == null)
                return;

            mission.gameObject.SetActive(true);
            new_player_task.gameObject.SetActive(false);

            // The time limit is cast to int seconds and becomes the countdown start value.
            m_taskTime = (int)missionNotice.iTimeLimit;

            // Resets to white the colours ChangeFishNum turns green when a previous mission's
            // target was reached.
            fish_num_cur_lab.color = Color.white;
            fish_num_max_lab.color = Color.white;
            fish_xie_lab.color = Color.white;
            daojishi_lab.color = Color.white;

            fish_spr.gameObject.SetActive(true);
            equiment_spr.gameObject.SetActive(false);
            prop_spr.gameObject.SetActive(false);
            spe_spr.gameObject.SetActive(false);
            spe2_spr.gameObject.SetActive(false);

            // Only the first kill or collect target is shown; for example, target ID 12 gives
            // sprite "taskFish_12".
            fish_spr.spriteName = "taskFish_" + missionNotice.sKillTypeOrCollectPropID[0];
            fish_num_cur_lab.text = "0";
            fish_num_max_lab.text = missionNotice.cKillNumOrCollectNum[0].ToString();
            fish_name_lab.text = BY_FishProfiles.GetFishName(missionNotice.sKillTypeOrCollectPropID[0]);

            item_icon_spr.gameObject.SetActive(true);
            item_num_lab.gameObject.SetActive(true);
            // Reward icon choice. Mission type 4 shows an activity-atlas icon with iPropNum[0]. A
            // positive first prop ID shows that prop with its count. Otherwise the plain "prop_0"
            // icon is shown with the gold reward amount.
            if (missionNotice.cMissionType == 4)
            {
                item_icon_spr.atlas = BY_ActivityPanel.m_atlasActivity;
                item_icon_spr.spriteName = "hl_xc_jficon";
                item_num_lab.text = missionNotice.iPropNum[0].ToString();
            }
            else if (missionNotice.iPropID[0] > 0)
            {
                item_icon_spr.atlas = BY_UsePropPanel.m_atlasProp;
                item_icon_spr.spriteName = "prop_" + missionNotice.iPropID[0];
                // Prop 27 uses a variant sprite, "prop_27_3"; NewPlayerTask applies the same rule
                // to its reward.
                if (missionNotice.iPropID[0] == 27)
                {
                    item_icon_spr.spriteName = "prop_" + missionNotice.iPropID[0] + "_3";
                }
                item_num_lab.text = missionNotice.iPropNum[0].ToString();
            }
            else
            {
                item_icon_spr.atlas = BY_UsePropPanel.m_atlasProp;
                item_icon_spr.spriteName = "prop_0";
                item_num_lab.text = missionNotice.iRewardGoldNum.ToString();
            }

            //界面表现
            m_status = BasePanel.PanelStatus.ALREADY_LEAVE_SCREEN;
            m_tweenPosition.duration = 0.1f;
            EnterScene();

            m_effFail.gameObject.SetActive(false);

            // Marks this as a timed task so Update starts counting.
            m_bNewPlayerTask = false;
            m_bTaskTimeStart = true;

            daojishi_lab_color_tween.enabled = false;

            // The countdown label first updates one second after this. For example, a 90-second
            // limit shows "01:30" after 1 s, then "01:29", and so on.
            m_iLastTime = System.DateTime.UtcNow.Ticks/10000;

            playerNode.m_iNowDoingTask = missionNotice.cMissionID;
        }

        /// <summary>
        /// Shows a new-player task with a progress bar instead of a timer. cTaskType picks the
        /// target icon and text, and usTargetID 0 means "any target" for types 1, 4, 5 and 6.
        /// </summary>
        public void NewPlayerTask()
        {
            BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;

            UdpNewPlayerTaskMsg npTaskNotice = playerNode.m_newPlayerTask;

            if (npTaskNotice == null)
                return;

            mission.gameObject.SetActive(false);
            new_player_task.gameObject.SetActive(true);

            // Type 1: catch fish, either any fish or a specific fish type.
            if (npTaskNotice.cTaskType == 1)
            {
                if (npTaskNotice.usTargetID == 0)
                {
                    fish_spr.gameObject.SetActive(false);
                    equiment_spr.gameObject.SetActive(false);
                    prop_spr.gameObject.SetActive(false);
                    spe_spr.gameObject.SetActive(true);
                    spe2_spr.gameObject.SetActive(false);

                    spe_spr.spriteName = "hl_gameui_xsrw_icon1";
                    spe_spr.MakePixelPerfect();

                    fish_name_lab.text = "捕获任意鱼" + npTaskNotice.usTargetNum + "只";
                }
                else
                {
                    fish_spr.gameObject.SetActive(true);
                    equiment_spr.gameObject.SetActive(false);
                    prop_spr.gameObject.SetActive(false);
                    spe_spr.gameObject.SetActive(false);
                    spe2_spr.gameObject.SetActive(false);

                    fish_spr.spriteName = "taskFish_" + npTaskNotice.usTargetID;
                    fish_name_lab.text = "捕获" + BY_FishProfiles.GetFishName(npTaskNotice.usTargetID) + "鱼" + npTaskNotice.usTargetNum + "只";
                }
            }
            else if (npTaskNotice.cTaskType == 2)
            {
                fish_spr.gameObject.SetActive(true);
                equiment_spr.gameObject.SetActive(false);
                prop_spr.gameObject.SetActive(false);
                spe_spr.gameObject.SetActive(false);

                fish_name_lab.text = "炮台升级至" + npTaskNotice.usTargetNum + "级";
            }
            else if (npTaskNotice.cTaskType == 3)
            {
                fish_spr.gameObject.SetActive(false);
                equiment_spr.gameObject.SetActive(false);
                prop_spr.gameObject.SetActive(false);
                spe_spr.gameObject.SetActive(false);
                spe2_spr.gameObject.SetActive(true);

                // For example, skill 101 maps to icon 308, giving "icon_308_a"; an unmapped skill
                // gives "icon_0_a".
                spe2_spr.spriteName = "icon_" + GetSkillIconID(npTaskNotice.usTargetID) + "_a";

                fish_name_lab.text = "使用" + npTaskNotice.usTargetNum + "次" + GetSkillName(npTaskNotice.usTargetID) + "技能";
            }
            else if (npTaskNotice.cTaskType == 4)
            {
                if (npTaskNotice.usTargetID == 0 )
                {
                    fish_spr.gameObject.SetActive(false);
                    equiment_spr.gameObject.SetActive(false);
                    prop_spr.gameObject.SetActive(false);
                    spe_spr.gameObject.SetActive(true);
                    spe2_spr.gameObject.SetActive(false);

                    spe_spr.spriteName = "hl_gameui_xsrw_icon2";
                    spe_spr.MakePixelPerfect();

                    fish_name_lab.text = "领取" + npTaskNotice.usTargetNum + "枚任意勋章";
                }
                else
                {
                    fish_spr.gameObject.SetActive(false);
                    equiment_spr.gameObject.SetActive(true);
                    prop_spr.gameObject.SetActive(false);
                    spe_spr.gameObject.SetActive(false);
                    spe2_spr.gameObject.SetActive(false);

                    equiment_spr.spriteName = "equipment_" + npTaskNotice.usTargetID;
                    fish_name_lab.text = "领取" + npTaskNotice.usTargetNum + "枚" + BY_EquipmentProfiles.GetEquipmentName(npTaskNotice.usTargetID);
                }
            }
            else if (npTaskNotice.cTaskType == 5)
            {
                if (npTaskNotice.usTargetID == 0)
                {
                    fish_spr.gameObject.SetActive(false);
                    equiment_spr.gameObject.SetActive(false);
                    prop_spr.gameObject.SetActive(true);
                    spe_spr.gameObject.SetActive(false);
                    spe2_spr.gameObject.SetActive(false);

                    fish_name_lab.text = "获得" + npTaskNotice.usTargetNum + "个任意道具";
                }
                else
                {
                    fish_spr.gameObject.SetActive(false);
                    equiment_spr.gameObject.SetActive(false);
                    prop_spr.gameObject.SetActive(true);
                    spe_spr.gameObject.SetActive(false);
                    spe2_spr.gameObject.SetActive(false);

                    prop_spr.spriteName = "prop_" + npTaskNotice.usTargetID;
                    fish_name_lab.text = "获得" + npTaskNotice.usTargetNum + "个" + BY_PropManage.GetPropDes(npTaskNotice.usTargetID).GetPropName();
                }
            }
            else if (npTaskNotice.cTaskType == 6)
            {
                if (npTaskNotice.usTargetID == 0)
                {
                    fish_spr.gameObject.SetActive(false);
                    equiment_spr.gameObject.SetActive(false);
                    prop_spr.gameObject.SetActive(true);
                    spe_spr.gameObject.SetActive(false);
                    spe2_spr.gameObject.SetActive(false);

                    fish_name_lab.text = "使用" + npTaskNotice.usTargetNum + "次任意道具";
                }
                else
                {
                    fish_spr.gameObject.SetActive(false);
                    equiment_spr.gameObject.SetActive(false);
                    prop_spr.gameObject.SetActive(true);
                    spe_spr.gameObject.SetActive(false);
                    spe2_spr.gameObject.SetActive(false);

                    prop_spr.spriteName = "prop_" + npTaskNotice.usTargetID;
                    fish_name_lab.text = "使用" + npTaskNotice.usTargetNum + "次" + BY_PropManage.GetPropDes(npTaskNotice.usTargetID).GetPropName() + "道具";
                }
            }

            // Progress comes from the player node's current count. For example, 3 of 10 gives
            // fillAmount 0.3 and "3/10".
            nptjd_spr.fillAmount = playerNode.m_curNewPlayerTaskJD * 1.0f / npTaskNotice.usTargetNum;
            nptjd_num_lab.text = playerNode.m_curNewPlayerTaskJD + "/" + npTaskNotice.usTargetNum;

            item_icon_spr.gameObject.SetActive(true);
            item_num_lab.gameObject.SetActive(true);
            item_icon_spr.atlas = BY_UsePropPanel.m_atlasProp;
            // The reward is always drawn from the prop atlas, with the same variant sprite for
            // prop 27.
            if (npTaskNotice.usRewardID == 27)
            {
                item_icon_spr.spriteName = "prop_" + npTaskNotice.usRewardID + "_3";
            }
            else
            {
                item_icon_spr.spriteName = "prop_" + npTaskNotice.usRewardID;
            }
            item_num_lab.text = npTaskNotice.usRewardNum.ToString();

            //界面表现
            m_status = BasePanel.PanelStatus.ALREADY_LEAVE_SCREEN;
            m_tweenPosition.duration = 0.1f;
            EnterScene();

            m_effFail.gameObject.SetActive(false);

            // Both flags are set, but Update returns on m_bNewPlayerTask first, so no countdown
            // runs for new-player tasks.
            m_bNewPlayerTask = true;
            m_bTaskTimeStart = true;

            daojishi_lab_color_tween.enabled = false;

            m_iLastTime = System.DateTime.UtcNow.Ticks / 10000;

            playerNode.m_iNowDoingTask = npTaskNotice.cTaskID;
        }

        /// <summary>
        /// Ticks the countdown once per wall-clock second. If the clock moves backwards, it
        /// resynchronises and waits. m_iLastTime advances by exactly 1000 per tick, so after a
        /// stall each frame catches up one second. For example, with last=5000 and now=7300 it
        /// ticks and sets last=6000, then ticks again on the next frame.
        /// </summary>
        void Update()
        {
            if (m_bNewPlayerTask)
                return;

            if (!m_bTaskTimeStart)
                return;

            long curLTS = System.DateTime.UtcNow.Ticks / 10000;

            if (m_iLastTime > curLTS)
            {
                m_iLastTime = curLTS;
                return;
            }

            if (curLTS - m_iLastTime < 1000)
                return;

            m_iLastTime += 1000;

            DisplayTaskTime();
        }

        /// <summary>
        /// Shows m_taskTime as mm:ss and then decrements it, so 0 is shown as "00:00" and the
        /// following call is the timeout. A limit of N therefore gives N+1 displays before the
        /// timeout call.
        /// </summary>
        void DisplayTaskTime()
        {
            if (m_taskTime < 0)
            {
                m_bTaskTimeStart = false;

                daojishi_lab_color_tween.enabled = false;

                // After a timeout, waits 10 s for Final. Final cancels this call; otherwise
                // DelayFinalProtect slides the panel out.
                this.Invoke("DelayFinalProtect", 10);

                //给游戏玩家节点，当前任务状态置-1
                BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
                playerNode.m_iNowDoingTask = -1;
                return;
            }

            // Reached once per countdown, so the warning colour tween restarts from its beginning
            // when 15 seconds remain.
            if (m_taskTime == 15)
            {
                daojishi_lab_color_tween.ResetToBeginning();
                daojishi_lab_color_tween.PlayForward();
            }

            // Pads both parts to two digits: 75 gives "01:15" and 605 gives "10:05".
            int min = m_taskTime / 60;
            int sec = m_taskTime % 60;

            if (min < 10)
                daojishi_lab.text = "0" + min + ":";
            else
                daojishi_lab.text = min + ":";

            if (sec < 10)
                daojishi_lab.text += "0" + sec;
            else
                daojishi_lab.text += sec;

            m_taskTime--;
        }

        /// <summary>
        /// Updates the shown kill count only when the fish type matches the first mission target.
        /// It reads m_task directly, so a mission must be set on the player node.
        /// </summary>
        public void ChangeFishNum(int iFishType, int iFishNum)
        {
            BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;

            if (playerNode.m_task.sKillTypeOrCollectPropID[0] == iFishType)
            {
                fish_num_cur_lab.text = iFishNum + "";

                // Turns green only when the count equals the required number exactly; for example,
                // at 5 of 5 but not 6 of 5.
                if (playerNode.m_task.cKillNumOrCollectNum[0] == iFishNum)
                {
                    // Green from RGB 41, 249, 1 on the 0–255 scale.
                    fish_num_cur_lab.color = new Color(41 / 255f, 249 / 255f, 1 / 255f);
                    fish_num_max_lab.color = new Color(41 / 255f, 249 / 255f, 1 / 255f);
                    fish_xie_lab.color = new Color(41 / 255f, 249 / 255f, 1 / 255f);
                }
            }
        }

        /// <summary>
        /// Same progress formula as NewPlayerTask, using values supplied by the caller.
        /// </summary>
        public void UpdateNewPlayerTask(int iNewPlayerTaskJD, int iTargetNum)
        {
            nptjd_spr.fillAmount = iNewPlayerTaskJD * 1.0f / iTargetNum;
            nptjd_num_lab.text = iNewPlayerTaskJD + "/" + iTargetNum;
        }

        /// <summary>
        /// Ends the current task. iResult 0 means failure: the label is forced to "00:00" and the
        /// panel leaves after 1 s. Any other value means success: the award message is sent after 1
        /// s and the panel leaves after 3.4 s.
        /// </summary>
        public void Final(int iResult)
        {
            if (iResult == 0)
            {
                eff_result_spr.spriteName = "by_shibai";
                daojishi_lab.text = "00:00";
                this.Invoke("DelayFinal", 1);
            }
            else
            {
                eff_result_spr.spriteName = "by_chenggong";
                this.Invoke(SHOW_TASK_AWARD, 1);
                this.Invoke("DelayFinal", 3.4f);
            }

            m_effFail.SetActive(false);

            // Restarts every tweener on the effect's first child while the object is inactive,
            // then reactivates it so the animation replays.
            UITweener[] tweenAlphaAry = m_effFail.transform.GetChild(0).GetComponents<UITweener>();

            for (int i = 0; i < tweenAlphaAry.Length; i++)
            {
                tweenAlphaAry[i].ResetToBeginning();
                tweenAlphaAry[i].PlayForward();
            }

            m_effFail.SetActive(true);

            // Stops the countdown and cancels the timeout fallback, because the scheduled
            // DelayFinal now handles the exit.
            m_bTaskTimeStart = false;
            m_taskTime = 0;

            this.CancelInvoke("DelayFinalProtect");

            //给游戏玩家节点，当前任务状态置-1
            BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            playerNode.m_iNowDoingTask = -1;
        }

        /// <summary>
        /// Removes the panel immediately, unless its object is already inactive. It stops the
        /// countdown and cancels both pending delayed exits first, so neither later tries to leave
        /// the screen again.
        /// </summary>
        public void Close()
        {
            if (!this.gameObject.activeSelf)
                return;

            this.m_bTaskTimeStart = false;
            this.m_taskTime = 0;

            this.CancelInvoke("DelayFinalProtect");
            this.CancelInvoke("DelayFinal");

            FleetingLeaveScene();

            BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            playerNode.m_iNowDoingTask = -1;
        }

        void ShowTaskAward()
        {
            // Sends the award message addressed with the global params' m_strFishChildKey; Final
            // invokes this method by name.
            InsideMsgUtil.SendInsideMsg(SHOW_TASK_AWARD, null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
        }

        void DelayFinal()
        {
            // Slides out only if the panel is fully on screen, restoring the 1.5 s slide used for
            // leaving.
            if (m_status == BasePanel.PanelStatus.ALREADY_ENTER_SCREEN)
            {
                m_tweenPosition.duration = 1.5f;
                LeaveScene();
            }

            // Cancels any other pending DelayFinal calls still queued by name.
            this.CancelInvoke("DelayFinal");
        }

        /// <summary>
        /// Fallback exit used when a countdown timed out and no Final arrived within 10 s.
        /// </summary>
        void DelayFinalProtect()
        {
            if (m_status == BasePanel.PanelStatus.ALREADY_ENTER_SCREEN)
            {
                m_tweenPosition.duration = 1.5f;
                LeaveScene();
            }

            this.CancelInvoke("DelayFinalProtect");
        }

        /// <summary>
        /// Maps the four known skill IDs to icon IDs; any other ID gives 0.
        /// </summary>
        int GetSkillIconID(int iSkillID)
        {
            switch (iSkillID)
            {
                case 101:
                    return 308;
                case 102:
                    return 307;
                case 106:
                    return 366;
                case 107:
                    return 310;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Any other ID falls back to the generic "任意" name, so the text still reads as a complete
        /// sentence.
        /// </summary>
        string GetSkillName(int iSkillID)
        {
            switch (iSkillID)
            {
                case 101:
                    return "狂暴";
                case 102:
                    return "加速";
                case 106:
                    return "加血";
                case 107:
                    return "锁定";
                default:
                    return "任意";
            }
        }
    }
}
