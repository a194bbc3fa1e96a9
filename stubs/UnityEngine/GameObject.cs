// Part of the stand-in for the Unity engine: a node of the scene holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for a scene node whose component list starts with its Transform; lookups skip
    /// destroyed components, and activation, component messages, SendMessage and Find go to
    /// EngineLoop and ScriptMessages. An object created while EngineLoop.s_iAssetBuildDepth is
    /// above zero is a template: it is not registered with EngineLoop and is never active in the
    /// hierarchy.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal List<Component> m_lisComponents = new List<Component>();
        internal Transform m_transform;
        internal bool m_bActiveSelf = true;
        // a template (a loaded prefab): never in the scene, gets no script messages
        internal bool m_bIsAsset;
        private int m_iLayer;
        private string m_strTag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_bIsAsset = EngineLoop.s_iAssetBuildDepth > 0;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_lisComponents.Add(m_transform);
            if (!m_bIsAsset)
            {
                EngineLoop.RegisterGameObject(this);
            }
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// This stub keeps any int as the layer, unlike Unity, which accepts only layers 0 to 31
        /// and logs an error for any other value.
        /// </summary>
        public int layer { get { return m_iLayer; } set { m_iLayer = value; } }
        /// <summary>
        /// This stub keeps any string as the tag, and CompareTag only compares strings, unlike
        /// Unity, which throws when the tag being set is not defined in the project's tag list.
        /// </summary>
        public string tag { get { return m_strTag; } set { m_strTag = value; } }
        public bool activeSelf { get { return m_bActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_bIsAsset || m_bDestroyed)
                {
                    return false;
                }
                for (Transform t = m_transform; t != null; t = t.m_parent)
                {
                    if (!t.m_gameObject.m_bActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        // Active by its own flag and its parents' (for templates too, which are never active in the scene).
        internal bool ActiveInTree
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                {
                    if (!t.m_gameObject.m_bActiveSelf)
                    {
                        return false;
                    }
                }
                return !m_bDestroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (m_bActiveSelf == value)
            {
                return;
            }
            bool bParentActive = m_transform.m_parent == null || m_transform.m_parent.m_gameObject.activeInHierarchy;
            m_bActiveSelf = value;
            if (m_bIsAsset || !bParentActive)
            {
                return;
            }
            if (value)
            {
                EngineLoop.ActivateTree(this);
            }
            else
            {
                EngineLoop.DeactivateTree(this);
            }
        }

        public bool CompareTag(string tag)
        {
            return m_strTag == tag;
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform) || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: cannot add a component of type " + componentType);
                return null;
            }
            Component c = AddComponentNoMessages(componentType);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && activeInHierarchy)
            {
                EngineLoop.AwakeAndEnable(mb);
            }
            return c;
        }

        internal Component AddComponentNoMessages(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            m_lisComponents.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !m_bIsAsset)
            {
                EngineLoop.RegisterBehaviour(mb);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_lisComponents)
            {
                if (c is T && !c.m_bDestroyed)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_lisComponents)
            {
                if (type.IsInstanceOfType(c) && !c.m_bDestroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> lis = new List<T>();
            CollectComponents(lis);
            return lis.ToArray();
        }

        internal void CollectComponents<T>(List<T> lis)
        {
            foreach (Component c in m_lisComponents)
            {
                if (c is T && !c.m_bDestroyed)
                {
                    lis.Add((T)(object)c);
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (Transform t in m_transform.AllInTree())
            {
                if (!includeInactive && !t.m_gameObject.ActiveInTree)
                {
                    continue;
                }
                T c = t.m_gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> lis = new List<T>();
            foreach (Transform t in m_transform.AllInTree())
            {
                if (!includeInactive && !t.m_gameObject.ActiveInTree)
                {
                    continue;
                }
                t.m_gameObject.CollectComponents(lis);
            }
            return lis.ToArray();
        }

        // ---- shortcut properties ----

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        // ---- messages ----

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool bFound = activeInHierarchy && ScriptMessages.SendToObject(this, methodName, value);
            if (!bFound && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // ---- finding ----

        public static GameObject Find(string name)
        {
            return EngineLoop.FindGameObject(name);
        }
    }
}
