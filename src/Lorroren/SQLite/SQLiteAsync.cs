/*
 * Runs database work on one thread-pool worker and delivers the results to either that worker or
 * Unity's main thread. The Add methods wrap a task and its callbacks in a TaskInfo, queue it and
 * signal the worker. The worker runs queued tasks in order and calls worker-thread callbacks at
 * once. It moves main-thread tasks and any failed task to a second queue. The main thread drains
 * that queue from Update, LateUpdate and a per-frame coroutine, and runs the callbacks there.
 * Awake must run before any task is added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Lorroren.Common;

namespace Lorroren.SQLite
{
    public class SQLiteAsync : SingletonMonoBehaviour<SQLiteAsync>
    {
        private class TaskInfo
        {
            /// <summary>
            /// Holds one queued job. The worker fills Result or Error, and a callback failure is
            /// also stored in Error.
            /// </summary>
            internal TaskInfo(Func<object> task, Action<object> callback, Action<Exception> errorCallback, bool callbacksInMainThread)
            {
                Task = task;
                Callback = callback;
                ErrorCallback = errorCallback;
                CallbacksInMainThread = callbacksInMainThread;
            }
            internal Func<object> Task;
            internal Action<object> Callback;
            internal Action<Exception> ErrorCallback;
            internal bool CallbacksInMainThread;
            internal object Result;
            internal Exception Error;
        }

        /// <summary>
        /// Tasks waiting for the worker; enqueue and dequeue are each done under a lock on this
        /// queue.
        /// </summary>
        private Queue<TaskInfo> waitQueue;
        /// <summary>
        /// Finished tasks whose callbacks or error callbacks must run on the main thread.
        /// </summary>
        private Queue<TaskInfo> doneQueueForMainThread;
        private Queue<TaskInfo> doneQueueForWorkerThread;
        /// <summary>
        /// Wakes the worker when a task is queued; closedSignal tells it to stop.
        /// </summary>
        private AutoResetEvent newTaskSignal;
        private AutoResetEvent closedSignal;

        public static void AddTaskAndMainThreadCallback<T>(Func<T> sqlTask, Action<T> callback, Action<Exception> errorCallback) where T : class
        {
            addTask<T>(sqlTask, callback, errorCallback, CallbacksInMainThread: true);
        }

        public static void AddTaskAndMainThreadCallback(Action sqlTask, Action callback, Action<Exception> errorCallback)
        {
            // The void task is wrapped to return an empty string so it fits the class-constrained
            // generic path. That result is ignored, and a null callback is skipped.
            addTask<string>(() => { sqlTask(); return string.Empty; }, unuse => { if (callback != null) { callback(); } }, errorCallback, CallbacksInMainThread: true);
        }

        public static void AddTaskAndMainThreadCallback(Action sqlTask, Action<Exception> errorCallback)
        {
            addTask<string>(() => { sqlTask(); return string.Empty; }, unuse => { }, errorCallback, CallbacksInMainThread: true);
        }

        public static void AddTaskAndWorkerThreadCallback<T>(Func<T> sqlTask, Action<T> callback, Action<Exception> errorCallback) where T : class
        {
            addTask<T>(sqlTask, callback, errorCallback, CallbacksInMainThread: false);
        }

        public static void AddTaskAndWorkerThreadCallback(Action sqlTask, Action callback, Action<Exception> errorCallback)
        {
            // Same wrapping as the main-thread form, but the callback runs on the worker thread.
            addTask<string>(() => { sqlTask(); return string.Empty; }, unuse => { if (callback != null) { callback(); } }, errorCallback, CallbacksInMainThread: false);
        }

        public static void AddTaskAndWorkerThreadCallback(Action sqlTask, Action<Exception> errorCallback)
        {
            addTask<string>(() => { sqlTask(); return string.Empty; }, unuse => { }, errorCallback, CallbacksInMainThread: false);
        }

        /// <inheritdoc />
        protected override void Awake()
        {
            base.Awake();
            // The queues and signals are created before the worker starts, because the worker uses
            // them at once.
            waitQueue = new Queue<TaskInfo>(20);
            doneQueueForMainThread = new Queue<TaskInfo>(20);
            newTaskSignal = new AutoResetEvent(false);
            closedSignal = new AutoResetEvent(false);
            this.StartCoroutine(observe());
            // Each component starts one worker and gives it closedSignal as its state.
            ThreadPool.QueueUserWorkItem(
                new WaitCallback(worker), closedSignal
            );
        }

        // Use this for initialization
        void Start()
        {
        }

        void OnDisable()
        {
            // Tells the worker to leave its loop. When idle, the worker checks this signal about
            // every 100 ms.
            closedSignal.Set();
        }

        // Update is called once per frame
        void Update()
        {
            // Draining from Update, LateUpdate and the coroutine gives callbacks several chances
            // per frame to run soon after the worker finishes.
            callbackTasksInMainThread("Update()");
        }

        void LateUpdate()
        {
            callbackTasksInMainThread("LateUpdate()");
        }

        IEnumerator observe()
        {
            // The coroutine ends once the component is disabled.
            while (this.enabled)
            {
                callbackTasksInMainThread("Coroutine");
                yield return null;
            }
        }

        static void addTask<T>(Func<T> sqlTask, Action<T> callback, Action<Exception> errorCallback, bool CallbacksInMainThread) where T : class
        {
            // Wraps the typed delegates so the worker can hold any result as an object. The cast
            // back to T happens inside the callback wrapper.
            var info = new TaskInfo(
                () => sqlTask(),
                (o) => callback((T)o),
                errorCallback,
                CallbacksInMainThread);
            // Instance must already exist, because its queue and signal are used directly.
            var cpnt = Instance;
            lock (cpnt.waitQueue)
            {
                cpnt.waitQueue.Enqueue(info);
            }
            // Set after the enqueue. Several sets before the worker wakes merge into one, but the
            // worker drains the whole queue on each wake, so no task is skipped.
            cpnt.newTaskSignal.Set();
        }

        void callbackTasksInMainThread(string where)
        {
            // Stops when the queue is empty or the component is disabled; any remaining items wait
            // for a later call.
            while (this.enabled && 0 < doneQueueForMainThread.Count)
            {
                SQLiteLogger.LogFormat("[SQLite] invoke callback on {0}", where);
                TaskInfo info = null;
                lock (doneQueueForMainThread)
                {
                    info = doneQueueForMainThread.Dequeue();
                }
                // If the callback throws, the exception becomes the task's Error, so the error
                // callback below runs in the same pass.
                if (info.Error == null && info.Callback != null)
                {
                    try
                    {
                        info.Callback(info.Result);
                    }
                    catch (Exception exception)
                    {
                        SQLiteLogger.LogException(exception);
                        info.Error = exception;
                    }
                }
                if (info.Error != null && info.ErrorCallback != null)
                {
                    info.ErrorCallback(info.Error);
                }
            }
        }

        void worker(object signal)
        {
            var closedSignal = (AutoResetEvent)signal;
            // WaitOne(0) checks the stop signal without blocking.
            while (!closedSignal.WaitOne(0))
            {
                // Waits up to 100 ms for work, so the stop signal is checked again regularly even
                // when there is nothing to do.
                if (!newTaskSignal.WaitOne(100))
                {
                    continue;
                }

                while (0 < waitQueue.Count)
                {
                    TaskInfo info = null;
                    lock (waitQueue)
                    {
                        info = waitQueue.Dequeue();
                    }

                    try
                    {
                        info.Result = info.Task();
                    }
                    catch (Exception exception)
                    {
                        SQLiteLogger.LogException(exception);
                        info.Error = exception;
                    }

                    // Worker-thread callbacks run here, right after their task, and only if the
                    // task succeeded.
                    if (!info.CallbacksInMainThread && info.Error == null && info.Callback != null)
                    {
                        try
                        {
                            info.Callback(info.Result);
                        }
                        catch (Exception exception)
                        {
                            SQLiteLogger.LogException(exception);
                            info.Error = exception;
                        }
                    }

                    // Failed tasks go to the main-thread queue whichever thread their callback
                    // uses, so every error callback runs on the main thread.
                    if (info.CallbacksInMainThread || info.Error != null)
                    {
                        lock (doneQueueForMainThread)
                        {
                            doneQueueForMainThread.Enqueue(info);
                        }
                    }
                }
            }
            SQLiteLogger.Log("[SQLite] Exitting SQLiteAsyncComponent.worker()");
        }
    } // class SQLiteAsync
} // namespace Lorroren.SQLite
