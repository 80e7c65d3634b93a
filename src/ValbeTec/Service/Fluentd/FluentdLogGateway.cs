/*
 * Buffers log entries from any thread and sends each as one UDP datagram from a thread started in
 * the constructor. SendAsync queues entries and signals queueActiveEvent only while
 * workerActiveEvent is set; Connect sets that event, Disconnect clears it, and Quit sets every
 * event so whichever wait the worker is in returns. The worker opens a UdpClient, then
 * processLogQueue drains the queue, serializing each entry with the builder registered for its
 * exact runtime type into a reused MemoryStream.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace ValbeTec.Service.Fluentd
{
    public class FluentdLogGateway
    {
        /// <summary>
        /// Past this count SendAsync drops the oldest entry, so a long disconnection keeps only the
        /// newest 1000.
        /// </summary>
        private const int MAX_QUEUE_COUNT = 1000;
        /// <summary>
        /// After each send the stream's capacity is cut back to this many bytes, so one large entry
        /// doesn't keep a large buffer alive.
        /// </summary>
        private const int SUITABLE_MAX_BUFFER_SIZE = 65536;
        /// <summary>
        /// Failed connects sleep this many milliseconds, doubling up to RECONNECT_DELAY_MAX: 300,
        /// 600, 1200, 2400, 4800, then 5000.
        /// </summary>
        private const int RECONNECT_DELAY_DEFAULT = 300;
        private const int RECONNECT_DELAY_MAX = 5 * 1000;
        /// <summary>
        /// processLogQueue returns after this many idle milliseconds; the worker then closes the
        /// socket until another signal arrives.
        /// </summary>
        private const int WAIT_MESSAGE_TIMEOUT = 1000;

        private readonly IDictionary<string, string> fixedPrams = new Dictionary<string, string>();

        private readonly Dictionary<Type, IFluentdLogBuilder> builderMap;
        private readonly Queue<ILogEntry> queue;
        /// <summary>
        /// Auto-reset, so each Set releases a single wait.
        /// </summary>
        private readonly AutoResetEvent queueActiveEvent;

        private int reconnectDelay = RECONNECT_DELAY_DEFAULT;
        private UdpClient udpClient;

        private readonly ManualResetEvent workerActiveEvent;
        private readonly ManualResetEvent quitEvent;

        private string host;
        private int port;

        /// <summary>
        /// The worker starts at once but blocks on workerActiveEvent until Connect or Quit sets it.
        /// </summary>
        public FluentdLogGateway() {
            builderMap = new Dictionary<Type, IFluentdLogBuilder>();
            queue = new Queue<ILogEntry>(MAX_QUEUE_COUNT);
            queueActiveEvent = new AutoResetEvent(false);
            workerActiveEvent = new ManualResetEvent(false);
            quitEvent = new ManualResetEvent(false);

            new Thread(worker).Start();
        }

        public IDictionary<string, string> FixedParams {
            get { return fixedPrams; }
        }

        /// <summary>
        /// Keyed by exact runtime type; registering a type again replaces its builder.
        /// </summary>
        [Conditional("ENABLE_VALBETEC")]
        public void RegisterConverter(Type logEntryType, IFluentdLogBuilder builder) {
            builderMap[logEntryType] = builder;
        }

        /// <summary>
        /// The same host and port return early. Closing the current client makes the sender's next
        /// use of it throw, which ends processLogQueue so the worker reconnects to the new target.
        /// </summary>
        [Conditional("ENABLE_VALBETEC")]
        public void Connect(string host, int port) {
            if (this.host == host && this.port == port) return;
            this.host = host;
            this.port = port;
            if (udpClient != null) {
                udpClient.Close();
            }
            workerActiveEvent.Set();  // NOTE: Restart
        }

        /// <summary>
        /// Clearing host and port lets a later Connect to the same target proceed.
        /// workerActiveEvent is reset before the queue event is set, so the woken sender sees it
        /// cleared, closes the client and returns.
        /// </summary>
        [Conditional("ENABLE_VALBETEC")]
        public void Disconnect() {
            host = string.Empty;
            port = 0;
            workerActiveEvent.Reset();
            queueActiveEvent.Set();
        }

        [Conditional("ENABLE_VALBETEC")]
        public void Quit() {
            quitEvent.Set();
            workerActiveEvent.Set();
            queueActiveEvent.Set();
        }

        /// <summary>
        /// When full, the oldest entry is dropped first, so the count stays at 1000. Entries queued
        /// while inactive aren't signalled and wait for the next connection.
        /// </summary>
        internal void SendAsync(ILogEntry logEntry) {
            lock (queue) {
                if (MAX_QUEUE_COUNT <= queue.Count) {
                    queue.Dequeue();  // NOTE: Dispose overflowed
                }
                queue.Enqueue(logEntry);
            }
            if (workerActiveEvent.WaitOne(0)) {
                queueActiveEvent.Set();
            }
        }

        /// <summary>
        /// Each pass first closes any previous client, so every restart or failed send reconnects
        /// from scratch.
        /// </summary>
        private void worker() {
            while (workerActiveEvent.WaitOne()) {
                disconnect();

                if (quitEvent.WaitOne(0)) return;

                if (queueActiveEvent.WaitOne()) {
                    if (quitEvent.WaitOne(0)) return;
                    // A failed connect has already slept and consumed the signal, so the next
                    // attempt waits for another entry or control call.
                    if (!connect()) continue;
                    // Re-arms the event this wait consumed so processLogQueue's first wait passes
                    // at once.
                    queueActiveEvent.Set();
                    try {
                        processLogQueue();
                    }
                    catch (Exception e) {
                        // Any other exception, including a rethrown socket error, is logged and
                        // the loop reconnects; the entry being sent is lost.
                        if (!(e is System.Threading.ThreadAbortException))
                            UnityEngine.Debug.LogException(e);
                    }
                }
            }
        }

        /// <summary>
        /// Success resets the backoff; failure sleeps for the current delay and doubles it.
        /// </summary>
        private bool connect() {
            try {
                udpClient = new UdpClient(host, port);
                reconnectDelay = RECONNECT_DELAY_DEFAULT;
                queueActiveEvent.Set();  // NOTE: Notify restart
                return true;
            }
            catch (Exception e) {
                if (!(e is System.Threading.ThreadAbortException))
                    UnityEngine.Debug.LogException(e);
                Thread.Sleep(reconnectDelay);
                reconnectDelay = Math.Min(reconnectDelay * 2, RECONNECT_DELAY_MAX);
                return false;
            }
        }

        private void disconnect() {
            try {
                if (udpClient != null) {
                    try {
                        udpClient.Close();
                    }
                    finally {
                        udpClient = null;
                    }
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Every entry becomes its own datagram; the inner loop drains the queue and the outer wait
        /// resumes on each new signal.
        /// </summary>
        private void processLogQueue() {
            var memStream = new MemoryStream(1024);
            var writer = new StreamWriter(memStream);
            while (queueActiveEvent.WaitOne(WAIT_MESSAGE_TIMEOUT)) {
                if (quitEvent.WaitOne(0)) return;

                while (true) {
                    // Disconnect cleared the active flag, so the client is closed and the worker
                    // goes back to waiting for Connect.
                    if (!workerActiveEvent.WaitOne(0)) {
                        try {
                            udpClient.Close();
                        }
                        finally {
                            udpClient = null;
                        }
                        return;
                    }

                    ILogEntry fluentdLogEntry = null;
                    lock (queue) {
                        if (queue.Count == 0) break;
                        fluentdLogEntry = queue.Dequeue();
                    }

                    IFluentdLogBuilder builder;
                    // An entry type with no builder writes nothing, so the zero-count check skips
                    // it and it is dropped.
                    if (builderMap.TryGetValue(fluentdLogEntry.GetType(), out builder)) {
                        builder.Append(writer, fixedPrams, fluentdLogEntry);
                        writer.Flush();
                    }

                    // GetBuffer returns the whole backing array, which can be longer than the
                    // data, so Length bounds the send.
                    var buffer = memStream.GetBuffer();
                    var count = (int)memStream.Length;

                    if (count == 0) continue;
                    try {
                        udpClient.Send(buffer, count);
                    }
                    catch (SocketException se) {
                        // An oversized datagram is reported and dropped; other socket errors leave
                        // this method and end the connection.
                        if (se.SocketErrorCode == SocketError.MessageSize) {
                            UnityEngine.Debug.LogWarningFormat("[ValbeTec] ValbeTec.Service.Fluentd.FluentdGateway: message is too long to send ({0} bytes)", memStream.Length);
                        }
                        else {
                            throw se;
                        }
                    }

                    memStream.SetLength(0);

                    // Length was just set to 0, so the capacity can shrink without losing data.
                    if (SUITABLE_MAX_BUFFER_SIZE < memStream.Capacity) {
                        memStream.Capacity = SUITABLE_MAX_BUFFER_SIZE;
                    }
                }
            }
        }
    }
}
