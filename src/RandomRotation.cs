/*
 * Sets a random world rotation once at Awake, each Euler angle drawn between the matching minAxis
 * and maxAxis components. The defaults cover full turns.
 */
using UnityEngine;

/// <summary>
/// オブジェクトを回転をランダムに付与する
/// </summary>
[AddComponentMenu("Creative-Tool/Animation/RandomRotation")]
public class RandomRotation : MonoBehaviour {
    public Vector3 minAxis = Vector3.zero;
    public Vector3 maxAxis = new Vector3(360.0f, 360.0f, 360.0f);

    private void Awake() {
        this.transform.rotation = Quaternion.Euler(Random.Range(minAxis.x, maxAxis.x), Random.Range(minAxis.y, maxAxis.y), Random.Range(minAxis.z, maxAxis.z));
    }
}
