/*
 * Loading effect that fades a content group in on show and out on hide with alpha tweens. A queue
 * keeps the tweens in order: each request enqueues its tween and waits until it is the only one
 * left. It then plays it, and on finish runs its callback and dequeues it. A request whose tween
 * is already in the queue is ignored, so at most one show and one hide are ever queued.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using uTools;
using UnityEngine;
using UnityEngine.Events;

namespace Ralvizo
{
  public class LoadingEffectFade : LoadingEffectBase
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
    // show

    /// <summary>
    /// show tips
    /// </summary>
    protected override void showInvoke()
    {
      if (tweenQ.Contains(showTween)) return;
      tweenQ.Enqueue(showTween);

      // アクティベート
      gameObject.SetActive(true);

      StartCoroutine(play(() =>
      {
        // 完了通知
        noticeInvokeTransition();
      }));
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

      StartCoroutine(play(() =>
      {
        // setActive
        if (tweenQ.Count <= 1) gameObject.SetActive(false);

        // 通知
        noticeCompleteTransition();
      }));
    }

    /// <summary>
    /// tween play
    /// </summary>
    /// <param name="callback"></param>
    /// <returns></returns>
    private IEnumerator play(Action callback)
    {
      while (tweenQ.Count > 1) yield return 0;

      // Getting past the wait means this request's tween is the only one queued, so Peek returns
      // it.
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
