using System;
using System.Linq;

namespace ValbeTec
{
    /// <summary>
    /// Trims stack traces of Unity log entries to at most MaxStackDepth frames (all of them when it
    /// is 0 or less), one frame a line, blank lines dropped.
    /// </summary>
    public static class StackTraceUnity
    {
        public static int MaxStackDepth { get; set; }

        public static string Normalize(string stackTrace)
        {
            if (string.IsNullOrEmpty(stackTrace))
            {
                return string.Empty;
            }
            var frames = stackTrace.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(frame => frame.Trim())
                .Where(frame => frame.Length > 0);
            if (MaxStackDepth > 0)
            {
                frames = frames.Take(MaxStackDepth);
            }
            return string.Join("\n", frames.ToArray());
        }
    }
}
