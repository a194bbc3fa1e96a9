/*
 * Shows the dungeon panel: the player's last rank and prize, plus a ten-row rank list, all read
 * from the table item BY_GameTableItem. Start sets up a pop-scale tween on the prize label and
 * hides the panel. Init opens it only for the matching room and dungeon type. Each UpdateRankInfo
 * call refreshes the labels and builds the rows the first time they are needed.
 */
using PokerBase.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// 副本的倒计时和副本信息界面显示
    /// </summary>
    public class BY_DupInfoPanel : BasePanel
    {
        public UIGrid DupRankGrid;
        public UIObject DupRank;
        public UILabel dup_my_rank_lab;  //个人副本上一场排名
        public UILabel dup_my_money_lab;  //个人副本上一场奖金
        TweenScale dup_my_money_scale;
        public override void Start()
        {
            base.Start();
           
            // The tween starts at 1.4 and shrinks to normal size over 0.4 s, once. UpdateRankInfo
            // replays it when the prize grows.
            dup_my_money_scale = dup_my_money_lab.gameObject.AddComponent<TweenScale>();
            dup_my_money_scale.from = new Vector3(1.4f, 1.4f);
            dup_my_money_scale.to = Vector3.one;
            dup_my_money_scale.style = UITweener.Style.Once;
            dup_my_money_scale.method = UITweener.Method.Linear;
            dup_my_money_scale.duration = 0.4f;


            // DupRank is only a template for the rows and stays hidden.
            DupRank.gameObject.SetActive(false);
            SetVisible(false);
        }

        public void SetVisible(bool bVisible)
        {
            this.gameObject.SetActive(bVisible);
        }

        public void Init()
        {
            // The panel opens only when the room flag is on and the dungeon type is 2. Otherwise
            // it stays hidden.
            if (Happy_BuYu.Common.BY_RoomContain.Instance().bOpenUsePropPanel == false)
            {
                return;
            }
            if ((PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem).m_iDupType != 2)
            {
                return;
            }
            ShowDupInfo();
        }


        public void ShowDupInfo()
        {
            UpdateRankInfo();
            SetVisible(true);
        }

        public void HideDupInfo()
        {
            SetVisible(false);
        }

        List<DupRankInfo> m_lisDupRankInfo = new List<DupRankInfo>();

        /// <summary>
        /// 更新排名和个人排名信息
        /// </summary>
        public void UpdateRankInfo()
        {
            BY_GameTableItem gameItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;
            if ( gameItem.m_iMyWorldBossRankNum > 0)
            {
                // A rank of 0 or less means no rank, shown as "-".
                dup_my_rank_lab.text = "第 " + gameItem.m_iMyWorldBossRankNum + " 名";
            }
            else
            {
                dup_my_rank_lab.text = "-";
            }

            // The new prize is compared with the number already on the label. Only an increase
            // plays the pop, and the label is rewritten either way.
            if (gameItem.m_iMyWorldBossBombMoney > ExtensionUtil.ToInt(dup_my_money_lab.text))
            {
                dup_my_money_scale.ResetToBeginning();
                dup_my_money_scale.PlayForward();
            }
            dup_my_money_lab.text = gameItem.m_iMyWorldBossBombMoney.ToString();//获得该玩家的副本奖励

            // Rows are built on the first update only. Later calls fill in the same ten rows.
            if (m_lisDupRankInfo.Count == 0)   //初始化排行列表
            {
                InitRankInfo();
            }

            for (int i = 0; i < m_lisDupRankInfo.Count; i++)   //开始设置每个玩家的排行信息
            {
                // Each row gets its index and reads its own entry from the table item.
                m_lisDupRankInfo[i].SetDupRankInfo(i, gameItem);
            }
        }

        public void InitRankInfo()   //设置排行列表
        {
            for (int i = 0; i < 10; i++)
            {
                DupRankInfo rankInof = new DupRankInfo();
                GameObject obj = (GameObject)Instantiate(DupRank.gameObject);
                obj.SetActive(true);
                rankInof.Init(obj, i);

                obj.transform.parent = DupRankGrid.gameObject.transform;
                obj.transform.localScale = Vector3.one;


                m_lisDupRankInfo.Add(rankInof);
            }
            // Asks the grid to lay out the new rows.
            DupRankGrid.repositionNow = true;
        }
    }
}
