/*
 * Moves the object each frame at a constant velocity in units per second, along world axes when
 * isGlobal is set and along its own axes otherwise.
 */
using UnityEngine;

/// <summary>
/// オブジェクトを一定速度で移動させるスクリプト
/// </summary>
[AddComponentMenu("Creative-Tool/Animation/UniformMove")]
public class UniformMove : MonoBehaviour {
    public bool isGlobal;
    private Transform transThis;
    public Vector3 uniformVelocity = Vector3.zero;

    private void Start() {
        transThis = this.transform;
    }

    private void Update() {
        if (isGlobal) {
            transThis.Translate(uniformVelocity * Time.deltaTime, Space.World);
        } else {
            transThis.Translate(uniformVelocity * Time.deltaTime);
        }
    }
}
