/*
 * Gives each component type T one shared instance. Instance reuses the cached component, then one
 * found in the scene, and only then builds a new GameObject whose placement and lifetime the
 * component chooses through ISingletonGameObjectComponent. Awake and OnDestroy keep the static
 * field in step with scene objects, so after the instance is destroyed the next access finds or
 * creates another.
 */
using UnityEngine;

namespace Lorroren.Common {
    /// <summary>
    /// Like SingletonMonoBehaviour, but a created instance is placed under the parent given by
    /// ISingletonGameObjectComponent.GetSingletonParent() and survives scene loads when
    /// IsPersistentSingleton is true.
    /// </summary>
    public class SingletonGameObjectComponent<T> : MonoBehaviour where T : MonoBehaviour {
        private static T instance;

        public static T Instance {
            get {
                // Unity's overloaded == also treats a destroyed component as null, so a stale
                // reference falls through to the search.
                if (instance == null) {
                    instance = (T)FindObjectOfType(typeof(T));
                    if (instance == null) {
                        instance = create();
                    }
                }
                return instance;
            }
        }

        public static T GetInstance() {
            return Instance;
        }

        private static T create() {
            var go = new GameObject(typeof(T).Name);
            var component = go.AddComponent<T>();
            var singleton = component as ISingletonGameObjectComponent;
            if (singleton != null) {
                var parent = singleton.GetSingletonParent();
                if (parent != null) {
                    // With false, the new object keeps its local position, rotation and scale
                    // under the parent instead of its world placement.
                    go.transform.SetParent(parent.transform, false);
                }
                if (singleton.IsPersistentSingleton) {
                    // The root is marked rather than go, since DontDestroyOnLoad acts on root
                    // objects; a parented instance keeps its whole parent tree alive.
                    DontDestroyOnLoad(go.transform.root.gameObject);
                }
            }
            return component;
        }

        protected virtual void Awake() {
            // The first component to wake is kept; later ones stay in the scene, but Instance
            // ignores them.
            if (instance == null) {
                instance = this as T;
            }
        }

        protected virtual void OnDestroy() {
            if (instance == this) {
                instance = null;
            }
        }
    }
}
