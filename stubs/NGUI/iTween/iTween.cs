// Stand-in for the iTween plug-in: each call adds an iTween component to the target that moves,
// rotates, scales or punches its transform over time, each frame in Update, and calls back by name
// when done. Arguments come as a Hashtable (keys in any case, numbers of any type, ease and loop
// types as enums or strings): position/rotation/scale/amount, x/y/z, time or speed, delay,
// easetype, looptype, islocal, orienttopath, oncomplete/oncompletetarget/oncompleteparams, and this
// game's myoncomplete/myoncompleteparam (an object whose DoTweenCallBack(Hashtable) is called).
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInQuad,
        easeOutQuad,
        easeInOutQuad,
        easeInSine,
        easeOutSine,
        easeInOutSine,
        easeInExpo,
        easeOutExpo,
        easeInOutExpo,
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong,
    }

    // What the tween changes, and how its end is given.
    private enum Kind
    {
        MoveTo,
        MoveAdd,
        RotateTo,
        RotateAdd,
        ScaleTo,
        ScaleAdd,
        PunchPosition,
        PunchScale,
    }

    private Kind m_kind;
    private Hashtable m_hashArgs;
    private float m_fTime = 1f;
    private float m_fDelayLeft;
    private float m_fRunTime;
    private float m_fDirection = 1f;
    private EaseType m_easeType = EaseType.easeOutExpo;
    private LoopType m_loopType = LoopType.none;
    private bool m_bLocal;
    private bool m_bOrientToPath;
    private bool m_bStarted;
    private bool m_bDone;
    private Vector3 m_v3From;
    private Vector3 m_v3To;

    /// <summary>
    /// A Hashtable from name, value pairs.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("iTween.Hash needs name, value pairs.");
            return hash;
        }
        for (int i = 0; i < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>
    /// Moves to "position" (or "x"/"y"/"z"), in world space unless "islocal".
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.MoveTo);
    }

    /// <summary>
    /// Moves by "amount", along the object's own axes.
    /// </summary>
    public static void MoveAdd(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.MoveAdd);
    }

    /// <summary>
    /// Rotates to the Euler angles "rotation" (or "x"/"y"/"z"), the short way round, in world
    /// space unless "islocal".
    /// </summary>
    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.RotateTo);
    }

    /// <summary>
    /// Rotates by the Euler angles "amount" (full turns included), around the object's own axes.
    /// </summary>
    public static void RotateAdd(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.RotateAdd);
    }

    /// <summary>
    /// Scales to the local scale "scale" (or "x"/"y"/"z").
    /// </summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.ScaleTo);
    }

    /// <summary>
    /// Scales by adding "amount" to the local scale.
    /// </summary>
    public static void ScaleAdd(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.ScaleAdd);
    }

    /// <summary>
    /// Shakes the position toward "amount" (along the object's own axes) and back, dying away.
    /// </summary>
    public static void PunchPosition(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.PunchPosition);
    }

    /// <summary>
    /// Shakes the local scale toward scale + "amount" and back, dying away.
    /// </summary>
    public static void PunchScale(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.PunchScale);
    }

    private static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        if (target == null)
            return;
        // The arguments are copied: callers reuse their tables.
        Hashtable clean = new Hashtable();
        if (args != null)
        {
            foreach (DictionaryEntry e in args)
            {
                string key = (e.Key is string) ? ((string)e.Key).ToLowerInvariant() : e.Key.ToString().ToLowerInvariant();
                clean[key] = e.Value;
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.Init(kind, clean);
    }

    private void Init(Kind kind, Hashtable args)
    {
        m_kind = kind;
        m_hashArgs = args;
        m_fTime = args.Contains("time") ? ToFloat(args["time"]) : 1f;
        m_fDelayLeft = args.Contains("delay") ? ToFloat(args["delay"]) : 0f;
        if (args.Contains("easetype"))
            m_easeType = ToEnum(args["easetype"], EaseType.easeOutExpo);
        // A punch has its own shape; only an explicit ease changes it.
        else if (kind == Kind.PunchPosition || kind == Kind.PunchScale)
            m_easeType = EaseType.linear;
        if (args.Contains("looptype"))
            m_loopType = ToEnum(args["looptype"], LoopType.none);
        m_bLocal = args.Contains("islocal") && ToBool(args["islocal"]);
        m_bOrientToPath = args.Contains("orienttopath") && ToBool(args["orienttopath"]);
    }

    protected virtual void Update()
    {
        if (m_bDone)
            return;

        if (!m_bStarted)
        {
            m_fDelayLeft -= Time.deltaTime;
            if (m_fDelayLeft > 0f)
                return;
            Begin();
        }

        m_fRunTime += Time.deltaTime * m_fDirection;
        bool bEnded = (m_fDirection > 0f) ? m_fRunTime >= m_fTime : m_fRunTime <= 0f;
        if (bEnded)
            m_fRunTime = (m_fDirection > 0f) ? m_fTime : 0f;

        Apply((m_fTime > 0f) ? Mathf.Clamp01(m_fRunTime / m_fTime) : ((m_fDirection > 0f) ? 1f : 0f));

        if (bEnded)
            Complete();
    }

    // Start after the delay: older running tweens of the same kind on the object stop, and the
    // start and end values are taken from the object as it is now.
    private void Begin()
    {
        m_bStarted = true;

        iTween[] others = gameObject.GetComponents<iTween>();
        foreach (iTween other in others)
        {
            if (other != this && other.m_bStarted && !other.m_bDone && other.m_kind == m_kind)
            {
                other.m_bDone = true;
                Destroy(other);
            }
        }

        Transform t = transform;
        switch (m_kind)
        {
            case Kind.MoveTo:
                m_v3From = m_bLocal ? t.localPosition : t.position;
                m_v3To = Target("position", m_v3From, true);
                break;
            case Kind.MoveAdd:
                m_v3From = t.position;
                m_v3To = m_v3From + t.TransformDirection(Amount());
                break;
            case Kind.RotateTo:
                m_v3From = m_bLocal ? t.localEulerAngles : t.eulerAngles;
                m_v3To = Target("rotation", m_v3From, false);
                // The short way round on each axis.
                m_v3To = new Vector3(
                    m_v3From.x + ShortAngle(m_v3From.x, m_v3To.x),
                    m_v3From.y + ShortAngle(m_v3From.y, m_v3To.y),
                    m_v3From.z + ShortAngle(m_v3From.z, m_v3To.z));
                break;
            case Kind.RotateAdd:
                m_v3From = t.localEulerAngles;
                m_v3To = m_v3From + Amount();
                break;
            case Kind.ScaleTo:
                m_v3From = t.localScale;
                m_v3To = Target("scale", m_v3From, false);
                break;
            case Kind.ScaleAdd:
                m_v3From = t.localScale;
                m_v3To = m_v3From + Amount();
                break;
            case Kind.PunchPosition:
                m_v3From = t.position;
                m_v3To = t.TransformDirection(Amount());
                break;
            case Kind.PunchScale:
                m_v3From = t.localScale;
                m_v3To = Amount();
                break;
        }

        // With "speed", the time is the distance over the speed.
        if (m_hashArgs.Contains("speed"))
        {
            float speed = ToFloat(m_hashArgs["speed"]);
            if (speed > 0f)
            {
                bool bPunch = m_kind == Kind.PunchPosition || m_kind == Kind.PunchScale;
                m_fTime = (bPunch ? m_v3To.magnitude : Vector3.Distance(m_v3From, m_v3To)) / speed;
            }
        }
    }

    // The end value: the Vector3 (or Transform) under key, then any "x"/"y"/"z" over it.
    private Vector3 Target(string key, Vector3 current, bool isPosition)
    {
        Vector3 v = current;
        if (m_hashArgs.Contains(key))
        {
            object o = m_hashArgs[key];
            if (o is Transform)
            {
                Transform tr = (Transform)o;
                if (key == "position")
                    v = m_bLocal ? tr.localPosition : tr.position;
                else if (key == "rotation")
                    v = m_bLocal ? tr.localEulerAngles : tr.eulerAngles;
                else
                    v = tr.localScale;
            }
            else if (o is Vector3)
            {
                v = (Vector3)o;
            }
        }
        if (m_hashArgs.Contains("x"))
            v.x = ToFloat(m_hashArgs["x"]);
        if (m_hashArgs.Contains("y"))
            v.y = ToFloat(m_hashArgs["y"]);
        if (m_hashArgs.Contains("z"))
            v.z = ToFloat(m_hashArgs["z"]);
        return v;
    }

    private Vector3 Amount()
    {
        Vector3 v = Vector3.zero;
        if (m_hashArgs.Contains("amount") && m_hashArgs["amount"] is Vector3)
            v = (Vector3)m_hashArgs["amount"];
        if (m_hashArgs.Contains("x"))
            v.x = ToFloat(m_hashArgs["x"]);
        if (m_hashArgs.Contains("y"))
            v.y = ToFloat(m_hashArgs["y"]);
        if (m_hashArgs.Contains("z"))
            v.z = ToFloat(m_hashArgs["z"]);
        return v;
    }

    // Shows the tween at share t (0 to 1) of its time.
    private void Apply(float t)
    {
        float e = Ease(m_easeType, t);
        Transform tr = transform;
        switch (m_kind)
        {
            case Kind.MoveTo:
            case Kind.MoveAdd:
            {
                Vector3 before = tr.position;
                Vector3 p = m_v3From + (m_v3To - m_v3From) * e;
                if (m_kind == Kind.MoveTo && m_bLocal)
                    tr.localPosition = p;
                else
                    tr.position = p;
                if (m_bOrientToPath && (tr.position - before).sqrMagnitude > 0f)
                    tr.LookAt(tr.position + (tr.position - before));
                break;
            }
            case Kind.RotateTo:
            {
                Vector3 r = m_v3From + (m_v3To - m_v3From) * e;
                if (m_bLocal)
                    tr.localRotation = Quaternion.Euler(r);
                else
                    tr.rotation = Quaternion.Euler(r);
                break;
            }
            case Kind.RotateAdd:
                tr.localRotation = Quaternion.Euler(m_v3From + (m_v3To - m_v3From) * e);
                break;
            case Kind.ScaleTo:
            case Kind.ScaleAdd:
                tr.localScale = m_v3From + (m_v3To - m_v3From) * e;
                break;
            case Kind.PunchPosition:
                tr.position = m_v3From + m_v3To * Punch(e);
                break;
            case Kind.PunchScale:
                tr.localScale = m_v3From + m_v3To * Punch(e);
                break;
        }
    }

    // End of one run: loop, ping-pong or stop, then the callbacks.
    private void Complete()
    {
        if (m_loopType == LoopType.loop)
        {
            m_fRunTime = 0f;
        }
        else if (m_loopType == LoopType.pingPong)
        {
            m_fDirection = -m_fDirection;
        }
        else
        {
            // Removed before the callbacks, so that a callback may start a new tween of the
            // same kind on the object.
            m_bDone = true;
            Destroy(this);
        }

        if (m_hashArgs.Contains("oncomplete"))
        {
            string method = m_hashArgs["oncomplete"] as string;
            GameObject receiver = m_hashArgs.Contains("oncompletetarget") ? m_hashArgs["oncompletetarget"] as GameObject : gameObject;
            if (!string.IsNullOrEmpty(method) && receiver != null)
            {
                if (m_hashArgs.Contains("oncompleteparams"))
                    receiver.SendMessage(method, m_hashArgs["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
                else
                    receiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
            }
        }

        if (m_hashArgs.Contains("myoncomplete"))
        {
            object callee = m_hashArgs["myoncomplete"];
            UnityEngine.Object unityCallee = callee as UnityEngine.Object;
            if (callee != null && (unityCallee is null || unityCallee != null))
            {
                Hashtable param = m_hashArgs.Contains("myoncompleteparam") ? m_hashArgs["myoncompleteparam"] as Hashtable : m_hashArgs;
                MethodInfo mi = callee.GetType().GetMethod("DoTweenCallBack", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(Hashtable) }, null);
                if (mi != null)
                {
                    try
                    {
                        mi.Invoke(callee, new object[] { param });
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException ?? e);
                    }
                }
                else
                    Debug.LogError("iTween: " + callee.GetType() + " has no DoTweenCallBack(Hashtable).");
            }
        }
    }

    private static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.easeInQuad:
                return t * t;
            case EaseType.easeOutQuad:
                return t * (2f - t);
            case EaseType.easeInOutQuad:
                return (t < 0.5f) ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case EaseType.easeInSine:
                return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
            case EaseType.easeOutSine:
                return Mathf.Sin(t * Mathf.PI * 0.5f);
            case EaseType.easeInOutSine:
                return 0.5f * (1f - Mathf.Cos(Mathf.PI * t));
            case EaseType.easeInExpo:
                return (t <= 0f) ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            case EaseType.easeOutExpo:
                return (t >= 1f) ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            case EaseType.easeInOutExpo:
                if (t <= 0f) return 0f;
                if (t >= 1f) return 1f;
                return (t < 0.5f) ? 0.5f * Mathf.Pow(2f, 20f * t - 10f) : 1f - 0.5f * Mathf.Pow(2f, -20f * t + 10f);
            default:
                return t;
        }
    }

    // The punch shape: out toward the amount and back, two swings that die away, 0 at both ends.
    private static float Punch(float t)
    {
        if (t <= 0f || t >= 1f)
            return 0f;
        return Mathf.Sin(t * Mathf.PI * 4f) * (1f - t);
    }

    // The signed angle (-180 to 180) that turns from a to b the short way.
    private static float ShortAngle(float a, float b)
    {
        float d = (b - a) % 360f;
        if (d > 180f)
            d -= 360f;
        else if (d < -180f)
            d += 360f;
        return d;
    }

    private static float ToFloat(object o)
    {
        if (o == null)
            return 0f;
        if (o is string)
        {
            float f;
            return float.TryParse((string)o, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f) ? f : 0f;
        }
        return Convert.ToSingle(o, System.Globalization.CultureInfo.InvariantCulture);
    }

    private static bool ToBool(object o)
    {
        if (o is bool)
            return (bool)o;
        if (o is string)
            return string.Equals((string)o, "true", StringComparison.OrdinalIgnoreCase);
        return o != null && ToFloat(o) != 0f;
    }

    private static T ToEnum<T>(object o, T fallback) where T : struct
    {
        if (o is T)
            return (T)o;
        T parsed;
        if (o != null && Enum.TryParse<T>(o.ToString(), true, out parsed))
            return parsed;
        return fallback;
    }
}
