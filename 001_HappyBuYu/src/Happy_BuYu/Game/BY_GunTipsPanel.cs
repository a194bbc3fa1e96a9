/*
 * Shows a short floating tip above a player's seat when that player's gun enters a violent or
 * speed status. The sprite is chosen by status, and the panel is placed at the seat's x from
 * BY_PlaneInfoPanel's start positions. Two tweens then raise it 50 units while it fades.
 * TipsFinish, named as the alpha tween's finish callback, hides the panel again.
 */
using UnityEngine;
using PokerBase.UI;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    public class BY_GunTipsPanel : BasePanel
    {
        public UISprite BG;
        public UISprite weili_spr;
        private TweenAlpha tween_alpha;
        private TweenPosition tween_position;

        public override void Start()
        {
            base.Start();
            tween_alpha = BG.GetComponent<TweenAlpha>();
            tween_alpha.callWhenFinished = "TipsFinish";
            tween_position = BG.GetComponent<TweenPosition>();
            tween_position.eventReceiver = gameObject;
            gameObject.SetActive(false);
        }

        public void ShowGunTips(BY_GameGlobalParam.GunStatus gunStatus, int iPos)
        {
            BY_GameTableItem tableitemT = (BY_GameTableItem)GDUtil.tableItem;
            BY_GamePlayerNode playing = (BY_GamePlayerNode)tableitemT.m_ArrSPlayers[(int)iPos];
            if (playing == null)
            {
                return;
            }
            // Only display positions 0 to 3 index the start position table; any other seat is
            // ignored.
            if (playing.m_iDisplayPos < 0 || playing.m_iDisplayPos > 3)
            {
                return;
            }
            if (gunStatus == BY_GameGlobalParam.GunStatus.GUNBASE_VIOLENT_STATUS)
            {
                weili_spr.spriteName = "hlby_main_fh4";
            }
            else if (gunStatus == BY_GameGlobalParam.GunStatus.GUNBASE_SPEED_STATUS || gunStatus == BY_GameGlobalParam.GunStatus.GUNBASE_WEAK_SPEED_STATUS)
            {
                weili_spr.spriteName = "hlby_main_fh5";
            }
            else
            {
                // Any other status shows nothing and leaves the panel as it was.
                return;
            }

            Vector3 startpos = BY_PlaneInfoPanel.m_gPropListStartPos[playing.m_iDisplayPos];
            tween_position.from = new Vector3(startpos.x, 70f, 0f);
            tween_position.to = tween_position.from + new Vector3(0f, 50f, 0f);
            // Both tweens are rewound before playing, so a new tip restarts from y 70 even while
            // an earlier one is still running.
            tween_position.ResetToBeginning();
            tween_position.PlayForward();
            tween_alpha.ResetToBeginning();
            tween_alpha.PlayForward();
            gameObject.SetActive(true);
        }

        private void TipsFinish()
        {
            gameObject.SetActive(false);
        }
    }
}
