/*
 * Sets the local scale once at Awake to random per-axis values between minScale and maxScale. With
 * both left at zero, the scale becomes zero.
 */
using UnityEngine;

/// <summary>
/// オブジェクトをスケールをランダムに付与するスクリプト
/// </summary>
[AddComponentMenu("Creative-Tool/Animation/RandomScale")]
public class RandomScale : MonoBehaviour {
    public Vector3 minScale = Vector3.zero;
    public Vector3 maxScale = Vector3.zero;

    private void Awake() {
        transform.localScale = new Vector3(Random.Range(minScale.x, maxScale.x), Random.Range(minScale.y, maxScale.y), Random.Range(minScale.z, maxScale.z));
    }
}
