/*
 * Wraps one log entry coming from Android as an ILogEntry. Its fields are copied out of a Java
 * object once, at construction, so later reads need no JNI calls.
 */
using System;
using UnityEngine;

namespace ValbeTec
{
    public class AndroidLogEntry : ILogEntry
    {
        public readonly DateTimeOffset timestamp;
        public readonly LogLevel logLevel;
        public readonly string tag;
        public readonly string message;
        public readonly string stackTrace;

        public AndroidLogEntry(AndroidJavaObject androidLogEntry)         {
            // The time is when this wrapper is built, not when the Android side logged the entry.
            timestamp  = DateTimeOffset.Now;
            // The Java int is cast straight to LogLevel with no range check.
            logLevel   = (LogLevel)androidLogEntry.Get<int>("logLevel");
            tag        = androidLogEntry.Get<string>("tag");
            message    = androidLogEntry.Get<string>("message");
            stackTrace = androidLogEntry.Get<string>("stackTrace");
        }

        public string       Origin     { get { return "Android"; } }
        public DateTimeOffset TimeStamp { get { return timestamp; } }
        public LogLevel     LogLevel   { get { return logLevel; } }
        public string       Tag        { get { return tag; } }
        public string       Message    { get { return message; } }
        public string       StackTrace { get { return stackTrace; } }

        public override string ToString()
        {
            return string.Format ("[ValbeTec] LogEntryAndroid={{LogLevel={0}, Tag={1}, Message={2},\n  StackTrace={3}", LogLevel, Tag, Message, StackTrace);
        }
    }
}
