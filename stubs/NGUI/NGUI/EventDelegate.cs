// Stand-in for NGUI's EventDelegate: a method named on a script, called without arguments when
// an NGUI event (slider change, tween end) fires. The method may be private.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    private MonoBehaviour m_target;
    private string m_strMethodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        m_target = target;
        m_strMethodName = methodName;
    }

    /// <summary>
    /// False when the target script is gone or no method is named.
    /// </summary>
    public bool isValid
    {
        get { return m_target != null && !string.IsNullOrEmpty(m_strMethodName); }
    }

    /// <summary>
    /// Calls the method. Returns false when there was nothing to call.
    /// </summary>
    public bool Execute()
    {
        if (!isValid)
            return false;

        MethodInfo mi = FindMethod(m_target.GetType(), m_strMethodName);
        if (mi == null)
        {
            Debug.LogError("Could not find method '" + m_strMethodName + "' on " + m_target.GetType());
            return false;
        }
        try
        {
            mi.Invoke(m_target, null);
        }
        catch (TargetInvocationException e)
        {
            // The callback's own exception is logged, as Unity logs one thrown by a script.
            Debug.LogException(e.InnerException ?? e);
        }
        return true;
    }

    // The parameterless instance method of that name, public or not, on the type or its bases.
    private static MethodInfo FindMethod(System.Type type, string name)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (System.Type t = type; t != null; t = t.BaseType)
        {
            MethodInfo mi = t.GetMethod(name, flags, null, System.Type.EmptyTypes, null);
            if (mi != null)
                return mi;
        }
        return null;
    }

    /// <summary>
    /// Calls every delegate of the list, in order.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        // A copy, so a callback that changes the list does not break the loop.
        List<EventDelegate> copy = new List<EventDelegate>(list);
        for (int i = 0; i < copy.Count; ++i)
        {
            if (copy[i] != null)
                copy[i].Execute();
        }
    }
}
