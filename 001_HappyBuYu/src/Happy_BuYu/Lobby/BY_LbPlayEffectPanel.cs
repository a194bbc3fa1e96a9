/*
 * Plays the lobby's reward animations: a single treasure-box opening, an exchange/ticket pop-up, a
 * row of up to four gift boxes, and a comment prompt. Start must run first. It scans every child,
 * including inactive ones, for the effect roots by name, then reaches each label and sprite
 * through fixed child paths. Each Play method fills labels and sprites from its arguments,
 * activates an effect, and schedules later steps and teardown with Invoke delays. The box effect
 * ends by sending LB_OPEN_BOX_FINAL with the stored award fields. The gift effect reveals one box
 * per invoke through m_iGiftIndex.
 */
using Common.Panel;
using Happy_BuYu.GlobalVO;
using PokerBase.UI;
using PokerCommon.Music;
using PokerUtil;
using System.Collections.Generic;
using UnityEngine;
using Utilities;
using PokerCommon.Util;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 播放效果面板
    /// </summary>
    public class BY_LbPlayEffectPanel : BasePanel
    {
        /// <summary>
        /// Inside-message name sent when the box effect ends. Its payload order is award type,
        /// value, prop ID, UUID (cast to uint), box ID.
        /// </summary>
        public const string LB_OPEN_BOX_FINAL = "lbOpenBoxFinal";

        /// <summary>
        /// Start captures the single box's two default textures here. Box 600 can then restore them
        /// after box 602 or 604 has swapped other textures in.
        /// </summary>
        public Texture[] arrTextureBox = new Texture[2];

        public GameObject BY_baoxiang_eff;
        public GameObject BY_reward_eff;
        public GameObject BY_shouji_eff;

        public GameObject baoxiang_glow;

        /// <summary>
        /// Textures of the single-box effect, found in Start. Their mainTexture is replaced
        /// according to the box ID.
        /// </summary>
        private UITexture baoxiang;
        private UITexture baoxiang_kai;
        /// <summary>
        /// Hidden holders. Only their textures are used, copied onto the single box for box IDs 602
        /// and 604.
        /// </summary>
        public UITexture baoxiang2;
        public UITexture baoxiang_kai2;
        public UITexture baoxiang3;
        public UITexture baoxiang_kai3;

        /// <summary>
        /// Labels and sprites of the single-box effect. The reward_ fields below belong to the
        /// reward effect used for box 611.
        /// </summary>
        private UILabel award_lab;
        private UISprite award_spr;
        private UISprite money_spr;

        private UILabel reward_lab;
        private UISprite reward_spr;
        private UISprite reward_money_spr;

        /// <summary>
        /// Parallel lists indexed 0–3, one entry per gift-box slot, filled in Start.
        /// </summary>
        private List<GameObject> m_list_BY_baoxiang_eff = new List<GameObject>();
        private List<UILabel> m_list_award_lab = new List<UILabel>();
        private List<UISprite> m_list_award_spr = new List<UISprite>();
        private List<UISprite> m_list_money_spr = new List<UISprite>();

        public UISprite ticket_spr;
        public UILabel ticket_lab;

        public UIObject BY_comment_eff;
        public UIButton comment_btn;
        public UIButton refuse_btn;

        /// <summary>
        /// Clip player under BY_shouji_eff. The sign of its speed is flipped so the clip plays
        /// backward and then forward again.
        /// </summary>
        private Animation aniExchangeTicket;
        private Animation aniAward;

        /// <summary>
        /// Stored by PlayOpenBoxEff so PlayOpenBoxEffFinal can report them after its delay.
        /// </summary>
        private int m_iAwardType;
        private int m_iAwardValue;
        private int m_iPropID;
        private int m_iUUID;
        private int m_iBoxID;
        /// <summary>
        /// Next gift box that PlaySingleOpenGiftEff will reveal. PlayAwards resets it to 0.
        /// </summary>
        private int m_iGiftIndex;

        #region BasePanel implementation
        public override void Start()
        {
            base.Start();

            // Passing true includes inactive children, which every effect root needs because Start
            // hides them.
            Transform[] npcTransList = gameObject.GetComponentsInChildren<Transform>(true);
            foreach (Transform child in npcTransList)
            {
                // Each branch indexes the list at a fixed slot. This relies on the hierarchy
                // yielding BY_baoxiang_eff0 through BY_baoxiang_eff3 in that order.
                if (child.name == "BY_baoxiang_eff0")
                {
                    m_list_BY_baoxiang_eff.Add(child.gameObject);
                    m_list_BY_baoxiang_eff[0].SetActive(false);

                    continue;
                }
                if (child.name == "BY_baoxiang_eff1")
                {
                    m_list_BY_baoxiang_eff.Add(child.gameObject);
                    m_list_BY_baoxiang_eff[1].SetActive(false);

                    continue;
                }
                if (child.name == "BY_baoxiang_eff2")
                {
                    m_list_BY_baoxiang_eff.Add(child.gameObject);
                    m_list_BY_baoxiang_eff[2].SetActive(false);

                    continue;
                }
                if (child.name == "BY_baoxiang_eff3")
                {
                    m_list_BY_baoxiang_eff.Add(child.gameObject);
                    m_list_BY_baoxiang_eff[3].SetActive(false);

                    continue;
                }
                if (child.name == "BY_baoxiang_eff")
                {
                    BY_baoxiang_eff = child.gameObject;
                    BY_baoxiang_eff.SetActive(false);

                    continue;
                }
                else if (child.name == "BY_reward_eff")
                {
                    BY_reward_eff = child.gameObject;
                    BY_reward_eff.SetActive(false);

                    continue;
                }
                else if (child.name == "BY_shouji_eff")
                {
                    // Left active here. GetComponentInChildren without true only searches active
                    // objects, so the Animation is fetched before this object is hidden.
                    BY_shouji_eff = child.gameObject;

                    continue;
                }
                
            }

            #region 单个宝箱
            // Fixed child paths. If a renamed or moved child makes FindChild return null, the
            // chained calls throw.
            baoxiang_glow = BY_baoxiang_eff.transform.FindChild("baoxiang").FindChild("baoxiang_glow").gameObject;

            Transform baoxiang_final = BY_baoxiang_eff.transform.FindChild("baoxiang").FindChild("baoxiang").FindChild("Foreground");
            baoxiang = baoxiang_final.FindChild("baoxiang").GetComponent<UITexture>();
            baoxiang_kai = baoxiang_final.FindChild("baoxiang_kai").GetComponent<UITexture>();

            Transform liwu = BY_baoxiang_eff.transform.FindChild("jiangli").FindChild("jiangli").FindChild("JL_1");
            award_lab = liwu.FindChild("award_lab").GetComponent<UILabel>();
            award_spr = liwu.FindChild("award_spr").GetComponent<UISprite>();
            money_spr = liwu.FindChild("money_spr").GetComponent<UISprite>();

            Transform jiangli = BY_reward_eff.transform.FindChild("jiangli").FindChild("jiangli").FindChild("JL_1");
            reward_lab = jiangli.FindChild("award_lab").GetComponent<UILabel>();
            reward_spr = jiangli.FindChild("award_spr").GetComponent<UISprite>();
            reward_money_spr = jiangli.FindChild("money_spr").GetComponent<UISprite>();
            #endregion

            #region 多个宝箱
            // Assumes all four slot objects were found in the scan above.
            for (int i = 0; i < 4; i++)
            {
                Transform liwu0 = m_list_BY_baoxiang_eff[i].transform.FindChild("jiangli").FindChild("jiangli").FindChild("JL_1");
                m_list_award_lab.Add(liwu0.FindChild("award_lab").GetComponent<UILabel>());
                m_list_award_spr.Add(liwu0.FindChild("award_spr").GetComponent<UISprite>());
                m_list_money_spr.Add(liwu0.FindChild("money_spr").GetComponent<UISprite>());
            }
            #endregion


            aniExchangeTicket = BY_shouji_eff.GetComponentInChildren<Animation>();
            BY_shouji_eff.SetActive(false);

            // ClampForever holds the clip at its end. When PlayReverse makes the speed negative,
            // playback then runs back from the last frame.
            aniExchangeTicket["BY_UI_chuxian"].wrapMode = WrapMode.ClampForever;

            // Captured before any call can swap textures, so slot 0 and slot 1 keep the defaults.
            arrTextureBox[0] = baoxiang.mainTexture;
            arrTextureBox[1] = baoxiang_kai.mainTexture;

            baoxiang2.gameObject.SetActive(false);
            baoxiang_kai2.gameObject.SetActive(false);
            baoxiang3.gameObject.SetActive(false);
            baoxiang_kai3.gameObject.SetActive(false);
            BY_comment_eff.gameObject.SetActive(false);
        }

        #endregion

        #region Play Eff
        /// <summary>
        /// 播放打开宝箱效果
        /// </summary>
        /// <param name="iAwardType"></param>
        /// <param name="iAwardValue"></param>
        /// <param name="iPropID"></param>
        /// <param name="iUUID"></param>
        /// <param name="iBoxID"></param>
        public void PlayOpenBoxEff(int iAwardType, int iAwardValue, int iPropID, int iUUID, int iBoxID)
        {
            m_iAwardType = iAwardType;
            m_iAwardValue = iAwardValue;
            m_iPropID = iPropID;
            m_iUUID = iUUID;
            m_iBoxID = iBoxID;
            UILabel award_lab_cur;
            UISprite award_spr_cur;
            UISprite money_spr_cur;

            // Box 611 writes into the reward effect's widgets. Every other ID uses the single-box
            // widgets.
            if (iBoxID == 611)
            {
                award_lab_cur = reward_lab;
                award_spr_cur = reward_spr;
                money_spr_cur = reward_money_spr;
            }
            else
            {
                award_lab_cur = award_lab;
                award_spr_cur = award_spr;
                money_spr_cur = money_spr;
            }
            award_lab_cur.alpha = 0;
            // UUID 0 puts the numeric amount first. For example, POKER_POINT with value 500 gives
            // "500" plus the point suffix. A non-zero UUID leaves only the suffix. The PROP case
            // overwrites the whole text as name×value, for example "name×3".
            if (iUUID == 0)
            {
                award_lab_cur.text = iAwardValue.ToString();
            }
            else
            {
                award_lab_cur.text = string.Empty;
            }
            switch ((BY_LbData.AwardType)iAwardType)
            {
                case BY_LbData.AwardType.POKER_POINT:
                    award_lab_cur.text += "波克点";
                    award_spr_cur.gameObject.SetActive(false);
                    money_spr_cur.gameObject.SetActive(true);
                    break;
                case BY_LbData.AwardType.TICKET:
                    award_lab_cur.text += "彩票";
                    award_spr_cur.gameObject.SetActive(true);
                    award_spr_cur.atlas = BY_LbKnapsackPanel.m_atlasProp;
                    award_spr_cur.spriteName = "prop_27_1";
                    award_spr_cur.MakePixelPerfect();
                    award_spr_cur.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    money_spr_cur.gameObject.SetActive(false);
                    break;
                case BY_LbData.AwardType.PROP:
                    award_lab_cur.text = GlobalVO.BY_PropManage.GetPropDes(m_iPropID).GetPropName() + "×" + iAwardValue;
                    award_spr_cur.gameObject.SetActive(true);
                    award_spr_cur.atlas = BY_LbKnapsackPanel.m_atlasProp;
                    award_spr_cur.spriteName = "prop_" + m_iPropID;
                    award_spr_cur.MakePixelPerfect();
                    award_spr_cur.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    money_spr_cur.gameObject.SetActive(false);
                    break;
                case BY_LbData.AwardType.EQUIPMENT:
                    award_lab_cur.text += GlobalVO.BY_EquipmentProfiles.GetEquipmentBaseAtt(iPropID).m_szName;
                    award_spr_cur.gameObject.SetActive(true);
                    award_spr_cur.atlas = BY_LbKnapsackPanel.m_atlasEquipment;
                    award_spr_cur.spriteName = "equipment_" + iPropID;
                    award_spr_cur.MakePixelPerfect();
                    award_spr_cur.transform.localScale = new Vector3(1f, 1f, 1f);
                    money_spr_cur.gameObject.SetActive(false);
                    break;
                case BY_LbData.AwardType.INTEGRAL:
                    award_spr_cur.atlas = BY_LbKnapsackPanel.m_atlasProp;
                    award_lab_cur.text += "元宝";
                    award_spr_cur.gameObject.SetActive(true);
                    award_spr_cur.spriteName = "prop_1";
                    award_spr_cur.MakePixelPerfect();
                    award_spr_cur.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    money_spr_cur.gameObject.SetActive(false);
                    break;
            }
            // 600 restores the default textures, and 602 and 604 copy in the holder textures. 611
            // only activates the reward effect. Any other ID activates nothing, but
            // PlayOpenBoxEffFinal is still scheduled.
            if (iBoxID == 600)
            {
                baoxiang.mainTexture = arrTextureBox[0];
                baoxiang_kai.mainTexture = arrTextureBox[1];
                baoxiang_glow.gameObject.SetActive(true);
                BY_baoxiang_eff.SetActive(true);
            }
            else if (iBoxID == 602)
            {
                baoxiang.mainTexture = baoxiang2.mainTexture;
                baoxiang_kai.mainTexture = baoxiang_kai2.mainTexture;
                baoxiang_glow.gameObject.SetActive(true);
                BY_baoxiang_eff.SetActive(true);
            }
            else if (iBoxID == 604)
            {
                baoxiang.mainTexture = baoxiang3.mainTexture;
                baoxiang_kai.mainTexture = baoxiang_kai3.mainTexture;
                baoxiang_glow.gameObject.SetActive(true);
                BY_baoxiang_eff.SetActive(true);
            }
            else if (iBoxID == 611)
            {
                BY_reward_eff.SetActive(true);
            }
            // Teardown runs at 4.3 s for box 611 and 5.3 s otherwise. The sound starts at 0.35 s
            // in both cases.
            if (iBoxID == 611)
            {
                Invoke("PlayOpenBoxEffFinal", 4.3f);
            }
            else
            {
                Invoke("PlayOpenBoxEffFinal", 5.3f);
            }
            Invoke("PlayOpenBoxMusic", 0.35f);
        }
        
        /// <summary>
        /// 播放打开宝箱效果的声音
        /// </summary>
        void PlayOpenBoxMusic()
        {
            MusicManage.Play2DEffMusic("pack/by_open_box");
        }

        /// <summary>
        /// 播放兑换彩票效果
        /// </summary>
        /// <param name="iAwardType"></param>
        /// <param name="iAwardValue"></param>
        /// <param name="iAwardID"></param>
        /// <param name="bNew"></param>
        public void PlayExchangeTicketEff(int iAwardType, int iAwardValue, int iAwardID, bool bNew)
        {
            //1:道具，2:装备，3：彩票 4：元宝
            string szPrefix = string.Empty;
            if (bNew)
            {
                szPrefix = "恭喜您研究获得了";
            }
            else
            {
                szPrefix = "恭喜您兑换获得了";
            }
            // Codes follow the comment above: 1 prop, 2 equipment, 3 ticket, 4 yuanbao. Any other
            // code keeps the previous call's text and sprite. Example: bNew true, type 3, value 10
            // gives the research prefix + "10" + the ticket suffix.
            if (iAwardType == 1)
            {
                ticket_lab.text = szPrefix + iAwardValue + GlobalVO.BY_PropManage.GetPropDes(iAwardID).GetPropName();
                ticket_spr.atlas = BY_LbKnapsackPanel.m_atlasProp;
                ticket_spr.spriteName = "prop_" + iAwardID;
                ticket_spr.MakePixelPerfect();
                ticket_spr.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
            else if (iAwardType == 2)
            {
                ticket_lab.text = szPrefix + iAwardValue + GlobalVO.BY_EquipmentProfiles.GetEquipmentBaseAtt(iAwardID).m_szName;
                ticket_spr.atlas = BY_LbKnapsackPanel.m_atlasEquipment;
                ticket_spr.spriteName = "equipment_" + iAwardID;
                ticket_spr.MakePixelPerfect();
                ticket_spr.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            if (iAwardType == 3)
            {
                ticket_lab.text = szPrefix + iAwardValue + "彩票";
                ticket_spr.atlas = BY_LbKnapsackPanel.m_atlasProp;
                ticket_spr.spriteName = "prop_27_1";
                ticket_spr.MakePixelPerfect();
                ticket_spr.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
            else if (iAwardType == 4)
            {
                ticket_lab.text = szPrefix + iAwardValue + "元宝";
                ticket_spr.atlas = BY_LbKnapsackPanel.m_atlasProp;
                ticket_spr.spriteName = "prop_1";
                ticket_spr.MakePixelPerfect();
                ticket_spr.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
            // Timeline: the effect shows at 0 s, PlayReverse runs the clip backward at 1 s, and at
            // 2.2 s the speed sign is flipped back and the effect hidden. The two negations leave
            // the speed sign as it was for the next call.
            BY_shouji_eff.SetActive(true);
            Invoke("PlayReverse", 1f);
            Invoke("PlayExchangeTicketEffFinal", 2.2f);
        }

        /// <summary>
        /// 播放领取礼包效果
        /// </summary>
        /// <param name="rewards"></param>
        public void PlayOpenGiftEff(List<PropInfo> rewards)
        {
            PlayAwards(rewards);
        }

        /// <summary>
        /// 播放兑换礼包效果
        /// </summary>
        /// <param name="lisAward"></param>
        public void PlayExchangeGiftEff(List<PropInfo> lisAward)
        {
            PlayAwards(lisAward);
        }

        //播放奖励效果
        private void PlayAwards(List<PropInfo> ListAwards)
        {
            int iSize = ListAwards.Count;
            m_iGiftIndex = 0;
            // Spreads the slots symmetrically around x = 0. For example, 3 awards sit at −280, 0
            // and 280. There are only four slot effects, so the list is expected to hold 1 to 4
            // awards.
            switch (iSize)
            {
                case 1:
                    m_list_BY_baoxiang_eff[0].transform.localPosition = new Vector3(0, 6, 0);
                    break;
                case 2:
                    m_list_BY_baoxiang_eff[0].transform.localPosition = new Vector3(-160, 6, 0);
                    m_list_BY_baoxiang_eff[1].transform.localPosition = new Vector3(160, 6, 0);
                    break;
                case 3:
                    m_list_BY_baoxiang_eff[0].transform.localPosition = new Vector3(-280, 6, 0);
                    m_list_BY_baoxiang_eff[1].transform.localPosition = new Vector3(0, 6, 0);
                    m_list_BY_baoxiang_eff[2].transform.localPosition = new Vector3(280, 6, 0);
                    break;
                case 4:
                    m_list_BY_baoxiang_eff[0].transform.localPosition = new Vector3(-420, 6, 0);
                    m_list_BY_baoxiang_eff[1].transform.localPosition = new Vector3(-140, 6, 0);
                    m_list_BY_baoxiang_eff[2].transform.localPosition = new Vector3(140, 6, 0);
                    m_list_BY_baoxiang_eff[3].transform.localPosition = new Vector3(420, 6, 0);
                    break;
            }
         
            for (int i = 0; i < iSize; i++)
            {
                PropInfo stAward = ListAwards[i];
                // Prop ID 0 is shown as points with the money sprite. Prop 1 puts the count before
                // the name, and any other prop gives name×count. The atlas is not set here, so the
                // sprite keeps its current atlas.
                if (stAward.iPropID == 0)
                {
                    m_list_award_lab[i].text = stAward.iRewardNum + "波克点";
                    m_list_award_spr[i].gameObject.SetActive(false);
                    m_list_money_spr[i].gameObject.SetActive(true);
                }
                else
                {
                    if (stAward.iPropID == 1)
                    {
                        m_list_award_lab[i].text = stAward.iRewardNum + GlobalVO.BY_PropManage.GetPropDes(stAward.iPropID).GetPropName();
                    }
                    else
                    {
                        m_list_award_lab[i].text = GlobalVO.BY_PropManage.GetPropDes(stAward.iPropID).GetPropName() + "×" + stAward.iRewardNum;
                    }
                    m_list_award_spr[i].gameObject.SetActive(true);
                    m_list_award_spr[i].spriteName = "prop_" + stAward.iPropID;
                    m_list_award_spr[i].MakePixelPerfect();
                    m_list_award_spr[i].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    m_list_money_spr[i].gameObject.SetActive(false);
                }
                // Each invoke reveals the slot at m_iGiftIndex, so slots appear in list order.
                // With 3 awards, boxes open at 0, 0.5 and 1.0 s, each sound follows 1.2 s later,
                // and teardown runs at 3 × 0.5 + 3.8 = 5.3 s.
                Invoke("PlaySingleOpenGiftEff", i * 0.5f);
            }

            Invoke("PlayOpenGiftEffFinal", iSize * 0.5f + 3.8f);
        }

        //依次播放多个宝箱效果
        private void PlaySingleOpenGiftEff()
        {
            m_list_BY_baoxiang_eff[m_iGiftIndex].SetActive(true);
            m_iGiftIndex++;
            Invoke("DelayPlayOpenGiftMusic", 1.2f);
        }

        //依次播放多个宝箱声音
        private void DelayPlayOpenGiftMusic()
        {
            MusicManage.Play2DEffMusic("pack/by_open_gift");
        }

        //反向播放动画
        private void PlayReverse()
        {
            // Negating the speed and calling Play runs the clamped clip backward.
            aniExchangeTicket["BY_UI_chuxian"].speed *= -1;
            aniExchangeTicket.Play("BY_UI_chuxian");
        }

        //关闭奖励面板
        private void PlayOpenBoxEffFinal()
        {
            BY_baoxiang_eff.SetActive(false);
            BY_reward_eff.SetActive(false);
            // UUID is sent as uint, and the other fields as int, matching the order listed at
            // LB_OPEN_BOX_FINAL.
            InsideMsgUtil.SendInsideMsg(LB_OPEN_BOX_FINAL, new object[] { m_iAwardType, m_iAwardValue, m_iPropID, (uint)m_iUUID, m_iBoxID });
        }

        //关闭兑换面板
        private void PlayExchangeTicketEffFinal()
        {
            aniExchangeTicket["BY_UI_chuxian"].speed *= -1;
            BY_shouji_eff.SetActive(false);
        }

        //关闭获取礼包面板
        private void PlayOpenGiftEffFinal()
        {
            // Hides every slot, including any that were not used by the current list.
            for (int i = 0; i < m_list_BY_baoxiang_eff.Count; i++)
            {
                m_list_BY_baoxiang_eff[i].SetActive(false);
            }
        }

        //打开回馈窗口
        public void OpenComment()
        {
            BY_comment_eff.gameObject.SetActive(true);
        }
        #endregion

        #region On BasePanel
        protected override void OnClick(GameObject go)
        {
            //去五星好评
            if (go == comment_btn.gameObject)
            {
                OnClickMusic();
                BY_comment_eff.gameObject.SetActive(false);
                // Hides the prompt, then hands the comment action to the welfare panel reached
                // through the lobby mediator.
                BY_LbMainMediator.Instance.GetLbPanelManager().m_lbWelfarePanel.OnComment();
            }
            else if (go == refuse_btn.gameObject)
            {
                OnClickMusic();
                BY_comment_eff.gameObject.SetActive(false);
            }
        }
        #endregion
    }
}
