/*
 * Fills one error popup from a TelvonexResError and a set of buttons, then shows it when OnOpen is
 * called. The OK, cancel and resume routes all end in the same close. That close asks Unity to
 * destroy the popup and reports its error type back to AppErrorHandler. Only then does it run the
 * button's callback, if there is one.
 */
namespace Ralvizo
{
    using System;
    using Lorroren.Common;
    using Lorroren.Http;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// エラーポップアップ (App/Prefabs/Error/ErrorPopup) 本体。
    /// AppErrorHandler が作って Init し、順番が来たら OnOpen で表示する。
    /// ボタン (AppErrorButton) が押されると閉じてから、そのボタンのコールバックを実行する
    /// </summary>
    public class AppErrorPopupController : MonoBehaviour, IAppErrorButton
    {
        [SerializeField]
        private Text textTitle;

        [SerializeField]
        private Text textMessage;

        [SerializeField]
        private Transform buttonRoot;

        private AppErrorHandler.ErrorType errorType;

        public void Init(AppErrorHandler.ErrorType errorType, TelvonexResError error, AppErrorButton[] buttons, object[] replacements)
        {
            this.errorType = errorType;
            textTitle.text = error.domain;
            // With replacements, the reason is treated as a format string. For example, reason
            // "{0} left" with replacements {3} gives "3 left".
            textMessage.text = replacements == null ? error.reason : string.Format(error.reason, replacements);

            foreach (var button in buttons)
            {
                button.ErrorType = errorType;
                // Passing false keeps each button's local layout under buttonRoot instead of
                // keeping its world position.
                button.transform.SetParent(buttonRoot, false);
            }
        }

        public void OnOpen()
        {
            gameObject.SetActive(true);
        }

        public void OnOK(Action callback)
        {
            close(callback);
        }

        public void OnCancel(Action callback)
        {
            close(callback);
        }

        public void OnResume(Action callback)
        {
            close(callback);
        }

        private void close(Action callback)
        {
            Destroy(gameObject);
            SingletonMonoBehaviour<AppErrorHandler>.Instance.OnPopupDestroy(errorType);
            if (callback != null) callback();
        }
    }
}
