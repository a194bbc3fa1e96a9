/*
 * Shows activity scores for up to four table seats, plus the local player's snow ball count (prop
 * 622) and activity money (prop 5). Every public method of BY_ActivityScorePanel first returns
 * unless the room's bOpenActivityPanel flag is set. Per-seat calls pass a display position of 0 to
 * 3 to the matching ActivityScoreInfo row, which binds its labels by reflection on construction. A
 * row formats the nickname, score, addition and rank sprite, greying score and addition outside
 * the table's score time window and colouring the local player's seat differently.
 */
using UnityEngine;
using PokerBase.UI;
using System.Collections.Generic;
using PokerCommon.Util;
using Happy_BuYu.Common;
using System.Reflection;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    public class BY_ActivityScorePanel : BasePanel
    {
        public UIButton rule_btn;
        public UIButton move_btn;
        public UIObject table_score;
        public UIObject score0;
        public UIObject score1;
        public UIObject score2;
        public UIObject score3;
        public UILabel snowBall_lab;
        public UILabel activityMoney_lab;
        public UISprite activity_spr;

        /// <summary>
        /// True while the score table is slid out; flipped by each move_btn click.
        /// </summary>
        private bool m_bUnfold;
        /// <summary>
        /// Local copy of the player's prop 622 count. It is reloaded from the player node by Init
        /// and HandleBuyProp and kept in step by AddSnowBall and ReductionSnowBall.
        /// </summary>
        private int m_iSnowBallNum;

        private List<ActivityScoreInfo> m_lisActivityScoreInfo = new List<ActivityScoreInfo>();

        public override void Start()
        {
            base.Start();

            // Rows are added in seat order, so a display position 0 to 3 indexes straight into
            // this list.
            m_lisActivityScoreInfo.Add(new ActivityScoreInfo(score0.gameObject));
            m_lisActivityScoreInfo.Add(new ActivityScoreInfo(score1.gameObject));
            m_lisActivityScoreInfo.Add(new ActivityScoreInfo(score2.gameObject));
            m_lisActivityScoreInfo.Add(new ActivityScoreInfo(score3.gameObject));

            AddClick(activity_spr.gameObject);

            SetVisible(false);
        }

        public void SetVisible(bool bVisible)
        {
            gameObject.SetActive(bVisible);
        }

        public void Init()
        {
            if (!BY_RoomContain.Instance().bOpenActivityPanel)
            { return; }

            BY_GamePlayerNode node = GDUtil.myPlay as BY_GamePlayerNode;
            m_iSnowBallNum = node.GetPropNum(622);
            snowBall_lab.text = m_iSnowBallNum.ToString();
            activityMoney_lab.text = node.GetPropNum(5).ToString();

            SetVisible(true);
        }

        public void UpdatePropNum()
        {
            if (!BY_RoomContain.Instance().bOpenActivityPanel)
            { return; }

            BY_GamePlayerNode node = GDUtil.myPlay as BY_GamePlayerNode;
            activityMoney_lab.text = node.GetPropNum(5).ToString();
        }

        public void HandleBuyProp()
        {
            if (!BY_RoomContain.Instance().bOpenActivityPanel)
            { return; }

            BY_GamePlayerNode node = GDUtil.myPlay as BY_GamePlayerNode;
            m_iSnowBallNum = node.GetPropNum(622);
            snowBall_lab.text = m_iSnowBallNum.ToString();
            activityMoney_lab.text = node.GetPropNum(5).ToString();
        }

        public void AddSnowBall()
        {
            if (!BY_RoomContain.Instance().bOpenActivityPanel)
            { return; }

            // The local counter and the player's prop are both raised, so the label and the player
            // node agree without reading the count back.
            m_iSnowBallNum++;
            
            BY_GamePlayerNode node = GDUtil.myPlay as BY_GamePlayerNode;
            node.AddProp(622, 1, 0, 0);

            snowBall_lab.text = m_iSnowBallNum.ToString();
        }

        public void ReductionSnowBall()
        {
            if (!BY_RoomContain.Instance().bOpenActivityPanel)
            { return; }

            // A count at or below zero is left as is, and no prop is used.
            if (m_iSnowBallNum <= 0)
            { return; }

            m_iSnowBallNum--;

            BY_GamePlayerNode node = GDUtil.myPlay as BY_GamePlayerNode;
            node.UseProp(622, 1);

            snowBall_lab.text = m_iSnowBallNum.ToString();
        }

        public void DisplayInfoPos(int iDisplayPos, BY_GamePlayerNode playerNode, bool bDisplay)
        {
            if (!BY_RoomContain.Instance().bOpenActivityPanel)
            { return; }

            // Positions outside 0 to 3 have no row and are ignored.
            if (iDisplayPos < 0 || iDisplayPos > 3)
            { return; }

            m_lisActivityScoreInfo[iDisplayPos].DisplayInfoPos(iDisplayPos, playerNode, bDisplay);
        }

        public void SetActivityScore(int iDisplayPos, string szActivityScore)
        {
            if (!BY_RoomContain.Instance().bOpenActivityPanel)
            { return; }

            if (iDisplayPos < 0 || iDisplayPos > 3)
            { return; }

            m_lisActivityScoreInfo[iDisplayPos].SetActivityScore(iDisplayPos, szActivityScore);
        }

        protected override void OnClick(GameObject go)
        {
            if (go == rule_btn.gameObject)
            {
                BY_UIMediator.Instance.m_activityRulePanel.SetVisible(true);
            }
            else if (go == move_btn.gameObject)
            {
                // Slides the table over 0.5 s in local space: x = -74 when unfolding and back to x
                // = 72 when folding, at y = 140 both ways.
                if (m_bUnfold)
                {
                    m_bUnfold = false;
                    iTween.MoveTo(table_score.gameObject, iTween.Hash("position", new Vector3(72, 140, 0), "time", 0.5f, "islocal", true, "easeType", iTween.EaseType.linear));
                }
                else
                {
                    m_bUnfold = true;
                    iTween.MoveTo(table_score.gameObject, iTween.Hash("position", new Vector3(-74, 140, 0), "time", 0.5f, "islocal", true, "easeType", iTween.EaseType.linear));
                }
            }
            else if (go == activity_spr.gameObject)
            {
                BY_UIMediator.Instance.m_activityExchangePanel.Init();
            }
        }
    }

    /// <summary>
    /// One seat's row of score widgets. Its public UI fields are filled by Init from the row's
    /// child components, and it keeps the last score shown so that only increases play the pop
    /// tween.
    /// </summary>
    public class ActivityScoreInfo
    {
        public UILabel nickName_lab;
        public UILabel score_lab;
        public UILabel addition_lab;
        public UISprite mr_spr;

        /// <summary>
        /// Last score shown; it starts at 0, so the first positive score pops.
        /// </summary>
        private int iLastActivityScore;

        private TweenScale score_scale;
        
        private GameObject objActivityScoreInfo;

        /// <summary>
        /// Fields must be bound before AddTweenScale, which needs score_lab. The row then starts
        /// hidden; with bDisplay false, the null player node is not read.
        /// </summary>
        public ActivityScoreInfo(GameObject go)
        {
            objActivityScoreInfo = go;
            Init(objActivityScoreInfo);
            AddTweenScale();
            DisplayInfoPos(-1, null, false);
        }

        public void Init(GameObject go)
        {
            // Passing true also collects components on inactive children, so widgets that start
            // hidden can still be bound.
            Component[] allComponents = go.gameObject.GetComponentsInChildren<Component>(true);
            // GetFields() with no flags returns only public instance fields, so score_scale and
            // the row object are never touched here.
            FieldInfo[] fields = GetType().GetFields();
            for (int j = 0; j < fields.Length; j++)
            {
                // Only field types whose name starts with "UI" take part, such as UILabel and
                // UISprite.
                string strType = fields[j].FieldType.Name.Substring(0, 2);
                if (strType != "UI")
                {
                    continue;
                }

                for (int i = 0; i < allComponents.Length; i++)
                {
                    // A match needs both the GameObject name equal to the field name and the exact
                    // component type; the first match wins, and a field with no match keeps its
                    // current value.
                    if (fields[j].Name == allComponents[i].name && fields[j].FieldType == allComponents[i].GetType())
                    {
                        fields[j].SetValue(this, allComponents[i]);
                        break;
                    }
                }
            }
        }

        public void DisplayInfoPos(int iDisplayPos, BY_GamePlayerNode playerNode, bool bDisplay)
        {
            if (bDisplay)
            {
                string szNickName = string.Empty;
                // A non-empty m_strNickName2 is shown unmasked on any seat, and the local player's
                // own seat shows the full name.
                if (playerNode.m_strNickName2.Length > 0)
                {
                    szNickName = playerNode.m_strNickName2;
                }
                else if ((GDUtil.myPlay as BY_GamePlayerNode).m_iDisplayPos == iDisplayPos)
                {
                    szNickName = playerNode.m_strNickName;
                }
                else
                {
                    char[] chrOld = playerNode.m_strNickName.ToCharArray();
                    List<char> lisNew = new List<char>();
                    for (int i = 0; i < chrOld.Length; i++)
                    {
                        if (chrOld[i] == ' ' || chrOld[i] == '\0')
                        { continue; }

                        lisNew.Add(chrOld[i]);
                    }
                    // The name with spaces and null characters removed is written back to the
                    // player node, so later calls see the cleaned name.
                    playerNode.m_strNickName = new string(lisNew.ToArray());

                    int iCount = playerNode.m_strNickName.Length;
                    // Keeps the first 2 and last 2 characters, so "abcdef" becomes "ab**ef". A
                    // name under 2 characters is shown as is.
                    szNickName = iCount < 2 ? playerNode.m_strNickName : playerNode.m_strNickName.Substring(0, 2) + "**" + playerNode.m_strNickName.Substring(iCount - 2, 2);
                }
                SetNickName(iDisplayPos, szNickName);
                SetActivityScore(iDisplayPos, playerNode.m_iActivityScore.ToString());
                SetAddition(iDisplayPos, playerNode.m_iMilitaryRankVal);
                objActivityScoreInfo.SetActive(true);
                // The rank sprite is set after the row is activated.
                SetMilitaryRank(iDisplayPos, playerNode.m_iMilitaryRankVal);
            }
            else
            {
                objActivityScoreInfo.SetActive(false);
            }
        }

        public void SetActivityScore(int iDisplayPos, string szActivityScore)
        {
            bool bTweenScale = false;
            // Only an increase over the previous value plays the pop tween; equal or lower scores
            // update silently.
            if (szActivityScore.ToInt() > iLastActivityScore)
            {
                bTweenScale = true;
            }
            iLastActivityScore = szActivityScore.ToInt();

            // Grey when server time is before the table's score start or after its end. Otherwise
            // the local player's seat is yellow and the others white, using NGUI colour tags.
            if ((GDUtil.tableItem as BY_GameTableItem).m_iScoreBeginTime > BY_GlobalData.g_iServerTime ||
                (GDUtil.tableItem as BY_GameTableItem).m_iScoreEndTime < BY_GlobalData.g_iServerTime)
            {
                szActivityScore = "[808080]" + szActivityScore;
            }
            else if ((GDUtil.myPlay as BY_GamePlayerNode).m_iDisplayPos == iDisplayPos)
            {
                szActivityScore = "[fef713]" + szActivityScore;
            }
            else
            {
                szActivityScore = "[ffffff]" + szActivityScore;
            }

            score_lab.text = szActivityScore;

            if (bTweenScale)
            {
                score_scale.ResetToBeginning();
                score_scale.PlayForward();
            }
        }

        public void SetAddition(int iDisplayPos, int iMilitaryRankVal)
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            
            int iAddition = 0;
            // Rank level 0 or below adds no rank bonus; level n reads entry n - 1. For example,
            // level 2 with an array of 5, 10 and a room addition of 5 shows +15%.
            int iMilitaryRank = BY_MilitaryRankProfiles.GetMilitaryRankLevel(iMilitaryRankVal);
            if (iMilitaryRank > 0)
            {
                iAddition += tableItem.m_arrMilitaryAddition[iMilitaryRank - 1];
            }
            if (tableItem.m_iRoomAddition > 0)
            {
                iAddition += tableItem.m_iRoomAddition;
            }
            BY_MilitaryRankProfiles.GetMilitaryRankLevel(iMilitaryRank);

            // Uses the same score time window as SetActivityScore: grey outside it, cyan inside
            // it.
            if (tableItem.m_iScoreBeginTime > BY_GlobalData.g_iServerTime || tableItem.m_iScoreEndTime < BY_GlobalData.g_iServerTime)
            {
                addition_lab.text = "[808080]+" + iAddition + "%";
            }
            else
            {
                addition_lab.text = string.Concat("[00ffff]+", iAddition, "%");
            }
        }

        public void SetMilitaryRank(int iDisplayPos, int iMilitaryRankVal)
        {
            int iLevelRank = BY_MilitaryRankProfiles.GetMilitaryRankLevel(iMilitaryRankVal);
            // Level 3, for example, selects sprite "hl_tools_03"; a level at or below 0 hides the
            // sprite.
            if (iLevelRank > 0)
            {
                mr_spr.gameObject.SetActive(true);
                mr_spr.spriteName = "hl_tools_0" + iLevelRank;
            }
            else
            {
                mr_spr.gameObject.SetActive(false);
            }
        }

        private void SetNickName(int iDisplayPos, string szNickName)
        {
            if ((GDUtil.myPlay as BY_GamePlayerNode).m_iDisplayPos == iDisplayPos)
            {
                szNickName = "[fef713]" + szNickName;
            }
            else
            {
                szNickName = "[ffffff]" + szNickName;
            }

            nickName_lab.text = szNickName;
        }

        private void AddTweenScale()
        {
            // Pops the score label from 1.4x back to normal size in 0.4 s. It is set up once per
            // row and replayed by SetActivityScore.
            score_scale = score_lab.gameObject.AddComponent<TweenScale>();
            score_scale.from = new Vector3(1.4f, 1.4f);
            score_scale.to = Vector3.one;
            score_scale.style = UITweener.Style.Once;
            score_scale.method = UITweener.Method.Linear;
            score_scale.duration = 0.4f;
        }
    }
}
