/*
 * Spins the object about its own axes at constant speeds in degrees per second. For example, (0,
 * 90, 0) makes a quarter turn each second.
 */
using UnityEngine;

/// <summary>
/// オブジェクトを一定速度で回転させるスクリプト
/// </summary>
[AddComponentMenu("Creative-Tool/Animation/UniformRotation")]
public class UniformRotation : MonoBehaviour {
    private Transform transThis;
    public Vector3 Axis = Vector3.zero;

    private void Start() {
        transThis = this.transform;
    }

    private void Update() {
        transThis.Rotate(Axis * Time.deltaTime);
    }
}
