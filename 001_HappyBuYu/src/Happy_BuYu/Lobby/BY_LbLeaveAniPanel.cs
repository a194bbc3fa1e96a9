/*
 * Plays the shrinking-hole transition when the lobby is left, then announces its end by internal
 * message. Start finds the MaskHole child named loading_heiquan and hides the panel.
 * ShowLeaveAnimation reactivates the panel and starts the shrink, and the shrink's completion
 * callback HideAnimation broadcasts LEAVE_ANI_FINISH.
 */
using UnityEngine;
using PokerBase.UI;
using PokerCommon.Util;

namespace Happy_BuYu.Lobby
{
    ///<summary>
    /// 离开大厅动画面板
    /// LoadType:LOAD_ALL - 预制体自带的UI元素所有的界面类型（所有界面没有特别注明的）
    ///</summary>
    public class BY_LbLeaveAniPanel : BasePanel
    {
        public const string LEAVE_ANI_FINISH = "LeaveAniFinish";//关闭动画结束
        public const string PLAY_LEAVE_ANI = "PLAY_LEAVE_ANI";//播放离开大厅收缩动画

        private MaskHole maskHole;

        #region 公共方法
        /// <summary>
        /// 初始化面板
        /// </summary>
        public override void Start()
        {
            base.Start();
            maskHole = this.gameObject.transform.Find("loading_heiquan").GetComponent<MaskHole>();
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// 显示离开动画
        /// </summary>
        public void ShowLeaveAnimation()
        {
            this.gameObject.SetActive(true);
            // HideAnimation runs only when the shrink reports completion. It sends the finish
            // message but does not deactivate the panel itself.
            maskHole.Shrink(new MaskHole.ShrinkOverFunc(HideAnimation));
        }

        private void HideAnimation()
        {
            InsideMsgUtil.SendInsideMsg(BY_LbLeaveAniPanel.LEAVE_ANI_FINISH, null);
        }

        #endregion
    }
}
