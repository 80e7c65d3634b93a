/*
 * Captures one Unity log callback as an ILogEntry. All four constructors reach the first one,
 * filling in the current time and an empty tag when these are not given. LogLevel and StackTrace
 * are derived on every read, through LogLevelUtility and StackTraceUnity, from the raw LogType and
 * trace kept in the fields.
 */
using System;
using UnityEngine;

namespace ValbeTec
{
    public class UnityLogEntry : ILogEntry
    {
        public readonly DateTimeOffset timestamp;
        public readonly LogType        logType;
        public readonly string         tag;
        public readonly string         message;
        public readonly string         stackTrace;
        public UnityLogEntry(DateTimeOffset time, LogType logType, string tag, object message, string stackTrace)         {
            this.timestamp = time;
            this.logType   = logType;
            this.tag       = tag;
            // A null message becomes an empty string; anything else is stored through its ToString
            // at construction.
            if (message == null) {
                this.message = string.Empty;
            } else {
                this.message = message.ToString ();
            }
            this.stackTrace = stackTrace;
        }
        public UnityLogEntry(DateTimeOffset time, LogType logType, object message, string stackTrace) : this(time, logType, string.Empty, message, stackTrace) {}
        public UnityLogEntry(LogType logType, string tag, object message, string stackTrace) : this(DateTimeOffset.Now, logType, tag, message, stackTrace) {}
        public UnityLogEntry(LogType logType, object message, string stackTrace) : this(DateTimeOffset.Now, logType, string.Empty, message, stackTrace) {}
        
        public string       Origin     { get { return "Unity"; } }
        public DateTimeOffset TimeStamp { get { return timestamp; } }
        public LogLevel     LogLevel   { get { return LogLevelUtility.FromLogType(logType); } }
        public string       Tag        { get { return tag; } }
        public string       Message    { get { return message; } }
        /// <summary>
        /// Normalized on each read; the field and ToString keep the raw trace.
        /// </summary>
        public string       StackTrace { get { return StackTraceUnity.Normalize(stackTrace); } }

        /// <summary>
        /// Shows logType, message and the raw trace, but leaves out the tag and the time.
        /// </summary>
        public override string ToString()
        {
            return string.Format ("[ValbeTec] LogEntryUnity={{LogType={0}, Message={1},\n  StackTrace={2}", logType, message, stackTrace);
        }
    }
}
