/*
 * Show and Hide share one pattern: each stores its callback, then starts the effect. The default
 * showInvoke and hideInvoke just toggle the object and report completion at once. Subclasses that
 * animate must call noticeInvokeTransition or noticeCompleteTransition themselves when the effect
 * ends, or the stored callback never fires.
 */
using System;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// LoadingWindow の子に置くローディング演出の基底。
    /// Show: prepare -> showInvoke -> (演出完了で) noticeInvokeTransition
    /// Hide: hideInvoke -> (演出完了で) noticeCompleteTransition
    /// </summary>
    public abstract class LoadingEffectBase : MonoBehaviour
    {
        /// <summary>
        /// LoadingWindow がこの演出を引く種類
        /// </summary>
        public LoadingWindow.LoadEffectType effectType;

        private Action<LoadingEffectBase> onShow;
        private Action onHide;

        /// <summary>
        /// 演出を並べているコンテナ (LoadingWindow の子)
        /// </summary>
        public GameObject effectContainer
        {
            get { return transform.parent.gameObject; }
        }

        public void Show(Action<LoadingEffectBase> onShow = null)
        {
            // A second Show before the first completes replaces the earlier callback, which then
            // never runs.
            this.onShow = onShow;
            prepare();
            showInvoke();
        }

        public void Hide(Action onHide = null)
        {
            this.onHide = onHide;
            hideInvoke();
        }

        protected virtual void prepare()
        {
        }

        protected virtual void showInvoke()
        {
            gameObject.SetActive(true);
            noticeInvokeTransition();
        }

        protected virtual void hideInvoke()
        {
            gameObject.SetActive(false);
            noticeCompleteTransition();
        }

        /// <summary>
        /// 表示の完了を LoadingWindow と Show の呼び出し元に通知
        /// </summary>
        protected void noticeInvokeTransition()
        {
            var window = GetComponentInParent<LoadingWindow>();
            if (window != null) window.OnShowTransition(effectType);
            // The field is cleared before the call, so a repeated notice, or a Show started inside
            // the callback, cannot fire the old callback twice.
            var callback = onShow;
            onShow = null;
            if (callback != null) callback(this);
        }

        /// <summary>
        /// 非表示の完了を LoadingWindow と Hide の呼び出し元に通知
        /// </summary>
        protected void noticeCompleteTransition()
        {
            var window = GetComponentInParent<LoadingWindow>();
            if (window != null) window.OnHideTransition(effectType);
            var callback = onHide;
            onHide = null;
            if (callback != null) callback();
        }
    }
}
