/*
 * Handles clicks on the mission detail popup's button, choosing what to do from the mission status
 * of the record held by DetailPopupView. For a not-yet-cleared mission, an http link is opened
 * after a server call reports success, and then WhenMissionClearedEvent is raised; any other
 * non-empty link switches to an in-app page. For a cleared mission, the reward is requested and a
 * successful result is relayed to WhenReceiveMissionRewardSuccessedEvent subscribers.
 * DetailPopupView.SetUI must run first so that missionMstRecord is set.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using UnityEngine.UI;

namespace Ralvizo
{
    // ミッション詳細画面コントローラー
    public class DetailPopupController : MonoBehaviour
    {
        // --------------------------
        // 属性
        // --------------------------
        // 詳細表示ビューとの依存
        public DetailPopupView detailPopupView;

        // PopupInnerクラスとの依存
        public PopupInner popupInner;

        // ボタン
        public Button Button1;

        // リストからの呼び出しされた場合、表示させないために設定
        [HideInInspector]
        public GameObject missionListObj;

        /// <summary>
        /// Set from outside and never read here except to be passed back unchanged, with
        /// missionListObj, to the subscribers of both events.
        /// </summary>
        [HideInInspector]
        public int listKey;


        // --------------------------
        // 通知
        // --------------------------
        #region 報酬受け取り成功する通知
        [HideInInspector]
        public delegate void WhenReceiveMissionRewardSuccessedDelegate(MissionMstRecord missionMstRecord, bool deleteFlg, GameObject missionListObj, int listKey);
        /// <summary>
        /// Backing delegate for the reward event; it stays null until something subscribes, so the
        /// invoke site checks for null first.
        /// </summary>
        private WhenReceiveMissionRewardSuccessedDelegate receiveRewardSuccessedHandler;

        // 報酬受け取り成功する通知発火
        public event WhenReceiveMissionRewardSuccessedDelegate WhenReceiveMissionRewardSuccessedEvent
        {
            // Synchronized makes add and remove lock on this instance, so concurrent subscribe and
            // unsubscribe calls cannot lose a handler while the delegates are combined.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.receiveRewardSuccessedHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.receiveRewardSuccessedHandler -= value;
            }
        }
        #endregion

        #region ミッションをクリアした時の通知
        [HideInInspector]
        public delegate void WhenMissionClearedDelegate(MissionMstRecord missionMstRecord, int listKey, GameObject missionListObj);
        /// <summary>
        /// Backing delegate for the cleared event; it is raised only from the http-link branch,
        /// after the server call succeeds.
        /// </summary>
        private WhenMissionClearedDelegate missionClearedHandler;

        // ミッションをクリアした時の通知発火
        public event WhenMissionClearedDelegate WhenMissionClearedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.missionClearedHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.missionClearedHandler -= value;
            }
        }
        #endregion

        // --------------------------
        // メソッド
        // --------------------------

        #region イベント
        // ボタン1クリックしたイベント
        public void OnButton1Clicked()
        {
            //　連打防止
            Button1.enabled = false;

            // The record stored by DetailPopupView.SetUI. Any status other than notYetCleared or
            // cleared does nothing beyond disabling the button above.
            MissionMstRecord record = detailPopupView.missionMstRecord;

            // 挑戦する場合
            if (record.missionStatus == (int)MissionController.eMissionStatus.notYetCleared)
            {
                // クリック音
                SoundManager.Instance.Play(Sound.Main.Se_Ui_Decide);

                // link is dereferenced here, so it must be non-null; SetUI hides the button area
                // when link is null or empty. Trim strips surrounding whitespace before the prefix
                // and slash checks.
                var link = record.link.Trim();
                // An IndexOf result of 0 means the link starts with "http" and is treated as an
                // external URL. Any other non-empty value names an in-app page.
                if (link.IndexOf("http") == 0)
                {
                    // The URL is opened and the popup closed only inside this callback, once the
                    // server reports success; on failure nothing else happens here.
                    MissionService.setUserReviewMissionData(res => {
                        if (res.isSuccess)
                        {
                            // URLを開く
                            Application.OpenURL(link);

                            popupInner.ClosePopup();

                            if (missionClearedHandler != null)
                            {
                                // Reads the record from the view again rather than using the
                                // captured local, and passes listKey and missionListObj as they
                                // are when the callback runs.
                                missionClearedHandler(this.detailPopupView.missionMstRecord, listKey, missionListObj);
                            }
                        }
                    });
                }
                else if (link != string.Empty)
                {
                    // With no slash, the whole link is used as the page name.
                    if (link.IndexOf('/') < 0)
                    {
                        PageSwitcher.Instance.SwitchPage(link);
                    }
                    else
                    {
                        // Splits at the first slash: "event/top" gives directory "event" and page
                        // "top", while "a/b/c" gives page "b/c". The directory is appended to
                        // CommonConst.GENERAL_PAGE_PATH.
                        var partsDirectoryName = link.Substring(0, link.IndexOf('/'));
                        var pageName = link.Substring(link.IndexOf('/') + 1); ;
                        PageSwitcher.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + partsDirectoryName, pageName, null, LoadingWindow.LoadEffectType.FullScreenLoading);
                    }
                }
            }
            // クリア報酬受け取る場合
            else if (record.missionStatus == (int)MissionController.eMissionStatus.cleared)
            {
                // クリック音
                SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);

                //　報酬獲得
                MissionService.ReceiveMissionReward(record, ReceiveMissionRewardSuccessed, ReceiveMissionRewardError);
            }
        }

        // 報酬受け取る成功した通知
        private void ReceiveMissionRewardSuccessed(ReceiveMissionRewardRes res)
        {
            // Passed as the success callback to MissionService.ReceiveMissionReward. It forwards
            // the server's record and deleteFlg together with this popup's list context.
            if (receiveRewardSuccessedHandler != null)
            {
                receiveRewardSuccessedHandler(res.missionMstRecord, res.deleteFlg, missionListObj, listKey);
            }
        }

        // 報酬受け取るエラー
        private void ReceiveMissionRewardError(AppResErrorContainer res)
        {
            // アーニャポップアップ閉じる
            popupInner.ClosePopup();
        }

        #endregion
    }

}
