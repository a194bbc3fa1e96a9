// Part of the stand-in for the Unity engine: a data object not attached to a GameObject
// (loaded from a .asset file by Resources, or made by CreateInstance; Awake and OnEnable run when made).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type))
            {
                Debug.LogError("CreateInstance: " + type + " is not a ScriptableObject class");
                return null;
            }
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            ScriptMessages.Call(so, "Awake");
            ScriptMessages.Call(so, "OnEnable");
            return so;
        }
    }
}
