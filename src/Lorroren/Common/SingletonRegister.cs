using UnityEngine;

namespace Lorroren.Common {
    /// <summary>
    /// Checks for and creates MonoBehaviour singletons by type.
    /// </summary>
    public static class SingletonRegister {
        public class Availability {
            public bool IsAvailable { get; private set; }

            public Availability(bool isAvailable) {
                IsAvailable = isAvailable;
            }
        }

        public static class SingletonManager {
            /// <summary>
            /// Available when a component of type T exists in the scene.
            /// </summary>
            public static Availability AvailabilityOfSingleton<T>() where T : MonoBehaviour {
                return new Availability(Object.FindObjectOfType<T>() != null);
            }

            public static T RegisterSingleton<T>() where T : MonoBehaviour {
                return new GameObject(typeof(T).Name).AddComponent<T>();
            }
        }
    }
}
