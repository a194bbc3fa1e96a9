// Part of the stand-in for the Unity engine: position, rotation, scale and the parent/children tree
// (world = parent world * local translation * rotation * scale).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal List<Transform> m_lisChildren = new List<Transform>();
        private Vector3 m_v3LocalPosition = Vector3.zero;
        private Quaternion m_qLocalRotation = Quaternion.identity;
        private Vector3 m_v3LocalScale = Vector3.one;

        internal Transform()
        {
        }

        // ---- local values ----

        public Vector3 localPosition
        {
            get { return m_v3LocalPosition; }
            set { m_v3LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_qLocalRotation; }
            set { m_qLocalRotation = Quaternion.Normalize(value); }
        }

        public Vector3 localScale
        {
            get { return m_v3LocalScale; }
            set { m_v3LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_qLocalRotation.eulerAngles; }
            set { m_qLocalRotation = Quaternion.Euler(value); }
        }

        // ---- world values ----

        public Vector3 position
        {
            get { return m_parent == null ? m_v3LocalPosition : m_parent.TransformPoint(m_v3LocalPosition); }
            set { m_v3LocalPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_qLocalRotation : m_parent.rotation * m_qLocalRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            // Multiplies the local scales up the chain and ignores rotation, while Unity takes the
            // lossy scale from the world matrix, so the two differ under a parent that is both
            // rotated and scaled unevenly.
            get { return m_parent == null ? m_v3LocalScale : Vector3.Scale(m_parent.lossyScale, m_v3LocalScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = m_v3LocalPosition + m_qLocalRotation * Vector3.Scale(m_v3LocalScale, position);
            return m_parent == null ? p : m_parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = m_parent == null ? position : m_parent.InverseTransformPoint(position);
            p = Quaternion.Inverse(m_qLocalRotation) * (p - m_v3LocalPosition);
            return new Vector3(SafeDiv(p.x, m_v3LocalScale.x), SafeDiv(p.y, m_v3LocalScale.y), SafeDiv(p.z, m_v3LocalScale.z));
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        private static float SafeDiv(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        // ---- moving ----

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.World)
            {
                position += translation;
            }
            else
            {
                position += TransformDirection(translation);
            }
        }

        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self)
            {
                localRotation = m_qLocalRotation * q;
            }
            else
            {
                rotation = q * rotation;
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 1E-12f)
            {
                rotation = Quaternion.LookRotation(dir, worldUp);
            }
        }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == m_parent)
            {
                return;
            }
            for (Transform t = parent; t != null; t = t.m_parent)
            {
                if (t == this)
                {
                    Debug.LogError("SetParent: a transform can't be the child of its own child");
                    return;
                }
            }
            Vector3 v3Pos = position;
            Quaternion qRot = rotation;
            Vector3 v3Scale = lossyScale;
            bool bWasActive = m_gameObject.activeInHierarchy;
            if (m_parent != null)
            {
                m_parent.m_lisChildren.Remove(this);
            }
            m_parent = parent;
            if (parent != null)
            {
                parent.m_lisChildren.Add(this);
            }
            if (worldPositionStays)
            {
                position = v3Pos;
                rotation = qRot;
                Vector3 v3ParentScale = parent == null ? Vector3.one : parent.lossyScale;
                m_v3LocalScale = new Vector3(SafeDiv(v3Scale.x, v3ParentScale.x), SafeDiv(v3Scale.y, v3ParentScale.y), SafeDiv(v3Scale.z, v3ParentScale.z));
            }
            EngineLoop.OnParentChanged(m_gameObject, bWasActive);
        }

        public int childCount
        {
            get { return m_lisChildren.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index outside 0 to childCount - 1 throws the list's ArgumentOutOfRangeException
            // here, while Unity throws a UnityException saying the child is out of bounds.
            return m_lisChildren[index];
        }

        public Transform Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            Transform t = this;
            foreach (string strPart in name.Split('/'))
            {
                if (strPart.Length == 0)
                {
                    continue;
                }
                Transform found = null;
                foreach (Transform child in t.m_lisChildren)
                {
                    if (child.m_gameObject.name == strPart && !child.m_bDestroyed)
                    {
                        found = child;
                        break;
                    }
                }
                if (found == null)
                {
                    return null;
                }
                t = found;
            }
            return t;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public IEnumerator GetEnumerator()
        {
            // Walks a copy of the children taken at this call, so reparenting or removing children
            // inside a foreach still visits each one, while Unity's enumerator reads the live
            // children by index and skips some in that case.
            return new List<Transform>(m_lisChildren).GetEnumerator();
        }

        // this transform and all below it, depth first, parents before children
        internal List<Transform> AllInTree()
        {
            List<Transform> lis = new List<Transform>();
            CollectTree(lis);
            return lis;
        }

        private void CollectTree(List<Transform> lis)
        {
            lis.Add(this);
            foreach (Transform child in m_lisChildren)
            {
                child.CollectTree(lis);
            }
        }
    }
}
