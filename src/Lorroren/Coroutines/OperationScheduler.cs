/*
 * Runs queued operations on the main thread, with one scheduler instance per subclass type TSelf.
 * Enqueue creates that instance lazily and, on its first call, starts a coroutine through
 * LorrorenCoroutine that ticks every frame without end. The waiting and active lists are shared
 * with other threads under the gate lock, while Prepare and Update run outside it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Lorroren.Coroutines {
    /// <summary>
    /// One queue per scheduler type. Each frame, waiting operations are prepared in order while
    /// fewer than MaxConcurrency are active (0 = no limit), then every active operation is
    /// updated, and finished ones are dropped. Enqueue may be called from any thread.
    /// </summary>
    public class OperationScheduler<TSelf> where TSelf : OperationScheduler<TSelf>, new() {
        private static TSelf instance;
        private static readonly object gate = new object();

        private readonly List<IOperation> waiting = new List<IOperation>();
        private readonly List<IOperation> active = new List<IOperation>();
        /// <summary>
        /// Set by the first Enqueue and never cleared, so each scheduler starts its loop once.
        /// </summary>
        private bool running;

        protected virtual int MaxConcurrency {
            get { return 0; }
        }

        public static void Enqueue(IOperation operation) {
            TSelf scheduler;
            bool start = false;
            lock (gate) {
                if (instance == null) {
                    instance = new TSelf();
                }
                scheduler = instance;
                // An operation already waiting or active is ignored, and its state is left as it
                // is.
                if (scheduler.waiting.Contains(operation) || scheduler.active.Contains(operation)) {
                    return;
                }
                operation.State = OperationState.Waiting;
                scheduler.waiting.Add(operation);
                if (!scheduler.running) {
                    scheduler.running = true;
                    start = true;
                }
            }
            if (start) {
                // Enqueue may run on a background thread, so the coroutine is started from the
                // main thread.
                LorrorenCoroutine.RunInMainThread(() => LorrorenCoroutine.Process(scheduler.run()));
            }
        }

        private IEnumerator run() {
            while (true) {
                tick();
                yield return null;
            }
        }

        private void tick() {
            List<IOperation> started = new List<IOperation>();
            lock (gate) {
                int max = MaxConcurrency;
                // Example: with max 2, one active and three waiting, one operation moves to
                // started, since 1+1 is not below 2; max 0 moves all three.
                while (waiting.Count > 0 && (max <= 0 || active.Count + started.Count < max)) {
                    started.Add(waiting[0]);
                    waiting.RemoveAt(0);
                }
            }
            foreach (var operation in started) {
                // An operation that is already done, such as one cancelled while waiting, skips
                // Prepare and never becomes active.
                if (operation.IsDone()) {
                    operation.State = OperationState.Done;
                    continue;
                }
                operation.State = OperationState.Active;
                // If Prepare throws, the error makes the operation done, so the loop below drops
                // it in this same tick.
                invoke(operation, operation.Prepare);
                lock (gate) {
                    active.Add(operation);
                }
            }

            IOperation[] current;
            lock (gate) {
                // The loop works on a copy, so other threads can enqueue operations while steps
                // run.
                current = active.ToArray();
            }
            foreach (var operation in current) {
                if (!operation.IsDone()) {
                    invoke(operation, operation.Update);
                }
                if (operation.IsDone()) {
                    lock (gate) {
                        active.Remove(operation);
                    }
                    // Waiting is kept when the operation was enqueued again after it left the
                    // active list.
                    if (operation.State != OperationState.Waiting) {
                        operation.State = OperationState.Done;
                    }
                }
            }
        }

        /// <summary>
        /// An exception from an operation becomes its error, so the scheduler keeps running.
        /// </summary>
        private static void invoke(IOperation operation, Action step) {
            try {
                step();
            } catch (Exception e) {
                Debug.LogException(e);
                // The stored error makes IsDone true, so the operation is removed rather than
                // updated again.
                operation.Error = e;
            }
        }
    }
}
