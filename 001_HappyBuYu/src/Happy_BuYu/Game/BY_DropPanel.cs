/*
 * Shows the short-lived feedback effects over the fishing scene: floating "+gold" and Miss labels,
 * fish speech bubbles and prop prompt bubbles, a new-player hand guide, four wheel-win effect
 * slots and the rich-win effect. Start hides the inspector templates, fills reusable pools of
 * label clones and caches the parts of each wheel slot. Each Add/Show call starts tweens or timed
 * Invoke calls. Tween callbacks named by string (GoldNumFinal, MissFinal) put labels back into
 * their pools, and the HideZhuanPan_N and HideBaoFu/DisappearBaoFu methods hide the effects later.
 * BY_BaoFu wraps the rich-win effect's animation, particles and the counting money label.
 */
using PokerBase.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// 掉落界面.
    /// 主要处理:金币数漂移,Miss漂移,转盘界面几率界面等
    /// </summary>
    public class BY_DropPanel : BasePanel
    {
        /// <summary>
        /// Seconds a wheel slot stays visible before its HideZhuanPan_N runs; prop 312 uses
        /// ZhuanPanLastTime2 instead.
        /// </summary>
        const float ZhuanPanLastTime = 2.4f;
        const float ZhuanPanLastTime2 = 4.9f;
        /// <summary>
        /// 获得金币漂移中的Label
        /// </summary>
        public UILabel coin_num_lab;
        /// <summary>
        /// Template for the gray "+gold" label; its clones fill m_lisGoldNumPoolGray.
        /// </summary>
        public UILabel coin_num_lab_gray;

        public UISprite miss;

        public UISprite tips; //鱼反馈内容框
        public UISprite help_hand; //新手引导视图
        /// <summary>
        /// Template for the first wheel slot. Start adds three clones, giving the four slots that
        /// ShowZhuanPan indexes with displayPos 0..3.
        /// </summary>
        GameObject eff_BJ_zhuanpan;
        BY_BaoFu m_pBaoFu;
        GameObject eff_BJ_baofu;

        //转盘效果
        List<GameObject> m_lisZhuanPanEff = new List<GameObject>();
        /// <summary>
        /// These lists run parallel to m_lisZhuanPanEff: index i holds the money label and name
        /// sprites found inside slot i.
        /// </summary>
        List<UILabel> m_lisZhuanPanMoney = new List<UILabel>();
        List<UISprite> m_lisZhuanPanName = new List<UISprite>();
        List<UISprite> m_lisZhuanPanName2 = new List<UISprite>();
        List<UISprite> m_lisZhuanPanNamebg = new List<UISprite>();

        public override void Start()
        {
            base.Start();
            // The templates only serve as sources for Instantiate and must stay hidden; visible
            // copies come from the pools or from Instantiate.
            coin_num_lab.gameObject.SetActive(false);
            coin_num_lab_gray.gameObject.SetActive(false);
            miss.gameObject.SetActive(false);
            tips.gameObject.SetActive(false);
            help_hand.gameObject.SetActive(false);           
            // Prefills ten self and ten gray gold labels, parented beside their templates, so the
            // first hits need no Instantiate.
            for (int i = 0; i < 10; i++)
            {
                GameObject obj = Instantiate(coin_num_lab.gameObject) as GameObject;
                obj.transform.parent = coin_num_lab.gameObject.transform.parent;
                m_lisGoldNumPool.Add(obj);
                obj = Instantiate(coin_num_lab_gray.gameObject) as GameObject;
                obj.transform.parent = coin_num_lab_gray.gameObject.transform.parent;
                m_lisGoldNumPoolGray.Add(obj);
            }
            // Five Miss clones are prefilled the same way; GetMiss makes more on demand when the
            // pool is empty.
            for (int i = 0; i < 5; i++)
            {
                GameObject obj = Instantiate(miss.gameObject) as GameObject;
                obj.transform.parent = miss.gameObject.transform.parent;
                m_lisMissPool.Add(obj);
            }

            //新手引导道具视图
            if (!PlayerPrefs.HasKey(NEW_HAND_HELP + Happy_BuYu.GlobalVO.BY_GlobalData.g_iUserID))
            {
                // The hand guide can show only when this user has no stored key.
                // stopNewPropHand(true) writes that key, so a clicked guide never shows again for
                // this user.
                bNewHandHelped = false;
            }          

            //转盘效果  
            m_lisZhuanPanEff.Clear();
            m_lisZhuanPanMoney.Clear();
            eff_BJ_zhuanpan = PokerUtil.TransforUtil.GetBone("eff_BJ_zhuanpan", transform).gameObject;
            if (eff_BJ_zhuanpan != null)
            {
                m_lisZhuanPanEff.Add(eff_BJ_zhuanpan);
                // Three clones plus the template give four slots, matching the length of
                // m_arrZhuanpanMoney.
                for (int i = 0; i < 3; i++)
                {
                    GameObject obj = Instantiate(eff_BJ_zhuanpan) as GameObject;
                    obj.transform.parent = eff_BJ_zhuanpan.transform.parent;
                    obj.transform.localScale = eff_BJ_zhuanpan.transform.localScale;
                    obj.transform.localRotation = eff_BJ_zhuanpan.transform.localRotation;
                    m_lisZhuanPanEff.Add(obj);
                }

                for (int i = 0; i < m_lisZhuanPanEff.Count; i++)
                {
                    UILabel label = PokerUtil.TransforUtil.GetBone("moneyNum", m_lisZhuanPanEff[i].transform).GetComponent<UILabel>();
                    m_lisZhuanPanMoney.Add(label);
                    UISprite spr = PokerUtil.TransforUtil.GetBone("from_spr", m_lisZhuanPanEff[i].transform).GetComponent<UISprite>();
                    m_lisZhuanPanName.Add(spr);
                    spr = PokerUtil.TransforUtil.GetBone("from_spr_kuosan", m_lisZhuanPanEff[i].transform).GetComponent<UISprite>();
                    m_lisZhuanPanName2.Add(spr);
                    spr = PokerUtil.TransforUtil.GetBone("daizi", m_lisZhuanPanEff[i].transform).GetComponent<UISprite>();
                    m_lisZhuanPanNamebg.Add(spr);
                    // Slot i sits 150 units above the matching start position of
                    // BY_PlaneInfoPanel.m_gPropListStartPos, so that array needs at least four
                    // entries.
                    m_lisZhuanPanEff[i].transform.localPosition = BY_PlaneInfoPanel.m_gPropListStartPos[i] + new Vector3(0, 150, 0);
                    m_lisZhuanPanEff[i].SetActive(false);
                }
            }
            //暴富效果
            eff_BJ_baofu = PokerUtil.TransforUtil.GetBone("eff_by_fight_rich", transform).gameObject;
            if (eff_BJ_baofu != null)
            {
                // BY_BaoFu caches its child parts once. ShowBaoFu and the later timed calls then
                // reuse it.
                m_pBaoFu = new BY_BaoFu();
                m_pBaoFu.Init(eff_BJ_baofu);
                eff_BJ_baofu.SetActive(false);
            }
        }

        private Vector3 m_orginGoldScale = new Vector3(1, 1, 1);

        /// <summary>
        /// 获得金币数.打死鱼或烧阿铁拉爆炸等得到金币
        /// </summary>
        List<GameObject> m_lisGoldNumPool = new List<GameObject>();
        List<GameObject> m_lisGoldNumPoolGray = new List<GameObject>();

        private Vector3 m_orginMissScale = new Vector3(1, 1, 1);

        /// <summary>
        /// miss.打子弹的时候会miss掉.
        /// </summary>
        List<GameObject> m_lisMissPool = new List<GameObject>();

        /// <summary>
        /// Speech bubbles are keyed by main fish id, then by sub id, so one main fish can hold
        /// several bubbles at once.
        /// </summary>
        Dictionary<int, Dictionary<int, UISprite>> m_dicTips = new Dictionary<int, Dictionary<int, UISprite>>();
        /// <summary>
        /// Counts live speech bubbles across all ids. Add increments it and Remove decrements it.
        /// </summary>
        int m_curTotalTipsNum = 0;

        /// <summary>
        /// 增加鱼反馈消息框
        /// </summary>
        /// <param name="iMainId"></param>播放反馈鱼id
        /// <param name="iSubId"></param>绑定反馈鱼id
        /// <param name="content"></param>反馈内容
        public void AddFishSpeakInfo(int iMainId, int iSubId, string content, Vector3 speakPos)
        {
            // 已经显示一个的话就不添加了
            if (!m_dicTips.ContainsKey(iMainId) || !m_dicTips[iMainId].ContainsKey(iSubId))
            {
                //已经达到上限不再添加
                if (m_curTotalTipsNum > 3)
                {
                    // The cap applies only to new bubbles. With a count of 0 to 3 a new one is
                    // still added, so at most four bubbles exist at once, while an existing bubble
                    // can always have its text updated.
                    return;
                }
            }

            if (!m_dicTips.ContainsKey(iMainId))
            {
                m_dicTips[iMainId] = new Dictionary<int, UISprite>();
            }

            if (!m_dicTips[iMainId].ContainsKey(iSubId))
            {
                // A new bubble copies the hidden template's parent and scale, then replays its
                // TweenScale from the start to pop in.
                m_dicTips[iMainId][iSubId] = ((GameObject)Instantiate(tips.gameObject)).GetComponent<UISprite>();
                m_dicTips[iMainId][iSubId].transform.parent = tips.transform.parent;
                m_dicTips[iMainId][iSubId].transform.localScale = tips.transform.localScale;

                m_dicTips[iMainId][iSubId].gameObject.SetActive(true);
                TweenScale t = m_dicTips[iMainId][iSubId].gameObject.GetComponent<TweenScale>();
                t.ResetToBeginning();
                t.PlayForward();

                m_curTotalTipsNum++;
            }

            // This runs for new and existing bubbles, so calling again with the same ids replaces
            // the text and moves the bubble rather than adding one.
            UILabel l = m_dicTips[iMainId][iSubId].transform.FindChild("tips_lab").GetComponent<UILabel>();
            l.text = content;
            UpdateFishSpeakInfo(iMainId, iSubId, speakPos);
        }

        /// <summary>
        /// Moves an existing bubble to follow its fish. Unknown ids are ignored.
        /// </summary>
        public void UpdateFishSpeakInfo(int iMainId, int iSubId, Vector3 speakPos)
        {
            if (!m_dicTips.ContainsKey(iMainId) || !m_dicTips[iMainId].ContainsKey(iSubId))
            {
                return;
            }
            m_dicTips[iMainId][iSubId].transform.localPosition = speakPos;
        }

        public void RemoveFishSpeakInfo(int iMainId, int iSubId)
        {
            if (m_dicTips.ContainsKey(iMainId) && m_dicTips[iMainId].ContainsKey(iSubId))
            {
                // After removal the inner dictionary stays, possibly empty, under iMainId. A later
                // Add for that main id reuses it.
                Destroy(m_dicTips[iMainId][iSubId].gameObject);
                m_dicTips[iMainId].Remove(iSubId);
                m_curTotalTipsNum--;
            }
        }

        /// <summary>
        /// Prop prompt bubbles, at most one per prop id. Their count is tracked apart from the
        /// speech bubble cap.
        /// </summary>
        Dictionary<int, UISprite> m_dicPropPromptTips = new Dictionary<int, UISprite>();
        public void AddPropPromptInfo(int iPropID, string content, Vector3 promptPos)
        {
            // 已经显示一个的话就不添加了
            if (m_dicPropPromptTips.ContainsKey(iPropID))
            {
                // A second call for a prop already shown is ignored completely, so its text and
                // position do not change until RemovePropPromptInfo runs.
                return;
            }

            m_dicPropPromptTips[iPropID] = ((GameObject)Instantiate(tips.gameObject)).GetComponent<UISprite>();
            m_dicPropPromptTips[iPropID].transform.parent = tips.transform.parent;
            m_dicPropPromptTips[iPropID].transform.localScale = tips.transform.localScale;

            m_dicPropPromptTips[iPropID].gameObject.SetActive(true);            
            m_dicPropPromptTips[iPropID].depth = 120; //固定深度,为显示在UK层之前
            TweenScale t = m_dicPropPromptTips[iPropID].gameObject.GetComponent<TweenScale>();
            t.ResetToBeginning();
            t.PlayForward();

            UILabel l = m_dicPropPromptTips[iPropID].transform.FindChild("tips_lab").GetComponent<UILabel>();
            l.text = content;
            // The label depth sits above the sprite's 120, so the text draws over its own
            // background.
            l.depth = 123;
            m_dicPropPromptTips[iPropID].transform.localPosition = promptPos;
        }

        public void RemovePropPromptInfo(int iPropID)
        {
            Debug.Log("RemovePropPromptInfo propID:" + iPropID);
            if (m_dicPropPromptTips.ContainsKey(iPropID))
            {
                Destroy(m_dicPropPromptTips[iPropID].gameObject);
                m_dicPropPromptTips.Remove(iPropID);              
            }
        }

        /// <summary>
        /// 添加金币数
        /// </summary>
        public void AddGoldNum(int iGoldVal, int iBetValue, Vector3 position, bool bSelf)
        {
            if (bSelf == false)
            {
                // Only the local player's gold is shown. For any other player the call returns
                // here.
                return;
            }

            position += new Vector3(0, 20, 0);

            GameObject obj = GetGoldNum(bSelf);
            obj.transform.parent = this.gameObject.transform;
            obj.transform.localPosition = position;
            obj.transform.localScale = m_orginGoldScale;
            obj.SetActive(true);

            UILabel label = obj.GetComponent<UILabel>();
            // Shown value is gold times bet. For example, iGoldVal 40 and iBetValue 10 give
            // "+400".
            label.text = "+" + (iGoldVal * iBetValue).ToString();
            label.alpha = 1;


            TweenPosition p = label.gameObject.GetComponent<TweenPosition>();
            p.from = position;
            // The label floats 53 units up from a point 20 units above the hit position. The
            // position tween's finish callback returns the label to its pool.
            p.to = position + new Vector3(0, 53, 0);
            p.eventReceiver = this.gameObject;
            //自己打中的"+kk"字符串放回自己的对象池,别人打中的"+kk"字符串放回灰色对象池.
            if (bSelf)
            {
                p.callWhenFinished = "GoldNumFinal";
            } else
            {
                p.callWhenFinished = "GrayNumFinal";
            }
            p.ResetToBeginning();
            p.enabled = true;

            TweenAlpha alpha = label.gameObject.GetComponent<TweenAlpha>();
            alpha.ResetToBeginning();
            alpha.enabled = true;

            TweenScale scale = label.gameObject.GetComponent<TweenScale>();
            scale.ResetToBeginning();
            // The callback is cleared on the scale tween so that only the position tween returns
            // the object. Otherwise the same label could be added to the pool twice.
            scale.eventReceiver = null;
            scale.callWhenFinished = string.Empty;
            scale.enabled = true;


            //根据得到金额的数量来改变"+kk"的字符串大小.
            if (iGoldVal >= 0 && iGoldVal < 80)
            {
                scale.to = new Vector3(0.8f, 0.8f, 1);
            }
            else if (iGoldVal >= 80 && iGoldVal < 200)
            {
                scale.to = new Vector3(1f, 1f, 1);
            }
            else
            {
                scale.to = new Vector3(1.2f, 1.2f, 1);
            }
        }

        /// <summary>
        /// 当"+kk"动作完成后回调这个方法,然后把对象放入至对象池中
        /// </summary>
        public void GoldNumFinal(UITweener tweener)
        {           
            // Called by name from the TweenPosition set in AddGoldNum. The object goes back into
            // the self pool.
            ReturnGoldNum(tweener.gameObject);
        }

        /// <summary>
        /// 其余岸边玩家打到的"+kk"动作完成后回调这个方法,然后把对象放入至灰色对象池中
        /// </summary>
        public void GrayNumFinal(UITweener tweener)
        {
            ReturnGrayNum(tweener.gameObject);
        }

        /// <summary>
        /// Starts true so the guide stays off unless Start finds no stored key for this user.
        /// </summary>
        bool bNewHandHelped = true;//默认已经显示过了
        string NEW_HAND_HELP = "newHandHelp";

        //新手手势道具引导
        public void AddNewPropHand(Vector3 position)
        {
            if (bNewHandHelped)
            {
                return;
            }

            // The hand sits offset from the given point and is set to tween 25 units up-left from
            // there.
            position += new Vector3(50, -30, 0);
            help_hand.gameObject.SetActive(true);

            TweenPosition t = help_hand.gameObject.GetComponent<TweenPosition>();
            t.from = position;
            t.to = position + new Vector3(-25, 25, 0);
            t.ResetToBeginning();
            t.enabled = true;
            // Set right away, so the guide plays at most once per panel lifetime even if it is
            // never clicked.
            bNewHandHelped = true;
        }

        /// <summary> 点击购买则会停止引导动画，节约内存</summary>
        public void stopNewPropHand(bool click)
        {
            // Only a visible guide is hidden. A click also saves the per-user key so the guide
            // stays off in later sessions, while closing without a click leaves it able to show
            // again next session.
            if (help_hand.gameObject.activeSelf)
            {
                help_hand.gameObject.SetActive(false);
                if (click)
                {
                    PlayerPrefs.SetInt(NEW_HAND_HELP + Happy_BuYu.GlobalVO.BY_GlobalData.g_iUserID, 1);
                    PlayerPrefs.Save();
                }
            }
        }


        /// <summary>
        /// 添加Miss
        /// </summary>
        public void AddMiss(Vector3 position, bool bSelf)
        {
            if (bSelf == false)
            {
                return;
            }

            // Same pooling and tween pattern as AddGoldNum, with MissFinal as the return callback
            // and no size tiers.
            GameObject obj = GetMiss();
            obj.transform.parent = this.gameObject.transform;
            obj.transform.localPosition = position;
            obj.transform.localScale = m_orginMissScale;
            obj.SetActive(true);

            UISprite sp = obj.GetComponent<UISprite>();            
            sp.alpha = 1;


            TweenPosition p = sp.gameObject.GetComponent<TweenPosition>();
            p.from = position;
            p.to = position + new Vector3(0, 53, 0);
            p.eventReceiver = this.gameObject;
            p.callWhenFinished = "MissFinal";
            p.ResetToBeginning();
            p.enabled = true;

            TweenAlpha alpha = sp.gameObject.GetComponent<TweenAlpha>();
            alpha.ResetToBeginning();
            alpha.enabled = true;

            TweenScale scale = sp.gameObject.GetComponent<TweenScale>();
            scale.ResetToBeginning();
            // The scale tween gets no callback, so only MissFinal returns the object to the pool.
            scale.eventReceiver = null;
            scale.callWhenFinished = string.Empty;
            scale.enabled = true;
        }

        /// <summary>
        /// 当Miss动作完成后回调这个方法,然后把对象放入至对象池中
        /// </summary>
        public void MissFinal(UITweener tweener)
        {
            ReturnMiss(tweener.gameObject);
        }

        /// <summary>
        /// Highest amount now shown in each of the four wheel slots. The HideZhuanPan_N methods
        /// reset it to 0.
        /// </summary>
        int[] m_arrZhuanpanMoney = new int[4];
        public void ShowZhuanPan(int displayPos, int iGetMoney, int iUseProp)
        {
            // Out-of-range slots, or a missing slot template, are ignored.
            if (displayPos < 0 || displayPos > 3 || eff_BJ_zhuanpan == null)
            {
                return;
            }
            // A smaller win never replaces a larger one still showing in the same slot. For
            // example, a slot showing 500 ignores 300 but takes 500 or 800 and restarts its timer.
            if (iGetMoney < m_arrZhuanpanMoney[displayPos])
            {
                return;
            }
            float lastTime = ZhuanPanLastTime;
            m_arrZhuanpanMoney[displayPos] = iGetMoney;
            // Turning the slot off and then on restarts it, because its children get OnEnable
            // again.
            m_lisZhuanPanEff[displayPos].SetActive(false);
            m_lisZhuanPanEff[displayPos].SetActive(true);
            m_lisZhuanPanMoney[displayPos].text = iGetMoney.ToString();
            // The name sprites are turned back on here, because the default case below may have
            // hidden them on an earlier call.
            m_lisZhuanPanName[displayPos].gameObject.SetActive(true);
            m_lisZhuanPanName2[displayPos].gameObject.SetActive(true);
            m_lisZhuanPanNamebg[displayPos].gameObject.SetActive(true);
            // Prop 312 is the only case that also lengthens the display, to ZhuanPanLastTime2.
            if (iUseProp == 312)
            {
                m_lisZhuanPanName[displayPos].spriteName = "EF_by_effect_qpbb";
                m_lisZhuanPanName2[displayPos].spriteName = "EF_by_effect_qpbb";
                lastTime = ZhuanPanLastTime2;
            }
            else if (iUseProp == 368)
            {
                m_lisZhuanPanName[displayPos].spriteName = "EF_by_effect_shhd";
                m_lisZhuanPanName2[displayPos].spriteName = "EF_by_effect_shhd";
            }
            else if (iUseProp == 365)
            {
                m_lisZhuanPanName[displayPos].spriteName = "EF_by_effect_sszd";
                m_lisZhuanPanName2[displayPos].spriteName = "EF_by_effect_sszd";
            }
            else if (iUseProp == 103 && iGetMoney >= Happy_BuYu.GlobalVO.BY_FishProfiles.GetFishGoldNum(103)* (PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem).m_iBetValue)
            {
                m_lisZhuanPanName[displayPos].spriteName = "EF_by_effect_hdc";
                m_lisZhuanPanName2[displayPos].spriteName = "EF_by_effect_hdc";
            }
            else
            {
                switch (iUseProp)
                {
                    case 12:
                    case 15:
                    case 16:
                    case 18:
                    case 69:
                    case 70:
                    case 71:
                    case 4:
                    case 5:
                    case 85:
                    case 86:
                        {
                            m_lisZhuanPanName[displayPos].spriteName = "EF_by_effect_Boss";
                            m_lisZhuanPanName2[displayPos].spriteName = "EF_by_effect_Boss";
                        }
                        break;
                    default:
                        {
                            // Ids not listed show only the amount: the name sprites and their
                            // background are hidden.
                            m_lisZhuanPanName[displayPos].gameObject.SetActive(false);
                            m_lisZhuanPanName2[displayPos].gameObject.SetActive(false);
                            m_lisZhuanPanNamebg[displayPos].gameObject.SetActive(false);
                        }
                        break;
                }
            }
            if (displayPos == 0)
            {
                // Each slot has its own hide method, so cancelling and invoking by name restarts
                // only that slot's timer.
                CancelInvoke("HideZhuanPan_0");
                Invoke("HideZhuanPan_0", lastTime);
            }
            else if (displayPos == 1)
            {
                CancelInvoke("HideZhuanPan_1");
                Invoke("HideZhuanPan_1", lastTime);
            }
            else if (displayPos == 2)
            {
                CancelInvoke("HideZhuanPan_2");
                Invoke("HideZhuanPan_2", lastTime);
            }
            else if (displayPos == 3)
            {
                CancelInvoke("HideZhuanPan_3");
                Invoke("HideZhuanPan_3", lastTime);
            }
            // The sound follows the duration: the short time plays "zhuan_pan1", and the longer
            // prop-312 time plays "zhuan_pan".
            if (lastTime == ZhuanPanLastTime)
            {
                PokerCommon.Music.MusicManage.Play2DEffMusic("prop/zhuan_pan1");
            } else
            {
                PokerCommon.Music.MusicManage.Play2DEffMusic("prop/zhuan_pan");
            }
        }

        public void ShowBaoFu(int iGetMoney, bool bBaoFu)
        {            
            // Pending timers from an earlier rich-win effect are cancelled before new ones start,
            // so a repeat call restarts the full sequence: the count starts after 0.5 s,
            // disappears at 3.5 s, and hides 0.5 s after that.
            eff_BJ_baofu.gameObject.SetActive(true);
            m_pBaoFu.Appear(iGetMoney, bBaoFu);
            CancelInvoke("HideBaoFu");
            CancelInvoke("DisappearBaoFu");
            CancelInvoke("UpdateBaoFuMoney");
            InvokeRepeating("UpdateBaoFuMoney", 0.5f, 0.01f);
            Invoke("DisappearBaoFu", 3.5f);
            PokerCommon.Music.MusicManage.Play2DEffMusic("prop/by_fight_rich");
        }

        private void UpdateBaoFuMoney()
        {
            m_pBaoFu.UpdateMoney();
        }

        private void DisappearBaoFu()
        {
            // The count stops here even if it has not reached the total yet.
            CancelInvoke("UpdateBaoFuMoney");
            m_pBaoFu.Disappear();
            CancelInvoke("HideBaoFu");
            Invoke("HideBaoFu", 0.5f);
        }

        private void HideBaoFu()
        {            
            m_pBaoFu.Stop();
            // Last step of the sequence. The effect root is turned off until the next ShowBaoFu.
            eff_BJ_baofu.gameObject.SetActive(false);
        }

        /// <summary>
        /// 获得"+kk"字符串的引用
        /// </summary>
        private GameObject GetGoldNum(bool self)
        {
            GameObject obj = null;
            if (self == true)
            {
                // Takes from the front of the pool. When the pool is empty a new clone is made,
                // and AddGoldNum then parents it to this panel. On return it joins the pool, so
                // the pool can grow past ten.
                if (m_lisGoldNumPool.Count > 0)
                {
                    obj = m_lisGoldNumPool[0];
                    m_lisGoldNumPool.RemoveAt(0);
                }
                else
                {
                    obj = Instantiate(coin_num_lab.gameObject) as GameObject;
                }
            }
            else
            {
                if (m_lisGoldNumPoolGray.Count > 0)
                {
                    obj = m_lisGoldNumPoolGray[0];
                    m_lisGoldNumPoolGray.RemoveAt(0);
                }
                else
                {
                    obj = Instantiate(coin_num_lab_gray.gameObject) as GameObject;
                }
            }
            return obj;
        }

        /// <summary>
        /// 当动作完成后，把对象放回对象池，让其他对象使用
        /// </summary>
        private void ReturnGoldNum(GameObject go)
        {
            // Scale is reset because the scale tween may have left it at 0.8 or 1.2.
            m_lisGoldNumPool.Add(go);
            go.transform.localScale = m_orginGoldScale;
            go.SetActive(false);
        }

        /// <summary>
        /// Gray labels go back to their own pool so the two templates never mix.
        /// </summary>
        private void ReturnGrayNum(GameObject go)
        {
            m_lisGoldNumPoolGray.Add(go);
            go.transform.localScale = m_orginGoldScale;
            go.SetActive(false);
        }

        /// <summary>
        /// 获得Miss字符串的引用
        /// </summary>
        private GameObject GetMiss()
        {
            GameObject obj = null;
            if (m_lisMissPool.Count > 0)
            {
                obj = m_lisMissPool[0];
                m_lisMissPool.RemoveAt(0);
            }
            else
            {
                obj = Instantiate(miss.gameObject) as GameObject;
            }
            return obj;
        }

        /// <summary>
        /// 当动作完毕后，把返回Miss引用，至对象池中
        /// </summary>
        private void ReturnMiss(GameObject go)
        {
            // Objects are added at the end and taken from the front, so the pool reuses the oldest
            // returned entry first.
            m_lisMissPool.Add(go);
            go.transform.localScale = m_orginMissScale;
            go.SetActive(false);
        }

        /// <summary>
        /// Resetting the slot amount to 0 lets any later win show in this slot again.
        /// </summary>
        private void HideZhuanPan_0()
        {
            m_lisZhuanPanEff[0].SetActive(false);
            m_arrZhuanpanMoney[0] = 0;
        }

        private void HideZhuanPan_1()
        {
            m_lisZhuanPanEff[1].SetActive(false);
            m_arrZhuanpanMoney[1] = 0;
        }

        private void HideZhuanPan_2()
        {
            m_lisZhuanPanEff[2].SetActive(false);
            m_arrZhuanpanMoney[2] = 0;
        }

        private void HideZhuanPan_3()
        {
            m_lisZhuanPanEff[3].SetActive(false);
            m_arrZhuanpanMoney[3] = 0;
        }        
    }

    /// <summary>
    /// Wraps the rich-win effect: its animation, money label, the two title sprites and all child
    /// particle systems. Init must run before any other member is used.
    /// </summary>
    public class BY_BaoFu
    {
        Animation baofu_anim;
        UILabel baofu_money_lab;
        UISprite baofu_spr;
        UISprite huojiang_spr;

        List<ParticleSystem> m_lisParticles = new List<ParticleSystem>();

        public void Init(GameObject go)
        {
            baofu_anim = PokerUtil.TransforUtil.GetBone("baofu_texture", go.transform).GetComponent<Animation>();
            // The money label is found under child "1" of the animation object, and the title
            // sprites under children "3" and "4".
            baofu_money_lab = PokerUtil.TransforUtil.GetBone("moneyNum1", PokerUtil.TransforUtil.GetBone("1", baofu_anim.gameObject.transform)).GetComponent<UILabel>();
            baofu_spr = PokerUtil.TransforUtil.GetBone("3", baofu_anim.gameObject.transform).GetComponent<UISprite>();
            huojiang_spr = PokerUtil.TransforUtil.GetBone("4", baofu_anim.gameObject.transform).GetComponent<UISprite>();

            m_lisParticles.Clear();
            // Particle systems are collected once here, including those on inactive children as
            // well, since Disappear turns them off.
            ParticleSystem[] particles = go.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < particles.Length; i++)
            {
                m_lisParticles.Add(particles[i]);
            }
        }

        int m_iTotalMoney = 0;
        int m_iShowMoney = 0;
        /// <summary>
        /// Resets the counter and sets the target. bBaoFu shows sprite "3" and otherwise sprite
        /// "4"; exactly one of them is visible.
        /// </summary>
        public void Appear(int iMoney, bool bBaoFu)
        {
            foreach (ParticleSystem particle in m_lisParticles)
            {
                particle.Clear();//解决粒子系统切换场景导致残留问题
                particle.gameObject.SetActive(true);
            }
            m_iShowMoney = 0;
            m_iTotalMoney = iMoney;

            baofu_spr.gameObject.SetActive(bBaoFu);
            huojiang_spr.gameObject.SetActive(!bBaoFu);
            // The first update shows an empty label, because the shown value is still 0, and moves
            // the count forward one step.
            UpdateMoney();
            baofu_anim.Stop();
            baofu_anim.Play("eff_baoji");
        }

        /// <summary>
        /// Particles are cleared and turned off at once, while the disappear animation plays on.
        /// </summary>
        public void Disappear()
        {
            foreach (ParticleSystem particle in m_lisParticles)
            {
                particle.Clear();//解决粒子系统切换场景导致残留问题
                particle.gameObject.SetActive(false);
            }
            baofu_anim.Stop();
            baofu_anim.Play("BY_UI_xiaoshi");
        }

        public void Stop()
        {
            baofu_anim.Stop();
        }

        /// <summary>
        /// Driven by ShowBaoFu's repeating call. The label shows the current value, then moves one
        /// step toward the total: +1 when the total is under 100, otherwise total/100.
        /// </summary>
        public void UpdateMoney()
        {
            if (m_iShowMoney == 0)
            {
                baofu_money_lab.text = string.Empty;
            }
            else
            {
                baofu_money_lab.text = m_iShowMoney.ToString();
            }

            if (m_iTotalMoney < 100)
            {
                m_iShowMoney++;
            }
            else
            {
                // For example, a total of 2550 steps by 25 and reaches the total after 102
                // updates. A total of 50 steps by 1.
                m_iShowMoney += m_iTotalMoney / 100;
            }

            // Clamping stops an uneven last step from overshooting, so the label ends exactly on
            // the total.
            if (m_iShowMoney > m_iTotalMoney)
            {
                m_iShowMoney = m_iTotalMoney;
            }
        }
    }
}
