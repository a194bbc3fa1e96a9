// Part of the stand-in for the Unity engine: script methods found by name, as Unity finds them
// (any visibility, in the script's class or a base class), called with the exceptions logged.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class ScriptMessages
    {
        private const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static Dictionary<Type, Dictionary<string, MethodInfo>> s_dicCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        // A method of that name taking no argument or one; null if none.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            lock (s_dicCache)
            {
                Dictionary<string, MethodInfo> dic;
                if (!s_dicCache.TryGetValue(type, out dic))
                {
                    dic = new Dictionary<string, MethodInfo>();
                    s_dicCache[type] = dic;
                }
                MethodInfo mi;
                if (dic.TryGetValue(name, out mi))
                {
                    return mi;
                }
                mi = null;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(FLAGS))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
                        {
                            if (mi == null || m.GetParameters().Length < mi.GetParameters().Length)
                            {
                                mi = m;
                            }
                        }
                    }
                    if (mi != null)
                    {
                        break;
                    }
                }
                dic[name] = mi;
                return mi;
            }
        }

        // Calls the method if the target has it; true if it has. Exceptions are logged.
        internal static bool Call(object target, string name, object arg, out object result)
        {
            result = null;
            MethodInfo mi = FindMethod(target.GetType(), name);
            if (mi == null)
            {
                return false;
            }
            ParameterInfo[] pars = mi.GetParameters();
            object[] args = null;
            if (pars.Length == 1)
            {
                object value = arg;
                Type pt = pars[0].ParameterType;
                if (value == null && pt.IsValueType)
                {
                    value = Activator.CreateInstance(pt);
                }
                else if (value != null && !pt.IsInstanceOfType(value))
                {
                    Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": the parameter does not match");
                    return true;
                }
                args = new object[] { value };
            }
            try
            {
                result = mi.Invoke(mi.IsStatic ? null : target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        internal static bool Call(object target, string name, object arg)
        {
            object result;
            return Call(target, name, arg, out result);
        }

        internal static bool Call(object target, string name)
        {
            object result;
            return Call(target, name, null, out result);
        }

        // SendMessage to every script on one object (disabled scripts too, as Unity does).
        internal static bool SendToObject(GameObject go, string name, object arg)
        {
            bool bFound = false;
            foreach (Component c in go.m_lisComponents.ToArray())
            {
                if (c is MonoBehaviour && !c.m_bDestroyed)
                {
                    bFound |= Call(c, name, arg);
                }
            }
            return bFound;
        }
    }
}
