using System;

namespace ValbeTec
{
    /// <summary>
    /// Stand-in for the switches of the native (Android) log side: whether native entries are
    /// collected and carry stack traces, and whether the system log stays on. The native log bridge
    /// that would collect the entries is not part of this build, so nothing raises OnLog: the
    /// switches are only kept.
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
