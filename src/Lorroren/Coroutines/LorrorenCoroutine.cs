using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Lorroren.Common;

namespace Lorroren.Coroutines {
    /// <summary>
    /// Coroutines and main-thread callbacks for code without a MonoBehaviour of its own: they run
    /// on one LorrorenCoroutine component on LorrorenRootObject. RunInMainThread may be called
    /// from any thread; the other members only from the main thread.
    /// </summary>
    public class LorrorenCoroutine : MonoBehaviour {
        private static LorrorenCoroutine runner;
        private static readonly Queue<Action> mainThreadActions = new Queue<Action>();
        private static readonly List<KeyValuePair<int, Action>> nextFrameActions = new List<KeyValuePair<int, Action>>();

        /// <summary>
        /// Waits for the routine (an IEnumerator, YieldInstruction or operation), then calls
        /// onFinish.
        /// </summary>
        public static void Process(object routine, Action onFinish = null) {
            getRunner().StartCoroutine(process(routine, onFinish));
        }

        /// <summary>
        /// Runs the routine and passes its last yielded value to onFinish (default(T) when that
        /// value is not a T).
        /// </summary>
        public static void Process<T>(IEnumerator routine, Action<T> onFinish) {
            getRunner().StartCoroutine(process(routine, onFinish));
        }

        public static void RunInMainThread(Action action) {
            lock (mainThreadActions) {
                mainThreadActions.Enqueue(action);
            }
            if (!Thread.CurrentThread.IsBackground) {
                getRunner();
            }
        }

        public static void OnNextFrame(Action action) {
            getRunner();
            nextFrameActions.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
        }

        private static IEnumerator process(object routine, Action onFinish) {
            yield return routine;
            if (onFinish != null) {
                onFinish();
            }
        }

        private static IEnumerator process<T>(IEnumerator routine, Action<T> onFinish) {
            object last = null;
            while (routine.MoveNext()) {
                last = routine.Current;
                yield return last;
            }
            if (onFinish != null) {
                onFinish(last is T ? (T)last : default(T));
            }
        }

        private static LorrorenCoroutine getRunner() {
            if (runner == null) {
                runner = LorrorenRootObject.Instance().gameObject.AddComponent<LorrorenCoroutine>();
            }
            return runner;
        }

        void Update() {
            while (true) {
                Action action;
                lock (mainThreadActions) {
                    if (mainThreadActions.Count == 0) {
                        break;
                    }
                    action = mainThreadActions.Dequeue();
                }
                invoke(action);
            }

            var due = nextFrameActions.FindAll(entry => entry.Key < Time.frameCount);
            nextFrameActions.RemoveAll(entry => entry.Key < Time.frameCount);
            foreach (var entry in due) {
                invoke(entry.Value);
            }
        }

        private static void invoke(Action action) {
            try {
                action();
            } catch (Exception e) {
                Debug.LogException(e);
            }
        }
    }
}
