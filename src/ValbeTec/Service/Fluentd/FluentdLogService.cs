/*
 * Owns one FluentdLogGateway, whose constructor starts its sender thread, and hooks log managers'
 * OnLog events to the gateway's SendAsync. Activating registers FluentdLogBuilder for the matching
 * entry type before subscribing, so queued entries can be serialized; deactivating unsubscribes
 * but leaves the builder registered.
 */
using System.Diagnostics;
using UnityEngine;

namespace ValbeTec.Service.Fluentd
{
    /// <summary>
    /// Connects log sources to one gateway. Each Activate/Deactivate pair is guarded by a flag of
    /// its own, so the handler is never added or removed twice.
    /// </summary>
    public class FluentdLogService
    {
        private readonly FluentdLogGateway gateway;
        private bool unityCollectorActive;

        public FluentdLogGateway Gateway { get { return gateway; } }

        public FluentdLogService() {
            gateway = new FluentdLogGateway();
        }

        [Conditional("ENABLE_VALBETEC")]
        public void ConnectToServer(string serverHost, int serverPort) {
            gateway.Connect(serverHost, serverPort);
        }

        [Conditional("ENABLE_VALBETEC")]
        public void ActivateUnityLogCollector() {
            if (unityCollectorActive) return;
            unityCollectorActive = true;
            var builder = new FluentdLogBuilder();
            gateway.RegisterConverter(typeof(UnityLogEntry), builder);
            UnityLogManager.OnLog += gateway.SendAsync;
            UnityLogManager.Active = true;
        }

        [Conditional("ENABLE_VALBETEC")]
        public void DeactivateUnityLogCollector() {
            if (!unityCollectorActive) return;
            unityCollectorActive = false;
            // gateway.SendAsync forms a delegate equal to the one added, with the same target and
            // method, so this removes it.
            UnityLogManager.OnLog -= gateway.SendAsync;
            UnityLogManager.Active = false;
        }

        [Conditional("ENABLE_VALBETEC")]
        public void ActivateNativeLogCollector() {
            // The native pair is guarded by AndroidLogManager.Active itself rather than a field of
            // this class.
            if (AndroidLogManager.Active) return;
            var builder = new FluentdLogBuilder();
            gateway.RegisterConverter(typeof(AndroidLogEntry), builder);
            AndroidLogManager.OnLog += gateway.SendAsync;
            AndroidLogManager.Active = true;
            // System logging is switched off while the native collector runs and back on when it
            // is deactivated.
            AndroidLogManager.EnableSystemLog(false);
        }

        [Conditional("ENABLE_VALBETEC")]
        public void DeactivateNativeLogCollector() {
            if (!AndroidLogManager.Active) return;
            AndroidLogManager.OnLog -= gateway.SendAsync;
            AndroidLogManager.Active = false;
            AndroidLogManager.EnableSystemLog(true);
        }
    }
}
