// Part of the stand-in for the Unity engine: a component that can be enabled and disabled.
using System;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_bEnabled = true;

        public bool enabled
        {
            get { return m_bEnabled; }
            set
            {
                if (m_bEnabled == value)
                {
                    return;
                }
                m_bEnabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null)
                {
                    EngineLoop.OnEnabledChanged(mb);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_bEnabled && m_gameObject != null && m_gameObject.activeInHierarchy; }
        }
    }
}
