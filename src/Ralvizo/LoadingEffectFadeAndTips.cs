/*
 * Fade loading effect built on LoadingEffectTips. It uses the same queued fade-in and fade-out
 * scheme, and on show it also loads the tips master and shows the body of the current tip. prepare
 * hooks the tap area to onTap, and resetUI removes every listener from the tap area and clears the
 * body. Hide calls reset after its fade ends. pop, reset, onTap, loadTipsMst and crntTipsData are
 * inherited from LoadingEffectTips.
 */
using System;
using uTools;
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Ralvizo
{
    public class LoadingEffectFadeAndTips : LoadingEffectTips
    {
        /// <summary>
        /// Tips本体パラメータ
        /// </summary>
        [SerializeField]
        private CanvasGroup fadeContentsParent;

        [SerializeField]
        private TweenCommonFadeIn showTween;

        [SerializeField]
        private TweenCommonFadeOut hideTween;

        private Queue<uTweenAlpha> tweenQ = new Queue<uTweenAlpha>();

        //--------------------------------------------------
        // pre

        /// <summary>
        /// prepare tips
        /// </summary>
        protected override void prepare()
        {
            // resetUI removes every onClick listener on tapArea, so taps do nothing until a
            // listener is added again.
            tips.tapArea.onClick.AddListener(onTap);
        }

        //--------------------------------------------------
        // show

        /// <summary>
        /// show tips
        /// </summary>
        protected override void showInvoke()
        {
            // A tween already queued is not queued or played twice.
            if (tweenQ.Contains(showTween)) return;
            tweenQ.Enqueue(showTween);

            // アクティベート
            gameObject.SetActive(true);

            StartCoroutine(play(() =>
            {
                // 完了通知
                noticeInvokeTransition();
            }));
            // setUI runs alongside the fade, so the tip text can appear during or after the
            // fade-in; the invoke notification does not wait for it.
            StartCoroutine(setUI());
        }

        //--------------------------------------------------
        // hide

        /// <summary>
        /// hide
        /// </summary>
        protected override void hideInvoke()
        {
            if (tweenQ.Contains(hideTween)) return;
            tweenQ.Enqueue(hideTween);

            // If the other tween is still queued when this hide finishes, the object stays active;
            // reset and the complete notification run either way.
            StartCoroutine(play(() =>
            {
                // setActive
                if (tweenQ.Count <= 1) gameObject.SetActive(false);
                // initialize
                reset();
                // 通知
                noticeCompleteTransition();
            }));
        }

        //--------------------------------------------------
        // Method

        /// <summary>
        /// colloutine
        /// 進行中のデータセットアップ通知と、画面描画
        /// </summary>
        /// <returns></returns>
        private IEnumerator setUI()
        {
            // mst ready
            yield return StartCoroutine(loadTipsMst());
            // TIPS管理対象がいるなら
            if (pop()) reflect();
        }

        /// <summary>
        /// object change
        /// </summary>
        protected override void reflect()
        {
            // Only the body text is shown; no title or image is set here.
            tips.body.text = crntTipsData.body;
        }

        /// <summary>
        /// reset
        /// </summary>
        protected override void resetUI()
        {
            tips.tapArea.onClick.RemoveAllListeners();
            tips.body.text = string.Empty;
        }

        /// <summary>
        /// tween play
        /// </summary>
        /// <param name="callback"></param>
        /// <returns></returns>
        private IEnumerator play(Action callback)
        {
            while (tweenQ.Count > 1) yield return 0;

            // Getting past the wait means this tween is the only one queued, so Peek returns it.
            uTweenAlpha playQ = tweenQ.Peek();
            playQ.ResetBegin();
            // A new UnityEvent drops listeners from earlier plays, so each play runs only its own
            // callback.
            playQ.onFinished = new UnityEvent();
            playQ.onFinished.AddListener(() =>
            {
                callback();
                tweenQ.Dequeue();
            });
            playQ.Play();
        }
    }
}
