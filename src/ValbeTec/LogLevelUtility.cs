/*
 * Converts between Unity's LogType and the library's LogLevel in both directions, so entries can
 * carry a LogLevel while Unity-facing code keeps LogType.
 */
using UnityEngine;

namespace ValbeTec
{
    public static class LogLevelUtility
    {
        /// <summary>
        /// LogType.Log, and any value not listed, becomes Debug; the other four types map to the
        /// level of the same name.
        /// </summary>
        public static LogLevel FromLogType(LogType logType) {
            switch (logType) {
                case LogType.Error:
                    return LogLevel.Error;
                case LogType.Assert:
                    return LogLevel.Assert;
                case LogType.Exception:
                    return LogLevel.Exception;
                case LogType.Warning:
                    return LogLevel.Warning;
                default:
                    return LogLevel.Debug;
            }
        }

        /// <summary>
        /// Debug and any unlisted level become LogType.Log, so Log converted to Debug and back
        /// gives Log again.
        /// </summary>
        public static LogType ToLogType(LogLevel logLevel) {
            switch (logLevel) {
                case LogLevel.Error:
                    return LogType.Error;
                case LogLevel.Assert:
                    return LogType.Assert;
                case LogLevel.Exception:
                    return LogType.Exception;
                case LogLevel.Warning:
                    return LogType.Warning;
                case LogLevel.Debug:
                default:
                    return LogType.Log;
            }
        }
    }
}
