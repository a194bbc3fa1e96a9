// Part of the stand-in for the Unity engine: the log, one line a message on standard output
// (prefixed by its level), also handed to Application's log callback.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        private static readonly object s_lock = new object();

        private static void Write(LogType type, string prefix, string message, string stackTrace)
        {
            lock (s_lock)
            {
                Console.WriteLine("[" + prefix + "] " + (message ?? "Null").Replace("\r", "").Replace("\n", "\\n"));
            }
            Application.LogCallback cb = Application.s_logCallback;
            if (cb != null)
            {
                try
                {
                    cb(message, stackTrace ?? "", type);
                }
                catch (Exception e)
                {
                    lock (s_lock)
                    {
                        Console.WriteLine("[Exception] log callback: " + e.Message);
                    }
                }
            }
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            Write(LogType.Log, "Log", Text(message), null);
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, "Warning", Text(message), null);
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, "Error", Text(message), null);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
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
            Write(LogType.Exception, "Exception", exception.GetType().FullName + ": " + exception.Message + strWhere, exception.StackTrace);
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            LogWarning(string.Format(format, args));
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        public static void Assert(bool condition)
        {
            if (!condition)
            {
                Write(LogType.Assert, "Assert", "Assertion failed", null);
            }
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
            {
                Write(LogType.Assert, "Assert", Text(message), null);
            }
        }

        // Nothing is drawn.
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }
    }
}
