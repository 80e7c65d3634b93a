/*
 * Creates one shared T for each closed generic type on the first read of Instance, and a lock lets
 * only one thread create it.
 */
using System;

namespace Lorroren.Common {
    /// <summary>
    /// Plain (non-MonoBehaviour) singleton; Instance is created on first use.
    /// </summary>
    public class LorrorenSingleton<T> where T : class {
        private static T instance;
        private static readonly object gate = new object();

        public static T Instance {
            get {
                lock (gate) {
                    if (instance == null) {
                        // Passing true allows a non-public parameterless constructor.
                        instance = (T)Activator.CreateInstance(typeof(T), true);
                    }
                    return instance;
                }
            }
        }
    }
}
