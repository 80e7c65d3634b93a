/*
 * Turns the object toward a target every frame, in edit mode too. It either snaps or eases, and it
 * stops once lifeTime seconds have passed when lifeTime is positive.
 */
using UnityEngine;

/// <summary>
///   オブジェクトをターゲットの方向へ向ける処理
/// </summary>
[AddComponentMenu("Creative-Tool/Animation/LookObject")]
[ExecuteInEditMode]
public class LookObject : MonoBehaviour {
    public Transform target;
    public float lifeTime;
    public float rotationSpeed = 0.5f;

    private float time;

    private void Update() {
        if (time > lifeTime && lifeTime > 0f) {
            return;
        }

        time += Time.deltaTime;

        if (rotationSpeed == 0f) {
            this.transform.LookAt(target);
        } else {
            // A fixed fraction covers that share of the remaining angle each frame, so the turning
            // speed depends on frame rate. A value of 1 reaches the target at once.
            this.transform.rotation = Quaternion.Slerp(
            this.transform.rotation,
            Quaternion.LookRotation(target.position - this.transform.position,
            target.position - this.transform.position),
            rotationSpeed);
        }
    }
}
