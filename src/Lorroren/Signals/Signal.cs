using System;
using System.Collections.Generic;

namespace Lorroren.Signals {
    /// <summary>
    /// Listener list shared by the Signal types. A listener added with AddOnce is removed before
    /// its first call. Dispatch calls the listeners present when it starts, in the order added.
    /// </summary>
    public abstract class SignalBase<TListener> where TListener : class {
        private readonly List<KeyValuePair<TListener, bool>> listeners = new List<KeyValuePair<TListener, bool>>();

        public void AddListener(TListener listener) {
            listeners.Add(new KeyValuePair<TListener, bool>(listener, false));
        }

        public void AddOnce(TListener listener) {
            listeners.Add(new KeyValuePair<TListener, bool>(listener, true));
        }

        public void RemoveListener(TListener listener) {
            listeners.RemoveAll(entry => entry.Key.Equals(listener));
        }

        protected void dispatch(Action<TListener> call) {
            var current = listeners.ToArray();
            foreach (var entry in current) {
                if (entry.Value) {
                    listeners.Remove(entry);
                }
                call(entry.Key);
            }
        }
    }

    public class Signal : SignalBase<Action> {
        public void Dispatch() {
            dispatch(listener => listener());
        }
    }

    public class Signal<T> : SignalBase<Action<T>> {
        public void Dispatch(T arg) {
            dispatch(listener => listener(arg));
        }
    }

    public class Signal<T1, T2> : SignalBase<Action<T1, T2>> {
        public void Dispatch(T1 arg1, T2 arg2) {
            dispatch(listener => listener(arg1, arg2));
        }
    }
}
