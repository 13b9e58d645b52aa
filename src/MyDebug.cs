/*
 * Wraps UnityEngine.Debug. Log and LogWarning print only while logging is on, whereas errors and
 * exceptions always print.
 */
using System;

namespace MyDebug
{
    /// <summary>
    /// 日志输出, 转给UnityEngine.Debug
    /// </summary>
    public static class Debug
    {
        public static bool isDebugBuild
        {
            get { return UnityEngine.Debug.isDebugBuild; }
        }

        static bool logOn
        {
            // Checking Exist first avoids creating a LogManager just to log. Without a LogManager,
            // logging counts as on.
            get { return !LogManager.Exist() || LogManager.inst.logOn; }
        }

        public static void Log(object message)
        {
            if (logOn) UnityEngine.Debug.Log(message);
        }

        public static void LogWarning(object message)
        {
            if (logOn) UnityEngine.Debug.LogWarning(message);
        }

        public static void LogError(object message)
        {
            UnityEngine.Debug.LogError(message);
        }

        public static void LogException(Exception exception)
        {
            UnityEngine.Debug.LogException(exception);
        }
    }
}
