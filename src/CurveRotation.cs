/*
 * Rotates the object each frame by angular speeds read from three per-axis curves, sampled at the
 * seconds since the component was last enabled.
 */
using UnityEngine;

/// <summary>
///   カーブでオブジェクトを回転させるスクリプト。
/// </summary>
[AddComponentMenu("Creative-Tool/Animation/CurveRotation")]
public class CurveRotation : MonoBehaviour {
    public AnimationCurve x = new AnimationCurve(new Keyframe[] {
        new Keyframe(0f, 0f),
        new Keyframe(1f, 0f),
    });

    public AnimationCurve y = new AnimationCurve(new Keyframe[] {
        new Keyframe(0f, 0f),
        new Keyframe(1f, 0f),
    });

    public AnimationCurve z = new AnimationCurve(new Keyframe[] {
        new Keyframe(0f, 0f),
        new Keyframe(1f, 0f),
    });

    public float scale = 1f;

    private float time;

    private void Update() {
        time += Time.deltaTime;

        // Curve values are degrees per second about the object's own axes. For example, y
        // evaluating to 90 at 60 frames per second turns 1.5 degrees this frame, before scale is
        // applied.
        this.transform.Rotate(new Vector3(x.Evaluate(time), y.Evaluate(time), z.Evaluate(time)) * Time.deltaTime * scale);
    }

    private void OnEnable() {
        time = 0f;
    }
}
