using System;
using UnityEngine;

namespace ValbeTec
{
    /// <summary>
    /// Where every UnityLogger entry goes: it is written to the Unity console as "[tag] message"
    /// and handed to the OnLog handlers (the collectors). While Active is false, UnityLoggers log
    /// nothing.
    /// </summary>
    public static class UnityLogManager
    {
        private static bool active = true;

        public static bool Active
        {
            get { return active; }
            set { active = value; }
        }

        /// <summary>
        /// Whether UnityLoggers capture a stack trace for each entry.
        /// </summary>
        public static bool ProvidesStackTrace { get; set; }

        public static event Action<ILogEntry> OnLog;

        public static void Log(ILogEntry entry)
        {
            var message = string.IsNullOrEmpty(entry.Tag) ? entry.Message : string.Format("[{0}] {1}", entry.Tag, entry.Message);
            switch (LogLevelUtility.ToLogType(entry.LogLevel))
            {
                case LogType.Error:
                case LogType.Assert:
                case LogType.Exception:
                    UnityEngine.Debug.LogError(message);
                    break;
                case LogType.Warning:
                    UnityEngine.Debug.LogWarning(message);
                    break;
                default:
                    UnityEngine.Debug.Log(message);
                    break;
            }
            var onLog = OnLog;
            if (onLog != null)
            {
                onLog(entry);
            }
        }
    }
}
