/*
 * Shows the player's counts of props 620, 621 and 323 and handles the three activity buttons.
 * Init, UpdatePropNum and HandleBuyProp return early unless BY_RoomContain's bOpenActivityPanel is
 * set. The gift box and socks buttons open either the exchange panel or the reward panel,
 * depending on the player's counts and gun status. The skill stone button goes through
 * JudgeBuyProp and then a confirmation box. The box's OK calls ConfirmBuySkillStone, which marks a
 * request as pending and sends message 100.
 */
using System;
using Common.Panel;
using Happy_BuYu.Common;
using Happy_BuYu.GlobalVO;
using PokerBase.UI;
using PokerCommon.Util;
using Utilities;

namespace Happy_BuYu.Game
{
    public class BY_ActivityPanel : BasePanel
    {
        public UISprite giftBox_spr;
        public UIButton giftBox_btn;
        public UIButton socks_btn;
        public UIButton skillStone_btn;
        public UILabel giftBox_lab;
        public UILabel socks_lab;
        public UILabel skillStone_lab;

        /// <summary>
        /// Static atlas taken from the gift box sprite in Start, so other code can reach it without
        /// this panel. It stays null until Start has run.
        /// </summary>
        public static UIAtlas m_atlasActivity = null;
        public override void Start()
        {
            base.Start();
            m_atlasActivity = giftBox_spr.atlas;
            gameObject.SetActive(false);
        }
        public void SetVisible(bool bVisible)
        {
            gameObject.SetActive(bVisible);
        }
        public void Init()
        {
            // With the room flag off, the panel is never shown and its labels are not touched.
            if (!BY_RoomContain.Instance().bOpenActivityPanel)
            {
                return;
            }
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            giftBox_lab.text = myPlayer.GetPropNum(620).ToString();
            socks_lab.text = myPlayer.GetPropNum(621).ToString();
            skillStone_lab.text = myPlayer.GetPropNum(323).ToString();
            SetVisible(true);
        }
        /// <summary>
        /// Same label refresh as Init, but it leaves visibility unchanged, so it suits updates
        /// while the panel is already showing.
        /// </summary>
        public void UpdatePropNum()
        {
            if (!BY_RoomContain.Instance().bOpenActivityPanel)
            {
                return;
            }
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            giftBox_lab.text = myPlayer.GetPropNum(620).ToString();
            socks_lab.text = myPlayer.GetPropNum(621).ToString();
            skillStone_lab.text = myPlayer.GetPropNum(323).ToString();
        }
        /// <summary>
        /// Only the prop 323 label is refreshed, since a purchase here only changes that count.
        /// </summary>
        public void HandleBuyProp()
        {
            if (!BY_RoomContain.Instance().bOpenActivityPanel)
            {
                return;
            }
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            skillStone_lab.text = myPlayer.GetPropNum(323).ToString();
        }

        #region 技能石
        private void ConfirmBuySkillStone()
        {
            (GDUtil.myPlay as BY_GamePlayerNode).m_bAlreadyBuyPropReq = true;
            BuyPropReq buyProp = new BuyPropReq();
            buyProp.usBuyPropID = 323;
            // The quantity is the sell group size from shop profile type 1 for prop 323, the same
            // number shown in the confirmation text.
            buyProp.usBuyPropNum = (ushort)BY_ShopProfiles.GetSysSellAttri(1, 323).m_iSellGroupNum;
            buyProp.cErrorType = 0;
            DispatcherUtil.SendMsg(100, buyProp, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
        }
        #endregion

        protected override void OnClick(UnityEngine.GameObject go)
        {
            if (go == giftBox_btn.gameObject || go == socks_btn.gameObject)
            {
                BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
                // The choice depends on the sum of props 620 and 621. If the sum is positive and
                // gun status key 16 is present, the exchange panel opens. If it is positive
                // without that key, the reward panel opens. If it is zero, the exchange panel
                // opens.
                Int32 exchanged_num = myPlayer.GetPropNum(620) + myPlayer.GetPropNum(621);
                if (exchanged_num > 0)
                {
                    if(myPlayer.m_dicLogicGunStatus.ContainsKey(16))
                    {
                        BY_UIMediator.Instance.m_activityExchangePanel.Init();
                    }
                    else
                    {
                        BY_UIMediator.Instance.m_activityRewardPanel.ShowAward ();
                    }
                }
                else//exchanged_num == 0
                {
                    BY_UIMediator.Instance.m_activityExchangePanel.Init();
                }                
            }
            else if (go == skillStone_btn.gameObject)
            {
				// When the platform forbids this currency, no purchase is tried here and a tip is
				// sent instead.
				if(GamePlatform.Instance().m_bCanUseJalberoMoney)
				{
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            // Blocks a second request while one flagged by ConfirmBuySkillStone is pending.
            if (myPlayer.m_bAlreadyBuyPropReq)
            {
                return;
            }
            String tips = String.Empty;
            // JudgeBuyProp returns an error code and may fill tips. Code 1 sends tips as a
            // tipsShow message. Code 3 shows a recharge tip, with the Infull action attached only
            // when m_bJalberoLobbyInfull is set. Code 4 aborts silently. Any other code falls
            // through to the confirmation box.
            int iErrorType = myPlayer.JudgeBuyProp(323, ref tips);
            switch (iErrorType)
            {
                case 1:
                    InsideMsgUtil.SendInsideMsg("tipsShow", tips,
                                    (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                    return;
                case 3:
                    if (GamePlatform.Instance().m_bJalberoLobbyInfull)
                    {
                        BY_MessageBoxPanel.Instance.NormalBox(GamePlatform.Instance().GetInfullTips(0),
                                GamePlatform.Instance().Infull, -1);
                    }
                    else
                    {
                        BY_MessageBoxPanel.Instance.NormalBox(GamePlatform.Instance().GetInfullTips(0), -1);
                    }
                    return;
                case 4:
                    return;
                default:
                    break;
            }
            int iSellGroupNum = BY_ShopProfiles.GetSysSellAttri(1,
                        323).m_iSellGroupNum;
            // The box shows tableItem.GetPrice(323) and the group size. Nothing is sent unless the
            // box invokes ConfirmBuySkillStone.
            BY_MessageBoxPanel.Instance.NormalBox("使用" + tableItem.GetPrice(323)
                                                              + "游戏币购买" + iSellGroupNum + "技能石？",
                                                                ConfirmBuySkillStone, -1);
				}
				else
				{
					InsideMsgUtil.SendInsideMsg("tipsShow","请前往大厅商店购买技能石",
                        (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
				}
        }
        }
    }
}
