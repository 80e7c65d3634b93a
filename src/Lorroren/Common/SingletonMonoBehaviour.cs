using UnityEngine;

namespace Lorroren.Common {
    /// <summary>
    /// Instance returns the component of type T in the scene, or adds it to a new GameObject named
    /// after T when there is none; that created one survives scene loads.
    /// </summary>
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
        private static T instance;

        public static T Instance {
            get {
                if (instance == null) {
                    instance = (T)FindObjectOfType(typeof(T));
                    if (instance == null) {
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                        DontDestroyOnLoad(instance.gameObject);
                    }
                }
                return instance;
            }
        }

        protected virtual void Awake() {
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
