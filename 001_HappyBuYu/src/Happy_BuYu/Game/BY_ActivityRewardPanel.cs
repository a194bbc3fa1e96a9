/*
 * Runs an activity reward sequence: ShowAward clones a template slot for each held prop 620 and
 * 621, up to 12 slots laid out in two rows of six, and one second later SendActivityOpenBoxMsg
 * sends the two counts as message 127. Reward, called with a drop list, fills the slots in order,
 * shows each drop's icon, count and effect, and tweens every slot toward the local player's prop
 * list position. When the last slot's scale tween ends, RewardFinal spawns any money drop and
 * destroys all slots. It then calls ShowAward again while the player still holds either prop, or
 * hides the panel.
 */
using UnityEngine;
using System.Collections;
using PokerBase.UI;
using System.Collections.Generic;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Common;
using PokerCommon.Music;
namespace Happy_BuYu.Game
{
    public class BY_ActivityRewardPanel : BasePanel
    {
        /// <summary>
        /// Template slot that every displayed item is cloned from; Start hides it so only the
        /// clones appear.
        /// </summary>
        public UISprite prop_1;

        /// <summary>
        /// Slot counts chosen by ShowAward and sent to the server by SendActivityOpenBoxMsg; their
        /// sum never exceeds 12.
        /// </summary>
        private int m_iOpenBoxNum;
        private int m_iOpenSocksNum;
        /// <summary>
        /// Running total of drops with prop ID 0 in the current Reward pass, paid out in one spawn
        /// by RewardFinal.
        /// </summary>
        private int m_iRewardMoney;
        
        /// <summary>
        /// These four lists are parallel: index i in each refers to the same cloned slot, boxes
        /// first, then socks.
        /// </summary>
        private List<UISprite> m_lisDisplayProps = new List<UISprite>();
        private List<UISprite> m_lisDisplayPropSprs = new List<UISprite>();
        private List<UILabel> m_lisDisplayPropNumLabs = new List<UILabel>();
        private List<GameObject> m_lisDisplayPropEffects = new List<GameObject>();

        public override void Start()
        {
            base.Start();
            prop_1.gameObject.SetActive(false);

            gameObject.SetActive(false);
        }

        public void SetVisible(bool bVisible)
        {
            gameObject.SetActive(bVisible);
        }

        public void ShowAward()
        {
            BY_GamePlayerNode node = GDUtil.myPlay as BY_GamePlayerNode;
            int iNum1 = node.GetPropNum(620);
            int iNum2 = node.GetPropNum(621);
            // Caps the 620 slots at 12, the size of the two-row grid.
            m_iOpenBoxNum = iNum1 < 12 ? iNum1 : 12;

            for (int i = 0; i < m_iOpenBoxNum; i++)
            {
                GameObject goItem = Instantiate(prop_1.gameObject) as GameObject;
                // Clones sit beside the template so they share its parent's layout space.
                goItem.transform.parent = prop_1.transform.parent;
                goItem.name = "prop_" + 620;

                m_lisDisplayProps.Add(goItem.GetComponent<UISprite>());
                m_lisDisplayPropSprs.Add(goItem.transform.Find("prop_spr").GetComponent<UISprite>());
                m_lisDisplayPropNumLabs.Add(goItem.transform.Find("prop_num_lab").GetComponent<UILabel>());
                m_lisDisplayPropEffects.Add(goItem.transform.Find("eff_box_open").gameObject);
                
                m_lisDisplayPropSprs[m_lisDisplayPropSprs.Count - 1].spriteName = "prop_" + 620;
            }

            // Socks fill only the slots left after boxes. For example, 9 boxes and 5 socks give 5
            // + 9 = 14, which is not under 12, so 12 - 9 = 3 sock slots.
            m_iOpenSocksNum = iNum2 + m_iOpenBoxNum < 12 ? iNum2 : 12 - m_iOpenBoxNum;

            for (int i = 0; i < m_iOpenSocksNum; i++)
            {
                GameObject goItem = Instantiate(prop_1.gameObject) as GameObject;
                goItem.transform.parent = prop_1.transform.parent;
                goItem.name = "prop_" + 621;

                m_lisDisplayProps.Add(goItem.GetComponent<UISprite>());
                m_lisDisplayPropSprs.Add(goItem.transform.Find("prop_spr").GetComponent<UISprite>());
                m_lisDisplayPropNumLabs.Add(goItem.transform.Find("prop_num_lab").GetComponent<UILabel>());
                m_lisDisplayPropEffects.Add(goItem.transform.Find("eff_box_open").gameObject);

                m_lisDisplayPropSprs[m_lisDisplayPropSprs.Count - 1].spriteName = "prop_" + 621;
            }

            for (int i = 0; i < m_lisDisplayProps.Count; i++)
            {
                // Six columns 110 apart and rows 110 apart. Slot 7, for example, lands at x = -275
                // + 1 * 110 = -165 and y = 59 - 1 * 110 = -51.
                m_lisDisplayProps[i].gameObject.transform.localPosition = new Vector3(-275 + i % 6 * 110, 59 - i / 6 * 110);
                // Assigning transform.parent keeps the world scale, so the local scale is reset
                // here to match the template's space.
                m_lisDisplayProps[i].gameObject.transform.localScale = Vector3.one;

                m_lisDisplayProps[i].gameObject.SetActive(true);
                m_lisDisplayPropSprs[i].atlas = BY_ActivityPanel.m_atlasActivity;
                m_lisDisplayPropSprs[i].SetDimensions(90, 90);
                m_lisDisplayPropNumLabs[i].gameObject.SetActive(false);
                m_lisDisplayPropEffects[i].SetActive(false);

                // A clone may carry tweens copied from the template; they are rewound and disabled
                // so the slot stays at its grid position until Reward starts them.
                TweenPosition tweenPostion = m_lisDisplayProps[i].gameObject.GetComponent<TweenPosition>();
                if (tweenPostion != null)
                {
                    tweenPostion.ResetToBeginning();
                    tweenPostion.enabled = false;
                }

                TweenScale tweenScale = m_lisDisplayProps[i].gameObject.GetComponent<TweenScale>();
                if (tweenScale != null)
                {
                    tweenScale.ResetToBeginning();
                    tweenScale.enabled = false;
                }
            }

            // Cancelling first leaves at most one pending send, even if ShowAward runs twice
            // within a second.
            CancelInvoke("SendActivityOpenBoxMsg");
            Invoke("SendActivityOpenBoxMsg", 1.0f);

            SetVisible(true);
        }

        private void SendActivityOpenBoxMsg()
        {
            //宝箱开启
            ActivityOpenBoxMsg msg = new ActivityOpenBoxMsg();
            // The casts fit because each count is at most 12.
            msg.cOpenBoxNum = (byte)m_iOpenBoxNum;
            msg.cOpenSocksNum = (byte)m_iOpenSocksNum;
            msg.usBoxID = 620;
            msg.usSocksID = 621;
            DispatcherUtil.SendMsg(127, msg, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
        }

        /// <summary>
        /// Each drop is shown in the slot with the same index, so the list should have no more
        /// entries than ShowAward created. The money total is cleared before the coroutine starts.
        /// </summary>
        public void Reward(List<DropPropInfo> dropProps)
        {
            m_iRewardMoney = 0;
            StartCoroutine(StartReward(dropProps));
        }

        IEnumerator StartReward(List<DropPropInfo> dropProps)
        {
            // Drops appear one at a time, 0.8 s apart; the first one appears immediately.
            for (int i = 0; i < dropProps.Count; i++)
            {
                if (i > 0)
                {
                    yield return new WaitForSeconds(0.8f);
                }
                
                // Swaps the slot from the activity atlas to the prop atlas, because the icon now
                // shows the dropped prop.
                m_lisDisplayPropSprs[i].atlas = BY_UsePropPanel.m_atlasProp;
                m_lisDisplayPropSprs[i].spriteName = "prop_" + dropProps[i].iPropID;
                m_lisDisplayPropSprs[i].SetDimensions(80, 80);
                m_lisDisplayPropNumLabs[i].text = dropProps[i].iPropNum.ToString();
                m_lisDisplayPropNumLabs[i].gameObject.SetActive(true);
                m_lisDisplayPropEffects[i].SetActive(true);
                
                JudgePropNumMax(dropProps[i].iPropID, dropProps[i].iPropNum);

                MusicManage.Play2DEffMusic("prop/lihe");

                // Money drops are not sent to the prop list individually; they are summed for a
                // single payout in RewardFinal.
                if (dropProps[i].iPropID == 0)
                {
                    m_iRewardMoney += dropProps[i].iPropNum;
                }

                TweenPosition tweenPostion = m_lisDisplayProps[i].GetComponent<TweenPosition>();
                if (tweenPostion == null)
                {
                    tweenPostion = m_lisDisplayProps[i].gameObject.AddComponent<TweenPosition>();
                }
                tweenPostion.enabled = true;
                tweenPostion.from = m_lisDisplayProps[i].transform.localPosition;
                // Every slot flies to the start of the local player's prop list, looked up by the
                // player's display position.
                tweenPostion.to = BY_PlaneInfoPanel.m_gPropListStartPos[(GDUtil.myPlay as BY_GamePlayerNode).m_iDisplayPos];
                tweenPostion.duration = 0.8f;
                // Slot i starts i * 0.8 s after Reward, so its start plus this delay is 0.5 +
                // Count * 0.8 for every slot and they all leave together. With three drops: 0 +
                // 2.9, 0.8 + 2.1 and 1.6 + 1.3 all equal 2.9 s.
                tweenPostion.delay = 0.5f + (dropProps.Count - i) * 0.8f;
                tweenPostion.method = UITweener.Method.EaseIn;
                tweenPostion.style = UITweener.Style.Once;
                tweenPostion.ResetToBeginning();
                tweenPostion.PlayForward();

                TweenScale tweenScale = m_lisDisplayProps[i].GetComponent<TweenScale>();
                if (tweenScale == null)
                {
                    tweenScale = m_lisDisplayProps[i].gameObject.AddComponent<TweenScale>();
                }
                tweenScale.enabled = true;
                tweenScale.from = Vector3.one;
                tweenScale.to = Vector3.zero;
                tweenScale.duration = 0.8f;
                tweenScale.delay = 0.5f + (dropProps.Count - i) * 0.8f;
                // Only the last item's scale tween calls RewardFinal when it ends. That call tears
                // down every slot, so the other tweens are destroyed with their objects.
                if (i == dropProps.Count - 1)
                {
                    tweenScale.eventReceiver = gameObject;
                    tweenScale.callWhenFinished = "RewardFinal";
                }
                tweenScale.style = UITweener.Style.Once;
                tweenScale.ResetToBeginning();
                tweenScale.PlayForward();
            }
        }

        /// <summary>
        /// Runs as the tween callback of the last slot. It needs the slots and lists from
        /// ShowAward, clears them all, and restarts ShowAward if more 620 or 621 props remain, so
        /// sequences chain until both run out.
        /// </summary>
        public void RewardFinal(UITweener tweener)
        {
            if (m_iRewardMoney > 0)
            {
                // Spawns a single money prop for the whole total from this pass, with the fountain
                // on and the gold number hidden.
                PropGeneralInfo tPropInfo = BY_GameContain.Instance().GetIdlePropGeneral();
                tPropInfo.iPos = GDUtil.myPlay.m_iTableNumExtra;
                tPropInfo.position = Vector3.zero;
                tPropInfo.iPropId = 0;
                tPropInfo.iPropNum = m_iRewardMoney;
                tPropInfo.iBetValue = 1;
                tPropInfo.iShotId = 500;
                tPropInfo.m_bFountain = true;
                tPropInfo.m_bDisplayGoldNum = false;
                BY_GameContain.Instance().AddPropGeneralInfo(tPropInfo);
            }

            for (int i = 0; i < m_lisDisplayProps.Count; i++)
            {
                // Destroy is deferred to the end of the frame, so each slot is detached first and
                // is gone from the parent right away, before ShowAward may lay out new clones.
                m_lisDisplayProps[i].gameObject.transform.parent = null;
                Destroy(m_lisDisplayProps[i].gameObject);
            }
            m_lisDisplayProps.Clear();
            m_lisDisplayPropSprs.Clear();
            m_lisDisplayPropNumLabs.Clear();
            m_lisDisplayPropEffects.Clear();
            
            BY_GamePlayerNode node = GDUtil.myPlay as BY_GamePlayerNode;

            int iNum1 = node.GetPropNum(620);
            int iNum2 = node.GetPropNum(621);
            int iNum = iNum1 + iNum2;
            if (iNum > 0)
            {
                ShowAward();
            }
            else
            {
                SetVisible(false);
            }
        }

        //检查道具使用后物品是否已经达到上限
        private void JudgePropNumMax(int iPorpId, int iPropNum)
        {
            // Only prop IDs above 1 with a positive count are checked; money (ID 0) and ID 1 never
            // raise the tip.
            if (iPorpId <= 0 || iPorpId == 0 || iPorpId == 1 || iPropNum <= 0)
            { return; }
            string name = BY_PropManage.GetPropDes(iPorpId).GetPropName();
            int iMaxNum = BY_PropManage.GetPropDes(iPorpId).iMaxNum;
            int iNumNow = 0;

            // A prop the player does not hold yet counts as 0 held.
            if (GDUtil.myPlay.GetPropIDInfo(iPorpId) != null)
            {
                iNumNow = GDUtil.myPlay.GetPropIDInfo(iPorpId).iPropNum;
            }

            // The tip fires when the total would reach the maximum, not only exceed it. For
            // example, with 95 held, 4 gained and a maximum of 99, 95 + 4 = 99 triggers it.
            if ((iNumNow + iPropNum) >= iMaxNum)
            {
                InsideMsgUtil.SendInsideMsg("tipsShow", name + "达到数量上限,无法继续获得", (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }
        }
    }
}
