// Stand-in for Unity's UnityEngine.Debug and Time (no Unity here): logs print one line each to the
// console as "[Log] ...", "[Warning] ...", "[Error] ...", "[Exception] ..."; Time is simulated by
// StandInHost's frames.
using System;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public sealed class Debug
    {
        static void Write(LogType type, object message)
        {
            var e = message as Exception;
            Console.Out.WriteLine("[" + type + "] " + (e != null ? OneLine(e) : message ?? "Null"));
            Application.RaiseLog(e != null ? e.GetType().Name + ": " + e.Message : message?.ToString() ?? "Null", e?.StackTrace ?? "", type);
        }

        static string OneLine(Exception e)
        {
            var s = e.GetType().FullName + ": " + e.Message.Replace('\n', ' ');
            var at = e.StackTrace?.Split('\n')[0].Trim();
            if (!string.IsNullOrEmpty(at)) s += " (" + at + ")";
            return e.InnerException == null ? s : s + " ---> " + OneLine(e.InnerException);
        }

        /// <summary>
        /// Always false here, where Unity gives true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        /// <summary>
        /// Does nothing in this stub, where Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public sealed class Time
    {
        public static float time { get { return (float)StandInHost.time; } }
        public static float deltaTime { get { return StandInHost.FrameSeconds * StandInHost.timeScale; } }
        public static float timeScale { get { return StandInHost.timeScale; } set { StandInHost.timeScale = value; } }
        public static float realtimeSinceStartup { get { return (float)StandInHost.realTime; } }
        public static float timeSinceLevelLoad { get { return (float)(StandInHost.time - StandInHost.levelLoadTime); } }
        public static int frameCount { get { return StandInHost.frameCount; } }
    }
}
