/*
 * Shows a pop-up of dropped reward props, either a kill reward that names the player who earned it
 * or a dungeon-clear reward, and then flies the props toward that player's seat. ShowAward fills a
 * pool of prop slots cloned from the prop_1 template and lays them out in a row. It schedules
 * DisplayProp1..6 to reveal the slots one by one, plus a delayed PropFlyToPlayer. PropFlyToPlayer
 * then does one of three things: closes at once for a gold-only task reward, waits for the local
 * winner's confirm or share click, or tweens the props away and lets FlyFinished close the panel.
 * The five slot lists are index-aligned and the pool only grows, so later rewards reuse earlier
 * clones.
 */
using Common.Panel;
using Happy_BuYu.GlobalVO;
using PokerBase.UI;
using System.Collections.Generic;
using UnityEngine;
using System.Timers;
using PokerUtil;
using PokerCommon.Music;
using System;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    public class BY_DupRewardPanel : BasePanel
    {
        public UISprite prop_1;
        /// <summary>
        /// Pool of prop slots. Index 0 is the prop_1 template, and later entries are clones added
        /// by ShowAward. The other four lists hold the child sprite, count label and two effect
        /// objects of the slot at the same index, so all five lists are appended together.
        /// </summary>
        private List<UISprite> m_lisDisplayProps = new List<UISprite>();

        private List<UISprite> m_lisDisplayPropsSpr = new List<UISprite>();
        private List<UILabel> m_lisDisplayPropsSprNumLab = new List<UILabel>();

        private List<GameObject> m_lisEffect1 = new List<GameObject>();
        private List<GameObject> m_lisEffect2 = new List<GameObject>();
        public UILabel kill_player_lab;
        public UILabel bg_lab;
        public UISprite reward_title_spr;
        public UISprite mask_spr;
        public UITexture qr_code_tex;
        public UIButton confirm_btn;
        public UIButton share_btn;
        public UISprite qq_spr;
        public UISprite wx_spr;
        /// <summary>
        /// Display position of the rewarded player. PropFlyToPlayer uses it as the index into
        /// BY_PlaneInfoPanel.m_gPropListStartPos and compares it with the local player's display
        /// position.
        /// </summary>
        private int m_iPlayerPos;
        /// <summary>
        /// Set from ShowAward's iSource, and PropFlyToPlayer branches on it. Only 1 and 2 pick a
        /// layout and schedule the fly; any other value is still stored but starts no timer.
        /// </summary>
        private int m_iRewardType;  //1 击杀者获得 2 领取奖励

        public override void Start()
        {
            base.Start();
            // The lists are cleared first so the template slot becomes index 0 of every list.
            // ClosePanel then hides the panel, which stays off-screen until ShowAward runs.
            m_lisDisplayProps.Clear();
            m_lisDisplayPropsSpr.Clear();
            m_lisDisplayPropsSprNumLab.Clear();
            m_lisEffect1.Clear();
            m_lisEffect2.Clear();

            GameObject jscg = transform.Find("jscg").gameObject;
            prop_1 = jscg.transform.Find("prop_1").GetComponent<UISprite>();
            m_lisDisplayProps.Add(prop_1);
            UISprite prop_spr = prop_1.gameObject.transform.Find("prop_spr").GetComponent<UISprite>();
            m_lisDisplayPropsSpr.Add(prop_spr);
            UILabel prop_lab = prop_1.gameObject.transform.Find("prop_lab").GetComponent<UILabel>();
            m_lisDisplayPropsSprNumLab.Add(prop_lab);
            GameObject effect1 = prop_1.gameObject.transform.Find("effect1").gameObject;
            m_lisEffect1.Add(effect1);
            GameObject effect2 = prop_1.gameObject.transform.Find("effect2").gameObject;
            m_lisEffect2.Add(effect2);
            // The QQ icon is shown and the WeChat icon hidden; no other member of this class
            // changes them.
            qq_spr.gameObject.SetActive(true);
            wx_spr.gameObject.SetActive(false);
            ClosePanel();
        }

        /// <summary>
        /// Supplies, through its ref parameters, a scale starting at 0.01 on both axes, a 0.55 s
        /// duration and linear easing, and returns true.
        /// </summary>
        protected override bool SetScaleTween(ref float scaleX, ref float scaleY, ref float duration, ref UITweener.Method method)
        {
            scaleX = 0.01f;
            scaleY = 0.01f;
            duration = 0.55f;
            method = UITweener.Method.Linear;
            return true;
        }

        /// <summary>
        /// Supplies a fade from alpha 0 to 1 over 0.55 s with ease-in-out, and returns true.
        /// </summary>
        protected override bool SetAlphaTween(ref float startAlpha, ref float endAlpha, ref float duration, ref UITweener.Method method)
        {
            startAlpha = 0f;
            endAlpha = 1f;
            duration = 0.55f;
            method = UITweener.Method.EaseInOut;
            return true;
        }

        /// <summary>
        /// Hides the panel at once and marks it as already off-screen, with no leave animation.
        /// Hiding confirm_btn here matters: PropFlyToPlayer uses its inactive state to recognise
        /// the first timer call for a local kill reward.
        /// </summary>
        public void ClosePanel()
        {
            qr_code_tex.gameObject.SetActive(false);
            confirm_btn.gameObject.SetActive(false);
            share_btn.gameObject.SetActive(false);
            gameObject.SetActive(false);
            m_status = PanelStatus.ALREADY_LEAVE_SCREEN;
        }

        protected override void OnClick(GameObject go)
        {
            if (go == confirm_btn.gameObject)
            {
                // Both buttons cancel the pending five-second PropFlyToPlayer call before flying
                // the props now, so the fly does not run twice. confirm_btn is still active at
                // this point, so PropFlyToPlayer goes straight to the fly tweens.
                CancelInvoke("PropFlyToPlayer");
                PropFlyToPlayer();
            }
            else if (go == share_btn.gameObject)
            {
                CancelInvoke("PropFlyToPlayer");
                PropFlyToPlayer();
                // Also opens the URL returned by BY_CenterServerManage.GetQzoneURL(1).
                Application.OpenURL(BY_CenterServerManage.GetQzoneURL(1));
            }
        }

        /// <summary>
        /// Registers OnGameShareHandler on this GameObject as the platform callback, then asks the
        /// platform layer to share with a fixed title, text and link.
        /// </summary>
        private void DelayGameShare()
        {
            PlatformAPI.SetCallBack(gameObject.name, "OnGameShareHandler");
            PlatformAPI.GameShare("4", "wx_share_1", "“魔龙宝藏”重现人间，“海量奖品”等你来拿！",
             "“魔龙宝藏”重现人间，“海量奖品”等你来拿！",
              "http://www.fishing-studio.example/ks/bkby.html?t=4", "YOUR_WX_APP_ID", "YOUR_WX_APP_SECRET", "http://www.fishing-studio.example", "0");
        }

        /// <summary>
        /// Entry point for a reward display. iPlayer is a table seat index from 0 to 3, dropProps
        /// holds the props to show, and iSource selects the kill layout (1) or the dungeon-clear
        /// layout (2). Calls made while the panel is still visible are dropped, not queued.
        /// </summary>
        public void ShowAward(int iPlayer, List<DropPropInfo> dropProps, int iSource)
        {
            Debug.Log("ShowAward player:" + iPlayer + " " + dropProps.Count);
            if (gameObject.activeSelf)
            {
                return;
            }
            // An empty drop list logs an error and shows nothing.
            if (dropProps.Count == 0)
            {
                Debug.LogError("BY_DupRewardPanel ShowAward PropNum = 0");
                return;
            }
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            // An out-of-range or empty seat skips the name step, so m_iPlayerPos and
            // kill_player_lab keep whatever the previous reward set.
            if (iPlayer >= 0 && iPlayer <= 3 && tableItem.m_ArrSPlayers[iPlayer] != null)
            {
                BY_GamePlayerNode playerNode = tableItem.m_ArrSPlayers[iPlayer] as BY_GamePlayerNode;
                BY_GamePlayerNode meNode = GDUtil.myPlay as BY_GamePlayerNode;
                m_iPlayerPos = playerNode.m_iDisplayPos;
                string playerName = string.Empty;
                // Name choice: m_strNickName2 when it is non-empty; otherwise the full nickname
                // for the local player; otherwise a masked form of the other player's nickname.
                if (playerNode.m_strNickName2.Length > 0)
                {
                    playerName = playerNode.m_strNickName2;
                }
                else
                {
                    if (meNode.m_iTableNumExtra == iPlayer)
                    {
                        playerName = meNode.m_strNickName;
                    }
                    else
                    {
                        // Spaces and NUL characters are stripped, and the stripped name is written
                        // back into the shared player node, so later readers of m_strNickName see
                        // it too.
                        char[] name_arr = playerNode.m_strNickName.ToCharArray();
                        List<char> name_list = new List<char>();
                        for (int i = 0; i < name_arr.Length; i++)
                        {
                            if (name_arr[i] == ' ' || name_arr[i] == '\0')
                            {
                                continue;
                            }
                            name_list.Add(name_arr[i]);
                        }
                        playerNode.m_strNickName = new string(name_list.ToArray());
                        int iLen = playerNode.m_strNickName.Length;
                        // The masked name keeps the first two and last two characters, e.g.
                        // "abcdef" becomes "ab**ef". A name under 2 characters after stripping
                        // is shown as is.
                        playerName = iLen < 2 ? playerNode.m_strNickName : playerNode.m_strNickName.Substring(0, 2) + "**" + playerNode.m_strNickName.Substring(iLen - 2, 2);
                    }
                }
               
                kill_player_lab.text = playerName;
               
            }
            if (m_iPlayerPos < 0 && m_iPlayerPos > 3)
            {
                Debug.LogError("BY_DupRewardPanel ShowAward iPlayerPos Error:" + m_iPlayerPos);
                return;
            }
            // Enters with the tweens above, plays the reward sound and stops the background music.
            // PropFlyToPlayer resumes the music only for reward type 2.
            EnterScene();
            MusicManage.Play2DEffMusic("dup/dup_reward_bg");
            MusicManage.StopBackMusic();
            // Grows the pool by cloning prop_1 under the same parent until there is one slot per
            // drop. With one slot and three drops, two clones named prop_2 and prop_3 are added.
            if (m_lisDisplayProps.Count < dropProps.Count)
            {
                int iDeltaNum = dropProps.Count - m_lisDisplayProps.Count;
                for (int i = 0; i < iDeltaNum; ++i)
                {
                    var go = Instantiate(prop_1.gameObject) as GameObject;
                    go.transform.parent = prop_1.transform.parent;
                    go.name = "prop_" + (m_lisDisplayProps.Count + 1);
                    m_lisDisplayProps.Add(go.GetComponent<UISprite>());
                    UISprite m_dropPropsSpr = go.transform.Find("prop_spr").GetComponent<UISprite>(); ;
                    m_lisDisplayPropsSpr.Add(m_dropPropsSpr);
                    UILabel m_drapPropLab = go.transform.Find("prop_lab").GetComponent<UILabel>(); ;
                    m_lisDisplayPropsSprNumLab.Add(m_drapPropLab);

                    GameObject m_effect1 = go.transform.Find("effect1").gameObject;
                    m_lisEffect1.Add(m_effect1);
                    GameObject m_effect2 = go.transform.Find("effect2").gameObject;
                    m_lisEffect2.Add(m_effect2);
                }
            }
            // Every slot, used or not, has the fly tweens from its last run rewound to their start
            // values and disabled, and is then hidden. DisplayProp can then reveal it at its new
            // spot.
            for (int i = 0; i < m_lisDisplayProps.Count; ++i)
            {
                GameObject go = m_lisDisplayProps[i].gameObject;
                TweenPosition tween = go.GetComponent<TweenPosition>();
                if (tween != null)
                {
                    tween.ResetToBeginning();
                    tween.enabled = false;
                }
                TweenScale tween1 = go.GetComponent<TweenScale>();
                if (tween1 != null)
                {
                    tween1.ResetToBeginning();
                    tween1.enabled = false;
                }
                go.SetActive(false);         
            }
            int iMiniPosX;
            // Centres the row with 150-unit spacing. Three drops give x = -150, 0, 150; four drops
            // give -225, -75, 75, 225.
            iMiniPosX = -(dropProps.Count - 1) * 150 / 2;
            for (int i = 0; i < dropProps.Count; ++i)
            {
                // ID 5999 takes its icon from the activity atlas; every other ID uses the sprite
                // prop_<ID> from the prop atlas.
                if (dropProps[i].iPropID == 5999)   //活动积分
                {
                    m_lisDisplayPropsSpr[i].atlas = BY_ActivityPanel.m_atlasActivity;
                    m_lisDisplayPropsSpr[i].spriteName = "hl_xc_jficon";
                }
                else
                {
                    m_lisDisplayPropsSpr[i].atlas = BY_UsePropPanel.m_atlasProp;
                    m_lisDisplayPropsSpr[i].spriteName = "prop_" + dropProps[i].iPropID;
                }
                m_lisDisplayPropsSprNumLab[i].text = "X" + dropProps[i].iPropNum;
                m_lisDisplayProps[i].transform.localPosition = new Vector3(iMiniPosX + 150 * i, -24f, 0f);

                // Reveals the slots in turn by method name: slot 1 at 0.27 s, slot 2 at 0.54 s,
                // slot 3 at 0.81 s.
                Invoke("DisplayProp" + (i + 1), 0.27f * (i + 1));
            }
            if (iSource == 1)
            {
                reward_title_spr.spriteName = "hlby_js_01_1";
                bg_lab.gameObject.SetActive(true);
                kill_player_lab.gameObject.SetActive(true);
                // The kill layout waits longer before the fly. With three drops it starts after
                // 3.8 + 0.6 = 4.4 s, against 1.5 + 0.6 = 2.1 s for source 2.
                Invoke("PropFlyToPlayer", 3.8f + dropProps.Count * 0.2f);
                mask_spr.gameObject.SetActive(true);
            }
            else if (iSource == 2)            //副本通关奖励
            {
                reward_title_spr.spriteName = "hlby_rwwczi";
                bg_lab.gameObject.SetActive(false);
                kill_player_lab.gameObject.SetActive(false);
                Invoke("PropFlyToPlayer", 1.5f + dropProps.Count * 0.2f);
                mask_spr.gameObject.SetActive(false);
            }
            m_iRewardType = iSource;
        }

        /// <summary>
        /// Each DisplayPropN turns on the two effects and the slot at index N-1 and plays the
        /// reveal sound. They are reached only by name through Invoke in ShowAward.
        /// </summary>
        void DisplayProp1()
        {
            m_lisEffect1[0].SetActive(true);
            m_lisEffect2[0].SetActive(true);
            m_lisDisplayProps[0].gameObject.SetActive(true);
            MusicManage.Play2DEffMusic("dup/dup_reward_prop");
        }

        void DisplayProp2()
        {
            m_lisEffect1[1].SetActive(true);
            m_lisEffect2[1].SetActive(true);
            m_lisDisplayProps[1].gameObject.SetActive(true);
            MusicManage.Play2DEffMusic("dup/dup_reward_prop");
        }

        void DisplayProp3()
        {
            m_lisEffect1[2].SetActive(true);
            m_lisEffect2[2].SetActive(true);
            m_lisDisplayProps[2].gameObject.SetActive(true);
            MusicManage.Play2DEffMusic("dup/dup_reward_prop");
        }

        void DisplayProp4()
        {
            m_lisEffect1[3].SetActive(true);
            m_lisEffect2[3].SetActive(true);
            m_lisDisplayProps[3].gameObject.SetActive(true);
            MusicManage.Play2DEffMusic("dup/dup_reward_prop");
        }

        void DisplayProp5()
        {
            m_lisEffect1[4].SetActive(true);
            m_lisEffect2[4].SetActive(true);
            m_lisDisplayProps[4].gameObject.SetActive(true);
            MusicManage.Play2DEffMusic("dup/dup_reward_prop");
        }

        void DisplayProp6()
        {
            m_lisEffect1[5].SetActive(true);
            m_lisEffect2[5].SetActive(true);
            m_lisDisplayProps[5].gameObject.SetActive(true);
            MusicManage.Play2DEffMusic("dup/dup_reward_prop");
        }

        /// <summary>
        /// Runs from the ShowAward timer, from its own five-second retry, or from a button click.
        /// </summary>
        private void PropFlyToPlayer()
        {
            // For reward type 2, a first prop ID (or new-player reward ID) of 0 or less means a
            // gold reward. The method sends goldReachTarget with the gold amount and the local
            // seat, then closes without any fly. The new-player task is checked only when
            // m_taskFinaly is null.
            if (m_iRewardType == 2)
            {
                MusicManage.ResumeBackMusic();
                BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
                if (playerNode.m_taskFinaly != null)
                {
                    if (playerNode.m_taskFinaly.sPropID[0] <= 0)
                    {
                        InsideMsgUtil.SendInsideMsg("goldReachTarget",
                    new object[] { (int)playerNode.m_taskFinaly.iRewardGoldNum, GDUtil.myPlay.m_iTableNumExtra, 500, 1 },
                    (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                        ClosePanel();
                        return;
                    }
                }
                else
                {
                    if (playerNode.m_newPlayerTaskFinaly != null && playerNode.m_newPlayerTaskFinaly.usRewardID <= 0)
                    {
                        InsideMsgUtil.SendInsideMsg("goldReachTarget",
                    new object[] { (int)playerNode.m_newPlayerTaskFinaly.usRewardNum, GDUtil.myPlay.m_iTableNumExtra, 500, 1 },
                    (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                        ClosePanel();
                        return;
                    }
                }
            }
            // For a kill reward won by the local player, the first call only shows confirm and
            // share and schedules itself again in 5 s. The next call, from that timer or a click,
            // finds confirm active and goes on to the fly.
            if (m_iRewardType == 1 && m_iPlayerPos == (GDUtil.myPlay as BY_GamePlayerNode).m_iDisplayPos && !confirm_btn.gameObject.activeSelf)
            {
                confirm_btn.gameObject.SetActive(true);
                share_btn.gameObject.SetActive(true);
                Invoke("PropFlyToPlayer", 5);
                return;
            }
            confirm_btn.gameObject.SetActive(false);
            share_btn.gameObject.SetActive(false);
            // Each visible slot loses its effects and gets position and scale tweens, added on
            // first use and reused later. Over 0.8 s these move it from its row spot to the
            // winner's prop list start and shrink it to zero.
            for (int i = 0; i < m_lisDisplayProps.Count; ++i)
            {
                if (m_lisDisplayProps[i].gameObject.activeSelf)
                {
                    m_lisEffect1[i].SetActive(false);
                    m_lisEffect2[i].SetActive(false);
                    GameObject go = m_lisDisplayProps[i].gameObject;
                    TweenPosition tween1 = go.GetComponent<TweenPosition>();
                    if (tween1 == null)
                    {
                        tween1 = go.AddComponent<TweenPosition>();
                    }
                    tween1.enabled = true;
                    tween1.from = go.transform.localPosition;
                    tween1.to = BY_PlaneInfoPanel.m_gPropListStartPos[m_iPlayerPos];
                    tween1.duration = 0.8f;
                    tween1.method = UITweener.Method.EaseIn;
                    tween1.style = UITweener.Style.Once;
                    tween1.ResetToBeginning();
                    tween1.PlayForward();

                    TweenScale tween2 = go.GetComponent<TweenScale>();
                    if (tween2 == null)
                    {
                        tween2 = go.AddComponent<TweenScale>();
                    }

                    tween2.enabled = true;
                    tween2.from = Vector3.one;
                    tween2.to = Vector3.zero;
                    tween2.duration = 0.8f;
                    tween2.eventReceiver = gameObject;
                    tween2.style = UITweener.Style.Once;
                    tween2.ResetToBeginning();
                    tween2.PlayForward();
                }
            }
            // FlyFinished closes the panel 0.7 s after the tweens start.
            Invoke("FlyFinished", 0.7f);
        }

        private void FlyFinished()
        {
            ClosePanel();
        }

        /// <summary>
        /// Method name registered in DelayGameShare through PlatformAPI.SetCallBack to receive the
        /// share result.
        /// </summary>
        public void OnGameShareHandler(string strResult)
        {
            
        }
    }
}
