/*
 * A popup button for error dialogs. Init sets its label and callback, and a click forwards the
 * action for its style to the IAppErrorButton handlers on the popup's root object. When the error
 * is a network error, the current page is told as well.
 */
namespace Ralvizo
{
    using System;
    using Lorroren.Common;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;


    /// <summary>
    /// エラーポップアップボタン
    /// </summary>
    public class AppErrorButton : MonoBehaviour, IPointerClickHandler
    {
        #region プロパティ

        #endregion

        #region イベント

        /// <summary>
        /// Callbacks accumulate: each Init with a non-null callback adds another, and the whole
        /// delegate, which may be null, is handed to the root handler on click.
        /// </summary>
        private event Action OnEnter;

        #endregion

        #region インスペクターフィールド変数
        public Text TextButton;

        /// <summary>
        /// Chooses which handler method a click calls; it defaults to Cancel.
        /// </summary>
        [SerializeField]
        private AppErrorHandler.PopupButtonStyle actionType = AppErrorHandler.PopupButtonStyle.Cancel;

        public AppErrorHandler.ErrorType ErrorType;
        #endregion

        #region フィールド変数
        #endregion

        #region コンストラクタ
        #endregion

        #region コルーチン
        #endregion

        #region 公開メソッド

        /// <summary>
        /// ポップアップボタンを初期設定する
        /// </summary>
        /// <param name="buttonText"></param>
        /// <param name="callback"></param>
        public void Init(string buttonText, Action callback)
        {
            TextButton.text = buttonText;

            if (callback != null)
            {
                OnEnter += callback;
            }
        }

        /// <summary>
        /// ポップアップボタン が押された場合
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerClick(PointerEventData eventData)
        {
            // ExecuteEvents targets only components on the topmost object of the hierarchy. Styles
            // other than OK, Cancel and Resume call nothing.
            ExecuteEvents.Execute<IAppErrorButton>(gameObject.transform.root.gameObject, eventData,
                (t, e) =>
                {
                    switch (actionType)
                    {
                        case AppErrorHandler.PopupButtonStyle.OK:
                            t.OnOK(OnEnter);
                            break;
                        case AppErrorHandler.PopupButtonStyle.Cancel:
                            t.OnCancel(OnEnter);
                            break;
                        case AppErrorHandler.PopupButtonStyle.Resume:
                            t.OnResume(OnEnter);
                            break;
                    }
                });

            // For network errors, components on the current page's own GameObject that implement
            // IAppNetworkErrorButton also receive the matching call, after the root handler.
            if (ErrorType == AppErrorHandler.ErrorType.NetwokError)
            {
                Ralvizo.PageRoot current = PageSwitcher.Instance.currentPageController;
                ExecuteEvents.Execute<IAppNetworkErrorButton>(current.gameObject, eventData,
                    (t, e) =>
                    {
                        switch (actionType)
                        {
                            case AppErrorHandler.PopupButtonStyle.OK:
                                t.OnOK();
                                break;
                            case AppErrorHandler.PopupButtonStyle.Cancel:
                                t.OnCancel();
                                break;
                            case AppErrorHandler.PopupButtonStyle.Resume:
                                t.OnResume();
                                break;
                        }
                    });
            }
        }
        #endregion

        #region 非公開メソッド
        #endregion
    }
}
