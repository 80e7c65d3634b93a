/*
 * Generic singleton base for Photon behaviours. Instance finds the first object of type T in the
 * scene, caches it and logs an error if there is none. Awake calls CheckInstance, which destroys
 * this component when it is not the cached instance. A subclass that overrides Awake must call
 * base.Awake to keep that check.
 */
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// RalvizoSingletonMonoBehaviour の PhotonView 付き。Awake を virtual に
    /// </summary>
    public class PhotonSingletonMonoBehaviour<T> : Photon.MonoBehaviour where T : Photon.MonoBehaviour
    {
        private static T instance;
        
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    // Unity's == reports a destroyed object as null, so after the cached instance
                    // is destroyed the next access searches again.
                    instance = (T)FindObjectOfType(typeof(T));    // Findメソッド重いので、一回だけにする
                    if (instance == null)
                    {
                        UnityDebugger.Debugger.LogError(typeof(T) + "is nothing");
                    }
                }

                return instance;
            }
        }

        protected virtual void Awake()
        {
            this.CheckInstance();
        }

        protected bool CheckInstance()
        {
            if (this == Instance)
            {
                return true;
            }

            // Removes only this component, not its GameObject.
            Destroy(this);
            return false;
        }
    }
}
