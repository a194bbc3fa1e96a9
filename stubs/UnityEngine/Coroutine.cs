// Part of the stand-in for the Unity engine: a running coroutine, stepped by the EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A coroutine is kept as a stack of enumerators. Step runs the top one: when it yields an
    /// enumerator, that is pushed; when it ends, it is popped; anything else becomes what it waits
    /// for. EngineLoop calls Step again once IsReady says the wait is over. A coroutine waiting on
    /// a child is put on the child's waiter list, and Finish steps those waiters at once if they
    /// still wait on it and their object is still active.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal string m_strMethodName;
        internal Stack<IEnumerator> m_stkRoutines = new Stack<IEnumerator>();
        internal bool m_bDone;
        // what the top routine waits for: null (next frame), WaitForSeconds, WaitForEndOfFrame, a Coroutine, WWW, AsyncOperation
        internal object m_oWaitFor;
        internal float m_fResumeTime;
        internal int m_iYieldFrame;
        internal List<Coroutine> m_lisWaiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_owner = owner;
            m_strMethodName = methodName;
            m_stkRoutines.Push(routine);
        }

        // Runs the routine until it yields something to wait for, or ends.
        internal void Step()
        {
            if (m_bDone)
            {
                return;
            }
            m_oWaitFor = null;
            while (m_stkRoutines.Count > 0)
            {
                IEnumerator top = m_stkRoutines.Peek();
                bool bMore;
                try
                {
                    bMore = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish();
                    return;
                }
                if (m_bDone)
                {
                    // stopped by the routine itself (StopCoroutine, its object destroyed)
                    return;
                }
                if (!bMore)
                {
                    m_stkRoutines.Pop();
                    continue;
                }
                object current = top.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null)
                {
                    m_stkRoutines.Push(nested);
                    continue;
                }
                Coroutine child = current as Coroutine;
                if (child != null)
                {
                    if (child.m_bDone)
                    {
                        continue;
                    }
                    child.m_lisWaiters.Add(this);
                }
                WaitForSeconds wait = current as WaitForSeconds;
                if (wait != null)
                {
                    m_fResumeTime = Time.time + wait.m_fSeconds;
                }
                m_oWaitFor = current;
                m_iYieldFrame = Time.frameCount;
                return;
            }
            Finish();
        }

        internal void Stop()
        {
            m_stkRoutines.Clear();
            m_bDone = true;
            m_lisWaiters.Clear();
        }

        private void Finish()
        {
            m_stkRoutines.Clear();
            m_bDone = true;
            List<Coroutine> lisWaiters = new List<Coroutine>(m_lisWaiters);
            m_lisWaiters.Clear();
            foreach (Coroutine waiter in lisWaiters)
            {
                if (!waiter.m_bDone && waiter.m_oWaitFor == this && waiter.OwnerRunning)
                {
                    waiter.Step();
                }
            }
        }

        internal bool OwnerRunning
        {
            get { return m_owner != null && m_owner.m_gameObject != null && m_owner.m_gameObject.activeInHierarchy; }
        }

        // Whether the wait is over in the coroutine phase of the frame (not the end-of-frame phase).
        internal bool IsReady()
        {
            object w = m_oWaitFor;
            if (w == null)
            {
                return m_iYieldFrame < Time.frameCount;
            }
            if (w is WaitForSeconds)
            {
                return Time.time >= m_fResumeTime;
            }
            if (w is WaitForEndOfFrame)
            {
                return false;
            }
            Coroutine child = w as Coroutine;
            if (child != null)
            {
                return child.m_bDone;
            }
            WWW www = w as WWW;
            if (www != null)
            {
                return www.isDone;
            }
            AsyncOperation op = w as AsyncOperation;
            if (op != null)
            {
                return op.isDone;
            }
            return m_iYieldFrame < Time.frameCount;
        }
    }
}
