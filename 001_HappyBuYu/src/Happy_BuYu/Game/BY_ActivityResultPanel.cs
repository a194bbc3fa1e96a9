/*
 * Plays a timed score reveal for an activity result and lets the player continue or open a rank
 * web page. Init stores the scores and schedules the steps with Invoke. The base score appears at
 * 1.0 s and each shown addition adds 0.5 s. A counter then starts 0.5 s later and ticks every
 * 0.0175 s. With both additions, the steps fire at 1.0, 1.5 and 2.0 s, and the counter starts at
 * 2.5 s. The confirm button appears only when the counter reaches the final score. Clicking it
 * hides the panel and sends ActivityContinue. Background music is lowered while the panel is
 * visible and restored on hide.
 */
using System.Text;
using Happy_BuYu.Common;
using Happy_BuYu.GlobalVO;
using PokerBase.UI;
using PokerCommon.Music;
using PokerCommon.Util;
using Utilities;

namespace Happy_BuYu.Game
{
    public class BY_ActivityResultPanel : BasePanel, IWebViewClose
    {
        public UIButton confirm_btn;
        public UIButton rank_btn;
        public UILabel score_lab;
        public UILabel final_score_lab;
        public UILabel today_max_score_lab;
        public UILabel room_addition_lab;
        public UILabel military_addition_lab;

        /// <summary>
        /// Created in Start by AddTweenScale, so Start must have run before any delayed setter
        /// fires.
        /// </summary>
        private TweenScale score_scale;
        private TweenScale room_addition_scale;
        private TweenScale military_addition_scale;

        private float m_fTime;
        private int m_iActivityScore;
        private int m_iActivityFinalScore;
        /// <summary>
        /// The value the counter is currently displaying, advanced by UpdateActivityFinalScore
        /// toward m_iActivityFinalScore.
        /// </summary>
        private int m_iShowActivityFinalScore;

        private BY_WebView m_webView;

        public override void Start()
        {
            base.Start();
            score_scale = AddTweenScale(score_lab);
            room_addition_scale = AddTweenScale(room_addition_lab);
            military_addition_scale = AddTweenScale(military_addition_lab);
            // Hidden so the player cannot continue until the count finishes.
            confirm_btn.gameObject.SetActive(false);
            SetVisible(false);

        }
        public void SetVisible(bool bVisible)
        {
            gameObject.SetActive(bVisible);
            if (bVisible)
            {
                //calc activity result need  background low volume
                if (BY_GlobalData.g_fGameMusicBgVolume > 0.1f)
                {
                    MusicManage.ChangeBgMusicVolum(0.1f);
                }
            }
            else
            {
                MusicManage.ChangeBgMusicVolum(BY_GlobalData.g_fGameMusicBgVolume);
            }

        }
        public void Init(int iActivityScore, int iActivityFinalScore, int iActivityTodayMaxScore)
        {
            m_iActivityScore = iActivityScore;
            m_iActivityFinalScore = iActivityFinalScore;
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameTableItem tableitem = GDUtil.tableItem as BY_GameTableItem;
            int iMilitaryRankLevel = BY_MilitaryRankProfiles.GetMilitaryRankLevel(myPlayer.m_iMilitaryRankVal);
            //显示数据
            m_fTime = 1.0f;
            // Each CancelInvoke before its Invoke keeps a repeated Init from leaving a second
            // pending call of the same step.
            CancelInvoke("SetActivityScore");
            Invoke("SetActivityScore", m_fTime);
            if (tableitem.m_iRoomAddition > 0)
            {
                m_fTime += 0.5f;
                CancelInvoke("SetRoomAddition");
                Invoke("SetRoomAddition", m_fTime);
            }
            // The rank level is 1-based and indexes m_arrMilitaryAddition at level - 1. Level 0
            // means no military addition step and no extra 0.5 s.
            if (iMilitaryRankLevel > 0 && tableitem.m_arrMilitaryAddition[iMilitaryRankLevel - 1] > 0)
            {
                m_fTime += 0.5f;
                CancelInvoke("SetMilitaryAddition");
                Invoke("SetMilitaryAddition", m_fTime);
            }
            m_fTime += 0.5f;
            CancelInvoke("UpdateActivityFinalScore");
            InvokeRepeating("UpdateActivityFinalScore", m_fTime, 0.0175f);
            //设置默认值
            score_lab.text = "0";
            final_score_lab.text = "0";
            room_addition_lab.text = "0";
            military_addition_lab.text = "0";
            today_max_score_lab.text = iActivityTodayMaxScore.ToString();
            //播放音效
            MusicManage.Play2DEffMusic("task/by_taskSuccess");
            //播放UI
            SetVisible(true);
        }

        #region set effect
        private void SetActivityScore()
        {
            MusicManage.Play2DEffMusic("newPlay/shuzi_tiaodong");
            score_lab.text = m_iActivityScore.ToString();
            score_scale.ResetToBeginning();
            score_scale.PlayForward();
        }
        private void SetRoomAddition()
        {
            MusicManage.Play2DEffMusic("newPlay/shuzi_tiaodong");
            BY_GameTableItem tableitem = GDUtil.tableItem as BY_GameTableItem;
            room_addition_lab.text = tableitem.m_iRoomAddition + "%";
            room_addition_scale.ResetToBeginning();
            room_addition_scale.PlayForward();
        }
        private void SetMilitaryAddition()
        {
            MusicManage.Play2DEffMusic("newPlay/shuzi_tiaodong");
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameTableItem tableitem = GDUtil.tableItem as BY_GameTableItem;
            int iMilitaryRankLevel = BY_MilitaryRankProfiles.GetMilitaryRankLevel(myPlayer.m_iMilitaryRankVal);
            // The level is read again when this runs. Level 0 leaves the label at "0" and plays no
            // tween.
            if (iMilitaryRankLevel > 0)
            {
                military_addition_lab.text = tableitem.m_arrMilitaryAddition[iMilitaryRankLevel - 1] + "%";
                military_addition_scale.ResetToBeginning();
                military_addition_scale.PlayForward();
            }
        }
        private void UpdateActivityFinalScore()
        {
            // A display value of 0 marks the first tick, so the counting sound starts once.
            if (m_iShowActivityFinalScore == 0)
            {
                MusicManage.Play2DEffMusic("newPlay/shuzi");
            }
            // The label shows the value before this tick's increment.
            final_score_lab.text = m_iShowActivityFinalScore.ToString();
            // The step is a hundredth of the final score, with a minimum of 1. A final score of
            // 2500 gives step 25, about 100 ticks or roughly 1.75 s. A final score of 50 gives
            // step 1 and 50 ticks.
            int iStep = m_iActivityFinalScore / 100;
            if (iStep < 1)
            {
                iStep = 1;
            }
            m_iShowActivityFinalScore += iStep;
            // Overshoot is clamped to the exact final score. The first time it is reached, confirm
            // is shown, the repetition stops, and one more call prints the final value. The
            // activeSelf check keeps that extra call from repeating this branch.
            if (m_iShowActivityFinalScore >= m_iActivityFinalScore)
            {
                m_iShowActivityFinalScore = m_iActivityFinalScore;
                if (!confirm_btn.gameObject.activeSelf)
                {
                    confirm_btn.gameObject.SetActive(true);
                    CancelInvoke("UpdateActivityFinalScore");
                    UpdateActivityFinalScore();
                }
            }
        }
        public void OpenRankWebView()
        {
            // The URL is the rank address with userId and userToken query parameters appended. The
            // token has its zero tail erased first.
            StringBuilder url = new StringBuilder();
            url.Append(BY_CenterServerManage.GetActivityRankURL());
            url.Append("?userId=" + BY_GlobalData.g_iUserID);
            url.Append("&userToken=" + StringUtils.EraseZeroTail(BY_GlobalData.g_szUserToken));
            // A new BY_WebView component is added for each open, sized 724 by 466. This panel
            // receives its close callbacks through IWebViewClose.
            m_webView = gameObject.AddComponent<BY_WebView>();
            m_webView.OpenWeb(url.ToString(), 724, 466, this);
        }
        #endregion

        #region tools
        /// <summary>
        /// The tween scales from 1.4 down to 1 over 0.4 s, linear, once. The setters call
        /// ResetToBeginning then PlayForward to replay it each time.
        /// </summary>
        private TweenScale AddTweenScale(UILabel label)
        {
            TweenScale m_tweenScale = label.gameObject.AddComponent<TweenScale>();
            m_tweenScale.from = new UnityEngine.Vector3(1.4f, 1.4f);
            m_tweenScale.to = UnityEngine.Vector3.one;
            m_tweenScale.style = UITweener.Style.Once;
            m_tweenScale.method = UITweener.Method.Linear;
            m_tweenScale.duration = 0.4f;
            return m_tweenScale;
        }
        #endregion

        #region WebView - WebViewCloseDelegate
        public void HandleWebStart()
        {


        }
        public void HandleWebClose(string content)
        {
            // Removes the web view component added by OpenRankWebView and drops the reference.
            Destroy(m_webView);
            m_webView = null;
        }
        public void OnWebViewClose(string result)
        {

        }
        #endregion

        protected override void OnClick(UnityEngine.GameObject go)
        {
            if (go == confirm_btn.gameObject)
            {
                //继续游戏
                confirm_btn.gameObject.SetActive(false);
                SetVisible(false);
                InsideMsgUtil.SendInsideMsg("ActivityContinue", null,
                                (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }
            else if (go == rank_btn.gameObject)
            {
                //查看活动排行榜               
                OpenRankWebView();
            }
        }
    }
}
