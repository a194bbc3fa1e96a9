/*
 * Sets an orthographic camera's size at Start from a stored reference size and aspect, scaled to
 * the camera's current aspect, so the visible width matches the reference.
 */
using UnityEngine;
namespace PokerUtil
{
    public class AdaptiveUtil : MonoBehaviour {
        /*摄像机适配器*/
        public Camera m_camera;
        public float m_fOrthographicSize = 0;
        public float m_fOrthographicAspect = 0;
	    // Use this for initialization
	    void Start () {
		    // The reference fields must already be set, in the inspector or through
		    // InitOrthographic; left at zero, the size becomes zero.
		    m_camera.orthographicSize = GetOrthographicSize(m_camera.aspect);
	    }
        public void InitOrthographic(float fSize, float fASpect)
        {
            m_fOrthographicSize = fSize;
            m_fOrthographicAspect = fASpect;
            Debug.Log(m_fOrthographicSize);
            Debug.Log(m_fOrthographicAspect);
        }

        public float GetOrthographicSize(float fAspect)
        {
            // Size 5 at 16/9, current aspect 4/3: 5 × 1.78 / 1.33 ≈ 6.67.
            return (m_fOrthographicSize * m_fOrthographicAspect / fAspect);
        }
    }
}
