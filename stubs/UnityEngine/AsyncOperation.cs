// Part of the stand-in for the Unity engine: an operation a coroutine can wait for.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_bDone;

        public bool isDone
        {
            get { return m_bDone; }
        }
    }
}
