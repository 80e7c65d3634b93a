/*
 * Writes one log entry as a single newline-terminated JSON object, for the Fluentd gateway to send
 * as one datagram. Serialize writes two numeric times, then every fixed parameter as a top-level
 * member, then a nested "entry" object with formatted time, origin, level name, tag, message and
 * stack trace. Every string goes through serializeString. Nothing is flushed here; the caller
 * flushes before reading the stream.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;

namespace ValbeTec.Service.Fluentd
{
    public static class FluentdEventSerializer
    {
        public static void Serialize(StreamWriter writer, IDictionary<string, string> fixedParams, ILogEntry logEntry) {
            writer.Write("{\"time\":");
            // The tick difference from LogTime.EpocTicks divided by 10^7 gives seconds; "time"
            // keeps the whole part and "timestamp" the raw ticks, e.g. 15,000,000 ticks give time
            // 1 and timestamp 15000000.
            var relUtcTime = (double)(logEntry.TimeStamp.UtcTicks - LogTime.EpocTicks) / 10000000;
            writer.Write(((int)relUtcTime).ToString(string.Empty));
            writer.Write(",\"timestamp\":");
            writer.Write((logEntry.TimeStamp.UtcTicks - LogTime.EpocTicks).ToString());

            writer.Write(',');

            // Each pair ends with a comma because "entry" always follows; an empty dictionary
            // writes nothing.
            foreach (var key in fixedParams.Keys) {
                serializeString(writer, key);
                writer.Write(':');
                serializeString(writer, fixedParams[key]);
                writer.Write(',');
            }

            writer.Write("\"entry\":{");
            writer.Write("\"time\":");
            serializeDateTime(writer, logEntry.TimeStamp);
            writer.Write(",\"origin\":");
            serializeString(writer, logEntry.Origin ?? string.Empty);
            writer.Write(",\"level\":");
            serializeString(writer, Enum.GetName(typeof(LogLevel), logEntry.LogLevel));

            var logMessage = logEntry.Message ?? string.Empty;

            string tag;
            // A leading bracket prefix overrides the entry's Tag: "[Net] up" finds "] " at index
            // 4, within the limit of 20, giving tag "Net" and message "up"; a prefix closing past
            // index 20 stays in the message.
            if (logMessage.StartsWith("[")) {
                var bracketPos = logMessage.IndexOf("] ");
                if (0 <= bracketPos && bracketPos <= 20) {
                    tag = logMessage.Substring(1, bracketPos - 1);
                    logMessage = logMessage.Substring(bracketPos + 2);
                }
                else {
                    tag = logEntry.Tag ?? string.Empty;
                }
            }
            else {
                tag = logEntry.Tag ?? string.Empty;
            }
            writer.Write(",\"tag\":");
            serializeString(writer, tag);
            writer.Write(",\"message\":");
            serializeString(writer, logMessage);
            writer.Write(",\"stacktrace\":");
            serializeString(writer, logEntry.StackTrace ?? string.Empty);
            writer.Write("}}\n");
        }

        /// <summary>
        /// DateTimeOffset.Ticks counts clock time in the value's own offset, so the text shows that
        /// wall time to the millisecond with no offset.
        /// </summary>
        private static void serializeDateTime(StreamWriter writer, DateTimeOffset timeStamp) {
            var dateTime = new DateTime(timeStamp.Ticks);
            serializeString(writer, dateTime.ToString("yyyy-MM-dd HH:mm:ss.fff"));
        }

        /// <summary>
        /// Pairs are comma-separated inside braces, giving {} for an empty dictionary; closeBlock
        /// false leaves the object open for more members.
        /// </summary>
        private static void serializeDictionary(StreamWriter writer, IDictionary<string, string> dict, bool closeBlock = true) {
            var first = true;
            writer.Write('{');
            foreach (var key in dict.Keys) {
                if (first) {
                    first = false;
                }
                else {
                    writer.Write(',');
                }
                serializeString(writer, key);
                writer.Write(':');
                serializeString(writer, dict[key]);
            }
            if (closeBlock) {
                writer.Write('}');
            }
        }

        private static void serializeString(StreamWriter writer, string str) {
            writer.Write('"');

            var charArr = str.ToCharArray();
            foreach (var c in charArr) {
                switch (c) {
                    case '\"':
                        writer.Write("\\\"");
                        break;
                    case '\\':
                        writer.Write("\\\\");
                        break;
                    case '\b':
                        writer.Write("\\b");
                        break;
                    case '\f':
                        writer.Write("\\f");
                        break;
                    case '\n':
                        writer.Write("\\n");
                        break;
                    case '\r':
                        writer.Write("\\r");
                        break;
                    case '\t':
                        writer.Write("\\t");
                        break;
                    default:
                        var code = Convert.ToInt32(c);
                        if (32 <= code && code <= 126) {
                            writer.Write(c);
                        }
                        else {
                            writer.Write("\\u");
                            writer.Write(code.ToString("x4"));
                        }
                        break;
                }
            }
            writer.Write('"');
        }
    }
}
