/*
 * Destroys the whole object lifeTime seconds after it wakes. Zero means no delay.
 */
using UnityEngine;

/// <summary>
/// オブジェクトを自動で廃棄する処理
/// </summary>
[AddComponentMenu("Creative-Tool/Animation/ObjectDestroy")]
public class ObjectDestroy : MonoBehaviour {
    public float lifeTime;

    private void Awake() {
        Destroy(this.gameObject, lifeTime);
    }
}
