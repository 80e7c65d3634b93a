/*
 * Turns a Setting into calls on one FluentdLogService and on static switches in ValbeTec. The
 * static constructor builds the service through init. Every later member works through that one
 * instance or through global ValbeTec flags. Apply fans a Setting out to the individual setters
 * and finishes with ManageConnection. OnApplicationQuit hands shutdown to the gateway.
 */
using System;
using System.Diagnostics;

namespace Lorroren.Loggers
{
    /// <summary>
    /// Static facade over one FluentdLogService. Every member is Conditional. Without LORROREN_LOGGER
    /// or LORROREN_LOGGER_IN_EDITOR defined at the call site, calls and their argument expressions are
    /// removed.
    /// </summary>
    public static class LoggerManager
    {
        /// <summary>
        /// Assigned only by init. If this class is compiled without either symbol, the call to init
        /// is removed and the field stays null.
        /// </summary>
        private static ValbeTec.Service.Fluentd.FluentdLogService service;

        static LoggerManager()
        {
            init();
        }

        [System.Diagnostics.Conditional("LORROREN_LOGGER_IN_EDITOR"), System.Diagnostics.Conditional("LORROREN_LOGGER")]
        private static void init()
        {
            service = new ValbeTec.Service.Fluentd.FluentdLogService();
        }

        [System.Diagnostics.Conditional("LORROREN_LOGGER_IN_EDITOR"), System.Diagnostics.Conditional("LORROREN_LOGGER")]
        public static void Apply(Setting setting)
        {
            // Pushes every field through its matching public setter, so Apply has the same effect
            // as calling each setter yourself. The connection step runs last, after the device id
            // is already in the gateway's fixed parameters.
            SetDeviceId(setting.DeviceId);
            AddsUnityStackTrace(setting.AddsUnityStackTrace);
            UnityStackTraceDepth(setting.UnityStackTraceDepth);
            AddsNativeStackTrace(setting.AddsNativeStackTrace);
            EnableUnityLogger(setting.EnableUnityLogger);
            EnableNativeLogger(setting.EnableNativeLogger);
            ManageConnection(setting.FluentdHost, setting.FluentdPort);
        }

        [System.Diagnostics.Conditional("LORROREN_LOGGER"), System.Diagnostics.Conditional("LORROREN_LOGGER_IN_EDITOR")]
        public static void ManageConnection(string host, int port)
        {
            // A null or empty host, or a zero port, means disconnect. For example, the prefs
            // defaults (empty host, port 0) end in Disconnect rather than a connection attempt.
            if (string.IsNullOrEmpty(host) || port == 0) {
                service.Gateway.Disconnect();
            } else {
                service.Gateway.Connect(host, port);
            }
        }

        [System.Diagnostics.Conditional("LORROREN_LOGGER"), System.Diagnostics.Conditional("LORROREN_LOGGER_IN_EDITOR")]
        public static void Disconnect()
        {
            service.Gateway.Disconnect();
        }

        [System.Diagnostics.Conditional("LORROREN_LOGGER"), System.Diagnostics.Conditional("LORROREN_LOGGER_IN_EDITOR")]
        public static void EnableUnityLogger(bool enable = true)
        {
            if (enable) {
                service.ActivateUnityLogCollector();
            } else {
                service.DeactivateUnityLogCollector();
            }
        }

        [System.Diagnostics.Conditional("LORROREN_LOGGER"), System.Diagnostics.Conditional("LORROREN_LOGGER_IN_EDITOR")]
        public static void EnableNativeLogger(bool enable = true)
        {
            if (enable) {
                service.ActivateNativeLogCollector();
            } else {
                service.DeactivateNativeLogCollector();
            }
        }

        [System.Diagnostics.Conditional("LORROREN_LOGGER"), System.Diagnostics.Conditional("LORROREN_LOGGER_IN_EDITOR")]
        public static void AddsUnityStackTrace(bool adds = true)
        {
            // Sets a static ValbeTec flag, which is shared process-wide rather than held by
            // service.
            ValbeTec.UnityLogManager.ProvidesStackTrace = adds;
        }

        [System.Diagnostics.Conditional("LORROREN_LOGGER"), System.Diagnostics.Conditional("LORROREN_LOGGER_IN_EDITOR")]
        public static void UnityStackTraceDepth(int depth)
        {
            // Depth is passed through unchecked; the prefs default for it is 2.
            ValbeTec.StackTraceUnity.MaxStackDepth = depth;
        }

        [System.Diagnostics.Conditional("LORROREN_LOGGER"), System.Diagnostics.Conditional("LORROREN_LOGGER_IN_EDITOR")]
        public static void AddsNativeStackTrace(bool adds = true)
        {
            ValbeTec.AndroidLogManager.ProvidesStackTrace = adds;
        }

        [System.Diagnostics.Conditional("LORROREN_LOGGER"), System.Diagnostics.Conditional("LORROREN_LOGGER_IN_EDITOR")]
        public static void SetDeviceId(string deviceId)
        {
            service.Gateway.FixedParams["deviceName"] = deviceId;
        }

        [Conditional("LORROREN_LOGGER"), Conditional("LORROREN_LOGGER_IN_EDITOR")]
        public static void OnApplicationQuit()
        {
            service.Gateway.Quit();
        }

        /// <summary>
        /// Plain data bag filled by LorrorenLoggerPrefs.ToSetting and consumed by Apply. Unset
        /// fields keep C# defaults, such as a null host and port 0, which Apply turns into a
        /// disconnect.
        /// </summary>
        [Serializable]
        public class Setting
        {
            public string FluentdHost { get; set; }
            public int FluentdPort { get; set; }
            public bool EnableUnityLogger { get; set; }
            public bool EnableNativeLogger { get; set; }
            public bool AddsUnityStackTrace { get; set; }
            public bool AddsNativeStackTrace { get; set; }
            public int UnityStackTraceDepth { get; set; }
            public string DeviceId { get; set; }
        }
    }
}
