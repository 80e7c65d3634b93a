/*
 * Stores the logger's debug settings in Unity PlayerPrefs, one key per setting under a common
 * prefix, and gathers them into a LoggerManager.Setting. Every getter reads PlayerPrefs afresh and
 * falls back to its default when the key is absent. Every setter writes at once, so values last as
 * long as PlayerPrefs keeps them. ToSetting takes a snapshot of all eight values for
 * LoggerManager.Apply.
 */
using UnityEngine;

namespace Lorroren.Loggers.ConfigEditor
{
    public static class LorrorenLoggerPrefs {
        /// <summary>
        /// Prepended to each key; for example, the Unity-logger flag is stored at
        /// LorrorenLogger.debug.EnableUnityLogger.
        /// </summary>
        private const string PREFS_PREFIX = "LorrorenLogger.debug.";

        public static bool EnableUnityLogger {
            // Booleans are kept as ints: set writes 1 or 0, and get treats any nonzero stored
            // value as true. An absent key yields 1, so this logger starts enabled.
            get { return PlayerPrefs.GetInt(PREFS_PREFIX + "EnableUnityLogger", 1) != 0; }
            set { PlayerPrefs.SetInt(PREFS_PREFIX + "EnableUnityLogger", value ? 1 : 0); }
        }

        public static bool AddsUnityStackTrace {
            // Defaults to 0, so Unity stack traces stay off until set.
            get { return PlayerPrefs.GetInt(PREFS_PREFIX + "AddsUnityStackTrace", 0) != 0; }
            set { PlayerPrefs.SetInt(PREFS_PREFIX + "AddsUnityStackTrace", value ? 1 : 0); }
        }

        public static int UnityStackTraceDepth {
            get { return PlayerPrefs.GetInt(PREFS_PREFIX + "UnityStackTraceDepth", 2); }
            set { PlayerPrefs.SetInt(PREFS_PREFIX + "UnityStackTraceDepth", value); }
        }

        public static bool EnableNativeLogger {
            get { return PlayerPrefs.GetInt(PREFS_PREFIX + "EnableNativeLogger", 1) != 0; }
            set { PlayerPrefs.SetInt(PREFS_PREFIX + "EnableNativeLogger", value ? 1 : 0); }
        }

        public static bool AddsNativeStackTrace {
            get { return PlayerPrefs.GetInt(PREFS_PREFIX + "AddsNativeStackTrace", 0) != 0; }
            set { PlayerPrefs.SetInt(PREFS_PREFIX + "AddsNativeStackTrace", value ? 1 : 0); }
        }

        public static string FluentdHost {
            // With no stored host and a port that defaults to 0, LoggerManager.ManageConnection
            // disconnects instead of connecting.
            get { return PlayerPrefs.GetString(PREFS_PREFIX + "FluentdHost", string.Empty); }
            set { PlayerPrefs.SetString(PREFS_PREFIX + "FluentdHost", value); }
        }

        public static int FluentdPort {
            get { return PlayerPrefs.GetInt(PREFS_PREFIX + "FluentdPort", 0); }
            set { PlayerPrefs.SetInt(PREFS_PREFIX + "FluentdPort", value); }
        }

        public static string DeviceId {
            get { return PlayerPrefs.GetString(PREFS_PREFIX + "DeviceId", "unknown"); }
            set { PlayerPrefs.SetString(PREFS_PREFIX + "DeviceId", value); }
        }

        public static LoggerManager.Setting ToSetting()
        {
            var settings = new LoggerManager.Setting();
            settings.FluentdHost = FluentdHost;
            settings.FluentdPort = FluentdPort;
            settings.EnableUnityLogger = EnableUnityLogger;
            settings.EnableNativeLogger = EnableNativeLogger;
            settings.AddsUnityStackTrace = AddsUnityStackTrace;
            settings.AddsNativeStackTrace = AddsNativeStackTrace;
            settings.UnityStackTraceDepth = UnityStackTraceDepth;
            settings.DeviceId = DeviceId;
            return settings;
        }
    }
}
