/*
 * Provides an instance-based logging API shaped like Unity's: every public method passes a LogType
 * to the private log, which builds a UnityLogEntry with this instance's tag and hands it to
 * UnityLogManager.Log. Overloads taking a UnityEngine.Object context ignore it and produce the
 * same entry as the plain form. A stack trace is captured only when
 * UnityLogManager.ProvidesStackTrace is set. The serializer may replace the tag with a bracketed
 * prefix found in the message.
 */
using System.Diagnostics;
using UnityEngine;

namespace ValbeTec
{
    /// <summary>
    /// Tagged logger. Every call checks the manager's Active flag, then this instance's enabled
    /// flag, then the severity filter, and only then builds an entry. Active is on from the start
    /// and switched by the collector service.
    /// </summary>
    public class UnityLogger
    {
#region fields
        protected string tag = string.Empty;
        /// <summary>
        /// Frames skipped when capturing a trace: with 2, the private log and the public Log*
        /// method are dropped so the trace starts at the caller; a wrapper adding its own frame
        /// needs one more.
        /// </summary>
        protected int stackTraceSkipFrameCount = 2;
        protected bool enabled = true;
        /// <summary>
        /// Lowest severity let through; suppressed orders the types Log, Warning, Assert, Error,
        /// Exception.
        /// </summary>
        protected UnityEngine.LogType filteredLogType = UnityEngine.LogType.Log;
#endregion

        /// <summary>
        /// The defaults give an untagged logger whose traces begin at the caller of a Log* method.
        /// </summary>
        public UnityLogger(string tag = "", int stackTraceSkipFrameCount = 2) {
            this.tag = tag;
            this.stackTraceSkipFrameCount = stackTraceSkipFrameCount;
        }

#region self accessor (logger)
        public UnityLogger logger { get { return this; } }
#endregion

#region accessors (logger.tag etc)
        /// <summary>
        /// Each entry takes the tag when log runs, so a change affects only later calls.
        /// </summary>
        public string Tag {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Read each time a trace is taken, so a change applies from the next call.
        /// </summary>
        public int StackTraceSkipFrameCount {
            get { return stackTraceSkipFrameCount; }
            set { stackTraceSkipFrameCount = value; }
        }
#endregion

#region logging (logger.Log etc)
        /// <summary>
        /// Turning this off silences only this instance; other loggers and the manager are
        /// unaffected.
        /// </summary>
        public bool logEnabled {
            get { return enabled; }
            set { enabled = value; }
        }

        public UnityEngine.LogType filterLogType {
            get { return filteredLogType; }
            set { filteredLogType = value; }
        }

        /// <summary>
        /// Conditional removes the whole call, including evaluation of its arguments, wherever
        /// ENABLE_VALBETEC is not defined when the calling code is compiled.
        /// </summary>
        [Conditional("ENABLE_VALBETEC")]
        public void Log(object message) {
            if (!UnityLogManager.Active) return;
            if (!enabled) return;
            if (suppressed(LogType.Log)) return;
            log(LogType.Log, message);
        }

        [Conditional("ENABLE_VALBETEC")]
        public void Log(object message, UnityEngine.Object context) {
            if (!UnityLogManager.Active) return;
            if (!enabled) return;
            if (suppressed(LogType.Log)) return;
            log(LogType.Log, message);
        }

        [Conditional("ENABLE_VALBETEC")]
        public void LogAssertion(object message) {
            if (!UnityLogManager.Active) return;
            if (!enabled) return;
            if (suppressed(LogType.Assert)) return;
            log(LogType.Assert, message);
        }

        [Conditional("ENABLE_VALBETEC")]
        public void LogAssertion(object message, UnityEngine.Object context) {
            if (!UnityLogManager.Active) return;
            if (!enabled) return;
            if (suppressed(LogType.Assert)) return;
            log(LogType.Assert, message);
        }

        [Conditional("ENABLE_VALBETEC")]
        public void LogAssertionFormat(UnityEngine.Object context, string format, params object[] args) {
            if (!UnityLogManager.Active) return;
            if (!enabled) return;
            if (suppressed(LogType.Assert)) return;
            // string.Format runs only after the gates pass, so a suppressed call skips formatting,
            // though its arguments were already evaluated; a malformed format throws
            // FormatException here.
            log(LogType.Assert, string.Format(format, args));
        }

        [Conditional("ENABLE_VALBETEC")]
        public void LogAssertionFormat(string format, params object[] args) {
            if (!UnityLogManager.Active) return;
            if (!enabled) return;
            if (suppressed(LogType.Assert)) return;
            log(LogType.Assert, string.Format(format, args));
        }

        [Conditional("ENABLE_VALBETEC")]
        public void LogError(object message) {
            if (!UnityLogManager.Active) return;
            if (!enabled) return;
            if (suppressed(LogType.Error)) return;
            log(LogType.Error, message);
        }

        [Conditional("ENABLE_VALBETEC")]
        public void LogError(object message, UnityEngine.Object context) {
            if (!UnityLogManager.Active) return;
            if (!enabled) return;
            if (suppressed(LogType.Error)) return;
            log(LogType.Error, message);
        }

        [Conditional("ENABLE_VALBETEC")]
        public void LogErrorFormat(string format, params object[] args) {
            if (!UnityLogManager.Active) return;
            if (!enabled) return;
            if (suppressed(LogType.Error)) return;
            log(LogType.Error, string.Format(format, args));
        }

        [Conditional("ENABLE_VALBETEC")]
        public void LogErrorFormat(UnityEngine.Object context, string format, params object[] args) {
            if (!UnityLogManager.Active) return;
            if (!enabled) return;
            if (suppressed(LogType.Error)) return;
            log(LogType.Error, string.Format(format, args));
        }

        [Conditional("ENABLE_VALBETEC")]
        public void LogException(System.Exception exception) {
            if (!UnityLogManager.Active) return;
            if (!enabled) return;
            if (suppressed(LogType.Exception)) return;
            // The exception object itself is passed as the message, and UnityLogEntry receives it
            // unchanged.
            log(LogType.Exception, exception);
        }

        [Conditional("ENABLE_VALBETEC")]
        public void LogException(System.Exception exception, UnityEngine.Object context) {
            if (!UnityLogManager.Active) return;
            if (!enabled) return;
            if (suppressed(LogType.Exception)) return;
            log(LogType.Exception, exception);
        }

        [Conditional("ENABLE_VALBETEC")]
        public void LogFormat(string format, params object[] args) {
            if (!UnityLogManager.Active) return;
            if (!enabled) return;
            if (suppressed(LogType.Log)) return;
            log(LogType.Log, string.Format(format, args));
        }

        [Conditional("ENABLE_VALBETEC")]
        public void LogFormat(UnityEngine.Object context, string format, params object[] args) {
            if (!UnityLogManager.Active) return;
            if (!enabled) return;
            if (suppressed(LogType.Log)) return;
            log(LogType.Log, string.Format(format, args));
        }

        [Conditional("ENABLE_VALBETEC")]
        public void LogWarning(object message) {
            if (!UnityLogManager.Active) return;
            if (!enabled) return;
            if (suppressed(LogType.Warning)) return;
            log(LogType.Warning, message);
        }

        [Conditional("ENABLE_VALBETEC")]
        public void LogWarning(object message, UnityEngine.Object context) {
            if (!UnityLogManager.Active) return;
            if (!enabled) return;
            if (suppressed(LogType.Warning)) return;
            log(LogType.Warning, message);
        }

        [Conditional("ENABLE_VALBETEC")]
        public void LogWarningFormat(string format, params object[] args) {
            if (!UnityLogManager.Active) return;
            if (!enabled) return;
            if (suppressed(LogType.Warning)) return;
            log(LogType.Warning, string.Format(format, args));
        }

        [Conditional("ENABLE_VALBETEC")]
        public void LogWarningFormat(UnityEngine.Object context, string format, params object[] args) {
            if (!UnityLogManager.Active) return;
            if (!enabled) return;
            if (suppressed(LogType.Warning)) return;
            log(LogType.Warning, string.Format(format, args));
        }
#endregion

#region Unity debug log func (piping core)
        private void log(LogType logType, object message) {
            string stackTrace;
            if (UnityLogManager.ProvidesStackTrace) {
                // true asks for file and line information where available; the trace becomes a
                // string at once, so the entry holds text rather than frames.
                var trace = new System.Diagnostics.StackTrace(stackTraceSkipFrameCount, true);
                stackTrace = trace.ToString();
            }
            else {
                // Without a trace the entry gets an empty string rather than null.
                stackTrace = string.Empty;
            }
            var entry = new UnityLogEntry(logType, tag, message, stackTrace);
            UnityLogManager.Log(entry);
        }

        /// <summary>
        /// Builds an entry with a caller-supplied trace, bypassing capture and the
        /// ProvidesStackTrace check.
        /// </summary>
        private void log(LogType logType, object message, string stackTrace) {
            var entry = new UnityLogEntry(logType, tag, message, stackTrace);
            UnityLogManager.Log(entry);
        }

        /// <summary>
        /// Returns true when a call should be dropped: filter Warning blocks only Log; Assert
        /// blocks Log and Warning; Error lets only Error and Exception through, so Assert is
        /// blocked; Exception passes only Exception; any other filter value blocks nothing.
        /// </summary>
        private bool suppressed(LogType logType) {
            switch (filteredLogType) {
                case LogType.Log:
                    // NOTE: Log level filter includes all log level
                    return false;
                case LogType.Warning:
                    // NOTE: Warning level filter excludes only log level
                    return logType == LogType.Log;
                case LogType.Assert:
                    switch (logType) {
                        case LogType.Warning:
                        case LogType.Log:
                            return true;
                        default:
                            return false;
                    }
                case LogType.Error:
                    switch (logType) {
                        case LogType.Error:
                        case LogType.Exception:
                            // NOTE: Error level filter includes error and exception
                            return false;
                        default:
                            return true;
                    }
                case LogType.Exception:
                    return logType != LogType.Exception;
                default:
                    return false;
            }
        }
#endregion
    }
}
