/*
 * Root component of each scene. On Awake it indexes its PageRoot controllers by name and reports
 * itself to PageSwitcher, which then calls NoticeLoad and NoticeUnload around scene changes. It
 * also turns the Android back key into a debounced back navigation, and it polls each frame for a
 * pending URL scheme request that opens the matching battle deck page. On resume it checks the
 * device time zone and shows an error popup if the check fails.
 */
namespace Ralvizo
{
    using Lorroren.Common;
    using Lorroren.Http;
    using Lorroren.Localize;
    using ValbeTec;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UniRx;
    using UnityEngine;

    public class SceneRoot : MonoBehaviour
    {
        #region プロパティ

        /// <summary>
        /// Page lookup by PageName, built once in init.
        /// </summary>
        private Dictionary<string, PageRoot> pages = new Dictionary<string, PageRoot>();

        /// <summary>
        /// Order matters: the first element is the default page. If this is left empty in the
        /// inspector, init fills it from children, inactive ones included.
        /// </summary>
        public PageRoot[] Controllers;
        #endregion
        /// <summary>
        /// True during the one-second window after a back press, when further presses are ignored.
        /// </summary>
        private bool isUseNativeBackBtn;

        #region コンストラクタ
        #endregion

        #region コルーチン

        private void Awake()
        {
            init();

            //AndroidのバックボタンはAwakeでイベント登録。
            addNativeBackEvent();
        }

        /// <summary>
        /// AndroidのバックボタンはAwakeでイベント登録
        /// 一度のみだと効かなくなるので永続
        /// </summary>
        private void addNativeBackEvent()
        {
            // First completes the stream after the first Escape key-up, so the handler subscribes
            // again to catch the next press. AddTo ties each subscription to this component's
            // lifetime.
            Observable.EveryUpdate().First(_ => Input.GetKeyUp(KeyCode.Escape))
                .Subscribe(_ => {
                    onNativeBackBtnClick();
                    addNativeBackEvent();
                })
                .AddTo(this);
        }

        /// <summary>
        /// バックボタンを無効にして、その間
        /// すくなくとも1秒間隔がないと違うシーンに移動しないように制御する
        /// </summary>
        protected virtual void onNativeBackBtnClick()
        {
            //recruitment_number_check（バディ募集でトップに戻る通知が出る）が終わるまで戻れなくなる
            UserGuideStepDataAccess userGuideStepDataAccess = new UserGuideStepDataAccess();
            // Back presses do nothing until the user's guide step reaches the back-to-home step.
            if (userGuideStepDataAccess.GetUserGuideStepData(AppUtilty.UserId).stepId < CommonConst.USER_GUIDE_STEP_BACK_TO_HOME)
                return;

            if (!isUseNativeBackBtn)
            {
                //バックボタンを無効にして、1秒後に有効にする制御
                isUseNativeBackBtn = true;
                StartCoroutine(NativeBackBtnUseControl());

                // Going through the page's BackPage lets a page override back handling; without a
                // current page, the switcher is called directly.
                Ralvizo.PageRoot pageRoot = PageSwitcher.Instance.currentPageController;
                if (pageRoot != null)
                {
                    pageRoot.BackPage();
                }
                else
                {
                    PageSwitcher.Instance.BackPage();
                }
            }
        }

        /// <summary>
        /// 1秒後にバックボタンを有効に戻す
        /// </summary>
        private IEnumerator NativeBackBtnUseControl()
        {
            yield return new WaitForSeconds(1f);
            isUseNativeBackBtn = false;
        }

        #endregion

        #region 公開メソッド

        protected virtual void init()
        {
            if (Controllers == null || Controllers.Length == 0)
            {
                Controllers = GetComponentsInChildren<PageRoot>(true);
            }

            foreach (var controller in Controllers)
            {

                if (controller)
                {
                    // Dictionary.Add throws on a duplicate key, so two controllers with the same
                    // PageName stop init before the scene reports itself.
                    pages.Add(controller.PageName, controller);
                }
            }

            // Must come after the dictionary is filled, because with no transition running
            // PageSwitcher shows the default page immediately.
            PageSwitcher.Instance.NoticeSceneAwake(this);
        }

        public PageRoot GetPageController(string pageName)
        {
            PageRoot result;
            pages.TryGetValue(pageName, out result);
            return result;
        }

        public PageRoot GetDefaultPageController()
        {
            // Returns null when the scene has no controllers.
            if (Controllers == null || Controllers.Length == 0)
            {
                return null;
            }
            return Controllers[0];
        }

        //PageSwitcherから呼ばれる
        public void NoticeLoad()
        {
            OnLoad();
            // The scene hook runs first, then each controller in Controllers order; NoticeUnload
            // follows the same order.
            foreach (var controller in Controllers)
            {
                controller.OnLoad();
            }
        }

        protected virtual void OnLoad()
        {
        }

        //PageSwitcherから呼ばれる
        public void NoticeUnload()
        {
            OnUnload();
            foreach (var controller in Controllers)
            {
                controller.OnUnload();
            }
        }

        protected virtual void OnUnload()
        {
        }

        /// <summary>
        /// アプリ終了ボタンが押された場合
        /// </summary>
        public void OnClickAppQuitButton()
        {
            StaticUnityLoggerT<Debug>.Log("UNITY_ANDROID");
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false, true);
        }

        #endregion

        #region 非公開メソッド

        void Update()
        {
            // Polls every frame, but only while the URL scheme data asks for an automatic
            // transition.
            if (PageSwitcher.Instance.urlSchemeGolobalData.IsAutoTransition) checkUrlSchemeChangeScene();
        }

        // UrlScemeによってのシーン変更を受け取る
        private void checkUrlSchemeChangeScene()
        {
            // Either outcome, a cleared request or one ready to run, stops the polling; otherwise
            // the check repeats next frame.
            if (UrlScemeSceneChangeChecker.ClearURLSchemeScene())
            {
                PageSwitcher.Instance.urlSchemeGolobalData.IsAutoTransition = false;
                return;
            }

            if (UrlScemeSceneChangeChecker.isEnableURLSchemeSceneChange())
            {
                PageSwitcher.Instance.urlSchemeGolobalData.IsAutoTransition = false;
                urlSchemeChangeScene();
            }
        }

        // UrlScemeによってのシーン変更
        private void urlSchemeChangeScene()
        {
            // Acts only when a room id arrived. The last character of the room number fetched for
            // it selects the battle format.
            if (PageSwitcher.Instance.urlSchemeGolobalData.roomId != null)
            {
                BattleFormat battleFormat = BattleFormat.Free;
                BattleDeckDisplayMode battleDeckDisplayMode = BattleDeckDisplayMode.None;

                GroupMatchingService.GetRoomNo(PageSwitcher.Instance.urlSchemeGolobalData.roomId, (res) =>
                    {
                        string ownRoomNoFull = res.roomNoLong;
                        if (string.IsNullOrEmpty(ownRoomNoFull))
                        {
                            BattleEntryLogic.OpenErrorPopupInvalidRoomNumber();
                            return;
                        }
        
                        // E.g. a number ending in P gives Private with PrivateMatchSub, and any
                        // other ending logs a warning and keeps Free with None.
                        if (ownRoomNoFull.EndsWith("F"))
                        {
                            battleFormat = BattleFormat.Free;
                            battleDeckDisplayMode = BattleDeckDisplayMode.PartyMatchSub;
        
                        }
                        else if (ownRoomNoFull.EndsWith("P"))
                        {
                            battleFormat = BattleFormat.Private;
                            battleDeckDisplayMode = BattleDeckDisplayMode.PrivateMatchSub;
        
                        }
                        else
                        {
                            StaticUnityLoggerT<Debug>.LogWarning("不正なルーム番号");
                        }
        
                        object[] parameters = new object[] { battleFormat, battleDeckDisplayMode };
                        // Static matching data is filled from the response before
                        // TransitToDeckPage is called with the format and display mode.
                        MatchingDataEntity.inflowChannel = InflowChannel.Line;
                        MatchingDataEntity.roomOwner = res.userId;
                        MatchingDataEntity.stageId = res.stageId;
                        MatchingDataEntity.ruleId = res.ruleId;
        
                        Debug.Log("#### battleFormat: " + battleFormat);
                        Debug.Log("#### battleDeckDisplayMode: " + battleDeckDisplayMode);
                        Debug.Log("#### ownRoomNoFull: " + ownRoomNoFull);
        
                        BattleEntryLogic.TransitToDeckPage(parameters);
                    }
                );
            }
        }

        void OnApplicationPause(bool pauseStatus)
        {
            // Only resuming (pauseStatus false) triggers the time zone check.
            if (pauseStatus)
            {
            }
            else
            {
                validTimeZone();
            }
        }
        #region タイムゾーン無効
        public void validTimeZone()
        {
            if (!AppUtilty.ValidateTimeZone())
            {
                TelvonexResError err = new TelvonexResError();
                err.code = 9999;
                err.domain = T.Get().GetString("エラー");
                err.reason = T.Get().GetString(string.Format("端末のタイムゾーン(時間帯)が日本時間に\n設定されていません。\n日本時間に設定し、再度お試しください。", System.Environment.NewLine));
                TelvonexResError error = err;

                // A single Cancel-style close button leads to the top page. Opening the popup as
                // NetwokError means a click also notifies the current page's
                // IAppNetworkErrorButton handlers through AppErrorButton.
                AppErrorButton[] buttons = new AppErrorButton[]{SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateButton(
                    AppErrorHandler.PopupButtonStyle.Cancel,T.Get().GetString("閉じる"), BattleEntryLogic.TransitToTop),};
                SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateAndOpenPopup(error, buttons, AppErrorHandler.ErrorType.NetwokError);
            }
        }
        #endregion
        #endregion
    }
}
