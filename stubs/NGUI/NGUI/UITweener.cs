// Stand-in for NGUI's UITweener: the base of the Tween* components. A tween moves one value from
// `from` to `to` over `duration` seconds after `delay`, each frame in Update, shaped by `method`
// and `animationCurve`, once, looping or ping-ponging. Played once to its end, it disables itself,
// runs `onFinished` and sends `callWhenFinished` (with itself as argument) to `eventReceiver`.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    /// <summary>
    /// Applied after the method; null leaves the method's shape as it is.
    /// </summary>
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
    public float delay = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public GameObject eventReceiver;
    public string callWhenFinished;

    private bool m_bStarted;
    private float m_fStartTime;
    private float m_fFactor;
    // Direction of play: +1 forward, -1 reverse.
    private float m_fDirection = 1f;

    /// <summary>
    /// Factor change a second, signed by the direction of play.
    /// </summary>
    public float amountPerDelta
    {
        get { return m_fDirection * ((duration > 0f) ? 1f / duration : 1000f); }
    }

    protected virtual void Update()
    {
        float time = Time.time;
        if (!m_bStarted)
        {
            m_bStarted = true;
            m_fStartTime = time + delay;
        }
        if (time < m_fStartTime)
            return;

        m_fFactor += amountPerDelta * Time.deltaTime;

        if (style == Style.Loop)
        {
            if (m_fFactor > 1f || m_fFactor < 0f)
                m_fFactor -= Mathf.Floor(m_fFactor);
        }
        else if (style == Style.PingPong)
        {
            if (m_fFactor > 1f)
            {
                m_fFactor = 1f - (m_fFactor - Mathf.Floor(m_fFactor));
                m_fDirection = -m_fDirection;
            }
            else if (m_fFactor < 0f)
            {
                m_fFactor = -m_fFactor;
                m_fFactor -= Mathf.Floor(m_fFactor);
                m_fDirection = -m_fDirection;
            }
        }

        bool bEnded = (m_fDirection > 0f) ? m_fFactor >= 1f : m_fFactor <= 0f;
        if (style == Style.Once && (duration <= 0f || bEnded))
        {
            m_fFactor = (m_fDirection > 0f) ? 1f : 0f;
            Sample(m_fFactor, true);
            // Disabled before the callbacks, so that a callback may play the tween again.
            enabled = false;
            EventDelegate.Execute(onFinished);
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            Sample(m_fFactor, false);
        }
    }

    /// <summary>
    /// Shows the tween at the given factor: the method, then the curve, then OnUpdate.
    /// </summary>
    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        if (method == Method.EaseIn)
            val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
        else if (method == Method.EaseOut)
            val = Mathf.Sin(0.5f * Mathf.PI * val);
        else if (method == Method.EaseInOut)
            val = val - Mathf.Sin(2f * Mathf.PI * val) / (2f * Mathf.PI);

        if (animationCurve != null)
            val = animationCurve.Evaluate(val);

        OnUpdate(val, isFinished);
    }

    /// <summary>
    /// Plays forward (true) or in reverse (false) from where the tween is.
    /// </summary>
    public void Play(bool forward)
    {
        m_fDirection = forward ? 1f : -1f;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>
    /// Goes back to the start of the current direction of play (the `from` end when playing
    /// forward, the `to` end in reverse) and shows it; the delay counts again on the next play.
    /// </summary>
    public void ResetToBeginning()
    {
        m_bStarted = false;
        m_fFactor = (m_fDirection < 0f) ? 1f : 0f;
        Sample(m_fFactor, false);
    }

    /// <summary>
    /// Sets the tweened value for factor (0 is `from`, 1 is `to`; a curve may go beyond).
    /// </summary>
    protected abstract void OnUpdate(float factor, bool isFinished);
}
