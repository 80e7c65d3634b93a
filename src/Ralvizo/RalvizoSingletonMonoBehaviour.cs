/*
 * Gives each T a static Instance that finds the first scene object of type T on first use, caches
 * it and logs an error when none exists. In Awake, a component that isn't the cached instance
 * destroys itself.
 */
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// シーン上に一つだけ置くコンポーネントの基底。Awake を virtual に
    /// </summary>
    public class RalvizoSingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = (T)FindObjectOfType(typeof(T));
                    if (instance == null)
                    {
                        Debug.LogError(typeof(T) + "is nothing");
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

            // Only this component is destroyed; its GameObject stays in the scene.
            Destroy(this);
            return false;
        }
    }
}
