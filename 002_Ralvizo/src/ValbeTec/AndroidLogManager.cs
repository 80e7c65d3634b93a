using System;

namespace ValbeTec
{
    /// <summary>
    /// Switches of the native (Android) log side: whether native entries are collected and carry
    /// stack traces, and whether the system log stays on. Collected entries go to OnLog.
    /// </summary>
    public static class AndroidLogManager
    {
        public static bool Active { get; set; }

        public static bool ProvidesStackTrace { get; set; }

        private static bool systemLogEnabled = true;

        public static event Action<ILogEntry> OnLog;

        public static void EnableSystemLog(bool enable)
        {
            systemLogEnabled = enable;
        }
    }
}
