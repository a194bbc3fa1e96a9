/*
 * Runs a three-column rolling number display. Each column is a label strip "0123456789" cloned
 * into three stacked copies, and Update scrolls them upward every frame while the column's stage
 * is CONDUCT. Begin shows the panel and starts the columns right to left. BarStop splits the
 * result into three digits and sets the columns to ENDING right to left, where each snaps into
 * place showing its digit and stops. m_bStar pairs Begin with BarStop so each acts once per roll.
 */
using UnityEngine;
using System.Collections.Generic;
using PokerBase.UI;

namespace Happy_BuYu.Game
{
    public class BY_LuckBarPanel : BasePanel
    {
        public const string LUCK_TURN_END = "luckTurnEnd";
        public const float m_fMaxSpeed = 40f;
        public const float m_fAddSpeed = 5f;
        public UILabel left_lab;
        public UILabel mid_lab;
        public UILabel right_lab;

        /// <summary>
        /// True from Begin until BarStop; both return early when it is already in the state they
        /// set.
        /// </summary>
        private bool m_bStar = false;

        List<GameObject> m_lefts = new List<GameObject>();
        List<GameObject> m_mids = new List<GameObject>();
        List<GameObject> m_rights = new List<GameObject>();
        /// <summary>
        /// Per-column state lists indexed 0 left, 1 middle, 2 right, each filled with three entries
        /// in Start.
        /// </summary>
        List<float> m_curSpeed = new List<float>();
        List<LuckBarStage> m_curStage = new List<LuckBarStage>();
        List<int> m_barResult = new List<int>();

        public enum LuckBarStage
        {
            STOP,
            CONDUCT,
            ENDING
        }

        public override void Start()
        {
            base.Start();
            GameObject left_go = left_lab.gameObject;
            GameObject mid_go = mid_lab.gameObject;
            GameObject right_go = right_lab.gameObject;

            m_lefts.Add(left_go);
            // Two clones per column sit 880 and 1760 units below the original in the same parent,
            // giving three copies spaced 880 apart.
            for (int i = 1; i < 3; ++i)
            {
                GameObject back_go = Instantiate(left_go) as GameObject;
                back_go.transform.parent = left_go.transform.parent;
                back_go.transform.localScale = left_go.transform.localScale;
                back_go.transform.localPosition = left_go.transform.localPosition - new Vector3(0, 880 * i, 0);
                m_lefts.Add(back_go);
            }
            m_mids.Add(mid_go);
            for (int i = 1; i < 3; ++i)
            {
                GameObject back_go = Instantiate(mid_go) as GameObject;
                back_go.transform.parent = mid_go.transform.parent;
                back_go.transform.localScale = mid_go.transform.localScale;
                back_go.transform.localPosition = mid_go.transform.localPosition - new Vector3(0, 880 * i, 0);
                m_mids.Add(back_go);
            }
            m_rights.Add(right_go);
            for (int i = 1; i < 3; ++i)
            {
                GameObject back_go = Instantiate(right_go) as GameObject;
                back_go.transform.parent = right_go.transform.parent;
                back_go.transform.localScale = right_go.transform.localScale;
                back_go.transform.localPosition = right_go.transform.localPosition - new Vector3(0, 880 * i, 0);
                m_rights.Add(back_go);
            }

            m_curSpeed.Add(0.0f);
            m_curSpeed.Add(0.0f);
            m_curSpeed.Add(0.0f);
            m_curStage.Add(LuckBarStage.STOP);
            m_curStage.Add(LuckBarStage.STOP);
            m_curStage.Add(LuckBarStage.STOP);
            m_barResult.Add(0);
            m_barResult.Add(1);
            m_barResult.Add(2);

            gameObject.SetActive(false);

            // Two seconds later the panel's y and z scale are set to its grandparent's x scale.
            Invoke("DelayAdjustment", 2.0f);
        }

        private void DelayAdjustment()
        {
            this.transform.localScale = new Vector3(1, this.transform.parent.parent.localScale.x, this.transform.parent.parent.localScale.x);
        }

        protected override bool SetAlphaTween(ref float startAlpha, ref float endAlpha, ref float duration, ref UITweener.Method method)
        {
            startAlpha = 0.0f;
            endAlpha = 1f;
            duration = 0.5f;
            method = UITweener.Method.Linear;
            return true;
        }

        public void Begin()
        {
            if (m_bStar)
            {
                return;
            }
            m_bStar = true;
            this.EnterScene();
            // Spinning begins 0.5 s after the enter scene starts, the same length as the fade set
            // above.
            Invoke("BarStar", 0.5f);
        }

        private void BarStar()
        {
            for (int i = 0; i < m_curSpeed.Count; ++i)
            {
                m_curSpeed[i] = 0.0f;
                m_curStage[i] = LuckBarStage.STOP;
            }
            // The front copy's text is restored to the full digit strip because ENDING left it
            // showing one digit.
            m_lefts[0].GetComponent<UILabel>().text = "0123456789";
            m_mids[0].GetComponent<UILabel>().text = "0123456789";
            m_rights[0].GetComponent<UILabel>().text = "0123456789";
            // This cancels every pending Invoke on the panel, including a LeaveScene still queued
            // by an earlier turnEnd, before the staggered starts: right at 0 s, middle at 0.1 s,
            // left at 0.2 s.
            CancelInvoke();
            Invoke("start3", 0f);
            Invoke("start2", 0.1f);
            Invoke("start1", 0.2f);
        }

        private void start1()
        {
            m_curStage[0] = LuckBarStage.CONDUCT;
        }

        private void start2()
        {
            m_curStage[1] = LuckBarStage.CONDUCT;
        }

        private void start3()
        {
            m_curStage[2] = LuckBarStage.CONDUCT;
        }

        public void BarStop(int iResult)
        {
            if (!m_bStar)
            {
                return;
            }
            m_bStar = false;
            string intString = iResult.ToString();
            // Pads the result to three digits: 7 becomes "007", giving 0, 0, 7, and 45 becomes
            // "045". With four or more digits only the first three are used, so 1234 gives 1, 2,
            // 3.
            if (intString.Length == 1)
            {
                intString = "00" + intString;
            }
            else if (intString.Length == 2)
            {
                intString = "0" + intString;
            }
            m_barResult[0] = int.Parse(intString.Substring(0, 1));
            m_barResult[1] = int.Parse(intString.Substring(1, 1));
            m_barResult[2] = int.Parse(intString.Substring(2, 1));
            // Cancelling here also drops any start still pending when BarStop comes quickly;
            // ENDING snaps a column whether or not it ever spun.
            CancelInvoke();
            Invoke("end3", 0f);
            Invoke("end2", 0.4f);
            Invoke("end1", 0.8f);
            // turnEnd at 1.5 s queues LeaveScene one second later, so the panel leaves 2.5 s after
            // BarStop.
            Invoke("turnEnd", 1.5f);
        }

        private void end1()
        {
            m_curStage[0] = LuckBarStage.ENDING;
        }

        private void end2()
        {
            m_curStage[1] = LuckBarStage.ENDING;
        }

        private void end3()
        {
            m_curStage[2] = LuckBarStage.ENDING;
        }

        private void turnEnd()
        {
            Invoke("LeaveScene", 1f);
        }

        void Update()
        {
            HandleBar(m_lefts, 0);
            HandleBar(m_mids, 1);
            HandleBar(m_rights, 2);
        }

        private void HandleBar(List<GameObject> gos, int index)
        {
            float curSpeed = m_curSpeed[index];
            LuckBarStage curStage = m_curStage[index];

            switch (curStage)
            {
                case LuckBarStage.CONDUCT:
                    {
                        // Speed grows by 5 per frame up to exactly 40, reached on the eighth
                        // frame; movement is per frame, not scaled by frame time.
                        if (curSpeed < m_fMaxSpeed)
                        {
                            curSpeed += m_fAddSpeed;
                        }

                        for (int i = 0; i < gos.Count; ++i)
                        {
                            gos[i].transform.localPosition = gos[i].transform.localPosition + new Vector3(0, curSpeed, 0);
                        }

                        // Once the front copy passes y 1100 it moves to 880 below the last copy
                        // and rotates to the end of the list, so the three copies keep cycling.
                        if (gos[0].transform.localPosition.y > 1100)
                        {
                            gos[0].transform.localPosition = gos[gos.Count - 1].transform.localPosition - new Vector3(0, 880, 0);
                            GameObject go = gos[0];
                            gos.RemoveAt(0);
                            gos.Add(go);
                        }

                        m_curSpeed[index] = curSpeed;
                        break;
                    }
                case LuckBarStage.ENDING:
                    {
                        // Keeps the front copy's x but sets its y to 112 and restacks the others
                        // 880 apart below; speed is left as is until the next BarStar resets it.
                        Vector3 endingVec = gos[0].transform.localPosition;
                        endingVec.y = 112;
                        for (int i = 0; i < gos.Count; ++i)
                        {
                            gos[i].transform.localPosition = endingVec - new Vector3(0, 880 * i, 0);
                        }

                        // Only the front copy gets the result digit, and BarStar later restores
                        // its strip.
                        gos[0].GetComponent<UILabel>().text = m_barResult[index] + string.Empty;
                        m_curStage[index] = LuckBarStage.STOP;
                        break;
                    }
            }
        }
    }
}
