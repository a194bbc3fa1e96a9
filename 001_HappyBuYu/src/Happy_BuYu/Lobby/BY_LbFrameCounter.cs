/*
 * Counts Update calls and, each time a second of frame time has passed, publishes the count as the
 * FPS shown in a label near the top-right corner of the screen.
 */
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    public class BY_LbFrameCounter : MonoBehaviour
    {
        private int m_iFrameCount = 0;
        private int m_iTmpFrameCount = 0;
        private float m_fLeftTime = 1f;

        public BY_LbFrameCounter()
        {
        }

        private void Awake()
        {
        }

        private void Start()
        {
        }

        private void Update()
        {
            m_fLeftTime -= Time.deltaTime;
            m_iTmpFrameCount++;
            if (m_fLeftTime <= 0)
            {
                // The timer resets to a full second instead of carrying over the overshoot, so
                // each counting window runs slightly longer than one second.
                m_fLeftTime = 1;
                m_iFrameCount = m_iTmpFrameCount;
                m_iTmpFrameCount = 0;
            }
        }

        private void OnGUI()
        {
            GUI.Label(new Rect(Screen.width - 70, 5, 200, 30), "FPS " + m_iFrameCount);
        }
    }
}
