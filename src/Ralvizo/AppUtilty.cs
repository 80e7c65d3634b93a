/*
 * Static helpers shared across the app. They cover a cached user ID, a clock shifted to server
 * time, extension methods that forward local DB queries to LocalDBManager, text fixes for master
 * strings, and wiring of network and logical errors to AppErrorHandler popups. The prefetch
 * helpers show a progress LoadingWindow, hook its effect to the resource or user data progress
 * events, and start the work. When the work reports completion, they hide the window and then call
 * onHide.
 */
namespace Ralvizo
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using Lorroren.Common;
    using Lorroren.Http;
    using Lorroren.Login;
    using UnityEngine;

    /// <summary>
    /// アプリ共通のユーティリティ
    /// </summary>
    public static class AppUtilty
    {
        /// <summary>
        /// Zero marks the cache as empty, so after ClearCacheUserId the next UserId read goes back
        /// to LoginInfo.
        /// </summary>
        private static int cacheUserId;

        /// <summary>
        /// サーバ時刻と端末時刻の差
        /// </summary>
        private static TimeSpan serverTimeOffset = TimeSpan.Zero;

        /// <summary>
        /// ログイン中のユーザID (ログイン情報から一度だけ読む)
        /// </summary>
        public static int UserId
        {
            get
            {
                // If LoginInfo itself returns 0, nothing is cached and it is read again on every
                // access.
                if (cacheUserId == 0)
                {
                    cacheUserId = LoginInfo.UserId;
                }
                return cacheUserId;
            }
        }

        public static void ClearCacheUserId()
        {
            cacheUserId = 0;
        }

        /// <summary>
        /// サーバ時刻に同期した現在時刻。設定した時刻から端末の時計に合わせて進む
        /// </summary>
        public static DateTime Now
        {
            get { return DateTime.Now + serverTimeOffset; }
            // Only the offset is stored, so the clock keeps running. For example, setting 12:00:30
            // while the device shows 12:00:00 stores +30s, and a minute later Now returns
            // 12:01:30.
            set { serverTimeOffset = value - DateTime.Now; }
        }

        /// <summary>
        /// ローカルDBからデータを同期的に取得 (filter が null なら全件)
        /// </summary>
        public static List<T> GetData<T>(this object self, Expression<Func<T, bool>> filter = null) where T : AppRecordBase, new()
        {
            return SingletonMonoBehaviour<LocalDBManager>.Instance.GetDataSync(filter);
        }

        /// <summary>
        /// ローカルDBからデータを非同期で取得
        /// </summary>
        public static void GetData<T>(this object self, Expression<Func<T, bool>> filter, Action<List<T>> callback, Action<Exception> onError = null) where T : AppRecordBase, new()
        {
            SingletonMonoBehaviour<LocalDBManager>.Instance.GetDataAsync(filter, callback, onError);
        }

        public static long GetCount<T>(this object self, Expression<Func<T, bool>> filter) where T : AppRecordBase, new()
        {
            return SingletonMonoBehaviour<LocalDBManager>.Instance.GetCountSync(filter);
        }

        public static void SetFrameRate(int frameRate)
        {
            Application.targetFrameRate = frameRate;
        }

        /// <summary>
        /// 端末のタイムゾーンが日本時間か
        /// </summary>
        public static bool ValidateTimeZone()
        {
            // Compares the offset at the current moment, so any zone at UTC+9 passes, not only
            // Japan.
            return TimeZoneInfo.Local.GetUtcOffset(DateTime.Now) == TimeSpan.FromHours(9);
        }

        /// <summary>
        /// マスタの文字列中の "\n" を改行にする
        /// </summary>
        public static string ReplaceNewLine(string text)
        {
            // Turns the two-character sequence backslash-n into a real newline. Null passes
            // through as null.
            return text == null ? null : text.Replace("\\n", "\n");
        }

        public static string ReplaceBackSpaceToBlank(string text)
        {
            // Each backspace character becomes a space. Null returns null.
            return text == null ? null : text.Replace("\b", " ");
        }

        /// <summary>
        /// 通信の切断時は再試行ポップアップ、再試行を諦めた時はエラーポップアップを出す
        /// </summary>
        public static void InstallRetryHelper()
        {
            RetryHelper.Install();
            // On the first connection error, the popup offers Cancel and Retry, whose callbacks
            // cancel or resume the connections RetryHelper has suspended.
            RetryHelper.OnFirstError.AddListener((reason, message) =>
            {
                var buttons = new[] {
                    SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.Cancel, "キャンセル", RetryHelper.CancelSuspendedConnections),
                    SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.Resume, "再試行", RetryHelper.ResumeSuspendedConnections)
                };
                openNetworkError("通信エラー", "データの取得に失敗しました。通信環境のよい所で再度お試しください。", buttons);
            });
            // When RetryHelper gives up on a connection, only a single acknowledgement popup is
            // opened.
            RetryHelper.OnAbandonConnection.AddListener(arg =>
            {
                OpenNetWorkErrorPopup("データエラー", "データの取得に失敗しました");
            });
        }

        public static void OpenNetWorkErrorPopup(string title, string message)
        {
            // The one button is created without a callback.
            var buttons = new[] { SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.Cancel, "了解") };
            openNetworkError(title, message, buttons);
        }

        private static void openNetworkError(string title, string message, AppErrorButton[] buttons)
        {
            var err = new TelvonexResError();
            // Domain becomes the popup title and reason its message, as
            // AppErrorPopupController.Init reads them.
            err.code = 9999;
            err.domain = title;
            err.reason = message;
            SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateAndOpenPopup(err, buttons, AppErrorHandler.ErrorType.NetwokError);
        }

        /// <summary>
        /// エラーごとに OK / キャンセルのポップアップを出す。OK で okAction を実行
        /// </summary>
        public static void ShowErrorPopupWithOkCancel(Action okAction, AppResErrorContainer error)
        {
            // Opens one popup per error, each with its own buttons. okAction is attached to every
            // OK button, so with two errors it may run twice.
            error.errors.ToList().ForEach(e =>
            {
                var buttons = new[] {
                    SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.Cancel, "キャンセル"),
                    SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.OK, "OK", okAction)
                };
                SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateAndOpenPopup(e, buttons, AppErrorHandler.ErrorType.LogicalError);
            });
        }

        /// <summary>
        /// プログレス表示付きでリソースのプリフェッチを実行する。
        /// 予約が無い時は allowReserveContinue なら予約して続行、そうでなければ何もせずに onHide を呼ぶ
        /// </summary>
        public static void InvokePreFetchResources(Action<LoadingEffectProgress> onShow, Action<LoadingEffectProgress> onHide, bool allowReserveContinue = false)
        {
            var helper = SingletonMonoBehaviour<ResourceEntryHelper>.Instance;
            // Continues if a prefetch is already reserved, or if allowReserveContinue is true and
            // reserving DLAll succeeds. The && short-circuits, so nothing is reserved when
            // allowReserveContinue is false.
            if (!helper.HasReservedResourcePreFetch && !(allowReserveContinue && helper.ReserveResourcePreFetch(ResourceEntryHelper.PreFetchMode.DLAll)))
            {
                // onHide gets null here because no progress effect was shown.
                if (onHide != null) onHide(null);
                return;
            }

            SingletonGameObjectComponent<LoadingWindow>.Instance.Show(LoadingWindow.LoadEffectType.Progress, effect =>
            {
                // The Progress effect type is expected to hand over a LoadingEffectProgress. Any
                // other type makes this cast throw.
                var progressEffect = (LoadingEffectProgress)effect;
                if (onShow != null) onShow(progressEffect);

                // The progress handler is attached before the task starts, so early progress
                // reports reach the effect.
                helper.OnProgress += progressEffect.ResourcePrefetchProgress;
                helper.ResolvPreFetchTaskStart(() =>
                {
                    // onHide runs only after the window has finished hiding.
                    SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.Progress, () =>
                    {
                        if (onHide != null) onHide(progressEffect);
                    });
                });
            });
        }

        /// <summary>
        /// プログレス表示付きでユーザデータの差分を取得する
        /// </summary>
        public static void InvokePreFetchUserData(Action<LoadingEffectProgress> onShow, Action<LoadingEffectProgress> onHide)
        {
            SingletonGameObjectComponent<LoadingWindow>.Instance.Show(LoadingWindow.LoadEffectType.Progress, effect =>
            {
                var progressEffect = (LoadingEffectProgress)effect;
                if (onShow != null) onShow(progressEffect);

                var manager = SingletonMonoBehaviour<DeltaDataEntryManager>.Instance;
                // Both handlers are attached before IntegrityCheck starts the work, so no progress
                // or finish report is missed.
                manager.OnProgress += progressEffect.UserDataPrefetchProgress;
                manager.OnFinished += () =>
                {
                    SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.Progress, () =>
                    {
                        if (onHide != null) onHide(progressEffect);
                    });
                };
                manager.IntegrityCheck();
            });
        }
    }
}
