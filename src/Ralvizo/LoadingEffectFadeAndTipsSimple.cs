/*
 * Fades a loading screen in and out with two alpha tweens, queuing each request so that a hide
 * asked for during a fade-in plays after it. showInvoke and hideInvoke each enqueue their tween
 * only when it is not already queued, then start play. play waits until only one tween is queued,
 * runs the head forward and dequeues it when it finishes before reporting the transition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using uTools;

namespace Ralvizo
{
    public class LoadingEffectFadeAndTipsSimple : LoadingEffectBase 
    {
        [SerializeField]
        private CanvasGroup fadeContentsParent;

        [SerializeField]
        private TweenCommonFadeIn showTween;

        [SerializeField]
        private TweenCommonFadeOut hideTween;

        private Queue<uTweenAlpha> tweenQ = new Queue<uTweenAlpha>();

        protected override void showInvoke ()
        {
            if (!tweenQ.Contains(showTween)) {
                tweenQ.Enqueue(showTween);
                gameObject.SetActive(true);
                StartCoroutine(play(() => {
                    noticeInvokeTransition();
                }));
            }
        }

        protected override void hideInvoke ()
        {
            if (!tweenQ.Contains(hideTween)) {
                tweenQ.Enqueue(hideTween);
                StartCoroutine(play(() => {
                    // The screen is deactivated only if no show was queued while this fade-out
                    // ran.
                    if (tweenQ.Count == 0) {
                        gameObject.SetActive(false);
                    }
                    noticeCompleteTransition();
                }));
            }
        }

        private IEnumerator play(Action callback)
        {
            while (tweenQ.Count > 1) {
                yield return 0;
            }

            var playQ = tweenQ.Peek();
            playQ.ResetBegin();
            // A fresh event replaces earlier listeners, so only this run's callback fires.
            playQ.onFinished = new UnityEngine.Events.UnityEvent();
            playQ.onFinished.AddListener(()=> {
                tweenQ.Dequeue();
                callback();
            });

            playQ.Play(PlayDirection.Forward);
        }


    }
}
