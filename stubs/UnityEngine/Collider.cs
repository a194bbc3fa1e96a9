// Part of the stand-in for the Unity engine: the base of the colliders that Physics.Raycast tests. Every collider made
// is remembered so that Physics can find the enabled colliders of active objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        private static readonly List<Collider> s_lisAll = new List<Collider>();

        internal bool m_bEnabled = true;

        public Collider()
        {
            lock (s_lisAll)
            {
                s_lisAll.Add(this);
            }
        }

        public bool enabled
        {
            get { return m_bEnabled; }
            set { m_bEnabled = value; }
        }

        // The world-space box around the collider.
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        // Each shape intersects the ray with itself; a ray that starts inside the shape does not hit it, as in Unity.
        internal virtual bool RaycastShape(Ray ray, float maxDistance, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        internal bool IsLive()
        {
            return this != null && m_bEnabled && gameObject != null && gameObject.activeInHierarchy;
        }

        // The enabled colliders of active objects; forgets destroyed ones.
        internal static List<Collider> LiveColliders()
        {
            List<Collider> lisLive = new List<Collider>();
            lock (s_lisAll)
            {
                s_lisAll.RemoveAll(c => c == null);
                foreach (Collider collider in s_lisAll)
                {
                    if (collider.IsLive())
                    {
                        lisLive.Add(collider);
                    }
                }
            }
            return lisLive;
        }
    }
}
