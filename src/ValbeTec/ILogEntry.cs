using System;

namespace ValbeTec
{
    /// <summary>
    /// One log entry of any origin, as the log managers hand it to their OnLog handlers.
    /// </summary>
    public interface ILogEntry
    {
        string         Origin     { get; }
        DateTimeOffset TimeStamp  { get; }
        LogLevel       LogLevel   { get; }
        string         Tag        { get; }
        string         Message    { get; }
        string         StackTrace { get; }
    }
}
