/*
 * Builds error popups from prefabs in Resources and shows them one at a time through two FIFO
 * queues, one for network errors and one for logical errors. CreateButton instantiates a button
 * prefab chosen by style, CreatePopup instantiates the popup inactive and initialises its
 * controller with the error and buttons, and Push queues the result. The front of each queue is
 * the popup that is open, and pop opens it through the controller's OnOpen, with network errors
 * always ahead of logical ones. Each popup reports its close through OnPopupDestroy, which
 * dequeues the matching front entry and calls pop to open the next.
 */
namespace Ralvizo
{
    using Lorroren.Common;
    using Lorroren.Http;
    using Lorroren.ResourceManager;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;

    /// <summary>
    /// エラーポップアップ処理マネージャー
    /// 
    /// </summary>
    public class AppErrorHandler : SingletonMonoBehaviour<AppErrorHandler>
    {
        /// <summary>
        /// Picks which queue a popup joins in Push and which queue OnPopupDestroy dequeues from.
        /// </summary>
        public enum ErrorType
        {
            NetwokError,
            LogicalError
        }

        public enum PopupButtonStyle
        {
            OK,
            Cancel,
            Resume,
            Once    // 一つだけ置くボタン (OK と同じプレハブ)
        }

        /// <summary>
        /// 通知を切替するモード
        /// </summary>
        public enum ErrorPopupMode
        {
            Auto,
            Manual
        }

        #region プロパティ
        #endregion

        #region フィールド変数
        /// <summary>
        /// Resources path the popup and button prefab names are combined with, so "ErrorPopup"
        /// loads from "App/Prefabs/Error/ErrorPopup".
        /// </summary>
        string appErrorPrefabRoot = "App/Prefabs/Error";

        //エラが発生したら、キューに積んで順序通り通知を開く
        Queue<AppErrorPopup> networkErrorQueue = new Queue<AppErrorPopup>();
        /// <summary>
        /// In both queues, the entry at the front is the popup being shown and the rest wait behind
        /// it.
        /// </summary>
        Queue<AppErrorPopup> logicalErrorQueue = new Queue<AppErrorPopup>();
        #endregion

        #region コンストラクタ
        #endregion

        #region コルーチン
        #endregion

        #region 公開メソッド

        public AppErrorButton CreateButton(
            AppErrorHandler.PopupButtonStyle buttonStyle = AppErrorHandler.PopupButtonStyle.Cancel, string buttonText = "了解", Action callback = null)
        {

            AppErrorButton button = null;

            GameObject buttonPrefab = handlePopupBtnStyle(buttonStyle);
            GameObject buttonObj = UnityEngine.Object.Instantiate(buttonPrefab);
            button = buttonObj.GetComponent<AppErrorButton>();
            // Every button prefab must carry AppErrorButton; otherwise the new instance is left in
            // the scene and this throws.
            if (button == null)
            {
                throw new Exception("エラーボタンにAppErrorButtonコンポーネントが付いてない。");
            }
            button.Init(buttonText, callback);
            return button;
        }

        //エラーポップアップ通知を作ってからシーンに表示する
        //internal関数はpublicにします。
        public void CreateAndOpenPopup(TelvonexResError error, AppErrorButton[] buttons,
                ErrorType errorType = ErrorType.LogicalError, object[] replacements = null)
        {
            // The popup may not open at once, since Push only opens it when nothing of equal or
            // higher priority is already showing.
            AppErrorPopup popup = CreatePopup(error, buttons, errorType, replacements);

            Push(popup);
        }

        //error通知を作る 結果を返す（直接使用するか？）
        public AppErrorPopup CreatePopup(TelvonexResError error, AppErrorButton[] buttons,
                                    ErrorType errorType = ErrorType.LogicalError, object[] replacements = null)
        {
            GameObject popupPrefab = Resources.Load<GameObject>(Path.Combine(appErrorPrefabRoot, "ErrorPopup"));
            GameObject popupObj = UnityEngine.Object.Instantiate(popupPrefab);

            //Update時に呼ばれてほしくないので非アクティブにする
            popupObj.SetActive(false);

            // The controller gets the error, the buttons and the replacements before the popup is
            // ever opened.
            AppErrorPopupController popupController = popupObj.GetComponent<AppErrorPopupController>();
            popupController.Init(errorType, error, buttons, replacements);


            // Keeps the object and its controller together so pop can hide the object or open it
            // through the controller.
            return new AppErrorPopup(errorType, popupObj, popupController);
        }

        //エラーを貯める
        public void Push(AppErrorPopup popup)
        {
            if (popup.errorType == ErrorType.NetwokError)
            {
                networkErrorQueue.Enqueue(popup);
                // Only the first entry opens at once; later ones wait for OnPopupDestroy.
                if (networkErrorQueue.Count == 1) pop();
            }
            //NetworkErrorがないときにのみLogicalErrorを起動するように
            else
            {
                logicalErrorQueue.Enqueue(popup);
                // Logical errors open only if no network error is waiting and none is already
                // open.
                if (networkErrorQueue.Count == 0 && logicalErrorQueue.Count == 1) pop();
            }
        }

        #endregion

        #region 非公開メソッド

        //　エラーを遡る
        private void pop()
        {
            // Example: logical popup A is open and network popup B is pushed, so pop hides A and
            // opens B; when B closes, the network queue is empty and the else branch calls OnOpen
            // on A again.
            if (networkErrorQueue.Count > 0)
            {
                // A network error takes priority and hides the logical popup that is showing; that
                // one stays queued and opens again once the network queue is empty.
                if (logicalErrorQueue.Count > 0) logicalErrorQueue.Peek().popup.SetActive(false);

                AppErrorPopup popup = networkErrorQueue.Peek();

                //Awake()のタイミングを合わせるために、Open()を舞台に沿う
                //最初が表示されてないの問題が発生するため
                popup.controller.OnOpen();
            }
            else
            {
                // A logical popup at the front may have been opened before and hidden by a network
                // error; calling OnOpen again is what brings it back.
                if (logicalErrorQueue.Count > 0)
                {
                    AppErrorPopup popup = logicalErrorQueue.Peek();
                    popup.controller.OnOpen();
                }
            }
        }

        private GameObject handlePopupBtnStyle(PopupButtonStyle style)
        {
            GameObject buttonPrefab = null;

            switch (style)
            {
                // Once and OK fall through to the same prefab, so they differ only in the enum
                // value.
                case PopupButtonStyle.OK:
                case PopupButtonStyle.Once:
                    buttonPrefab = Resources.Load<GameObject>(Path.Combine(appErrorPrefabRoot, "ErrorButtonOK"));
                    break;
                case PopupButtonStyle.Cancel:
                    buttonPrefab = Resources.Load<GameObject>(Path.Combine(appErrorPrefabRoot, "ErrorButtonCancel"));
                    break;
                case PopupButtonStyle.Resume:
                    buttonPrefab = Resources.Load<GameObject>(Path.Combine(appErrorPrefabRoot, "ErrorButtonResume"));
                    break;
                // Only reached with a value outside the enum, such as an integer cast to
                // PopupButtonStyle.
                default:
                    throw new Exception("エラーボタンのプレハブが存在しない。");
            }

            return buttonPrefab;
        }

        /// <summary>
        /// The popup must call this when closed so the front entry is removed and the next one
        /// opens; it assumes the closed popup was at the front of its queue.
        /// </summary>
        public void OnPopupDestroy(ErrorType type)
        {
            if (type == ErrorType.NetwokError)
            {
                // The count check means a close reported on an empty queue does not throw; pop
                // then just opens whatever is at the front.
                if (networkErrorQueue.Count > 0)
                    networkErrorQueue.Dequeue();
            }
            else if (type == ErrorType.LogicalError)
            {
                if (logicalErrorQueue.Count > 0)
                    logicalErrorQueue.Dequeue();
            }

            // pop runs after either branch, so the next queued popup opens after every close.
            pop();
        }

        #endregion

        /// <summary>
        /// One queue entry; errorType decides which queue it joins and which queue OnPopupDestroy
        /// removes it from.
        /// </summary>
        public class AppErrorPopup
        {
            public ErrorType errorType;
            public GameObject popup;
            public AppErrorPopupController controller;

            public AppErrorPopup(ErrorType ty, GameObject go, AppErrorPopupController co)
            {
                errorType = ty;
                popup = go;
                controller = co;
            }
        }
    }
}
