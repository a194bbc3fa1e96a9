/*
 * Shows short-lived text tips in two styles. A main tip reuses the single bg_spr, stays for two
 * seconds and then fades over 0.7 s before MainTipsEnded hides it; a new main tip simply restarts
 * that tween with new text. Sub tips are throttled to one per second. Each is a clone of bg_spr
 * that fades and rises 30 units after 0.8 s, and the clones wait in a queue that SubTipsEnded
 * drains from the front.
 */
using UnityEngine;
using System.Collections.Generic;
using PokerBase.UI;

using PokerCommon.Util;

namespace Common.Panel
{
    public class BY_TipsPanel : BasePanel
    {
        //静态单例模式
        public static BY_TipsPanel Instance;


        public UISprite bg_spr;
        public UILabel info_lab;

        TweenAlpha tween_alpha;
        TweenPosition tween_position;
        long m_iLastTipTime;

        Queue<GameObject> m_queSubTips = new Queue<GameObject>();

        public override void Start()
        {
            base.Start();

            tween_alpha = bg_spr.gameObject.transform.GetComponent<TweenAlpha>();
            tween_alpha.enabled = false;
            // Tween-finished messages go to this panel, and clones of bg_spr keep that receiver,
            // which is how SubTipsEnded is reached for each clone.
            tween_alpha.eventReceiver = gameObject;

            tween_position = bg_spr.gameObject.transform.GetComponent<TweenPosition>();
            tween_position.enabled = false;
            tween_position.eventReceiver = gameObject;

            bg_spr.gameObject.SetActive(false);

            m_iLastTipTime = 0;

            Instance = this;
        }

        public void DisplayMainTips(string content)
        {
            Debug.Log("DisplayMainTips:" + content);

            bg_spr.gameObject.SetActive(true);

            tween_alpha.duration = .7f;
            tween_alpha.delay = 2f;
            tween_alpha.callWhenFinished = "MainTipsEnded";
            tween_alpha.enabled = true;
            tween_alpha.ResetToBeginning();
            tween_alpha.PlayForward();

            // A main tip stays in place; only sub-tip clones move.
            tween_position.enabled = false;

            info_lab.text = content;
            // The background is sized to the text plus 30 units of padding.
            bg_spr.width = info_lab.width + 30;
        }

        void MainTipsEnded()
        {
            bg_spr.gameObject.SetActive(false);
        }

        public void DisplaySubTips(string content)
        {
            DisplaySubTips(content, Vector3.zero);
        }

        public void DisplaySubTips(string content, Vector3 position)
        {
            Debug.Log("DisplaySubTips:" + content + " position:" + position);

            // Ticks are 100 ns, so dividing by 10000 gives milliseconds; a tip arriving less than
            // 1000 ms after the last accepted one is dropped, not delayed.
            long iCurTime = System.DateTime.UtcNow.Ticks / 10000;
            if (iCurTime - m_iLastTipTime < 1000)
            {
                return;
            }
            m_iLastTipTime = iCurTime;

            GameObject subTips = GameObject.Instantiate(bg_spr.gameObject) as GameObject;
            subTips.transform.parent = bg_spr.gameObject.transform.parent;
            subTips.transform.localScale = Vector3.one;
            subTips.transform.localPosition = position;
            m_queSubTips.Enqueue(subTips);

            subTips.gameObject.SetActive(true);
            UILabel infoLab = subTips.transform.Find("info_lab").GetComponent<UILabel>();
            infoLab.text = content;
            subTips.GetComponent<UISprite>().width = infoLab.width + 30;

            TweenAlpha tweenAlpha = subTips.transform.GetComponent<TweenAlpha>();
            tweenAlpha.enabled = true;
            tweenAlpha.duration = 1f;
            tweenAlpha.delay = .8f;
            tweenAlpha.callWhenFinished = "SubTipsEnded";
            tweenAlpha.ResetToBeginning();
            tweenAlpha.PlayForward();

            TweenPosition tweenPosition = subTips.transform.GetComponent<TweenPosition>();
            tweenPosition.from = position;
            tweenPosition.to = position + new Vector3(0, 30, 0);
            tweenPosition.enabled = true;
            tweenPosition.duration = 1f;
            tweenPosition.delay = .8f;
            tweenPosition.ResetToBeginning();
            tweenPosition.PlayForward();
        }

        void SubTipsEnded()
        {
            // Dequeueing the oldest clone works because every clone uses the same delay and
            // duration, so they finish in creation order.
            GameObject temp = m_queSubTips.Dequeue();
            GameObject.Destroy(temp);
        }
    }
}
