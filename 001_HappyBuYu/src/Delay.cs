/*
 * Keeps this object hidden for delayTime seconds after it starts, and again after each later
 * re-enable.
 */
using UnityEngine;
using System.Collections;

public class Delay : MonoBehaviour
{
    public float delayTime = 1f;
    bool m_bFlag = false;

    // Use this for initialization
    void Start()
    {
        gameObject.SetActive(false);
        Invoke("DelayFunc", delayTime);
    }

    void OnEnable()
    {
        if (m_bFlag)
        {
            Invoke("InvokeDelayFunc1", 0.01f);
            m_bFlag = false;
        }
    }

    void InvokeDelayFunc1()
    {
        Invoke("DelayFunc", delayTime);
        gameObject.SetActive(false);
    }

    IEnumerator InvokeDelayFunc()
    {
        yield return new WaitForEndOfFrame();
        Invoke("DelayFunc", delayTime);
        gameObject.SetActive(false);
    }

    void DelayFunc()
    {
        gameObject.SetActive(true);
        // The flag is set after SetActive(true), so the OnEnable that this activation triggers
        // sees it as false and does not hide the object again; only later enables replay the
        // delay.
        m_bFlag = true;
    }
}
