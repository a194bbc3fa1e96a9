// Part of the stand-in for the Unity engine: the base of every engine object, with Unity's null
// (a destroyed object compares equal to null), Instantiate and Destroy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Gives destroyed objects Unity's null, so they compare equal to null and test false, while
    /// the hash stays the instance id; Instantiate and Destroy are handed on to the ObjectCloner
    /// and the EngineLoop.
    /// </summary>
    public class Object
    {
        private static int s_iNextInstanceId = 0;

        private int m_iInstanceId;
        private string m_strName = "";
        internal bool m_bDestroyed;

        public Object()
        {
            m_iInstanceId = System.Threading.Interlocked.Increment(ref s_iNextInstanceId);
        }

        public virtual string name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        public int GetInstanceID()
        {
            return m_iInstanceId;
        }

        // A shallow copy with its own instance id (for art and other plain assets).
        internal Object CloneShallow()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_iInstanceId = System.Threading.Interlocked.Increment(ref s_iNextInstanceId);
            copy.m_bDestroyed = false;
            return copy;
        }

        // For an object made without running its constructor (an art placeholder).
        internal void InitUninitialized()
        {
            m_iInstanceId = System.Threading.Interlocked.Increment(ref s_iNextInstanceId);
            m_strName = "";
        }

        // ---- Unity's null ----

        public static bool operator ==(Object x, Object y)
        {
            bool bXNull = ReferenceEquals(x, null) || x.m_bDestroyed;
            bool bYNull = ReferenceEquals(y, null) || y.m_bDestroyed;
            if (bXNull || bYNull)
            {
                return bXNull && bYNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null) && !exists.m_bDestroyed;
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (ReferenceEquals(o, null) && other != null)
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return m_iInstanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            if (ReferenceEquals(original, null) || original.m_bDestroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            return ObjectCloner.Clone(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            if (ReferenceEquals(original, null) || original.m_bDestroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            return ObjectCloner.Clone(original, true, position, rotation);
        }

        // ---- Destroy ----

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.m_bDestroyed)
            {
                return;
            }
            EngineLoop.AddDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            EngineLoop.DestroyNow(obj);
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj, 0f);
        }

        // ---- finding ----
    }
}
