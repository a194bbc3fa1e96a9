/*
 * Drives the in-game operation panel. It shows four skill cards, each with a glow when affordable
 * and a buff countdown, plus a lottery progress ring, a timed free-equipment button and a
 * small-game countdown button. Start records the four card slot positions and hides the effect
 * children. Init lays out the cards through JudgeIcon, starts the free-equipment timer, and
 * schedules JudgeMask every 0.1 s and UpdateBuffTime every second; Reset cancels those two timers.
 * All state is read from GDUtil.myPlay, GDUtil.tableItem and GDUtil.globalParams, cast to their BY
 * types. Clicks and the A/S/D/F keys go through OnClick, which either sends a use-skill request or
 * opens a skill-stone purchase prompt.
 */
using System;
using Common;
using Common.Panel;
using Happy_BuYu.Common;
using Happy_BuYu.GlobalVO;
using PokerBase;
using PokerBase.UI;
using UnityEngine;
using PokerCommon;
using PokerCommon.Util;



namespace Happy_BuYu.Game
{
    public class BY_OperationPanel : BasePanel
    {
        public static BY_OperationPanel instance;

        public UIButton equip_btn;
        public UISprite equip_spr;
        public UISprite equip_circle_spr;
        public UISprite equip_tips_spr;
        public UISprite equip_arrow_spr;
        public UILabel equip_name_lab;
        public UILabel equip_prompt_lab;
        public UILabel equip_tips_lab;
        /// <summary>
        /// Child "eff_equip" of the equip button. It is lit once the free-equipment countdown
        /// reaches zero, and FreeEquipYD checks it before arming the automatic claim.
        /// </summary>
        private GameObject equip_eff;

        public UIButton zxjl_btn;
        public UISprite zxjl_circle_spr;
        /// <summary>
        /// Child "eff_jineng3" of zxjl_btn. It is lit only when the lottery is open, the ring is
        /// exactly full and the player has lottery attempts left today.
        /// </summary>
        private GameObject zxjl_eff;

        public UIButton small_game_btn;
        public UISprite small_game_fish_spr;
        public UILabel small_game_time_lab;
        public UISprite small_game_tips;
        /// <summary>
        /// Seconds shown on the small-game button. SmallGame(true) sets it to 60 and EnterSmallGame
        /// decrements it once per tick.
        /// </summary>
        private int m_iEnterSmallGameTime = 0;

        public UIButton card_bg1_btn;
        public UISprite card_mask1_spr;
        public UILabel card1_lab;
        public UILabel skill_price1_lab;
        public UISprite card_bg1_btn_spr;
        private GameObject eff_jineng1;
        /// <summary>
        /// Used as a flag, not a count. It is 0 when JudgeMask last found card 1 visible, unmasked
        /// and affordable, and -1 otherwise. OnClick reads it to choose between using the skill and
        /// offering to buy skill stones.
        /// </summary>
        private int m_iEff_jineng1_count = -1;

        public UIButton card_bg2_btn;
        public UISprite card_mask2_spr;
        public UILabel card2_lab;
        public UILabel skill_price2_lab;
        public UISprite card_bg2_btn_spr;
        private GameObject eff_jineng2;
        /// <summary>
        /// Same -1/0 flag as m_iEff_jineng1_count, for card 2 and skill 101.
        /// </summary>
        private int m_iEff_jineng2_count = -1;

        public UIButton card_bg3_btn;
        public UISprite card_mask3_spr;
        public UILabel card3_lab;
        public UILabel skill_price3_lab;
        public UISprite card_bg3_btn_spr;
        private GameObject eff_jineng3;
        /// <summary>
        /// Same -1/0 flag, for card 3 and skill 106.
        /// </summary>
        private int m_iEff_jineng3_count = -1;

        public UIButton card_bg4_btn;
        public UISprite card_mask4_spr;
        public UILabel card4_lab;
        public UILabel skill_price4_lab;
        public UISprite card_bg4_btn_spr;
        private GameObject eff_jineng4;
        /// <summary>
        /// Same -1/0 flag, for card 4 and skill 107. JudgeMask leaves it untouched while
        /// m_screenStatus is 2.
        /// </summary>
        private int m_iEff_jineng4_count = -1;

        /// <summary>
        /// Set at the end of the first Init and never cleared in this class, so InitFreeEquipInfo
        /// pops up the equip tips sprite only during the first setup.
        /// </summary>
        private bool m_bInit = false;
        /// <summary>
        /// Fixed slot positions taken from the authored layout of the four cards. JudgeIcon packs
        /// the visible cards into these slots from index 0 in card order; m_arrBtnMask holds the
        /// matching mask positions.
        /// </summary>
        private Vector3[] m_arrBtn = new Vector3[4];
        private Vector3[] m_arrBtnMask = new Vector3[4];

        /// <summary>
        /// True when the table's m_screenStatus was 2 at Init, or after HideZXJL. While true, the
        /// lottery and equipment widgets stay hidden. ShowZXJL clears it.
        /// </summary>
        private bool m_bDupModel = false;

        /// <summary>
        /// Card number (1 to 4) whose click last opened the skill-stone purchase prompt, or -1 when
        /// none. HandleBuyViolent consumes it and resets it to -1.
        /// </summary>
        private int m_iBuyViolentPos = -1;
        public override void Start()
        {
            base.Start();
            // The panel hides itself at once; only Init shows it again.
            base.gameObject.SetActive(false);
            // Positions must be read here, before any JudgeIcon call, because JudgeIcon overwrites
            // localPosition. Reading them later would capture already shifted slots.
            m_arrBtn[0] = card_bg1_btn.transform.localPosition;
            m_arrBtnMask[0] = card_mask1_spr.transform.localPosition;
            m_arrBtn[1] = card_bg2_btn.transform.localPosition;
            m_arrBtnMask[1] = card_mask2_spr.transform.localPosition;
            m_arrBtn[2] = card_bg3_btn.transform.localPosition;
            m_arrBtnMask[2] = card_mask3_spr.transform.localPosition;
            m_arrBtn[3] = card_bg4_btn.transform.localPosition;
            m_arrBtnMask[3] = card_mask4_spr.transform.localPosition;

            // Each card button must have a child named "eff_jineng". Otherwise the .gameObject
            // access on the missing child throws, and Start aborts.
            eff_jineng1 = card_bg1_btn.transform.FindChild("eff_jineng").gameObject;
            eff_jineng1.SetActive(false);
            eff_jineng2 = card_bg2_btn.transform.FindChild("eff_jineng").gameObject;
            eff_jineng2.SetActive(false);
            eff_jineng3 = card_bg3_btn.transform.FindChild("eff_jineng").gameObject;
            eff_jineng3.SetActive(false);
            eff_jineng4 = card_bg4_btn.transform.FindChild("eff_jineng").gameObject;
            eff_jineng4.SetActive(false);

            zxjl_eff = zxjl_btn.gameObject.transform.Find("eff_jineng3").gameObject;
            zxjl_eff.SetActive(false);

            equip_eff = equip_btn.gameObject.transform.Find("eff_equip").gameObject;
            equip_eff.SetActive(false);
            equip_tips_spr.gameObject.SetActive(false);
            equip_arrow_spr.gameObject.SetActive(false);
            equip_tips_lab.gameObject.SetActive(false);

            // The equip and small-game buttons start hidden. InitFreeEquipInfo/UpdateFreeEquipTime
            // and SmallGame are what turn them on.
            equip_btn.gameObject.SetActive(false);
            small_game_btn.gameObject.SetActive(false);
            small_game_tips.gameObject.SetActive(false);
        }

        public void SetVisible(bool bVisible)
        {
            base.gameObject.SetActive(bVisible);
        }

        /// <summary>
        /// Shows and configures the panel for the current table, and does nothing while the room's
        /// bOpenOperationPanel flag is off. m_bInit is set only after InitFreeEquipInfo, so the
        /// first free-equipment setup still sees it as false.
        /// </summary>
        public void Init()
        {
            if (!BY_RoomContain.Instance().bOpenOperationPanel)
            {
                return;
            }
            base.gameObject.SetActive(true);
            BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
            // m_screenStatus 2 switches on m_bDupModel. Init never sets it back to false; that
            // happens only in ShowZXJL.
            if (gameTableItem.m_screenStatus == 2)
            {
                m_bDupModel = true;
            }
            JudgeIcon(true);
            InitFreeEquipInfo();

            m_bInit = true;
            // Each InvokeRepeating is cancelled first, so calling Init again restarts the timer
            // instead of stacking a second one.
            base.CancelInvoke("JudgeMask");
            base.InvokeRepeating("JudgeMask", 0.1f, 0.1f);
            base.CancelInvoke("UpdateBuffTime");
            base.InvokeRepeating("UpdateBuffTime", 1f, 1f);

            // The lottery button is hidden when the table does not show the lottery, or when the
            // lottery is closed and the accumulated money, truncated to int, is 0. Otherwise the
            // ring fill is refreshed.
            if (!gameTableItem.m_bShowLottery
                || (!gameTableItem.m_bLotteryOpen && (int)(GDUtil.myPlay as BY_GamePlayerNode).m_iLotteryLeijiMoney == 0))
            {
                zxjl_btn.gameObject.SetActive(false);
            }
            else
            {
                zxjl_btn.gameObject.SetActive(true);
                UpdateLotteryPersent();
            }

            // Dup mode overrides the lottery decision just made.
            if (m_bDupModel)
            {
                zxjl_btn.gameObject.SetActive(false);
            }

            // When m_iDupType is 2, all four cards, their masks and the equip hint label are
            // hidden. JudgeMask then skips every card because none is active.
            if (gameTableItem.m_iDupType == 2)
            {
                SetDisplay(card_bg1_btn, false);
                SetDisplay(card_mask1_spr, false);
                SetDisplay(card_bg2_btn, false);
                SetDisplay(card_mask2_spr, false);
                SetDisplay(card_bg3_btn, false);
                SetDisplay(card_mask3_spr, false);
                SetDisplay(card_bg4_btn, false);
                SetDisplay(card_mask4_spr, false);

                SetDisplay(equip_tips_lab, false);
            }
        }

        /// <summary>
        /// Stops the mask and buff timers and hides the panel. The free-equipment, small-game and
        /// auto-claim timers are cancelled only by their own methods.
        /// </summary>
        public void Reset()
        {
            base.CancelInvoke("JudgeMask");
            base.CancelInvoke("UpdateBuffTime");
            base.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows each card's price in skill stones. Cards 1 to 4 map to skill ids 102, 101, 106 and
        /// 107, the same ids that JudgeMask compares and OnClick sends.
        /// </summary>
        public void InitSkillPrice()
        {
            BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
            skill_price1_lab.text = gameTableItem.GetSkillStone(102).ToString();
            skill_price2_lab.text = gameTableItem.GetSkillStone(101).ToString();
            skill_price3_lab.text = gameTableItem.GetSkillStone(106).ToString();
            skill_price4_lab.text = gameTableItem.GetSkillStone(107).ToString();
        }

        public void SmallGame(bool active)
        {
            // Cancelling first means that activating again restarts the countdown at 60. The zero
            // start delay makes the first tick show 60 at once.
            base.CancelInvoke("EnterSmallGame");
            if (active)
            {
                m_iEnterSmallGameTime = 60;
                base.InvokeRepeating("EnterSmallGame", 0f, 1f);
            }
            small_game_btn.gameObject.SetActive(active);
            small_game_tips.gameObject.SetActive(active);
        }

        /// <summary>
        /// Example: the first tick shows "60" and leaves 59. The 61st tick finds 0, calls
        /// SmallGame(false) to cancel the timer and hide the button, still writes "0", and leaves
        /// the counter at -1.
        /// </summary>
        private void EnterSmallGame()
        {
            if (m_iEnterSmallGameTime <= 0)
            {
                SmallGame(false);
            }

            small_game_time_lab.text = m_iEnterSmallGameTime.ToString();
            --m_iEnterSmallGameTime;
        }

        /// <summary>
        /// Fills the lottery ring with accumulated money divided by the amount needed for the
        /// current room type, clamped to 0..1. It returns early under the same hide rule as Init.
        /// </summary>
        public void UpdateLotteryPersent()
        {
            if (!BY_RoomContain.Instance().bOpenOperationPanel)
            {
                return;
            }
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
            BY_GameGlobalParam gameGlobalParam = GDUtil.globalParams as BY_GameGlobalParam;

            if (!gameTableItem.m_bShowLottery
                || (!gameTableItem.m_bLotteryOpen && (int)myPlayer.m_iLotteryLeijiMoney == 0))
            {
                zxjl_btn.gameObject.SetActive(false);
                return;
            }

            // The button is re-shown only outside screen status 2. The dup-mode check after it can
            // still hide it.
            if (!zxjl_btn.gameObject.activeSelf && gameTableItem.m_screenStatus != 2)
            {
                zxjl_btn.gameObject.SetActive(true);
            }

            if (m_bDupModel)
            {
                zxjl_btn.gameObject.SetActive(false);
            }

            float fCircleScale = 0;

            // Example: 300 accumulated of 1000 needed gives 0.3, and 1500 of 1000 clamps to 1. If
            // the room type has no entry in m_dicRoomLotteryMap, the ring is shown full. A need of
            // 0 with positive accumulation divides to infinity and also clamps to 1.
            if (gameTableItem.m_dicRoomLotteryMap.ContainsKey((int)gameGlobalParam.m_iRoomType))
            {
                fCircleScale = (float)myPlayer.m_iLotteryLeijiMoney / gameTableItem.m_dicRoomLotteryMap[(int)gameGlobalParam.m_iRoomType].iNeedLeijiMoney;
            }
            else
            {
                fCircleScale = 1;
            }

            if (fCircleScale > 1)
            {
                fCircleScale = 1;
            }
            else if (fCircleScale < 0)
            {
                fCircleScale = 0;
            }

            zxjl_circle_spr.fillAmount = fCircleScale;

            if (!gameTableItem.m_bLotteryOpen)
            {
                if (zxjl_eff.activeSelf)
                {
                    zxjl_eff.SetActive(false);
                }
            }
            else
            {
                // The exact comparison with 1 works because values at or above the need were
                // clamped to exactly 1 above.
                if (fCircleScale == 1 && myPlayer.m_iTodayLotteryLeftCnt > 0)
                {
                    if (!zxjl_eff.activeSelf)
                    {
                        zxjl_eff.SetActive(true);
                    }
                }
                else
                {
                    if (zxjl_eff.activeSelf)
                    {
                        zxjl_eff.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the cards whose equipment functions the player can display, then packs them left
        /// to right and picks each icon by equipment level. With bFirst true, all four cards are
        /// re-decided and their masks hidden. With bFirst false, only currently hidden cards are
        /// re-decided, so a shown card, possibly with a running buff mask, is never hidden or
        /// unmasked.
        /// </summary>
        public void JudgeIcon(bool bFirst)
        {
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            bool bSpeedUp = myPlayer.JudgeDisplayFun(BY_EquipmentProfiles.EQUIPMENT_TYPE.ADD_SPEED);
            bool bPowerRise = myPlayer.JudgeDisplayFun(BY_EquipmentProfiles.EQUIPMENT_TYPE.ADD_GUN_POWER);
            bool bViolent = myPlayer.JudgeDisplayFun(BY_EquipmentProfiles.EQUIPMENT_TYPE.SKILL_ADD_BLOOD);
            bool bLock = myPlayer.JudgeDisplayFun(BY_EquipmentProfiles.EQUIPMENT_TYPE.SKILL_LOCK);
            if (!card_bg1_btn.gameObject.activeSelf || bFirst)
            {
                SetDisplay(card_bg1_btn, bSpeedUp);
                SetDisplay(card_mask1_spr, false);
            }
            if (!card_bg2_btn.gameObject.activeSelf || bFirst)
            {
                SetDisplay(card_bg2_btn, bPowerRise);
                SetDisplay(card_mask2_spr, false);
            }
            if (!card_bg3_btn.gameObject.activeSelf || bFirst)
            {
                SetDisplay(card_bg3_btn, bViolent);
                SetDisplay(card_mask3_spr, false);
            }
            if (!card_bg4_btn.gameObject.activeSelf || bFirst)
            {
                SetDisplay(card_bg4_btn, bLock);
                SetDisplay(card_mask4_spr, false);
            }

            // Example: if speed and lock are displayable but power and blood are not, card 1 goes
            // to slot 0 and card 4 to slot 1. Cards not displayable are left where they were.
            int iPos = 0;
            if (bSpeedUp)
            {
                card_bg1_btn.transform.localPosition = m_arrBtn[iPos];
                card_mask1_spr.transform.localPosition = m_arrBtnMask[iPos];
                ++iPos;
                int id = myPlayer.WhichDisplayFun(BY_EquipmentProfiles.EQUIPMENT_TYPE.ADD_SPEED);
                // WhichDisplayFun's result selects the icon suffix through GetSkillName; each card
                // uses its own equipment id prefix.
                card_bg1_btn_spr.spriteName = GetSkillName(307, id);
            }
            if (bPowerRise)
            {
                card_bg2_btn.transform.localPosition = m_arrBtn[iPos];
                card_mask2_spr.transform.localPosition = m_arrBtnMask[iPos];
                ++iPos;
                int id = myPlayer.WhichDisplayFun(BY_EquipmentProfiles.EQUIPMENT_TYPE.ADD_GUN_POWER);
                card_bg2_btn_spr.spriteName = GetSkillName(308, id);
            }
            if (bViolent)
            {
                card_bg3_btn.transform.localPosition = m_arrBtn[iPos];
                card_mask3_spr.transform.localPosition = m_arrBtnMask[iPos];
                ++iPos;
                int id = myPlayer.WhichDisplayFun(BY_EquipmentProfiles.EQUIPMENT_TYPE.SKILL_ADD_BLOOD);
                card_bg3_btn_spr.spriteName = GetSkillName(366, id);
            }
            if (bLock)
            {
                // No ++iPos after card 4, because it is the last card placed.
                card_bg4_btn.transform.localPosition = m_arrBtn[iPos];
                card_mask4_spr.transform.localPosition = m_arrBtnMask[iPos];
                int id = myPlayer.WhichDisplayFun(BY_EquipmentProfiles.EQUIPMENT_TYPE.SKILL_LOCK);
                card_bg4_btn_spr.spriteName = GetSkillName(310, id);
            }

        }

        /// <summary>
        /// Builds "icon_&lt;id&gt;_a" to "icon_&lt;id&gt;_d" for levels 0 to 3; for example, id 307
        /// at level 2 gives "icon_307_c". Any other level returns string.Empty.
        /// </summary>
        private string GetSkillName(int iEquipID, int iEquiplev)
        {
            switch (iEquiplev)
            {
                case 0:
                    return "icon_" + iEquipID + "_a";
                case 1:
                    return "icon_" + iEquipID + "_b";
                case 2:
                    return "icon_" + iEquipID + "_c";
                case 3:
                    return "icon_" + iEquipID + "_d";
            }
            return string.Empty;
        }

        public void UpdateCardNum()
        {
        }

        /// <summary>
        /// Runs every 0.1 s from Init and once from each RemoveBuff. For each visible card, it
        /// lights the glow and sets that card's flag to 0 when the player's skill stones are at
        /// least the table's cost for that skill and no buff mask is shown. Otherwise it sets the
        /// flag to -1 and turns the glow off. Hidden cards keep their previous flag and glow.
        /// Example: with a cost of 5 and 3 stones held, the flag is -1, so a click offers a
        /// purchase.
        /// </summary>
        private void JudgeMask()
        {
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;

            if (this.card_bg1_btn.gameObject.activeSelf)
            {
                if (myPlayer.GetSkillStone() >= gameTableItem.GetSkillStone(102)
                    && !this.card_mask1_spr.gameObject.activeSelf)
                {
                    if (m_iEff_jineng1_count == -1)
                    {
                        m_iEff_jineng1_count = 0;
                    }
                    if (!eff_jineng1.activeSelf)
                    {
                        eff_jineng1.SetActive(true);
                    }
                }
                else
                {
                    m_iEff_jineng1_count = -1;
                    if (eff_jineng1.activeSelf)
                    {
                        eff_jineng1.SetActive(false);
                    }
                }
            }
            if (this.card_bg2_btn.gameObject.activeSelf)
            {
                if (myPlayer.GetSkillStone() >= gameTableItem.GetSkillStone(101)
                    && !this.card_mask2_spr.gameObject.activeSelf)
                {
                    if (m_iEff_jineng2_count == -1)
                    {
                        m_iEff_jineng2_count = 0;
                    }
                    if (!eff_jineng2.activeSelf)
                    {
                        eff_jineng2.SetActive(true);
                    }
                }
                else
                {
                    m_iEff_jineng2_count = -1;
                    if (eff_jineng2.activeSelf)
                    {
                        eff_jineng2.SetActive(false);
                    }
                }
            }
            if (this.card_bg3_btn.gameObject.activeSelf)
            {
                if (myPlayer.GetSkillStone() >= gameTableItem.GetSkillStone(106)
                    && !this.card_mask3_spr.gameObject.activeSelf)
                {
                    if (m_iEff_jineng3_count == -1)
                    {
                        m_iEff_jineng3_count = 0;
                    }
                    if (!eff_jineng3.activeSelf)
                    {
                        eff_jineng3.SetActive(true);
                    }
                }
                else
                {
                    m_iEff_jineng3_count = -1;
                    if (eff_jineng3.activeSelf)
                    {
                        eff_jineng3.SetActive(false);
                    }
                }
            }
            if (this.card_bg4_btn.gameObject.activeSelf)
            {
                // In screen status 2, card 4's glow is forced off, matching OnClick's refusal to
                // lock there.
                if ((GDUtil.tableItem as BY_GameTableItem).m_screenStatus == 2)
                {
                    if (eff_jineng4.activeSelf)
                    {
                        eff_jineng4.SetActive(false);
                    }
                }
                else
                {
                    if (myPlayer.GetSkillStone() >= gameTableItem.GetSkillStone(107)
                        && !this.card_mask4_spr.gameObject.activeSelf)
                    {
                        if (m_iEff_jineng4_count == -1)
                        {
                            m_iEff_jineng4_count = 0;
                        }
                        if (!eff_jineng4.activeSelf)
                        {
                            eff_jineng4.SetActive(true);
                        }
                    }
                    else
                    {
                        m_iEff_jineng4_count = -1;
                        if (eff_jineng4.activeSelf)
                        {
                            eff_jineng4.SetActive(false);
                        }
                    }
                }
            }
        }


        public void AddBuff(int iStatus, int time)
        {
            // Integer division drops the remainder, so 250 becomes 12. This quotient is the
            // countdown number that UpdateBuffTime then lowers once per second.
            time /= 20;
            // Statuses 3/8, 2/7, 13 and 16 map to cards 1 to 4. Other statuses and hidden cards
            // are ignored. The shown mask blocks clicks on that card in OnClick and keeps its glow
            // off in JudgeMask.
            switch (iStatus)
            {
                case 3:
                case 8://提高子弹速度
                    if (this.card_bg1_btn.gameObject.activeSelf)
                    {
                        SetDisplay(this.card_mask1_spr, true);
                        this.card1_lab.text = time.ToString();
                    }
                    break;
                case 2:
                case 7://提高子弹伤害
                    if (this.card_bg2_btn.gameObject.activeSelf)
                    {
                        SetDisplay(this.card_mask2_spr, true);
                        this.card2_lab.text = time.ToString();
                    }
                    break;
                case 13://血量回复
                    if (this.card_bg3_btn.gameObject.activeSelf)
                    {
                        SetDisplay(this.card_mask3_spr, true);
                        this.card3_lab.text = time.ToString();
                    }
                    break;
                case 16://锁定
                    if (this.card_bg4_btn.gameObject.activeSelf)
                    {
                        SetDisplay(this.card_mask4_spr, true);
                        this.card4_lab.text = time.ToString();
                    }
                    break;
            }
        }

        /// <summary>
        /// Hides the card's mask whether or not the card is visible. It then re-runs JudgeMask at
        /// once, so the freed card's glow and click flag are correct without waiting for the next
        /// 0.1 s tick.
        /// </summary>
        public void RemoveBuff(int iStatus)
        {
            switch (iStatus)
            {
                case 3://加速时间到
                case 8:
                    SetDisplay(this.card_mask1_spr, false);
                    JudgeMask();
                    break;
                case 2:
                case 7:
                    SetDisplay(this.card_mask2_spr, false);
                    JudgeMask();
                    break;
                case 13:
                    SetDisplay(this.card_mask3_spr, false);
                    JudgeMask();
                    break;
                case 16:
                    SetDisplay(this.card_mask4_spr, false);
                    JudgeMask();
                    break;
            }
        }

        /// <summary>
        /// Enables or disables card 3's button; setSpeedBtnEnable below does the same for card 2.
        /// </summary>
        public void setViolentBtnEnable(bool enable)
        {
            this.card_bg3_btn.isEnabled = enable;
        }

        public void setSpeedBtnEnable(bool enable)
        {
            this.card_bg2_btn.isEnabled = enable;
        }

        /// <summary>
        /// Sets up the free-equipment button from the player's m_iFreeEquipID and
        /// m_iFreeEquipLeftTime. An id of 0 stops the timer and hides every equipment widget. A
        /// positive left time shows the button without its glow or arrow. Either way, the icon,
        /// name and prompt are then filled in and the one-second UpdateFreeEquipTime timer is
        /// restarted; it first runs at once.
        /// </summary>
        public void InitFreeEquipInfo()
        {
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            if (myPlayer.m_iFreeEquipID == 0)
            {
                base.CancelInvoke("UpdateFreeEquipTime");
                equip_eff.SetActive(false);
                equip_tips_spr.gameObject.SetActive(false);
                equip_arrow_spr.gameObject.SetActive(false);
                equip_btn.gameObject.SetActive(false);
                return;
            }
            // With a left time already at 0, this block is skipped, and the first
            // UpdateFreeEquipTime tick takes the ready branch straight away.
            if (myPlayer.m_iFreeEquipLeftTime > 0)
            {
                myPlayer.m_iFreeEquipLeftTime = myPlayer.m_iFreeEquipLeftTime + 1;
                myPlayer.m_iFreeEquipLeftTime = myPlayer.m_iFreeEquipLeftTime + 1;
                equip_eff.SetActive(false);
                equip_arrow_spr.gameObject.SetActive(false);
                equip_btn.gameObject.SetActive(true);
                if (!m_bInit)
                {
                    equip_tips_spr.gameObject.SetActive(true);
                }
            }
            // The sprite name is built from the id, for example "equipment_1002".
            equip_spr.spriteName = "equipment_" + myPlayer.m_iFreeEquipID;
            equip_name_lab.text = "在线领勋章";
            equip_prompt_lab.text = BY_EquipmentProfiles.GetEquipmentBaseAtt(myPlayer.m_iFreeEquipID).m_szPrompt;

            base.CancelInvoke("UpdateFreeEquipTime");
            base.InvokeRepeating("UpdateFreeEquipTime", 0f, 1f);
        }

        /// <summary>
        /// Counts down the player's own m_iFreeEquipLeftTime field, so every reader of the player
        /// node sees the new value. The ring shows elapsed time over m_iFreeEquipGetTime: with a
        /// total of 60 and 45 left, it shows 15/60 = 0.25.
        /// </summary>
        private void UpdateFreeEquipTime()
        {
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            if (myPlayer.m_iFreeEquipLeftTime > 0)
            {
                myPlayer.m_iFreeEquipLeftTime--;
            }
            if (myPlayer.m_iFreeEquipLeftTime > 0)
            {
                float fCircle = (float)(myPlayer.m_iFreeEquipGetTime - myPlayer.m_iFreeEquipLeftTime) / myPlayer.m_iFreeEquipGetTime;
                if(fCircle > 1)
                {
                    fCircle = 1;
                }
                else if(fCircle < 0)
                {
                    fCircle = 0;
                }
                equip_circle_spr.fillAmount = fCircle;
            }
            else
            {
                // At zero, the timer stops, the button glows and fills completely, and FreeEquipYD
                // may arm the automatic claim or the card hint.
                base.CancelInvoke("UpdateFreeEquipTime");
                equip_eff.SetActive(true);
                equip_btn.gameObject.SetActive(true);
                equip_circle_spr.fillAmount = 1;
                FreeEquipYD(myPlayer.m_iFreeEquipID);
            }

            // Checked on every tick, so dup mode keeps the equipment widgets hidden even while the
            // countdown runs.
            if (m_bDupModel)
            {
                equip_tips_spr.gameObject.SetActive(false);
                equip_arrow_spr.gameObject.SetActive(false);
                equip_btn.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Handles the two equipment ids with extra guidance; all other ids do nothing. For 1002
        /// with the glow lit, it swaps the tips sprite for the arrow and schedules one automatic
        /// click after 5 s, cancelling any earlier pending one. For 1020 with card 1 visible, it
        /// shows equip_tips_lab at card 1's height.
        /// </summary>
        public void FreeEquipYD(int iFreeEquipID)
        {
            if (iFreeEquipID == 1002 && equip_eff.gameObject.activeSelf)
            {
                equip_tips_spr.gameObject.SetActive(false);
                equip_arrow_spr.gameObject.SetActive(true);
                CancelAutoGetFreeEquip();
                base.Invoke("AutoGetFreeEquip", 5);
            }
            else if (iFreeEquipID == 1020 && card_bg1_btn.gameObject.activeSelf)
            {
                equip_tips_lab.gameObject.SetActive(true);
                ExtensionUtil.SetLocalPositionY(equip_tips_lab.transform, card_bg1_btn.transform.localPosition.y);
            }
        }

        /// <summary>
        /// Simulates a click on the equip button. With the countdown at 0, that click sends the
        /// claim request.
        /// </summary>
        private void AutoGetFreeEquip()
        {
            OnClick(equip_btn.gameObject);
        }

        private void CancelAutoGetFreeEquip()
        {
            base.CancelInvoke("AutoGetFreeEquip");
        }

        /// <summary>
        /// Once per second, lowers the number on each masked card whose label is not empty. The
        /// label is written only while the result is still 1 or more, so it stops at "1". The mask
        /// stays until RemoveBuff. int.Parse requires the label to hold the integer written by
        /// AddBuff or by this method.
        /// </summary>
        void UpdateBuffTime()
        {
            int left_time = 0;
            if (card_mask1_spr.gameObject.activeSelf && card1_lab.text != string.Empty)
            {
                left_time = int.Parse(card1_lab.text);
                left_time--;
                if (left_time >= 1)
                {
                    card1_lab.text = Convert.ToString(left_time);
                }
            }

            if (card_mask2_spr.gameObject.activeSelf && card2_lab.text != string.Empty)
            {
                left_time = int.Parse(card2_lab.text);
                left_time--;
                if (left_time >= 1)
                {
                    card2_lab.text = Convert.ToString(left_time);
                }
            }

            if (card_mask3_spr.gameObject.activeSelf && card3_lab.text != string.Empty)
            {
                left_time = int.Parse(card3_lab.text);
                left_time--;
                if (left_time >= 1)
                {
                    card3_lab.text = Convert.ToString(left_time);
                }
            }

            if (card_mask4_spr.gameObject.activeSelf && card4_lab.text != string.Empty)
            {
                left_time = int.Parse(card4_lab.text);
                left_time--;
                if (left_time >= 1)
                {
                    card4_lab.text = Convert.ToString(left_time);
                }
            }

        }

        #region 处理事件
        /// <summary>
        /// Stops and hides the small-game countdown and destroys the object held in
        /// m_childSimpleMsgCenter. It then sends message 64 with a LittleGameStartMsgDef.
        /// </summary>
        void HandlerEnterSmallGame()
        {
            m_iEnterSmallGameTime = 0;
            CancelInvoke("EnterSmallGame");
            SmallGame(false);
            Destroy((GDUtil.globalParams as BY_GameGlobalParam).m_childSimpleMsgCenter);
            DispatcherUtil.SendMsg(64, new LittleGameStartMsgDef());
        }

        /// <summary>
        /// Prompts the player to buy skill stones. If the platform's m_bCanUseJalberoMoney is
        /// false, it only shows a tip. If the player's m_iPokerMoney is below prop 323's price, it
        /// opens the top-up box, with the Infull callback only when the lobby flag allows it.
        /// Otherwise it asks for confirmation and passes ConfirmBuySkillStone as the callback.
        /// </summary>
        void HandleBuySkillStone()
        {
            if (!GamePlatform.Instance().m_bCanUseJalberoMoney)
            {
                BY_TipsPanel.Instance.DisplaySubTips("技能石不足");
                return;
            }
            BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;

            int iPrice = gameTableItem.GetPrice(323);
            if (myPlayer.m_iPokerMoney < iPrice)
            {
                if(GamePlatform.Instance().m_bJalberoLobbyInfull)
                {
                    BY_MessageBoxPanel.Instance.NormalBox(GamePlatform.Instance().GetInfullTips(0), GamePlatform.Instance().Infull, -1);
                }
                else
                {
                    BY_MessageBoxPanel.Instance.NormalBox(GamePlatform.Instance().GetInfullTips(0), -1);
                }
                
                return;
            }
            BY_MessageBoxPanel.Instance.NormalBox("使用" + iPrice + "游戏币购买" + BY_ShopProfiles.GetSysSellAttri(1, 323).m_iSellGroupNum + "技能石？", ConfirmBuySkillStone, -1);
        }

        /// <summary>
        /// Static so it can serve as a message-box callback. It requests prop 323 in the shop's
        /// sell-group quantity, truncated to ushort, as message 100 on m_strFishChildKey.
        /// </summary>
        public static void ConfirmBuySkillStone()
        {
            BuyPropReq buyPropReq = new BuyPropReq();
            buyPropReq.usBuyPropID = 323;
            buyPropReq.usBuyPropNum = (ushort)BY_ShopProfiles.GetSysSellAttri(1, 323).m_iSellGroupNum;
            DispatcherUtil.SendMsg(100, buyPropReq, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
        }

        /// <summary>
        /// Fires the skill of the card that last opened the purchase prompt. Card 3 fires only
        /// while blood is below maximum. The stored card is reset to -1 in every case, so each
        /// prompt can trigger at most one skill.
        /// </summary>
        public void HandleBuyViolent()
        {
            if (m_iBuyViolentPos == -1)
            {
                return;
            }
            if (m_iBuyViolentPos == 1)
            {
                HandleSkill(102);
            }
            else if (m_iBuyViolentPos == 2)
            {
                HandleSkill(101);
            }
            else if (m_iBuyViolentPos == 3)
            {
                BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
                if (myPlayer.m_iBlood< myPlayer.m_iMaxBlood)
                {
                    HandleSkill(106);
                }
            }
            else if (m_iBuyViolentPos == 4)
            {
                HandleSkill(107);
            }
            m_iBuyViolentPos = -1;
        }

        /// <summary>
        /// Asks the player node whether the skill can be used. A positive result means it cannot,
        /// and the returned tips text is shown instead. Otherwise it sends a UseSkillReqDef as
        /// message 37 with the seat and skill id cast to byte, then a "newPlayerTask" message {3,
        /// skill id, 1} and an event-track record.
        /// </summary>
        public void HandleSkill(int iSkillId)
        {
            UnityEngine.Debug.Log("UseSkill");
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            string tips = string.Empty;
            if (myPlayer.JudgeUseSkill(iSkillId, ref tips) > 0)
            {
                InsideMsgUtil.SendInsideMsg("tipsShow", tips, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                return;
            }
            UseSkillReqDef useSkillReqDef = new UseSkillReqDef();
            useSkillReqDef.cPos = (byte)myPlayer.m_iTableNumExtra;
            useSkillReqDef.cIfExtraShotInfo = 0;
            useSkillReqDef.cSkillId = (byte)iSkillId;
            DispatcherUtil.SendMsg(37, useSkillReqDef, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            InsideMsgUtil.SendInsideMsg("newPlayerTask", new object[] { 3, iSkillId, 1 }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            BY_GlobalData.GameSubEventTrack(Utilities.LOBBY_RECORD_STATE.STATE_FIELD4, 13);
        }

        private void SetDisplay(UISprite sprite, bool bDisplay)
        {
            sprite.gameObject.SetActive(bDisplay);
        }

        private void SetDisplay(UILabel label, bool bDisplay)
        {
            label.gameObject.SetActive(bDisplay);
        }

        private void SetDisplay(UIButton button, bool bDisplay)
        {
            button.gameObject.SetActive(bDisplay);
        }

        public void SetEnergyProgressBar(uint present)
        {
        }

        /// <summary>
        /// Enters dup mode. It hides the lottery and equipment widgets and cancels the small-game
        /// countdown. The free-equipment timer keeps running; its per-tick dup check keeps the
        /// button hidden. When m_iDupType is 2, the cards and their masks are hidden too.
        /// </summary>
        public void HideZXJL()
        {
            m_bDupModel = true;
            zxjl_btn.gameObject.SetActive(false);
            equip_tips_spr.gameObject.SetActive(false);
            equip_btn.gameObject.SetActive(false);
            SmallGame(false);

            if ((GDUtil.tableItem as BY_GameTableItem).m_iDupType == 2)
            {
                SetDisplay(card_bg1_btn, false);
                SetDisplay(card_mask1_spr, false);
                SetDisplay(card_bg2_btn, false);
                SetDisplay(card_mask2_spr, false);
                SetDisplay(card_bg3_btn, false);
                SetDisplay(card_mask3_spr, false);
                SetDisplay(card_bg4_btn, false);
                SetDisplay(card_mask4_spr, false);

                SetDisplay(equip_tips_lab, false);
            }
        }

        /// <summary>
        /// Leaves dup mode. It re-shows the lottery button under the same rule as Init, and the
        /// equip button if there is a free-equipment id. JudgeIcon(false) then re-decides only
        /// hidden cards, which includes every card that HideZXJL hid.
        /// </summary>
        public void ShowZXJL()
        {
            m_bDupModel = false;
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
            if (gameTableItem.m_bShowLottery)
            {
                if (gameTableItem.m_bLotteryOpen || myPlayer.m_iLotteryLeijiMoney > 0u)
                {
                    zxjl_btn.gameObject.SetActive(true);
                }
            }
            if (myPlayer.m_iFreeEquipID > 0)
            {
                equip_btn.gameObject.SetActive(true);
            }
            JudgeIcon(false);
        }

        #endregion


        /// <summary>
        /// A, S, D and F press cards 1 to 4 through OnClick. The else-if chain handles at most one
        /// key per frame, and bUseSkill blocks keys while other UI or player states apply.
        /// </summary>
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.A) && bUseSkill)
            {
                OnClick(card_bg1_btn.gameObject);
            }
            else if (Input.GetKeyDown(KeyCode.S) && bUseSkill)
            {
                OnClick(card_bg2_btn.gameObject);
            }
            else if (Input.GetKeyDown(KeyCode.D) && bUseSkill)
            {
                OnClick(card_bg3_btn.gameObject);
            }
            else if (Input.GetKeyDown(KeyCode.F) && bUseSkill)
            {
                OnClick(card_bg4_btn.gameObject);
            }
        }

        /// <summary>
        /// False while the express panel is taking input, while either message box or the activity
        /// reward panel is open, or while the player is dead or has m_bSupport set.
        /// </summary>
        private bool bUseSkill
        {
            get
            {
                if (BY_UIMediator.Instance.m_expressPanel.IsInput == true
                    || BY_MessageBoxPanel.Instance.gameObject.activeSelf == true
                    || BY_MessageBoxPanel_S.Instance.gameObject.activeSelf == true
                    || BY_UIMediator.Instance.m_activityRewardPanel.gameObject.activeSelf == true)
                {
                    return false;
                }
                BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
                if (myPlayer.m_bPlayerDead == true || myPlayer.m_bSupport == true)
                {
                    return false;
                }
                return true;
            }
        }


        /// <summary>
        /// Routes clicks from the panel's widgets and from Update's key presses. For the lottery
        /// button, a closed lottery with positive accumulated money sends the accumulated-lottery
        /// message for the room type instead of opening the choose-lottery panel. For the equip
        /// button, a pending automatic claim is cancelled; while the countdown runs, the click only
        /// toggles the tips sprite.
        /// </summary>
        protected override void OnClick(GameObject go)
        {
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
            if (go == this.zxjl_btn.gameObject)
            {
                OnClickMusic();
                if (!gameTableItem.m_bLotteryOpen && myPlayer.m_iLotteryLeijiMoney > 0u)
                {
                    BY_GameGlobalParam gameGlobalParam = GDUtil.globalParams as BY_GameGlobalParam;

                    BY_UIMediator.Instance.m_chooseLotteryPanel.SendLeijiLotteryMsg((int)gameGlobalParam.m_iRoomType);
                    return;
                }
                BY_UIMediator.Instance.m_chooseLotteryPanel.SetVisible(true);
                return;
            }
            else if (go == this.equip_btn.gameObject)
            {
                OnClickMusic();
                CancelAutoGetFreeEquip();
                if (myPlayer.m_iFreeEquipLeftTime > 0)
                {
                    equip_tips_spr.gameObject.SetActive(!equip_tips_spr.gameObject.activeSelf);
                    return;
                }
                HandlerGetFreeEquip(myPlayer.m_iTableNumExtra);
                return;
            }
            else if (go == this.small_game_btn.gameObject)
            {
                OnClickMusic();
                HandlerEnterSmallGame();
                return;
            }
            else if (go == this.card_bg1_btn.gameObject && this.card_mask1_spr.gameObject.activeSelf == false)
            {
                // Needed for key presses, which call OnClick even when the card is hidden.
                if (!this.card_bg1_btn.gameObject.activeSelf)
                {
                    return;
                }
                // A flag of 0 from JudgeMask means the skill is affordable, so it is used
                // directly. Otherwise the purchase prompt opens and the card is remembered for
                // HandleBuyViolent. The card is remembered even when HandleBuySkillStone only
                // showed a tip or the top-up box.
                if (m_iEff_jineng1_count >= 0)
                {
                    // Card 1 also hides equip_tips_lab, the hint that FreeEquipYD places beside
                    // it.
                    equip_tips_lab.gameObject.SetActive(false);
                    HandleSkill(102);
                }
                else
                {
                    HandleBuySkillStone();
                    m_iBuyViolentPos = 1;
                }
            }
            else if (go == this.card_bg2_btn.gameObject && this.card_mask2_spr.gameObject.activeSelf == false)
            {
                if (!this.card_bg2_btn.gameObject.activeSelf)
                {
                    return;
                }
                if (m_iEff_jineng2_count >= 0)
                {
                    HandleSkill(101);
                }
                else
                {
                    HandleBuySkillStone();
                    m_iBuyViolentPos = 2;
                }
            }
            else if (go == this.card_bg3_btn.gameObject && this.card_mask3_spr.gameObject.activeSelf == false)
            {
                if (!this.card_bg3_btn.gameObject.activeSelf)
                {
                    return;
                }
                // Card 3 is refused at full blood before any use or purchase is attempted.
                if (myPlayer.m_iBlood >= myPlayer.m_iMaxBlood)
                {
                    PokerCommon.Util.InsideMsgUtil.SendInsideMsg("tipsShow", "血量已满，无需恢复", (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                    return;
                }

                if (m_iEff_jineng3_count >= 0)
                {
                    HandleSkill(106);
                }
                else
                {
                    HandleBuySkillStone();
                    m_iBuyViolentPos = 3;
                }
            }
            else if (go == this.card_bg4_btn.gameObject && this.card_mask4_spr.gameObject.activeSelf == false)
            {
                if (!this.card_bg4_btn.gameObject.activeSelf)
                {
                    return;
                }

                // Card 4 is refused in screen status 2, which matches JudgeMask keeping its glow
                // off there.
                if ((GDUtil.tableItem as BY_GameTableItem).m_screenStatus == 2)
                {
                    PokerCommon.Util.InsideMsgUtil.SendInsideMsg("tipsShow", "副本中无法使用锁定", (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                    return;
                }

                if (m_iEff_jineng4_count >= 0)
                {
                    HandleSkill(107);
                }
                else
                {
                    HandleBuySkillStone();
                    m_iBuyViolentPos = 4;
                }
            }
        }

        /// <summary>
        /// Sends the free-equipment claim as message 124. Only the seat is filled in; every other
        /// field is sent as 0.
        /// </summary>
        private void HandlerGetFreeEquip(int iTableNumExtra)
        {
            GetFreeEquipMsg getFreeEquipMsg = new GetFreeEquipMsg();
            getFreeEquipMsg.cRes = 0;
            getFreeEquipMsg.cPos = (byte)iTableNumExtra;
            getFreeEquipMsg.usGetEquipID = 0;
            getFreeEquipMsg.usNextEquipID = 0;
            getFreeEquipMsg.usLeftTime = 0;
            DispatcherUtil.SendMsg(124, getFreeEquipMsg, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
        }
    }
}
