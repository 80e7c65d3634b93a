/*
 * Drives the battle result page from the moment it is shown until the player leaves it. Show
 * records the battle id and whether the page was opened from the battle top. OnFinishTransition
 * then runs initialize, which checks for errors, loads result data through BattleResultLogic into
 * the static BattleResultDataEntity, builds data models for the current view type and hands them
 * to the BattleResultCommonModel singleton before setting up the page views. The active views
 * become swipeable pages, and each finished CenterOnChild scroll calls OnScrollFinished to update
 * the arrows, play page animations and show tutorial tips. Error states are routed through
 * execErrorHandler, and the bottom button's label and destination depend on tutorial state, solo
 * versus multi match, and guide battles.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Lorroren.Common;
using UnityEngine.UI;

namespace Ralvizo
{
    public partial class BattleResultController : PageRoot
    {
        // ポップアップ内に作られるビューの親オブジェクト
        public GameObject PupupInner;

        [SerializeField]
        private GameObject modelObject;

        /// <summary>
        /// Page arrows; OnScrollFinished turns on only the arrows that lead to another page, and
        /// OnCLickListChange hides both while a scroll is moving.
        /// </summary>
        [SerializeField]
        private GameObject objLeftArrow;

        [SerializeField]
        private GameObject objRightArrow;

        /// <summary>
        /// The result page views below become pages only if they are active in the hierarchy when
        /// InitViewList runs, and InitViewList's fixed order decides the page order.
        /// </summary>
        [SerializeField]
        private GameObject playerListBlockView;

        [SerializeField]
        private GameObject scoreBlockView;

        [SerializeField]
        private GameObject rewardItemBlockView;

        [SerializeField]
        private GameObject rewardBlockExpView;

        [SerializeField]
        private GameObject colosseumClassView;

        [SerializeField]
        private GameObject newFaceView;

        [SerializeField]
        private GameObject friendListView;

        [SerializeField]
        private GameObject battleResultRewardItemSoloView;


        /// <summary>
        /// Scroll snapper whose targetObjTrans is the page being centred; after initialization its
        /// onFinished points at OnScrollFinished, and BackPage calls its Back to move one page
        /// left.
        /// </summary>
        [SerializeField]
        private CenterOnChild centerOnChild;

        /// <summary>
        /// Label of the bottom page-switch button, set by SetUIPageSwitchButton from the serialized
        /// strings or fixed text.
        /// </summary>
        [SerializeField]
        private Text textPageSwitch;

        /// <summary>
        /// Active pages in display order; InitViewList replaces whatever was serialized here. Entry
        /// 0 is the first page and the last entry is the page that turns on the go-to-top object.
        /// </summary>
        [SerializeField]
        private List<Transform> transListView;

        /// <summary>
        /// OnScrollFinished only turns this on, either on the last page or when there is just one
        /// page.
        /// </summary>
        [SerializeField]
        private GameObject objGoToTop;

        /// <summary>
        /// Plays the per-page animations, and its GetActive result blocks BackPage while it is
        /// true.
        /// </summary>
        [SerializeField]
        private BattleResultAnimView animView;

        /// <summary>
        /// Every possible page in a fixed order. The current page's index in this list, not in
        /// transListView, is stored as the now-result page number, so a page keeps the same number
        /// whichever pages are active; a page missing from it gives -1.
        /// </summary>
        [SerializeField]
        private List<Transform> resultAllPageTransList = new List<Transform>();

        /// <summary>
        /// Popup content filled by CheckAreaClear with the category name and reward count.
        /// </summary>
        [SerializeField]
        private BattleResultPopupAreaClearView popupAreaClearView;

        /// <summary>
        /// Popup content filled by CheckFreeWinReward with the win reward count.
        /// </summary>
        [SerializeField]
        private BattleResultPopupMultiWinView popupMultiWinRewardView;

        #region buttonText 
        /// <summary>
        /// Serialized labels for the bottom button: the solo and multi labels are used after the
        /// tutorial in non-guide battles, and the tutorial label is used while the tutorial is
        /// unfinished.
        /// </summary>
        [SerializeField]
        private string strButtonSolo;

        [SerializeField]
        private string strButtonMulti;

        [SerializeField]
        private string strButtonTutorial;

        #endregion

        /// <summary>
        /// Null until the first OnScrollFinished call; that null is how the first call knows to
        /// select transListView[0] and set it as the scroll target.
        /// </summary>
        private Transform selectedTransTarget = null;

        /// <summary>
        /// Page numbers whose tutorial tips were already shown, so that viewTutorialResultTips
        /// shows each page's tips only once.
        /// </summary>
        private List<int> sawResultPageNoList = new List<int>();

        /// <summary>
        /// Popup content shown when Back is pressed on the first page or on a single-page result.
        /// </summary>
        [SerializeField]
        private GameObject objNoTransitionPage;

        /// <summary>
        /// Popup content shown when the last multi battle is reported invalid; its OK action leads
        /// to the battle top.
        /// </summary>
        [SerializeField]
        private GameObject objLastBattleIsInvalid;

        /// <summary>
        /// Set in initialize from GetBattleResultViewType after the battle data is loaded; every
        /// switch below and the tutorial and solo checks depend on it.
        /// </summary>
        private BattleResultViewType battleResultViewType;

        /// <summary>
        /// Zero means Show got no parameters; hasErrorData treats zero as having no multi battle
        /// history.
        /// </summary>
        private int battleDataId;

        /// <summary>
        /// Set only when Show gets two or more parameters; only then does checkLastBattleValid ask
        /// the server about the last multi battle. Show never sets it back to false.
        /// </summary>
        private bool fromBattleTop;

        /// <summary>
        /// Defaults to Fire and is overwritten only by SetUIPageSwitchButton for non-guide solo
        /// battles; OnClickToBattleTop passes it to the solo top page.
        /// </summary>
        private ElementType elementType = ElementType.Fire;

        /// <summary>
        /// Set by hasErrorData when the first-battle tutorial master is missing; checked first in
        /// execErrorHandler.
        /// </summary>
        private bool hasTutorialError;

        /// <summary>
        /// Set by hasErrorData when battleDataId is zero.
        /// </summary>
        private bool hasError;

        /// <summary>
        /// Set by checkLastBattleValid; initialize checks it before hasErrorData is called.
        /// </summary>
        private bool isLastBattleInvalidError;

        /// <summary>
        /// Turns the loading overlay on before anything else; initialize or execErrorHandler turns
        /// it off again. The parameters are read here and not passed to the base. Example: Show(new
        /// object[]{ 42, true }) gives battleDataId 42 and fromBattleTop true, while Show(null)
        /// gives battleDataId 0, which hasErrorData later reports as an error.
        /// </summary>
        public override void Show(object[] parameters = null)
        {
            PopupManager.Instance.SetActiveLoading(true, true);
            base.Show(null);
            PopupManager.Instance.SetObjInner(PupupInner);
            // ステータスデータの処理
            if (parameters != null)
            {
                // parameters[0] must hold a boxed int, otherwise this cast throws
                // InvalidCastException; an empty array would throw IndexOutOfRangeException.
                battleDataId = (int)parameters[0];
                // The value of the second element is ignored; only its presence marks the page as
                // opened from the battle top.
                if (parameters.Length >= 2)
                {
                    fromBattleTop = true;
                }
            }
            else
            {
                battleDataId = 0;
            }
        }

        /// <summary>
        /// Loading is done in a coroutine so the server requests run across frames after the page
        /// transition has finished.
        /// </summary>
        public override void OnFinishTransition()
        {
            StartCoroutine(this.initialize());
        }

        /// <summary>
        /// The flags are checked in a fixed priority: tutorial error, then missing history, then
        /// invalid last battle. Each branch turns the loading overlay off before leaving. If no
        /// flag is set, nothing happens and the overlay stays on.
        /// </summary>
        private void execErrorHandler()
        {
            if (hasTutorialError)
            {
                PopupManager.Instance.SetActiveLoading(false);
                TutorialManager.Instance.NextStep();
                return;
            }

            if (hasError)
            {
                // When history is missing but the tutorial is at its result step, the tutorial is
                // advanced instead of going to the battle top.
                if (TutorialManager.Instance.Step == TutorialConfig.Step.BattleResult)
                {
                    PopupManager.Instance.SetActiveLoading(false);
                    TutorialManager.Instance.NextStep();
                    return;
                }

                PopupManager.Instance.SetActiveLoading(false);
                // 次ページへ遷移する処理
                BattleEntryLogic.TransitToBattleTopPage();
                return;
            }

            if (isLastBattleInvalidError)
            {
                PopupManager.Instance.SetActiveLoading(false);
                // The popup's action sends the player to the battle top through
                // OnClickErrorPopupOk.
                Action action = () =>
                {
                    OnClickErrorPopupOk();
                };
                PopupManager.Instance.MakePopup(string.Empty, objLastBattleIsInvalid, PopupManager.EnumTitle.Off, action);
            }
        }

        /// <summary>
        /// The steps must run in this order. The validity check comes first, and GetBattleData must
        /// finish before BattleData.matchType is read. The extra solo data must be loaded before
        /// the view type is computed. The data models must be built before the views, and the page
        /// list must be built before the first OnScrollFinished call.
        /// </summary>
        private IEnumerator initialize()
        {
            yield return StartCoroutine(this.checkLastBattleValid());
            // The || short-circuits: when the last battle is invalid, hasErrorData is not called,
            // so the tutorial and history flags stay false and execErrorHandler reaches the
            // invalid-battle popup.
            if (this.isLastBattleInvalidError || this.hasErrorData())
            {
                this.execErrorHandler();
                yield break;
            } 

            this.initializeSound();
            // Any Photon connection left over from the battle is closed before the result requests
            // are made.
            this.photonDisconnect();
            // Fills BattleResultDataEntity.BattleData, which the match-type check below and
            // GetBattleResultViewType read.
            yield return StartCoroutine(BattleResultLogic.GetBattleData(this.battleDataId));
            // Only solo matches fetch solo result data here, before the view type is decided.
            if (BattleResultDataEntity.BattleData.matchType == (int)BattleMatchType.Solo)
            {
                yield return StartCoroutine(BattleResultLogic.GetBattleResultDataSoloBattle(this.battleDataId));
            }
            this.battleResultViewType = BattleResultLogic.GetBattleResultViewType();
            // Loads the extra data each view type needs; the fail types load nothing more.
            yield return StartCoroutine(this.initializeGetBattleResultData());
            // Unit sprites are loaded before the views are built.
            yield return StartCoroutine(this.generateUnitViewSync());
            // Models are handed to BattleResultCommonModel before any view is initialized.
            this.initializeSetBattleResultData();
            this.initializeBattleResultUserView();
            // InitViewList checks activeInHierarchy, so it runs after the views are set up for
            // this view type.
            this.InitViewList();
            // Called once by hand to select the first page, set the arrows and start that page's
            // animation, because no scroll has finished yet. Only after that is it hooked to later
            // scroll completions.
            this.OnScrollFinished();
            centerOnChild.onFinished = this.OnScrollFinished;
            PopupManager.Instance.SetActiveLoading(false);
            // Started without waiting, so the loading overlay is already off when achievements are
            // processed.
            StartCoroutine(this.initializeAchievement());
            UserGuideStepDataAccess userGuideStepDataAccess = new UserGuideStepDataAccess();
            // Plays the tutorial lead only when the user's guide step equals the battle-tutorial
            // step constant.
            if (userGuideStepDataAccess.GetUserGuideStepData(AppUtilty.UserId).stepId == CommonConst.USER_GUIDE_STEP_BATTLE_TUTORIAL)
            {
                TutorialLeadView.Instance.PlayTutorialLead();
            }
        }

        /// <summary>
        /// Reports the first error it finds and sets the matching flag. Example: during the result
        /// tutorial step with no first-battle master, the tutorial error is set whatever the id is.
        /// With the master present and battleDataId 0, the general error is set. Otherwise it
        /// returns false.
        /// </summary>
        private bool hasErrorData()
        {
            if (TutorialManager.Instance.Step == TutorialConfig.Step.BattleResult && 
                !BattleEntryLogic.ExistsFirstBattleSoloMst())
            {
                Debug.LogWarning("初回チュートリアル用マスタが存在しません");
                this.hasTutorialError = true;
                return true;
            }

            if (this.battleDataId == 0)
            {
                Debug.LogWarning("マルチバトル履歴なし");
                this.hasError = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Does nothing unless the page was opened from the battle top, so isLastBattleInvalidError
        /// stays false in every other case.
        /// </summary>
        private IEnumerator checkLastBattleValid()
        {
            if (this.fromBattleTop)
            {
                yield return StartCoroutine(this.getIsLastMultiBattleValid());
                // Reads the flag that GetLastMultiBattleValid left in BattleResultDataEntity.
                if (!BattleResultDataEntity.IsLastMultiBattleValid)
                {
                    this.isLastBattleInvalidError = true;
                }
            }
        }

        /// <summary>
        /// Shows the loading tips effect at most once per page number, and only for solo clear
        /// results whose solo master has a non-zero tutorialType. Example: the first visit to page
        /// 2 shows the tips and records 2; returning to page 2 returns early.
        /// </summary>
        public void viewTutorialResultTips()
        {
            if (this.sawResultPageNoList.Contains(BattleResultLogic.NowResultPageNo))
            {
                return;
            }
            if (!BattleResultLogic.IsSoloClear(this.battleResultViewType))
            {
                return;
            }
            // A tutorialType of 0 means no tips are shown for this page.
            if (BattleResultDataEntity.BattleSoloMst.tutorialType == 0)
            {
                return;
            }
            LoadingWindow.Instance.Show(LoadingWindow.LoadEffectType.TutorialResultTips);
            if (!sawResultPageNoList.Contains(BattleResultLogic.NowResultPageNo))
            sawResultPageNoList.Add(BattleResultLogic.NowResultPageNo);
        }

        /// <summary>
        /// Waits for GetLastMultiBattleValid, which stores its answer in
        /// BattleResultDataEntity.IsLastMultiBattleValid.
        /// </summary>
        private IEnumerator getIsLastMultiBattleValid()
        {
            yield return StartCoroutine(BattleResultLogic.GetLastMultiBattleValid(this.battleDataId));
        }

        /// <summary>
        /// Loads the unit icon of every unit in the battle, so the result views find them cached.
        /// </summary>
        private IEnumerator generateUnitViewSync()
        {
            // With no unit record list nothing is loaded. Otherwise units are loaded one after
            // another, each awaited, so the wait grows with the number of units.
            if (BattleResultDataEntity.BattleUserUnitDataRecordList == null) yield break;
            foreach (BattleUserUnitDataRecord record in BattleResultDataEntity.BattleUserUnitDataRecordList)
            {
                yield return StartCoroutine(RalvizoSingletonMonoBehaviour<UnitIconLoader>.Instance.LoadUnitSpriteFromServer(record.unitMstId));
            }
        }

        /// <summary>
        /// Fetches the data each view type needs. Free battles add friend candidates and the user
        /// guide step. Colosseum battles add friend candidates only. First-clear solo types add the
        /// guide step, and fail types fetch nothing more.
        /// </summary>
        private IEnumerator initializeGetBattleResultData()
        {
            switch (this.battleResultViewType)
            {
                #region case BattleResultViewType.PrivateTeamBattle
                case BattleResultViewType.PrivateTeamBattle:
                    yield return StartCoroutine(BattleResultLogic.GetBattleResultDataPrivateMatchTeamBattle(this.battleDataId));
                    break;
                #endregion
                #region case BattleResultViewType.PrivateBattleRoyal
                case BattleResultViewType.PrivateBattleRoyal:
                    yield return StartCoroutine(BattleResultLogic.GetBattleResultDataPrivateBattleRoyal(this.battleDataId));
                    break;
                #endregion
                #region case BattleResultViewType.FreeBattle
                case BattleResultViewType.FreeBattle:
                    // リザルトデータ取得
                    yield return StartCoroutine(BattleResultLogic.GetBattleResultFreeMatchTeamBattle(this.battleDataId));
                    // フレンド候補情報のセット
                    yield return StartCoroutine(BattleResultLogic.GetBattleResultFriendInfo(this.battleDataId, this));
                    // Uses the match type from BattleData, which was loaded earlier in initialize.
                    yield return StartCoroutine(BattleResultLogic.GetUserGuideStep(BattleResultDataEntity.BattleData.matchType));
                    break;
                #endregion
                #region  case BattleResultViewType.FreeBattleRoyal
                case BattleResultViewType.FreeBattleRoyal:
                    yield return StartCoroutine(BattleResultLogic.GetBattleResultFreeMatchBattleRoyal(this.battleDataId));
                    yield return StartCoroutine(BattleResultLogic.GetBattleResultFriendInfo(this.battleDataId, this));
                    yield return StartCoroutine(BattleResultLogic.GetUserGuideStep(BattleResultDataEntity.BattleData.matchType));
                    break;
                #endregion
                #region case BattleResultViewType.ColosseumNormalBattle
                case BattleResultViewType.ColosseumNormalBattle:
                    yield return StartCoroutine(BattleResultLogic.GetBattleResultDataColosseumBattleRoyal(this.battleDataId));
                    // フレンド候補情報のセット
                    yield return StartCoroutine(BattleResultLogic.GetBattleResultFriendInfo(this.battleDataId, this));
                    break;
                #endregion
                #region case BattleResultViewType.ColosseumEventBattle
                case BattleResultViewType.ColosseumEventBattle:
                    yield return StartCoroutine(BattleResultLogic.GetBattleResultDataColosseumBattleRoyalEvent(this.battleDataId));
                    // フレンド候補情報のセット
                    yield return StartCoroutine(BattleResultLogic.GetBattleResultFriendInfo(this.battleDataId, this));
                    break;
                #endregion
                #region case BattleResultViewType.SoloFirstClear 
                // The four first-clear solo variants share one request for first-clear reward
                // data.
                case BattleResultViewType.SoloFirstClear:
                case BattleResultViewType.SoloGoalBattleFirstClear:
                case BattleResultViewType.SoloTeamBattleFirstClear:
                case BattleResultViewType.SoloBattleRoyalFirstClear:
                    yield return StartCoroutine(BattleResultLogic.GetBattleResultFirstClearedRewardDataSoloBattle(this.battleDataId));
                    yield return StartCoroutine(BattleResultLogic.GetUserGuideStep(BattleResultDataEntity.BattleData.matchType));
                    break;
                #endregion
                #region case BattleResultViewType.SoloClear 
                // The four repeat-clear solo variants fetch the normal clear reward data.
                case BattleResultViewType.SoloClear:
                case BattleResultViewType.SoloGoalBattleClear:
                case BattleResultViewType.SoloTeamBattleClear:
                case BattleResultViewType.SoloBattleRoyalClear:
                    yield return StartCoroutine(BattleResultLogic.GetBattleResultClearedRewardDataSoloBattle(this.battleDataId));
                    break;
                #endregion
                #region case BattleResultViewType.SoloFail 
                case BattleResultViewType.SoloFail:
                case BattleResultViewType.SoloGoalBattleFail:
                case BattleResultViewType.SoloTeamBattleFail:
                case BattleResultViewType.SoloBattleRoyalFail:
                    // Fail results rely only on the data already loaded by GetBattleData and the
                    // solo request.
                    break;
                #endregion
            }
        }

        /// <summary>
        /// Disconnect is called only while connected.
        /// </summary>
        private void photonDisconnect()
        {
            if (PhotonNetwork.connected)
            {
                PhotonNetwork.Disconnect();
            }
        }

        /// <summary>
        /// Every playing sound is stopped before the result BGM starts.
        /// </summary>
        private void initializeSound()
        {
            Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.StopAll();
            Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Bgm_Battle_Result);
        }
        
        /// <summary>
        /// All nine models are created for every view type and all are passed to the common model,
        /// so a model this view type does not fill is still a new instance left in its default
        /// state. For example, FreeBattleRoyal never fills the team model, and the solo types never
        /// fill the friend model.
        /// </summary>
        private void initializeSetBattleResultData()
        {
            BattleResultTeamDataModel battleResultTeamDataModel = new BattleResultTeamDataModel();
            BattleResultUserDataModel battleResultUserDataModel = new BattleResultUserDataModel();
            BattleResultUserDetailDataModel battleResultUserDetailDataModel = new BattleResultUserDetailDataModel();
            BattleResultRewardDataModel battleResultRewardDataModel = new BattleResultRewardDataModel();
            BattleResultBattleDataModel battleResultBattleDataModel = new BattleResultBattleDataModel();
            BattleResultColosseumUserDataModel battleResultColosseumUserDataModel = new BattleResultColosseumUserDataModel();
            BattleResultUserRelationDataModel battleResultUserRelationDataModel = new BattleResultUserRelationDataModel();
            BattleResultSoloModel battleResultSoloModel = new BattleResultSoloModel();
            BattleResultFriendInfoDataModel battleResultFriendDataModel = new BattleResultFriendInfoDataModel();


            switch (this.battleResultViewType)
            {
                #region case PrivateTeamBattle
                case BattleResultViewType.PrivateTeamBattle:

                    // Private matches use the battle model overload without BattleMst and load no
                    // rewards or friend requests.
                    battleResultTeamDataModel.InitializeData(BattleResultDataEntity.BattleResultTeamDataRecordList);                                           // リザルト チーム情報データのセット
                    battleResultUserDataModel.InitializeData(BattleResultDataEntity.BattleResultUserDataRecordList);                                           // リザルト ユーザ情報のセット
                    battleResultUserDetailDataModel.InitializeData(BattleResultDataEntity.BattleResultUserDetailDataRecordList);                               // リザルト ユーザ詳細情報のセット
                    battleResultBattleDataModel.InitializeData(BattleResultDataEntity.BattleData);                                                             // バトル情報データのセット
                    battleResultUserRelationDataModel.InitializeData(BattleResultDataEntity.BattleFirstRelationRewardDataList);                                // フレンド交流関係情報のセット
                    break;
                #endregion
                #region case PrivateBattleRoyal
                case BattleResultViewType.PrivateBattleRoyal:
                    battleResultTeamDataModel.InitializeData(BattleResultDataEntity.BattleResultTeamDataRecordList);                                           // リザルト チーム情報データのセット
                    battleResultUserDataModel.InitializeData(BattleResultDataEntity.BattleResultUserDataRecordList);                                           // リザルト ユーザ情報のセット
                    battleResultUserDetailDataModel.InitializeData(BattleResultDataEntity.BattleResultUserDetailDataRecordList);                               // リザルト ユーザ詳細情報のセット
                    battleResultBattleDataModel.InitializeData(BattleResultDataEntity.BattleData);                                                             // バトル情報データのセット
                    battleResultUserRelationDataModel.InitializeData(BattleResultDataEntity.BattleFirstRelationRewardDataList);                                // フレンド交流関係情報のセット
                    break;
                #endregion
                #region case FreeBattle
                case BattleResultViewType.FreeBattle:
                    battleResultTeamDataModel.InitializeData(BattleResultDataEntity.BattleResultTeamDataRecordList);                                           // リザルト チーム情報データのセット
                    battleResultUserDataModel.InitializeData(BattleResultDataEntity.BattleResultUserDataRecordList);                                           // リザルト ユーザ情報のセット
                    battleResultUserDetailDataModel.InitializeData(BattleResultDataEntity.BattleResultUserDetailDataRecordList);                               // リザルト ユーザ詳細情報のセット
                    battleResultRewardDataModel.InitializeData(BattleResultDataEntity.BattleResultRewardItemDataRecordList,
                                                               BattleResultDataEntity.BattleResultRewardItemExDataRecordList,
                                                               BattleResultDataEntity.BattleUserRankLogRecord);                                                // リザルト 報酬アイテム情報のセット
                    // Free and colosseum types pass BattleMst along with BattleData; private and
                    // solo types use the overload with BattleData only.
                    battleResultBattleDataModel.InitializeData(BattleResultDataEntity.BattleData, BattleResultDataEntity.BattleMst);                             // バトル情報データのセット
                    battleResultUserRelationDataModel.InitializeData(BattleResultDataEntity.BattleFirstRelationRewardDataList);                                // フレンド交流関係情報のセット
                    battleResultFriendDataModel.InitializeData(BattleResultDataEntity.BattleResultFriendInfoList);                                             // フレンド申請情報のセット
                    break;
                #endregion
                #region case FreeBattleRoyal
                case BattleResultViewType.FreeBattleRoyal:
                    battleResultUserDataModel.InitializeData(BattleResultDataEntity.BattleResultUserDataRecordList);                                           // リザルト ユーザ情報のセット
                    battleResultUserDetailDataModel.InitializeData(BattleResultDataEntity.BattleResultUserDetailDataRecordList);                               // リザルト ユーザ詳細情報のセット
                    battleResultRewardDataModel.InitializeData(BattleResultDataEntity.BattleResultRewardItemDataRecordList,
                                                               BattleResultDataEntity.BattleResultRewardItemExDataRecordList,
                                                               BattleResultDataEntity.BattleUserRankLogRecord);                                                // リザルト 報酬アイテム情報のセット
                    battleResultUserRelationDataModel.InitializeData(BattleResultDataEntity.BattleFirstRelationRewardDataList);                                // フレンド交流関係情報のセット
                    battleResultBattleDataModel.InitializeData(BattleResultDataEntity.BattleData, BattleResultDataEntity.BattleMst);                             // バトル情報データのセット
                    battleResultFriendDataModel.InitializeData(BattleResultDataEntity.BattleResultFriendInfoList);                                             // フレンド申請情報のセット
                    break;
                #endregion
                #region case ColosseumNormalBattle
                case BattleResultViewType.ColosseumNormalBattle:
                    battleResultUserDataModel.InitializeData(BattleResultDataEntity.BattleResultUserDataRecordList);                                           // リザルト ユーザ情報のセット
                    battleResultUserDetailDataModel.InitializeData(BattleResultDataEntity.BattleResultUserDetailDataRecordList);                               // リザルト ユーザ詳細情報のセット
                    // Colosseum normal battles use the reward overload without the normal reward
                    // item list, passing only the extra item list and rank log.
                    battleResultRewardDataModel.InitializeData(BattleResultDataEntity.BattleResultRewardItemExDataRecordList,
                                                               BattleResultDataEntity.BattleUserRankLogRecord);                                                // リザルト 報酬アイテム情報のセット
                    battleResultBattleDataModel.InitializeData(BattleResultDataEntity.BattleData, BattleResultDataEntity.BattleMst);                             // バトル情報データのセット
                    // Only the colosseum types fill the colosseum user model.
                    battleResultColosseumUserDataModel.InitializeData(BattleResultDataEntity.ColosseumUserData, BattleResultDataEntity.ColosseumUserBattleLogData); // コロシアムのユーザ情報。ランク、勝利数、敗北数のセット
                    battleResultUserRelationDataModel.InitializeData(BattleResultDataEntity.BattleFirstRelationRewardDataList);                                // フレンド交流関係情報のセット
                    battleResultFriendDataModel.InitializeData(BattleResultDataEntity.BattleResultFriendInfoList);                                             // フレンド申請情報のセット
                    break;
                #endregion
                #region case ColosseumEventBattle
                case BattleResultViewType.ColosseumEventBattle:
                    battleResultUserDataModel.InitializeData(BattleResultDataEntity.BattleResultUserDataRecordList);                                           // リザルト ユーザ情報のセット
                    battleResultUserDetailDataModel.InitializeData(BattleResultDataEntity.BattleResultUserDetailDataRecordList);                               // リザルト ユーザ詳細情報のセット
                    battleResultRewardDataModel.InitializeData(BattleResultDataEntity.BattleResultRewardItemDataRecordList,
                                                               BattleResultDataEntity.BattleResultRewardItemExDataRecordList,
                                                               BattleResultDataEntity.BattleUserRankLogRecord);                                                // リザルト 報酬アイテム情報のセット
                    battleResultBattleDataModel.InitializeData(BattleResultDataEntity.BattleData, BattleResultDataEntity.BattleMst);                             // バトル情報データのセット
                    battleResultColosseumUserDataModel.InitializeData(BattleResultDataEntity.ColosseumUserData, BattleResultDataEntity.ColosseumUserBattleLogData); // コロシアムのユーザ情報。ランク、勝利数、敗北数のセット
                    battleResultUserRelationDataModel.InitializeData(BattleResultDataEntity.BattleFirstRelationRewardDataList);                                // フレンド交流関係情報のセット
                    battleResultFriendDataModel.InitializeData(BattleResultDataEntity.BattleResultFriendInfoList);                                             // フレンド申請情報のセット
                    break;
                #endregion
                #region case SoloFirstClear 
                case BattleResultViewType.SoloFirstClear:
                case BattleResultViewType.SoloGoalBattleFirstClear:
                case BattleResultViewType.SoloTeamBattleFirstClear:
                case BattleResultViewType.SoloBattleRoyalFirstClear:
                    battleResultBattleDataModel.InitializeData(BattleResultDataEntity.BattleData);
                    battleResultTeamDataModel.InitializeData(BattleResultDataEntity.BattleResultTeamDataRecordList);
                    battleResultUserDataModel.InitializeData(BattleResultDataEntity.BattleResultUserDataRecordList);                                           // リザルト ユーザ情報のセット
                    battleResultUserDetailDataModel.InitializeData(BattleResultDataEntity.BattleResultUserDetailDataRecordList);                               // リザルト ユーザ詳細情報のセット
                    battleResultRewardDataModel.InitializeData(BattleResultDataEntity.BattleResultRewardItemDataRecordList,
                                                               BattleResultDataEntity.BattleResultRewardItemExDataRecordList,
                                                               BattleResultDataEntity.BattleUserRankLogRecord);                                                // リザルト 報酬アイテム情報のセット
                    // First-clear solo results are the only ones that pass first-clear reward data
                    // to the solo model.
                    battleResultSoloModel.InitializeData(BattleResultDataEntity.BattleResultSoloUserData,
                                                         BattleResultDataEntity.BattleResultSoloFirstClearRewardData,
                                                         BattleResultDataEntity.BattleResultRewardItemDataRecordList,
                                                         BattleResultDataEntity.BattleResultRewardItemExDataRecordList);                                       // ソロエリア報酬情報のセット
                    break;
                #endregion
                #region case SoloClear
                case BattleResultViewType.SoloClear:
                case BattleResultViewType.SoloGoalBattleClear:
                case BattleResultViewType.SoloTeamBattleClear:
                case BattleResultViewType.SoloBattleRoyalClear:
                    battleResultBattleDataModel.InitializeData(BattleResultDataEntity.BattleData);
                    battleResultTeamDataModel.InitializeData(BattleResultDataEntity.BattleResultTeamDataRecordList);
                    battleResultUserDataModel.InitializeData(BattleResultDataEntity.BattleResultUserDataRecordList);                                           // リザルト ユーザ情報のセット
                    battleResultUserDetailDataModel.InitializeData(BattleResultDataEntity.BattleResultUserDetailDataRecordList);                               // リザルト ユーザ詳細情報のセット
                    battleResultRewardDataModel.InitializeData(BattleResultDataEntity.BattleResultRewardItemDataRecordList, BattleResultDataEntity.BattleResultRewardItemExDataRecordList, BattleResultDataEntity.BattleUserRankLogRecord); // リザルト 報酬アイテム情報のセット
                    // Repeat clears use the solo overload without first-clear reward data.
                    battleResultSoloModel.InitializeData(BattleResultDataEntity.BattleResultSoloUserData, BattleResultDataEntity.BattleResultRewardItemDataRecordList, BattleResultDataEntity.BattleResultRewardItemExDataRecordList);     // ソロエリア報酬情報のセット
                    break;
                #endregion
                #region case SoloFail 
                case BattleResultViewType.SoloFail:
                case BattleResultViewType.SoloGoalBattleFail:
                case BattleResultViewType.SoloTeamBattleFail:
                case BattleResultViewType.SoloBattleRoyalFail:
                    battleResultBattleDataModel.InitializeData(BattleResultDataEntity.BattleData);
                    battleResultTeamDataModel.InitializeData(BattleResultDataEntity.BattleResultTeamDataRecordList);
                    battleResultUserDataModel.InitializeData(BattleResultDataEntity.BattleResultUserDataRecordList);                                           // リザルト ユーザ情報のセット
                    battleResultUserDetailDataModel.InitializeData(BattleResultDataEntity.BattleResultUserDetailDataRecordList);                               // リザルト ユーザ詳細情報のセット
                    // Fail results fill the solo model with user data only and load no rewards.
                    battleResultSoloModel.InitializeData(BattleResultDataEntity.BattleResultSoloUserData);                                                     // ソロエリア報酬情報のセット
                    break;
                #endregion
            }

            // カラム画面を表示する子オブジェクトに、データを渡す 
            RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.InitializeBattleResultViewData(
                battleResultTeamDataModel,
                battleResultUserDataModel,
                battleResultUserDetailDataModel,
                battleResultRewardDataModel,
                battleResultBattleDataModel, 
                battleResultColosseumUserDataModel,
                battleResultUserRelationDataModel,
                battleResultSoloModel,
                battleResultFriendDataModel);
        }

        // リザルト画面の各ページにバトル結果データをセットして表示
        private void initializeBattleResultUserView()
        {
            // それぞれ画面のビューを生成する
            BattleResultUserListView battleResultUserListView = playerListBlockView.GetComponent<BattleResultUserListView>();
            // Every view component is fetched whatever the type; only those named in the matching
            // case below are initialized.
            BattleResultUserDetailListView battleResultUserDetailListView = scoreBlockView.GetComponent<BattleResultUserDetailListView>();
            BattleResultRewardItemListView battleResultRewardItemListView = rewardItemBlockView.GetComponent<BattleResultRewardItemListView>();
            BattleResultRewardExpView battleResultRewardExpView = rewardBlockExpView.GetComponent<BattleResultRewardExpView>();
            BattleResultCollosseumClassView battleResultCollosseumClassView = colosseumClassView.GetComponent<BattleResultCollosseumClassView>();
            BattleResultNewFaceListView battleResultNewFaceView = newFaceView.GetComponent<BattleResultNewFaceListView>();
            BattleResultRewardItemSoloView battleResultRewardItemSoloView = this.battleResultRewardItemSoloView.GetComponent<BattleResultRewardItemSoloView>();
            BattleResultFriendListView battleResultFriendView = friendListView.GetComponent<BattleResultFriendListView>();

            // 画面下部にある画面切り替えボタンの初期設定
            this.SetUIPageSwitchButton();
            
            // Goal-battle solo types skip the user list and score views. Fail types use
            // InitializeBattleSoloFailView on the exp view instead of the normal initializer.
            switch (this.battleResultViewType)
            {
                #region case PrivateTeamBattle
                case BattleResultViewType.PrivateTeamBattle:
                    battleResultUserListView.InitializeBattleResultUserView();
                    battleResultUserDetailListView.InitializeBattleResultUserView();
                    battleResultNewFaceView.InitializeBattleResultUserView();
                    break;
                #endregion
                #region case PrivateBattleRoyal
                case BattleResultViewType.PrivateBattleRoyal:
                    battleResultUserListView.InitializeBattleResultUserView();
                    battleResultUserDetailListView.InitializeBattleResultUserView();
                    battleResultNewFaceView.InitializeBattleResultUserView();
                    break;
                #endregion
                #region case FreeBattle
                case BattleResultViewType.FreeBattle:
                    battleResultUserListView.InitializeBattleResultUserView();
                    battleResultUserDetailListView.InitializeBattleResultUserView();
                    battleResultRewardItemListView.InitializeBattleResultUserView();
                    battleResultRewardExpView.InitializeBattleResultUserView();
                    battleResultNewFaceView.InitializeBattleResultUserView();
                    battleResultFriendView.InitializeView();
                    break;
                #endregion
                #region case FreeBattleRoyal
                case BattleResultViewType.FreeBattleRoyal:
                    battleResultUserListView.InitializeBattleResultUserView();
                    battleResultUserDetailListView.InitializeBattleResultUserView();
                    battleResultRewardItemListView.InitializeBattleResultUserView();
                    battleResultRewardExpView.InitializeBattleResultUserView();
                    battleResultNewFaceView.InitializeBattleResultUserView();
                    battleResultFriendView.InitializeView();
                    break;
                #endregion
                #region case ColosseumNormalBattle
                case BattleResultViewType.ColosseumNormalBattle:
                    battleResultUserListView.InitializeBattleResultUserView();
                    battleResultUserDetailListView.InitializeBattleResultUserView();
                    battleResultRewardExpView.InitializeBattleResultUserView();
                    battleResultCollosseumClassView.InitializeBattleResultUserView();
                    battleResultNewFaceView.InitializeBattleResultUserView();
                    battleResultFriendView.InitializeView();
                    break;
                #endregion
                #region case ColosseumEventBattle
                case BattleResultViewType.ColosseumEventBattle:
                    battleResultUserListView.InitializeBattleResultUserView();
                    battleResultUserDetailListView.InitializeBattleResultUserView();
                    battleResultRewardItemListView.InitializeBattleResultUserView();
                    battleResultRewardExpView.InitializeBattleResultUserView();
                    battleResultCollosseumClassView.InitializeBattleResultUserView();
                    battleResultNewFaceView.InitializeBattleResultUserView();
                    battleResultFriendView.InitializeView();
                    break;
                #endregion
                #region case SoloGoalBattleFirstClear
                // Goal-battle clears show only the exp and solo item views.
                case BattleResultViewType.SoloGoalBattleFirstClear:
                case BattleResultViewType.SoloGoalBattleClear:
                    battleResultRewardExpView.InitializeBattleResultUserView();
                    battleResultRewardItemSoloView.InitializeBattleResultUserView();
                    break;
                #endregion
                #region case SoloFirstClear 
                case BattleResultViewType.SoloFirstClear:
                case BattleResultViewType.SoloClear:
                case BattleResultViewType.SoloTeamBattleFirstClear:
                case BattleResultViewType.SoloTeamBattleClear:
                case BattleResultViewType.SoloBattleRoyalFirstClear:
                case BattleResultViewType.SoloBattleRoyalClear:
                    battleResultUserListView.InitializeBattleResultUserView();
                    battleResultUserDetailListView.InitializeBattleResultUserView();
                    battleResultRewardExpView.InitializeBattleResultUserView();
                    battleResultRewardItemSoloView.InitializeBattleResultUserView();
                    break;
                #endregion
                #region case SoloFail 
                // Solo and goal-battle failures show only the exp fail view; team and battle-royal
                // failures also show the user list and score.
                case BattleResultViewType.SoloFail:
                case BattleResultViewType.SoloGoalBattleFail:
                    battleResultRewardExpView.InitializeBattleSoloFailView();
                    break;
                case BattleResultViewType.SoloTeamBattleFail:
                case BattleResultViewType.SoloBattleRoyalFail:
                    battleResultUserListView.InitializeBattleResultUserView();
                    battleResultUserDetailListView.InitializeBattleResultUserView();
                    battleResultRewardExpView.InitializeBattleSoloFailView();
                    break;
                #endregion
            }
        }

        /// <summary>
        /// Achievement runs at once; the coroutine then waits one frame before ending.
        /// </summary>
        private IEnumerator initializeAchievement()
        {
            BattleResultLogic.Achievement(this.battleResultViewType);
            yield return null;
        }

        // ロビーへ戻るボタン
        public void OnClickToBattleTop()
        {
            // The decide sound plays before any check, so it plays even while the tutorial is
            // running.
            Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);
            // While the tutorial is unfinished, the button advances the tutorial behind a loading
            // overlay instead of moving to another page.
            if (!TutorialManager.Instance.Finished)
            {
                PopupManager.Instance.SetActiveLoading(true, true);
                TutorialManager.Instance.NextStep();
                return;
            }

            // ソロバトルの場合は、ソロトップページに移動する
            if (RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultBattleData.matchType == (int)BattleMatchType.Solo)
            {
                // Solo guide battles lead to the gacha page; other solo battles go to the solo top
                // with the element chosen in SetUIPageSwitchButton.
                if (BattleResultLogic.IsSoloGuideBattle(this.battleResultViewType))
                {
                    BattleEntryLogic.TransitToGachaPage();
                }
                else
                {
                    object[] objects = new object[]
                    {
                        this.elementType
                    };

                    // ソロバトルトップページに移動する
                    BattleEntryLogic.TransitToBattleSoloTopPage(objects);
                }
            }
            else
            {
                // Online guide battles lead to the unit page; other multi battles go to the battle
                // top.
                if (BattleResultLogic.IsOnlineGuideBattle())
                {
                    BattleEntryLogic.TransitToUnitPage();
                }
                else
                {
                    // マルチバトルの場合は、バトルインデックスページに移動する
                    BattleEntryLogic.TransitToBattleTopPage();
                }
            }
        }

        /// <summary>
        /// Rebuilds the page list from the views that are active now, in a fixed order: player
        /// list, score, reward items, exp, new face, colosseum class, friends. Example: a
        /// goal-battle solo clear with only the exp and solo item views initialized could give a
        /// single-page list with just the exp view.
        /// </summary>
        public void InitViewList()
        {
            transListView = new List<Transform>();
            if (playerListBlockView.activeInHierarchy)
            {
                transListView.Add(playerListBlockView.transform);
            }

            if (scoreBlockView.activeInHierarchy)
            {
                transListView.Add(scoreBlockView.transform);
            }

            if (rewardItemBlockView.activeInHierarchy)
            {
                transListView.Add(rewardItemBlockView.transform);
            }

            if (rewardBlockExpView.activeInHierarchy)
            {
                transListView.Add(rewardBlockExpView.transform);
            }

            if (newFaceView.activeInHierarchy)
            {
                this.transListView.Add(newFaceView.transform);
            }

            if (colosseumClassView.activeInHierarchy)
            {
                this.transListView.Add(colosseumClassView.transform);
            }

            if (friendListView.activeInHierarchy)
            {
                this.transListView.Add(friendListView.transform);
            }
        }

        /// <summary>
        /// Expects transListView to hold at least one page, because indexing [0] on an empty list
        /// throws ArgumentOutOfRangeException. Example with pages [player, score, exp]: the first
        /// call selects player and shows only the right arrow. A scroll to score shows both arrows.
        /// A scroll to exp shows only the left arrow and turns on go-to-top.
        /// </summary>
        public void OnScrollFinished()
        {
            Transform transform;
            // A null selection means this is the first call, so the first page also becomes the
            // scroll target; later calls read the page the scroll ended on.
            if (this.selectedTransTarget == null)
            {
                transform = this.transListView[0];
                this.centerOnChild.targetObjTrans = transform; // 初回設定
            }
            else
            {
                transform = this.centerOnChild.targetObjTrans;
            }

            // The single-page case is checked first, because the only page is both first and last
            // and needs both arrows hidden.
            if (this.transListView.Count == 1)
            {
                this.objLeftArrow.SetActive(false);
                this.objRightArrow.SetActive(false);
                this.objGoToTop.SetActive(true);
            }
            else if (transform == this.transListView[0])
            {
                this.objLeftArrow.SetActive(false);
                this.objRightArrow.SetActive(true);
            }
            else if (transform == this.transListView[this.transListView.Count - 1])
            {
                this.objLeftArrow.SetActive(true);
                this.objRightArrow.SetActive(false);
                this.objGoToTop.SetActive(true);
            }
            else
            {
                this.objLeftArrow.SetActive(true);
                this.objRightArrow.SetActive(true);
            }

            // The page reached decides which animation plays; the player list and new face pages
            // play none here.
            if (transform == this.colosseumClassView.transform)
            {
                this.animView.PlayAnimColosseumClassGuage();
            }
            else if (transform == this.rewardBlockExpView.transform)
            {
                // The exp page also plays the solo item animation, since the solo item view is not
                // one of the pages in transListView.
                this.animView.PlayAnimExpGuage();
                this.animView.PlayAnimSoloItem();
            }
            else if (transform == this.rewardItemBlockView.transform)
            {
                this.animView.PlayAnimRewardItem();
            }
            else if (transform == this.scoreBlockView.transform)
            {
                this.animView.PlayAnimScore();
            }
            else if (transform == this.friendListView.transform)
            {
                // Reaching the friend page also plays the tutorial lead.
                this.animView.PlayAnimFriendMator();
                TutorialLeadView.Instance.PlayTutorialLead();
            }

            this.selectedTransTarget = transform;
            // Stores the page's index in resultAllPageTransList, which viewTutorialResultTips then
            // reads as NowResultPageNo.
            BattleResultLogic.SetNowResultPage(this.resultAllPageTransList.IndexOf(this.selectedTransTarget));

            // Tips for the exp page come through CheckAreaClear instead, which calls
            // viewTutorialResultTips on every early return and passes it as the area popup's
            // action.
            if (transform != rewardBlockExpView.transform)
            {
                this.viewTutorialResultTips();
            }
        }

        /// <summary>
        /// Chooses the bottom button label. Unfinished tutorials always use the tutorial label.
        /// Guide battles use fixed text for the gacha or unit page. Other battles use the
        /// serialized solo or multi label. This also sets elementType for the solo top page.
        /// </summary>
        public void SetUIPageSwitchButton()
        {
            if (TutorialManager.Instance.Finished)
            {
                BattleResultBattleDataModel.BattleResultBattleDataEntity battleResultBattleData = RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultBattleData;
                if (battleResultBattleData.matchType == (int)BattleMatchType.Solo)
                {
                    if (BattleResultLogic.IsSoloGuideBattle(this.battleResultViewType))
                    {
                        textPageSwitch.text = "ガチャへ";
                    }
                    else
                    {
                        textPageSwitch.text = this.strButtonSolo;
                        // This is the only place elementType changes from its Fire default; it is
                        // taken from the solo category of the battle's master id.
                        this.elementType = BattleResultLogic.GetSoloCategoryElementId(RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultBattleData.battleMstId);
                    }
                }
                else
                {
                    if (BattleResultLogic.IsOnlineGuideBattle())
                    {
                        textPageSwitch.text = "ユニットへ";
                    }
                    else
                    {
                        textPageSwitch.text = this.strButtonMulti;
                    }
                }
            }
            else
            {
                textPageSwitch.text = this.strButtonTutorial;
            }
        }

        /// <summary>
        /// Only plays the select sound; the page move itself is handled elsewhere.
        /// </summary>
        public void OnClickMovePage()
        {
            Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
        }

        /// <summary>
        /// Back does nothing during the tutorial or while animView reports active. On a single-page
        /// result or on the first page it shows the no-transition popup; otherwise it scrolls one
        /// page back through CenterOnChild.
        /// </summary>
        public override void BackPage()
        {
            if (!TutorialManager.Instance.Finished)
            {
                return;
            }

            if (this.animView.GetActive())
            {
                return;
            }

            // Reads the scroll target rather than selectedTransTarget, so the page being scrolled
            // to counts as current.
            var trans = this.centerOnChild.targetObjTrans;
            if (this.transListView.Count == 1)
            {
                // No遷移ポップアップ
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(string.Empty, this.objNoTransitionPage, PopupManager.EnumTitle.Off);
            } else if (trans == this.transListView[0])
            {
                // No遷移ポップアップ
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(string.Empty, this.objNoTransitionPage, PopupManager.EnumTitle.Off);
            }
            else
            {
                this.centerOnChild.Back();
            }
        }

        /// <summary>
        /// Target of the invalid-last-battle popup's action.
        /// </summary>
        public void OnClickErrorPopupOk()
        {
            BattleEntryLogic.TransitToBattleTopPage();
        } 

        /// <summary>
        /// Hides both arrows when a page change starts; OnScrollFinished turns the right ones back
        /// on when the scroll stops.
        /// </summary>
        public void OnCLickListChange()
        {
            this.objLeftArrow.SetActive(false);
            this.objRightArrow.SetActive(false);
            Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
        }

        /// <summary>
        /// Passes the flag straight to animView, which owns the bottom buttons.
        /// </summary>
        public void SetActiveBottomButtonClick(bool isActive)
        {
            this.animView.SetActiveBottomButtonClick(isActive);
        }

        /// <summary>
        /// Shows the area-clear popup only when every check passes: a solo match, a first-clear
        /// view type, category reward data that is present, a reward battle id equal to the current
        /// battle id, and the exp page centred. Any failed check shows tutorial tips at once; on
        /// success the tips wait for the popup's action.
        /// </summary>
        public void CheckAreaClear()
        {
            if (BattleResultDataEntity.BattleData.matchType != (int)BattleMatchType.Solo)
            {
                this.viewTutorialResultTips();
                return;
            }

            if (BattleResultLogic.IsSoloFirstClear(this.battleResultViewType) == false)
            {
                this.viewTutorialResultTips();
                return;
            }

            if (BattleResultDataEntity.BattleResultSoloCategoryClearRewardData == null)
            {
                this.viewTutorialResultTips();
                return;
            }
            
            BattleResultBattleDataModel.BattleResultBattleDataEntity battleResultBattleData = RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultBattleData;
            // Reward data left from another battle does not trigger the popup.
            if (battleResultBattleData.battleDataId != BattleResultDataEntity.BattleResultSoloCategoryClearRewardData.battleDataId)
            {
                this.viewTutorialResultTips();
                return;
            }

            if (this.centerOnChild.targetObjTrans != this.rewardBlockExpView.transform)
            {
                this.viewTutorialResultTips();
                return;
            }

            // The popup is filled before MakePopup shows it, with the category name for the
            // battle's master id and the reward count.
            this.popupAreaClearView.SetUI(
                BattleResultLogic.GetCategoryName(RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultBattleData.battleMstId),
                BattleResultDataEntity.BattleResultSoloCategoryClearRewardData.count
                );

            Action action = delegate
            {
                this.viewTutorialResultTips();
            };

            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup("エリア報酬", this.popupAreaClearView.gameObject, PopupManager.EnumTitle.On, action);
        }

        /// <summary>
        /// Counts of 0 or below show nothing; a positive count fills the win reward view and opens
        /// it as an untitled popup.
        /// </summary>
        public void CheckFreeWinReward(int count)
        {
            if (count > 0)
            {
                this.popupMultiWinRewardView.SetUI(count);
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(string.Empty, this.popupMultiWinRewardView.gameObject, PopupManager.EnumTitle.Off, null);
            }
        }
    }
}
