// Stand-in for uTools' tweens: a uTweener moves its factor from 0 to 1 (or back) over duration,
// after delay, on the Unity stand-in's frames, eases it through animationCurve, applies it to its
// target and invokes onFinished when it reaches the end.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace uTools
{
    public enum PlayDirection
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1
    }

    public abstract class uTweener : MonoBehaviour
    {
        public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        public float delay;
        public float duration = 1f;
        public UnityEvent onFinished = new UnityEvent();

        float factor;
        float direction = 1f;
        float waited;

        void Update()
        {
            if (waited < delay)
            {
                waited += Time.deltaTime;
                return;
            }
            factor += (duration > 0f ? Time.deltaTime / duration : 1f) * direction;
            var finished = factor >= 1f || factor <= 0f;
            factor = Mathf.Clamp01(factor);
            Sample(factor);
            if (finished)
            {
                enabled = false;
                if (onFinished != null) onFinished.Invoke();
            }
        }

        void Sample(float t)
        {
            OnUpdate(animationCurve != null && animationCurve.length > 0 ? animationCurve.Evaluate(t) : t);
        }

        protected abstract void OnUpdate(float value);

        public void Play()
        {
            Play(PlayDirection.Forward);
        }

        public void Play(PlayDirection dir)
        {
            direction = dir == PlayDirection.Toggle ? -direction : (float)dir;
            enabled = true;
        }

        public void Toggle()
        {
            Play(PlayDirection.Toggle);
        }

        // Back to the start of the current direction, with the delay to wait again.
        public void ResetBegin()
        {
            waited = 0f;
            factor = direction < 0f ? 1f : 0f;
            Sample(factor);
        }
    }

    public class uTweenScale : uTweener
    {
        public Vector3 from = Vector3.one;
        public Vector3 to = Vector3.one;

        protected override void OnUpdate(float value)
        {
            transform.localScale = from + (to - from) * value;
        }
    }

    public class uTweenPosition : uTweener
    {
        public Vector3 from;
        public Vector3 to;

        protected override void OnUpdate(float value)
        {
            transform.localPosition = from + (to - from) * value;
        }
    }

    public class uTweenAlpha : uTweener
    {
        public float from = 1f;
        public float to = 1f;

        protected override void OnUpdate(float value)
        {
            var graphic = GetComponent<Graphic>();
            if (graphic == null) return;
            var color = graphic.color;
            color.a = from + (to - from) * value;
            graphic.color = color;
        }
    }

    public class uTweenText : uTweener
    {
        public float from;
        public float to;

        protected override void OnUpdate(float value)
        {
            var text = GetComponent<Text>();
            if (text != null) text.text = Mathf.RoundToInt(from + (to - from) * value).ToString();
        }
    }

    public class uTweenSlider : uTweener
    {
        public float from;
        public float to = 1f;
        Slider target;

        protected override void OnUpdate(float value)
        {
            if (target == null) target = GetComponent<Slider>();
            if (target != null) target.value = from + (to - from) * value;
        }

        // Reuses the slider's tween (listeners and all) or adds one, and starts it forward.
        public static uTweenSlider Begin(Slider slider, float duration, float delay, float from, float to)
        {
            var tween = slider.GetComponent<uTweenSlider>();
            if (tween == null) tween = slider.gameObject.AddComponent<uTweenSlider>();
            tween.target = slider;
            tween.from = from;
            tween.to = to;
            tween.duration = duration;
            tween.delay = delay;
            tween.Play(PlayDirection.Forward);
            tween.ResetBegin();
            return tween;
        }
    }
}
