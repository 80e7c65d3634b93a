/*
 * Switches a target object active when a curve, sampled at seconds elapsed, reaches 1, and
 * inactive at 0 or below. Values in between keep its current state.
 */
using UnityEngine;

/// <summary>
/// オブジェクトのアクティブを着脱するスクリプト。
/// </summary>
[AddComponentMenu("Creative-Tool/Animation/ObjectActiveSwitch")]
public class ObjectActiveSwitch : MonoBehaviour {
    public GameObject targetOBJ;

    public AnimationCurve timer = new AnimationCurve(new Keyframe[] {
        new Keyframe(0f, 0f),
        new Keyframe(1f, 0f),
    });

    private float time;

    private void Update() {
        time += Time.deltaTime;

        if (!targetOBJ.activeSelf && timer.Evaluate(time) >= 1f) {
            targetOBJ.SetActive(true);
        } else if (targetOBJ.activeSelf && timer.Evaluate(time) <= 0f) {
            targetOBJ.SetActive(false);
        }
    }
}
