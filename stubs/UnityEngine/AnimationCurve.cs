// Part of the stand-in for the Unity engine: a curve of keyframes evaluated with cubic Hermite segments.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        private List<Keyframe> m_lisKeys = new List<Keyframe>();

        public WrapMode preWrapMode = WrapMode.ClampForever;
        public WrapMode postWrapMode = WrapMode.ClampForever;

        public AnimationCurve(params Keyframe[] keys)
        {
            if (keys != null)
            {
                m_lisKeys.AddRange(keys);
                SortKeys();
            }
        }

        public float Evaluate(float time)
        {
            int iCount = m_lisKeys.Count;
            if (iCount == 0)
            {
                return 0f;
            }
            if (iCount == 1)
            {
                return m_lisKeys[0].value;
            }
            float fStart = m_lisKeys[0].time;
            float fEnd = m_lisKeys[iCount - 1].time;
            float fSpan = fEnd - fStart;
            if (time < fStart)
            {
                time = Wrap(time, fStart, fSpan, preWrapMode);
            }
            else if (time > fEnd)
            {
                time = Wrap(time, fStart, fSpan, postWrapMode);
            }
            if (time <= fStart)
            {
                return m_lisKeys[0].value;
            }
            if (time >= fEnd)
            {
                return m_lisKeys[iCount - 1].value;
            }
            int iRight = 1;
            while (iRight < iCount - 1 && m_lisKeys[iRight].time < time)
            {
                ++iRight;
            }
            return EvaluateSegment(m_lisKeys[iRight - 1], m_lisKeys[iRight], time);
        }

        private static float Wrap(float time, float start, float span, WrapMode mode)
        {
            if (span <= 0f)
            {
                return start;
            }
            if (mode == WrapMode.Loop)
            {
                float fOffset = (time - start) % span;
                if (fOffset < 0f)
                {
                    fOffset += span;
                }
                return start + fOffset;
            }
            if (mode == WrapMode.PingPong)
            {
                float fOffset = (time - start) % (2f * span);
                if (fOffset < 0f)
                {
                    fOffset += 2f * span;
                }
                return start + (fOffset <= span ? fOffset : 2f * span - fOffset);
            }
            return time;
        }

        private static float EvaluateSegment(Keyframe k0, Keyframe k1, float time)
        {
            float fDt = k1.time - k0.time;
            if (fDt <= 0f)
            {
                return k1.value;
            }
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
            {
                return k0.value;
            }
            float t = (time - k0.time) / fDt;
            float t2 = t * t;
            float t3 = t2 * t;
            float fM0 = k0.outTangent * fDt;
            float fM1 = k1.inTangent * fDt;
            return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * fM0
                + (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * fM1;
        }

        private void SortKeys()
        {
            m_lisKeys.Sort((a, b) => a.time.CompareTo(b.time));
        }
    }
}
