/*
 * Measures frames per second by counting Update calls over each window of roughly one second, and
 * draws the last full count 120 pixels in from the right edge of the screen.
 */
using UnityEngine;

namespace Lobby.View
{
    public class FrameCounter : MonoBehaviour
    {
        private int m_iFrameCount = 0;
        private int m_iTmpFrameCount = 0;
        private float m_fLeftTime = 1f;
        void Start()
        {
        }

        void Update()
        {
            m_fLeftTime -= Time.deltaTime;
            m_iTmpFrameCount++;
            if (m_fLeftTime <= 0)
            {
                m_fLeftTime = 1;
                m_iFrameCount = m_iTmpFrameCount;
                m_iTmpFrameCount = 0;
            }
        }

        void OnGUI()
        {
            GUI.Label(new Rect(Screen.width - 120, 5, 200, 30), "FPS " + m_iFrameCount);
        }
    }
}
