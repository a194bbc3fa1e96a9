// Part of the stand-in for the Unity engine: the log, one line a message on standard output
// (prefixed by its level).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        private static readonly object s_lock = new object();

        private static void Write(string prefix, string message)
        {
            lock (s_lock)
            {
                Console.WriteLine("[" + prefix + "] " + (message ?? "Null").Replace("\r", "").Replace("\n", "\\n"));
            }
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            Write("Log", Text(message));
        }

        public static void LogWarning(object message)
        {
            Write("Warning", Text(message));
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            Write("Error", Text(message));
        }

        // One line: the exception, its message and where it was thrown (the first frames of its stack).
        public static void LogException(Exception exception)
        {
            string strWhere = "";
            if (exception.StackTrace != null)
            {
                string[] frames = exception.StackTrace.Replace("\r", "").Split('\n');
                List<string> lisFrames = new List<string>();
                foreach (string strFrame in frames)
                {
                    if (lisFrames.Count < 3 && strFrame.Trim().Length > 0 && !strFrame.Trim().StartsWith("at System.Reflection."))
                    {
                        lisFrames.Add(strFrame.Trim());
                    }
                }
                strWhere = " [" + string.Join(" | ", lisFrames) + "]";
            }
            Write("Exception", exception.GetType().FullName + ": " + exception.Message + strWhere);
        }
    }
}
