/*
 * Moves the object each frame by a velocity read from three per-axis curves, sampled at the
 * seconds since the component was last enabled. Curve values act as units per second, because the
 * sampled vector is multiplied by the frame time and by scale.
 */
using UnityEngine;

/// <summary>
///   カーブでオブジェクトを移動させるスクリプト。
/// </summary>
[AddComponentMenu("Creative-Tool/Animation/CurveMove")]
public class CurveMove : MonoBehaviour {
    public bool isGlobal;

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
        if (isGlobal) {
            // Space.World moves along world axes. The else branch uses Translate's default, the
            // object's own axes.
            this.transform.Translate(new Vector3(x.Evaluate(time), y.Evaluate(time), z.Evaluate(time)) * Time.deltaTime * scale, Space.World);
        } else {
            this.transform.Translate(new Vector3(x.Evaluate(time), y.Evaluate(time), z.Evaluate(time)) * Time.deltaTime * scale);
        }
    }

    private void OnEnable() {
        // Resetting here makes the curves replay from zero each time the component is re-enabled.
        time = 0f;
    }
}
