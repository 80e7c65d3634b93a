/*
 * Runs the title screen: Show creates a RootChecker and registers popupInner with PopupManager,
 * then stops at a failing time-zone or root check (each opens an error popup) before init loads
 * the saved invite id, plays the BGM and wires the buttons once. The start button takes one tap
 * through UniRx, shows the loading icon and waits for LoginManager.Login. Success runs the
 * pre-start task, syncs server time and prefetches, then opens MyPage or hands over to the
 * tutorial; failure re-arms the button and shows error popups. isBackEnable gates BackPage and is
 * cleared during login, restore and tutorial steps.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UniRx;

using Lorroren.Common;
using Lorroren.ResourceManager;
using Lorroren.Login;
using Lorroren.Http;
using Lorroren.NativeInterfaces;

namespace Ralvizo
{
    public class TopPageController : PageRoot, IEventSystemHandler, IAppNetworkErrorButton, TutorialManager.ITutorial
    {
        [SerializeField]
        private MainContents mainContents;
        [SerializeField]
        private OptionalContents optionalContents;
        [SerializeField]
        private TutorialContents tutorialContents;

        /// <summary>
        /// Read from local storage in initData; null when no record exists, which the ID label
        /// shows as "ID: -".
        /// </summary>
        private string inviteId;                                //引き継ぎID

        [SerializeField]
        private GameObject popupInner;
        [SerializeField]
        private GameObject cacheClear;

        [SerializeField]
        private GameObject objBackButtonPopup;
        /// <summary>
        /// ルートチェック.
        /// </summary>
        [SerializeField]
        private GameObject objRootErrorPopup;
        /// <summary>
        /// サブアカウントチェック.
        /// </summary>
        [SerializeField]
        private GameObject objSubAccountErrorPopup;
        /// <summary>
        /// AutoTimeチェック.
        /// </summary>
        [SerializeField]
        private GameObject objTimeZoneErrorPopup;

        /// <summary>
        /// False while Show runs and during login, restore and tutorial steps; BackPage does
        /// nothing while it is false.
        /// </summary>
        private bool isBackEnable = false;

        private RootChecker rootChecker;
        /// <summary>
        /// Set after initData and initUI have run, so later Show calls skip them and button
        /// listeners are not added twice.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Network error retry: drops the pending prefetch task, hides the progress window with
        /// ChainLoad off, reserves a full download again and re-arms the start button.
        /// </summary>
        void IAppNetworkErrorButton.OnOK()
        {
            // ローディングのキャッシュクリア
            SingletonMonoBehaviour<ResourceEntryHelper>.Instance.DisposePreFetchTask();

            LoadingEffectProgress effectProgress = SingletonGameObjectComponent<LoadingWindow>.Instance
                .GetEffect<LoadingEffectProgress>(LoadingWindow.LoadEffectType.Progress);

            effectProgress.ChainLoad = false;
            SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.Progress);

            // リソースダウンロードのやり直し
            SingletonMonoBehaviour<ResourceEntryHelper>
                .Instance.ReserveResourcePreFetch(ResourceEntryHelper.PreFetchMode.DLAll);

            SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);

            // Needed because the earlier subscription took its single tap and completed, leaving
            // the button with no login handler.
            addDisplayTapEvent();
        }

        void IAppNetworkErrorButton.OnCancel()
        {
        }

        void IAppNetworkErrorButton.OnResume()
        {
        }

        /// <summary>
        /// The root checker is created before checkRoot reads it, and popupInner is set on
        /// PopupManager before the check popups are made.
        /// </summary>
        public override void Show(object[] parameters)
        {
            isBackEnable = false;

            // rootチェック.
            rootChecker = new GameObject("RootChecker").AddComponent<RootChecker>();
            rootChecker.CheckIsRootUser();

            base.Show(parameters);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(this.popupInner);

            // Auto Time チェック.
            if (!this.validTimeZone())
            {
                // A failed check returns before init, so isBackEnable stays false and init does
                // not run.
                return;
            }

            // rootチェック.
            if (!checkRoot())
            {
                return;
            }
            init();
        }



        public override void Login()
        {
            // Only starts platform authentication when the local Social user is not authenticated;
            // otherwise does nothing.
            if (Social.localUser.authenticated == false)
            {
                SocialUtility.Instance.UserAuthenticate(null);
                return;
            }
        }

        private void init()
        {
            // On repeat calls only back handling is re-enabled.
            if (this.initialized)
            {
                isBackEnable = true;
                return;
            }

            this.initData();

            this.initUI();
            isBackEnable = true;
            this.initialized = true;
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        private void initData()
        {
            //ローカル保存のユーザー取得
            UserInviteDataAccess inviteDataAccess = new UserInviteDataAccess();
            UserInviteDataRecord userInviteData = inviteDataAccess.GetUserInviteData();

            //ユーザー情報を取り出し
            if (userInviteData != null)
            {
                inviteId = userInviteData.inviteId;
            }
            else {
                inviteId = null;
            }

            //BGMを再生する
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Bgm_GameStart);
        }

        /// <summary>
        /// ＵＩ関係初期化(スタートボタン）
        /// </summary>
        private void initUI()
        {
            // The version name comes from the native plugin, e.g. 1.2.0 shows as Ver1.2.0.
            this.optionalContents.appVersion.text = string.Format("Ver{0}", NativeUtilitiesPluginInterface.GetVersionName());
            this.optionalContents.userIdText.text = inviteId == null ? "ID: -" : "ID:" + inviteId;

            addDisplayTapEvent();

            //引き継ぎページへ
            this.optionalContents.TransferBtn.onClick.AddListener(() => {
                SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
                PageSwitcher.Instance.SwitchPage("TransferInputPage");
            });
        }

        /// <summary>
        /// Coroutine started by TopPageCacheClearView: shows the restore view for a fixed 3 seconds
        /// after calling Restore, then reserves a full download for the next prefetch; back
        /// handling is off for the whole span.
        /// </summary>
        public IEnumerator restore()
        {
            isBackEnable = false;
            this.optionalContents.RestoreView.SetActive(true);
            ResourceEntryHelper.Instance.Restore();
            yield return new WaitForSeconds(3);
            this.optionalContents.RestoreView.SetActive(false);
            ResourceEntryHelper.Instance.ReserveResourcePreFetch(ResourceEntryHelper.PreFetchMode.DLAll);
            isBackEnable = true;
        }

        /// <summary>
        /// タップイベントを追加する
        /// </summary>
        private void addDisplayTapEvent()
        {
            // 「スタートボタンを押した時」の初期設定
            mainContents.startButton.onClick.RemoveAllListeners();

            // スタートボタンを押した時
            mainContents.startButton.onClick
                                // 初回のタップだけ検知
                                .AsObservable()
                                .Take(1)
                                .SelectMany(_ =>
                                {
                                    //SEを再生する
                                    SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);

                                    // From the first tap on, back handling and the transfer and
                                    // restore buttons are locked; onFailedLogin re-arms only the
                                    // start button, so these stay locked after a failure.
                                    isBackEnable = false;
                                    optionalContents.TransferBtn.interactable = false;
                                    optionalContents.RestoreBtn.interactable = false;

                                    SingletonGameObjectComponent<LoadingWindow>
                                        .Instance.Show(LoadingWindow.LoadEffectType.LoadingIcon);
                                    // SelectMany flattens the login observable, so the subscriber
                                    // below gets its result: null error for success or an error
                                    // container.
                                    return SingletonMonoBehaviour<LoginManager>.Instance.Login();
                                })
                                // ログインの最後に
                                .Subscribe(
                                    //ログイン成功
                                    error =>
                                    {
                                        SingletonGameObjectComponent<LoadingWindow>
                                            .Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);

                                        // 画面遷移
                                        if (error == null)
                                        {
                                            onSuccessLogin();
                                        }
                                        else
                                        {
                                            onFailedLogin(error);
                                        }
                                    },
                                    //ログイン失敗
                                    e =>
                                    {
                                        // エラーポップアップを出す
                                        SingletonGameObjectComponent<LoadingWindow>
                                            .Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
                                        // Runs when the stream itself errors, not for a server
                                        // error: a fixed client error (domain client_login_init,
                                        // code 2000) is shown, and its button re-arms the start
                                        // button.
                                        var err = new TelvonexResError
                                        {
                                            domain = "client_login_init",
                                            code = 2000,
                                            reason = "ログイン初期化失敗",
                                        };
                                        var buttons = new[]
                                        {
                                            SingletonMonoBehaviour<AppErrorHandler>.Instance
                                                        .CreateButton(AppErrorHandler.PopupButtonStyle.Cancel, "Topへ", () => {
                                                            this.addDisplayTapEvent();
                                                        })
                                        };
                                        SingletonMonoBehaviour<AppErrorHandler>.Instance
                                           .CreateAndOpenPopup(err, buttons, AppErrorHandler.ErrorType.LogicalError);

                                    }
                                ).AddTo(this);
        }

        private void onSuccessLogin()
        {
            SingletonGameObjectComponent<LoadingWindow>.Instance.Show(LoadingWindow.LoadEffectType.Progress, effect =>
            {
                var effectProgress = (LoadingEffectProgress)effect;

                // アプリ上の事前リソース準備
                GameStartPreTask task = new GameStartPreTask();
                task.OnProgress += progress =>
                {
                    // progress runs 0 to 100: 45 gives 0.45 for the bar and 45 as the shown
                    // number.
                    effectProgress.OnProgress(progress / 100.0f, progress, "事前準備中...", string.Empty);
                };
                task.Start(() =>
                {
                    //時間を同期状態にする
                    SystemDataService.GetServerTime(res =>
                    {
                        // AppUtilty.Now is set whenever the server replies; hiding the window and
                        // prefetching below do not wait for it.
                        AppUtilty.Now = res.serverTime;
                    });

                    SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.Progress, () =>
                    {
                        // 事前リソースダウンロード
                        preFetchAndNextInvoke();
                    });
                });
            });
        }

        /// <summary>
        /// Re-arms the tap first, so every branch below leaves a working start button.
        /// </summary>
        private void onFailedLogin(AppResErrorContainer container)
        {
            //タップイベントを再設定
            this.addDisplayTapEvent();

            // アプリバージョンエラー判定
            var vError = container.errors.Where(e => e.domain == "app_version_check" && e.code == 2001).FirstOrDefault();
            // App version error 2001 switches to review mode, clears the session and taps start
            // again through the listener just registered, retrying login without user input.
            if (vError != null)
            {
                GlobalDefine.IsReviewMode = true;
                LoginInfo.SessionId = null;
                mainContents.startButton.onClick.Invoke();
                return;
            }

            // アプリバージョンエラー判定以外のエラー
            var jsonOrNull = (container.payload as AppLoginRes);
            // map stays null when there is no payload.
            var map = container.payload == null ? null : jsonOrNull.appCommonKeyValueData;
            // The pre-error checker sees the key-value map and the errors first; a false result
            // ends handling here, so no generic popups appear.
            if (!SingletonMonoBehaviour<AppPreErrorChecker>.Instance.Check(map, container.errors)) return;

            // Otherwise one popup per error, each with a single OK button that has no action.
            container.errors.ToList().ForEach(e =>
            {
                var buttons = new[]
                            {
                          SingletonMonoBehaviour<AppErrorHandler>.Instance
                                      .CreateButton(AppErrorHandler.PopupButtonStyle.Cancel, "了解", null)
                };

                SingletonMonoBehaviour<AppErrorHandler>.Instance
                       .CreateAndOpenPopup(e, buttons, AppErrorHandler.ErrorType.LogicalError);
            });

        }

        /// <summary>
        /// サウンドエントリチェック処理
        /// </summary>
        private void syncEntry(System.Action callback = null)
        {
            // Shows the progress window, feeds SyncEntry progress into it and, after the window
            // has hidden, runs callback if one was given.
            SingletonGameObjectComponent<LoadingWindow>.Instance.Show(LoadingWindow.LoadEffectType.Progress, effect =>
            {
                var effectProgress = (LoadingEffectProgress)effect;

                // サウンドダウンロード
                SingletonMonoBehaviour<ResourceEntryHelper>.Instance.SyncEntry(progress =>
                {
                    effectProgress.SyncEntryProgress(progress);
                },
                () =>
                {
                    SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.Progress, () =>
                    {
                        if (callback != null) callback();
                    });
                });
            });
        }

        /// <summary>
        /// 事前リソースダウンロード＆次のステップへ
        /// </summary>
        private void preFetchAndNextInvoke()
        {
            // Three routes: tutorial finished prefetches resources, sets the preset sound,
            // prefetches user data, then goes through event info to MyPage; tutorial past
            // ResourceDL with a reserved prefetch prefetches and then resumes the tutorial;
            // otherwise the tutorial resumes directly, with the preset sound set only past
            // ResourceDL.
            if (SingletonMonoBehaviour<TutorialManager>.Instance.Finished)
            {
                // チュートリアル完了済みの場合
                AppUtilty.InvokePreFetchResources(resourceShowEffect =>
                {
                    resourceShowEffect.ChainLoad = true;
                },
                resourceHideEffect =>
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.SetPresetSound();
                    AppUtilty.InvokePreFetchUserData(null, userDataHideEffect =>
                    {
                        // 遷移
                        mainContents.eventInfoController.OnEventInfoButtonClicked(switchNextScene);
                    });
                }, allowReserveContinue: true);
            }
            else if (ResourceEntryHelper.Instance.HasReservedResourcePreFetch &&
                            SingletonMonoBehaviour<TutorialManager>.Instance.Step > TutorialConfig.Step.ResourceDL)
            {
                AppUtilty.InvokePreFetchResources(null, resourceHideEffect =>
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.SetPresetSound();
                    // 遷移
                    SingletonMonoBehaviour<TutorialManager>.Instance.Invoke();
                }, allowReserveContinue: true);
            }
            else
            {
                if (SingletonMonoBehaviour<TutorialManager>.Instance.Step > TutorialConfig.Step.ResourceDL)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.SetPresetSound();
                }
                SingletonMonoBehaviour<TutorialManager>.Instance.Invoke();
            }
        }

        private void switchNextScene()
        {
            // 遷移
            PageSwitcher.Instance.SwitchPage(
                CommonConst.GENERAL_PAGE_PATH + "MyPageScene",
                "MyPage",
                null,
                LoadingWindow.LoadEffectType.FullScreenLoading
            );
        }

        /// <summary>
        /// ITutorial entry for the steps handled on this page; each case ends in NextStep
        /// (directly, when name input closes, or after both prefetches), back handling stays off,
        /// and any other step throws.
        /// </summary>
        public void ExecTutorialFunc(TutorialConfig.Step tutorialStep)
        {
            isBackEnable = false;
            switch (tutorialStep)
            {
                case TutorialConfig.Step.Start:
                    SingletonMonoBehaviour<TutorialManager>.Instance.NextStep();
                    break;

                case TutorialConfig.Step.RegistName:
                    // The name input prefab is parented to the main canvas without keeping world
                    // position, so it takes the canvas layout.
                    var go = GameObject.Instantiate<GameObject>(tutorialContents.nameInput);
                    go.transform.SetParent(mainContents.mainCanvas.transform, false);
                    var nameInputController = go.GetComponent<TutorialNameInputController>();
                    nameInputController.OnClose += () =>
                    {
                        SingletonMonoBehaviour<TutorialManager>.Instance.NextStep();
                    };
                    break;

                case TutorialConfig.Step.ResourceDL:
                    AppUtilty.InvokePreFetchResources(null, _ =>
                    {
                        SingletonMonoBehaviour<SoundManager>.Instance.SetPresetSound();
                        AppUtilty.InvokePreFetchUserData(null, __ =>
                        {
                            SingletonMonoBehaviour<TutorialManager>.Instance.NextStep();
                        });
                    }, allowReserveContinue: true);
                    break;

                default:
                    throw new System.Exception("[" + tutorialStep + "]そんなステップ来る想定はない");
            }
        }

        public void OnClickPopupCacheClear()
        {
            // The OK action is empty; the restore itself runs from TopPageCacheClearView's button
            // inside the cacheClear popup.
            System.Action _OnClickOk = () =>
            {
                return;
            };
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, this.cacheClear, PopupManager.EnumTitle.Off, _OnClickOk);
        }

        /// <summary>
        /// ルートチェック
        /// </summary>
        /// <returns>true:Pass</returns>
        private bool checkRoot()
        {
            // GetIsRooted returns an int; only 1 counts as rooted and any other value passes.
            var isRooted = this.rootChecker.GetIsRooted();

            if (isRooted == 1)
            {
                // The popup's OK quits the app, and returning false stops Show before init.
                System.Action _OnClickOk = () =>
                {
                    Application.Quit();
                    return;
                };

                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, this.objRootErrorPopup, PopupManager.EnumTitle.Off, _OnClickOk);

                return false;
            }

            return true;
        }

        /// <summary>
        /// アプリを終了する
        /// </summary>
        public void OnClickAppQuitButton()
        {
            // Logs and turns off the PopupManager loading display; Application.Quit is not called
            // here, unlike in the popup views.
            ValbeTec.StaticUnityLoggerT<Debug>.Log("UNITY_ANDROID");
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
        }

        /// <summary>
        /// タイムゾーンチェック
        /// </summary>
        /// <returns> true:Pass </returns>
        private bool validTimeZone()
        {
            // Returns at once for a valid time zone; otherwise the error popup's OK runs
            // OnClickAppQuitButton and Show stops before init.
            if (AppUtilty.ValidateTimeZone()) return true;

            System.Action _OnClickOk = () =>
            {
                this.OnClickAppQuitButton();
                return;
            };

            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, this.objTimeZoneErrorPopup, PopupManager.EnumTitle.Off, _OnClickOk);

            return false;
        }

        /// <summary>
        /// Back priority: nothing while disabled or while any AppErrorPopupController exists; else
        /// close the topmost active viewed popup; else open the back-button popup.
        /// </summary>
        public override void BackPage()
        {
            // 戻る処理を許可しない状態なら終了
            if (!this.isBackEnable) return;

            // こっちが先に展開している場合はエラーポップの戻るボタン押下を無視
            if (FindObjectsOfType<AppErrorPopupController>().Length > 0)
            {
                return;
            }

            int popupCount = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup.Count;
            // Walks from the end of objListViewingPopup so the latest active popup closes first;
            // e.g. with three popups where index 2 is inactive, index 1 closes. Only one popup
            // closes per press.
            for (int iLoop = popupCount; iLoop > 0; iLoop--)
            {
                if (RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[iLoop - 1]
                    .GetComponent<PopupInner>().isActiveAndEnabled)
                {
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[iLoop - 1]
                        .GetComponent<PopupInner>().ClosePopup();
                    return;
                }
            }

            GameObject objPopup = this.objBackButtonPopup;

            System.Action _OnClickOk = () =>
            {
                return;
            };

            // Reached only when no viewed popup is active; the OK does nothing, so quitting is
            // left to TopPageBackButtonPopupView's button.
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(string.Empty, objPopup, PopupManager.EnumTitle.Off, _OnClickOk);
        }


        /// <summary>
        /// Inspector group of scene references; startButton is re-wired by addDisplayTapEvent and
        /// eventInfoController decides when MyPage opens.
        /// </summary>
        [System.Serializable]
        private class MainContents
        {
            [SerializeField]
            public GameObject mainCanvas;
            [SerializeField]
            public GameObject touchScreen;
            [SerializeField]
            public Button startButton;
            [SerializeField]
            public EventInfoController eventInfoController;
        }

        /// <summary>
        /// RestoreBtn and TransferBtn are disabled on the first start tap; RestoreView is shown
        /// during restore.
        /// </summary>
        [System.Serializable]
        private class OptionalContents
        {
            [SerializeField]
            public Text appVersion;
            [SerializeField]
            public Text userIdText;
            [SerializeField]
            public GameObject RestoreView;
            [SerializeField]
            public Button RestoreBtn;
            [SerializeField]
            public Button TransferBtn;
        }

        /// <summary>
        /// nameInput is the prefab instantiated for the RegistName tutorial step.
        /// </summary>
        [System.Serializable]
        private class TutorialContents
        {
            [SerializeField]
            public GameObject nameInput;
        }
    }
}
