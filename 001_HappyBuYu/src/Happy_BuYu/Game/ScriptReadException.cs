/*
 * Exception that carries only a message and adds nothing to ApplicationException.
 */
using System;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// 钓鱼脚本异常
    /// </summary>
    public class ScriptReadException : System.ApplicationException
    {
        public ScriptReadException(string message) :
            base(message)
        {
        }

    }
}
