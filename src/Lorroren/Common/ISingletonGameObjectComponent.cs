/*
 * Lets a component report the GameObject that parents its singleton and whether that singleton is
 * persistent.
 */
using UnityEngine;

namespace Lorroren.Common {
    public interface ISingletonGameObjectComponent {
        GameObject GetSingletonParent();
        bool IsPersistentSingleton { get; }
    }
}
