using System;
using System.Collections.Generic;

namespace Lorroren.Common {
    /// <summary>
    /// Service locator: Bind registers the instance returned by Resolve for a type; a later Bind
    /// replaces it. Resolving a type that was never bound throws.
    /// </summary>
    public static class DefaultContainer {
        private static readonly Dictionary<Type, object> bindings = new Dictionary<Type, object>();

        public static void Bind<T>(T instance) {
            lock (bindings) {
                bindings[typeof(T)] = instance;
            }
        }

        public static T Resolve<T>() {
            object instance;
            lock (bindings) {
                if (!bindings.TryGetValue(typeof(T), out instance)) {
                    throw new InvalidOperationException(string.Format("DefaultContainer: no binding for {0}", typeof(T).FullName));
                }
            }
            return (T)instance;
        }
    }
}
