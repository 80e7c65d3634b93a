using UnityEngine;

namespace Lorroren.Common {
    /// <summary>
    /// Root GameObject kept across scene loads; framework singletons and helpers live under it.
    /// </summary>
    public class LorrorenRootObject : MonoBehaviour {
        private static LorrorenRootObject instance;

        public static LorrorenRootObject Instance() {
            if (instance == null) {
                instance = FindObjectOfType<LorrorenRootObject>();
                if (instance == null) {
                    var go = new GameObject(typeof(LorrorenRootObject).Name);
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<LorrorenRootObject>();
                }
            }
            return instance;
        }
    }
}
