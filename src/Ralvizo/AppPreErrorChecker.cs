/*
 * Inspects the API error records from a request and handles the first one it recognises. Handling
 * means setting a lock, running any recovery steps, and opening an error popup whose button clears
 * the lock and usually returns to the top page. Check tries the error domains in a fixed order:
 * maintenance, login 203, session check, login 101, app version check, then resource check. Each
 * filter also requires the lock to be clear, so once one handler fires the later ones match
 * nothing. The lock is instance state that outlives the call: it stays set until the popup button,
 * or the coroutine for resource errors, clears it, and Check reports false while it is set.
 */
namespace Ralvizo
{
    using Lorroren;
    using Lorroren.Common;
    using Lorroren.Http;
    using Lorroren.Login;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// アプリケーション用事前エラーチェックです
    /// </summary>
    public class AppPreErrorChecker : SingletonMonoBehaviour<AppPreErrorChecker>
    {

        #region Fields
        /// <summary>
        /// Set when a handler claims an error and cleared by that handler's popup button, by
        /// SwitchToTopAfterSwitching, or by the unrecognised app-version branch. While it is true
        /// every filter in Check rejects all errors, so repeated calls while a popup is open show
        /// nothing new and return false.
        /// </summary>
        bool checkLock;
        #endregion Fields

        #region Constructors
        #endregion Constructors

        #region Methods
        /// <summary>
        /// エラーコードを判別し、エラーを表示します
        /// </summary>
        /// <param name="resData">アプリ共通設定データ（ストアへの遷移先の取得に使用）</param>
        /// <param name="errors">handleApiを通じて得られるapiのエラー情報</param>
        /// <returns>エラーが帰ってきたらfalse</returns>
        public bool Check(AppCommonKeyValueDataRes resData, TelvonexResError[] errors)
        {
            // FirstOrDefault stops at the first error whose predicate returns true, and this
            // lambda always returns true, so at most one maintenance error is handled per call.
            // The lazily evaluated !checkLock test would also reject any later one once the lock
            // is set. The returned element is discarded; only the side effects matter.
            errors.Where(e => !checkLock && e.domain == "maintenance").FirstOrDefault((e) =>
            {
                checkLock = true;

                // Every maintenance code shares this single button; pressing it clears the lock
                // and the session id before reloading the top page.
                var buttons = new[] 
                {
                AppErrorHandler.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.OK, "Topへ", () => {
                        checkLock = false;
                        LoginInfo.SessionId = null;
                        PageSwitcher.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "TopScene", "TopPage", null, LoadingWindow.LoadEffectType.FullScreenLoading);
                    })
                }; 

                // Code 2000 and unrecognised codes open the popup at once with no parameters.
                // Codes 2001 to 2008 first fetch a period from one of three MaintenanceService
                // sources and open the popup inside that callback, so the popup appears only when
                // the callback runs, while the lock is already set.
                switch (e.code)
                {
                    case 2000:
                        AppErrorHandler.Instance.CreateAndOpenPopup(e, buttons,
                        AppErrorHandler.ErrorType.LogicalError, null);
                        break;
                    case 2001:
                    case 2002:
                    case 2003:
                    case 2004:
                        MaintenanceService.GetMaintenanceFileData(maintenanceFileDataRes =>
                        {
                            // The four period texts are passed in the order start date, start
                            // time, end date, end time as the popup's parameters.
                            object[] para = {maintenanceFileDataRes.startDateText,
                            maintenanceFileDataRes.startTimeText,
                            maintenanceFileDataRes.endDateText,
                            maintenanceFileDataRes.endTimeText};

                            AppErrorHandler.Instance.CreateAndOpenPopup(e, buttons,
                                AppErrorHandler.ErrorType.LogicalError, para);
                        });
                        break;

                    case 2005:
                    case 2006:
                    case 2007:
                        // Codes 2005 to 2007 read the period from GetMaintenanceMstData rather
                        // than the file source, even though the callback argument keeps the same
                        // name.
                        MaintenanceService.GetMaintenanceMstData(maintenanceFileDataRes =>
                        {
                            object[] para = {maintenanceFileDataRes.startDateText,
                            maintenanceFileDataRes.startTimeText,
                            maintenanceFileDataRes.endDateText,
                            maintenanceFileDataRes.endTimeText};

                            AppErrorHandler.Instance.CreateAndOpenPopup(e, buttons,
                                AppErrorHandler.ErrorType.LogicalError, para);
                        });
                        break;
                    case 2008:
                        // Code 2008 alone takes its period from the battle maintenance source.
                        MaintenanceService.GetBattleMaintenanceMstData(maintenanceFileDataRes =>
                        {
                            object[] para = {maintenanceFileDataRes.startDateText,
                            maintenanceFileDataRes.startTimeText,
                            maintenanceFileDataRes.endDateText,
                            maintenanceFileDataRes.endTimeText};

                            AppErrorHandler.Instance.CreateAndOpenPopup(e, buttons,
                                AppErrorHandler.ErrorType.LogicalError, para);
                        });
                        break;
                    default:
                        AppErrorHandler.Instance.CreateAndOpenPopup(e, buttons,
                            AppErrorHandler.ErrorType.LogicalError, null);
                        break;
                }
                // Returning true ends the FirstOrDefault scan after this one error.
                return true;
            });

            // Login code 203 resets local state before showing its popup. The tutorial flag is
            // written as 0 first and may become 1 later, only if the callback reports the Finish
            // step.
            errors.Where(e => !checkLock && e.domain == "login" && e.code == 203).FirstOrDefault((e) =>
            {
                PlayerPrefs.SetInt("TutorialFinished", 0);

                checkLock = true;

                TutorialService.GetUserStepByUUID(step =>
                {
                    // The step value is cast to TutorialConfig.Step; any step other than Finish
                    // writes 0 again.
                    TutorialConfig.Step s = (TutorialConfig.Step)step;
                    if (s == TutorialConfig.Step.Finish)
                    {
                        PlayerPrefs.SetInt("TutorialFinished", 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("TutorialFinished", 0);
                    }
                });

                // These steps run right away rather than inside the tutorial callback, so they do
                // not wait for the step lookup. A migrated request is sent, the resource entry
                // state is restored, the debug session key is dropped, and the loading indicator
                // is hidden before the popup opens.
                var param = new MigratedSetReq();
                TransferService.SetMigrated(param);

                SingletonMonoBehaviour<ResourceEntryHelper>.Instance.Restore();
                PlayerPrefs.DeleteKey("debug_sessionid");
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false, false);
                var buttons = new[] 
                {
                AppErrorHandler.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.OK, "Topへ",
                    () => {
                        // Unlike the other handlers, this button also plays a select sound,
                        // cancels suspended retry connections and clears the cached user id before
                        // leaving for the top page.
                        SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
                        checkLock = false;
                        RetryHelper.CancelSuspendedConnections();
                        LoginInfo.SessionId = null;
                        AppUtilty.ClearCacheUserId();
                        PageSwitcher.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "TopScene", "TopPage", null, LoadingWindow.LoadEffectType.FullScreenLoading);
                    })
                }; 

                AppErrorHandler.Instance.CreateAndOpenPopup(e, buttons,
                    AppErrorHandler.ErrorType.LogicalError, null);
                return true;
            });

            // A session check error 2000 shows a plain popup whose button clears the session id on
            // the way back to the top page.
            errors.Where(e => !checkLock && e.domain == "session_check" && e.code == 2000).FirstOrDefault((e) =>
            {
                checkLock = true;
                var buttons = new[] 
                        {
                AppErrorHandler.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.OK, "Topへ", () => {
                        checkLock = false;
                        LoginInfo.SessionId = null;
                        PageSwitcher.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "TopScene", "TopPage", null, LoadingWindow.LoadEffectType.FullScreenLoading);
                    })
                }; 
                AppErrorHandler.Instance.CreateAndOpenPopup(e, buttons,
                    AppErrorHandler.ErrorType.LogicalError, null);
                return true;
            });


            // Login error 101 shows the same kind of popup, but its button leaves the session id
            // as it is.
            errors.Where(e => !checkLock && e.domain == "login" && e.code == 101).FirstOrDefault((e) =>
            {
                checkLock = true;
                var buttons = new[] 
                {
                AppErrorHandler.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.OK, "Topへ", () => {
                        checkLock = false;
                        PageSwitcher.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "TopScene", "TopPage", null, LoadingWindow.LoadEffectType.FullScreenLoading);
                    })
                }; 
                AppErrorHandler.Instance.CreateAndOpenPopup(e, buttons,
                    AppErrorHandler.ErrorType.LogicalError, null);
                return true;
            });

            // The default Cancel button is replaced for codes 2000, 2002 and 2003. Any other code
            // in this domain clears the lock again without opening a popup, so later domains can
            // still be handled in the same call.
            errors.Where(e => !checkLock && e.domain == "app_version_check").FirstOrDefault((e) =>
            {
                checkLock = true;
                var buttons = new[] 
                {
                    AppErrorHandler.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.Cancel, "了解", null)
                }; 

                switch (e.code)
                {
                    case 2000:
                        buttons = new[] 
                        {
                        AppErrorHandler.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.OK, "ストアへ", () => {
                            checkLock = false;
                            // Opens the URL stored under the android-store-path key of the common
                            // settings, then still switches to the top page.
                            Application.OpenURL(resData.GetAppCommonKeyValueData("android-store-path")); 
                            PageSwitcher.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "TopScene", "TopPage", null, LoadingWindow.LoadEffectType.FullScreenLoading);
                        })
                    }; 
                        AppErrorHandler.Instance.CreateAndOpenPopup(e, buttons,
                            AppErrorHandler.ErrorType.LogicalError, null);
                        break;
                    case 2002:
                        buttons = new[] 
                        {
                        AppErrorHandler.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.OK, "Topへ", () => {
                            checkLock = false;
                            PageSwitcher.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "TopScene", "TopPage", null, LoadingWindow.LoadEffectType.FullScreenLoading);
                        })
                    }; 
                        AppErrorHandler.Instance.CreateAndOpenPopup(e, buttons,
                            AppErrorHandler.ErrorType.LogicalError, null);
                        break;
                    case 2003:
                        buttons = new[] 
                        {
                        AppErrorHandler.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.OK, "Topへ", () => {
                            checkLock = false;
                            PageSwitcher.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "TopScene", "TopPage", null, LoadingWindow.LoadEffectType.FullScreenLoading);
                        })
                    }; 
                        AppErrorHandler.Instance.CreateAndOpenPopup(e, buttons,
                            AppErrorHandler.ErrorType.LogicalError, null);
                        break;
                    default:
                        checkLock = false;
                        break;
                }
                return true;
            });

            // Resource check 2000 reserves a full prefetch before the popup opens. Its button
            // starts SwitchToTopAfterSwitching instead of switching directly, so the lock stays
            // set until that coroutine finishes waiting.
            errors.Where(e => !checkLock && e.domain == "resource_check" && e.code == 2000).FirstOrDefault((e) =>
            {
                checkLock = true;
                SingletonMonoBehaviour<ResourceEntryHelper>.Instance.ReserveResourcePreFetch(ResourceEntryHelper.PreFetchMode.DLAll);

                var buttons = new[] 
                {
                    AppErrorHandler.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.OK, "TOPへ", () => {
                        // Waits frame by frame until page switching finishes, then goes to the top page.
                        StartCoroutine(SwitchToTopAfterSwitching());
                        })
                }; 
                AppErrorHandler.Instance.CreateAndOpenPopup(e, buttons,
                    AppErrorHandler.ErrorType.LogicalError, null);
                return true;
            });
            // Returns false whenever the lock is set at the end, including when it was already set
            // before this call. For example, a maintenance 2000 error gives false, while a lone
            // app_version_check error with code 2001 leaves the lock clear and gives true.
            return !checkLock;
        }

        /// <summary>
        /// Yields one frame per loop while PageSwitcher reports a switch in progress, then clears
        /// the lock and starts the top-page switch, so the new switch never begins during another
        /// one.
        /// </summary>
        private System.Collections.IEnumerator SwitchToTopAfterSwitching()
        {
            // ロード中は待機する
            while (PageSwitcher.Instance.IsSwitching)
            {
                yield return null;
            }
            checkLock = false;
            PageSwitcher.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "TopScene", "TopPage", null, LoadingWindow.LoadEffectType.FullScreenLoading);
        }
        #endregion Methods

        #region Other
        /// <summary>
        /// メンテナンス時、事前処理で返却される結果です
        /// </summary>
        public class MaintenanceCheckRes : AppResBase
        {

            #region Fields
            public bool isMaintenence;
            #endregion Fields
            #region Constructors
            #endregion Constructors
            #region Methods
            #endregion Methods
        }
        #endregion Other
    }
}
