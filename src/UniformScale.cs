/*
 * Grows or shrinks the local scale linearly, adding uniformScale times the elapsed seconds.
 * Negative rates can push the scale below zero.
 */
using UnityEngine;

/// <summary>
/// オブジェクトを一定速度で拡大させるスクリプト
/// </summary>
[AddComponentMenu("Creative-Tool/Animation/UniformScale")]
public class UniformScale : MonoBehaviour {
    private Transform transThis;
    public Vector3 uniformScale = Vector3.zero;

    private void Start() {
        transThis = this.transform;
    }

    private void Update() {
        transThis.localScale = this.transform.localScale + uniformScale * Time.deltaTime;
    }
}
