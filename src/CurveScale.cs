/*
 * Changes the object's local scale each frame by rates read from three per-axis curves, sampled at
 * the seconds since the component was last enabled.
 */
using UnityEngine;

/// <summary>
///   カーブでオブジェクトを拡大させるスクリプト。
/// </summary>
[AddComponentMenu("Creative-Tool/Animation/CurveScale")]
public class CurveScale : MonoBehaviour {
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
        // The change is added rather than set, so scale accumulates over time. The default
        // flat-zero curves change nothing, and negative values can drive a component below zero.
        this.transform.localScale += new Vector3(x.Evaluate(time), y.Evaluate(time), z.Evaluate(time)) * Time.deltaTime * scale;
    }

    private void OnEnable() {
        time = 0f;
    }
}
