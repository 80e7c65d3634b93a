/*
 * Drives the deck-confirmation page shown before an online battle. Show reads the battle format
 * and deck display mode from its parameters, leaves any Photon connection and starts initialize.
 * initialize loads the online rule model and the player's deck list, preloads enemy unit prefabs,
 * then builds the title and stage trap icons. The format and mode, fixed once in Show, decide
 * which button groups appear, where the back button leads and which title path is taken. The click
 * handlers check sub units, battle schedule, the last battle, stamina or a room number, then store
 * matching data in MatchingDataEntity and switch page. battleStartFlgControl guards the quick,
 * party-creation and private handlers against a second tap while their coroutine runs.
 */
#define ENABLE_VALBETEC

using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lorroren.Common;
using ValbeTec;

namespace Ralvizo
{
    /// <summary>
    /// A PageRoot page that also receives network error button callbacks; of those, only OnCancel
    /// does anything, and it sends the user to the home page.
    /// </summary>
    public class BattleEntryDeckController : PageRoot, IAppNetworkErrorButton
    {
        /// <summary>
        /// Passed to PopupManager.SetObjInner each time Show runs, before any popup is made from
        /// this page.
        /// </summary>
        public GameObject PupupInner;                                        //ポップアップウインドウの親ゲームオブジェクト
        public BattleEntryDeckTitle titleUI;//タイトルの親ゲームオブジェクト
        public BattleEntryDeckStatus deckStatusUI;//デック状況表示の親ゲームオブジェクト
        public BattleEntryDeckButtons bottomButtonUI;   //一番下のボタンまとまりの親ゲームオブジェクト
        /// <summary>
        /// setBottomButtonDisplay chooses from battleFormat and battleDeckDisplayMode which of this
        /// and the next two button groups are active.
        /// </summary>
        public GameObject objButtonsMatching;
        public GameObject objButtonsJoin;
        /// <summary>
        /// Its BattleEntryDeckButtons component has its quick and party buttons toggled in every
        /// format, even while this group itself is hidden.
        /// </summary>
        public GameObject objButtonsPrivate;//プライベートマッチ用のボタン
        [SerializeField]
        private GameObject objPasswordInput;
        [SerializeField]
        private GameObject objInvalidRoomNo;
        [SerializeField]
        private GameObject objNeedToSpecifySubUnit;//サブユニット未設定エラー
        [SerializeField]
        private GameObject objWaitLastBattleEnd;   //前回バトル終了まで待たせるポップアップのPrefab
        [SerializeField]
        private GameObject objEndBattleSchedule;    //現在遊べないバトル
        /// <summary>
        /// Recreated by initializeBattleTopData on every Show; OnClickPrivateMatch also reads
        /// PrivateMatchSchedule from it.
        /// </summary>
        private BattleEntryOnlineRuleModel battleEntryTopModel;                         //バトルトップデータ
        /// <summary>
        /// initializeBattleTopData assigns this only for the Free and Colosseum formats; the
        /// Private title paths build from MatchingDataEntity instead.
        /// </summary>
        private BattleTopEntity.BattleTopOnlineDataEntity battleTopOnlineDataEntity;    //バトルトップデータエンティティ
        /// <summary>
        /// Reset to Free at the start of Show and replaced by parameters[0] when parameters are
        /// given.
        /// </summary>
        private BattleFormat battleFormat;                  //バトルタイプ
        /// <summary>
        /// Set from parameters[1]; it becomes None when parameters has a single element and keeps
        /// its earlier value when parameters is null.
        /// </summary>
        private BattleDeckDisplayMode battleDeckDisplayMode;    //バトルデッキ表示モード
        [SerializeField]
        private BattleEntryDeckListView battleEntryDeckListView;    //デッキ編成一覧ビュー
        /// <summary>
        /// Taken from the UnitDeckLoader singleton in initializeBattleDeckData; the handlers read
        /// its UnitDeckList and derive the player skill from it.
        /// </summary>
        private UnitDeck unitDeck;                 //デッキデータ
        [SerializeField]
        private PopupButton popupStaminaEmpty;  //スタミナ切れポップアップのボタン
        [SerializeField]
        private BattleEntryTopPopupItemList battleEntryTopPopupItemList;    //スタミナ回復ボタン
        [SerializeField]
        private GameObject buttonBack;      //戻る
        [SerializeField]
        private GameObject buttonChat;      //チャット
        [SerializeField]
        private GameObject buttonQuick;     //対戦
        [SerializeField]
        private GameObject buttonParty;     //パーティー対戦
        /// <summary>
        /// Set by battleStartFlgControl(true) and cleared by battleStartFlgControl(false); the
        /// quick match, create party and private match handlers do nothing while it is true.
        /// </summary>
        private bool onClickFlg;
        /// <summary>
        /// Computed in Show; a true value sends quick match straight to the guide match and is
        /// passed to GetMatchingParameter.
        /// </summary>
        private bool isGuideBattle;

        #region Common

        #region Override Method

        /// <summary>
        /// IAppNetworkErrorButton Override Method
        /// </summary>
        void IAppNetworkErrorButton.OnOK()
        {
        }

        /// <summary>
        /// IAppNetworkErrorButton Override Method
        /// </summary>
        void IAppNetworkErrorButton.OnCancel()
        {
            Debug.LogWarning("IAppNetworkErrorButton.OnCancel()");
            // Cancelling a network error abandons the entry flow and returns home; OK and Resume
            // do nothing on this page.
            BattleEntryLogic.TransitToHomePage();
        }

        /// <summary>
        /// IAppNetworkErrorButton Override Method
        /// </summary>
        void IAppNetworkErrorButton.OnResume()
        {
        }

        #endregion

        public override void OnLoad()
        {
            // Nothing is added to the base load step.
            base.OnLoad();
        }

        /// <summary>
        /// parameters holds a BattleFormat at index 0 and an optional BattleDeckDisplayMode at
        /// index 1, for example { BattleFormat.Private, BattleDeckDisplayMode.PrivateMatchMaster }.
        /// </summary>
        public override void Show(object[] parameters = null)
        {// 表示処理

            base.Show();

            // Registered first so that popups raised later during initialization and clicks use
            // this page's inner object.
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PupupInner);

            //Photon（ルーム）から抜ける
            photonDisconnect();
            // 受け取ったパラメータを確認
            battleFormat = BattleFormat.Free;
            // With null parameters the format stays Free and the display mode is left unchanged.
            if (parameters != null)
            {
                // The element must be a boxed BattleFormat or the cast throws; an empty array
                // throws on the index.
                battleFormat = (BattleFormat)parameters[0];
                // バトルデッキ表示モードを取得
                if (parameters.Length >= 2)
                {
                    battleDeckDisplayMode = (BattleDeckDisplayMode)parameters[1];
                }
                else
                {
                    // 通常の対戦デッキ選択
                    battleDeckDisplayMode = BattleDeckDisplayMode.None;
                }
            }

            // A room ID that arrived through a launch link becomes the room to join for this page.
            if (!string.IsNullOrEmpty(SingletonGameObjectComponent<PageSwitcher>.Instance.urlSchemeGolobalData.roomId))
            {//ランチリンクからパーティマッチングで飛んできた場合は、ランチリンクから取得したIDから対戦に入る
                MatchingDataEntity.roomName = SingletonGameObjectComponent<PageSwitcher>.Instance.urlSchemeGolobalData.roomId;
                // Cleared after copying, so a later Show does not join the same room again.
                SingletonGameObjectComponent<PageSwitcher>.Instance.urlSchemeGolobalData.roomId = null;
            }

            // StartCoroutine runs initialize up to its first yield at once, so
            // initializeBattleTopData and initializeBattleDeckData have already set
            // battleTopOnlineDataEntity and unitDeck before the lines below read unitDeck.
            StartCoroutine(initialize());
            // Runs while initialize is still waiting on its coroutines; it depends only on
            // battleFormat and battleDeckDisplayMode set above.
            setBottomButtonDisplay();//戦闘タイプ別のモードで表示非表示を制御

            // Runs as its own coroutine hosted by this page and is not awaited.
            StartCoroutine(BattleEntryLogic.GetUserDataOwn(this));//通信せずに情報を再取得

            //ガイドの有無を判定
            isGuideBattle = BattleEntryLogic.IsGuideBattle();
            // Uses the ruleId MatchingDataEntity holds now; initializeBattleTopView replaces it
            // only after the prefab loading yields, and the click handlers call
            // GetMatchingParameter again with the rule type from the battle master entity.
            BattleEntryLogic.GetMatchingParameter(battleFormat, BattleEntryLogic.GetPlayerSkill(unitDeck), (BattleRuleType)MatchingDataEntity.ruleId, isGuideBattle);

            // Plays the tutorial lead view from its singleton.
            RalvizoSingletonMonoBehaviour<TutorialLeadView>.Instance.PlayTutorialLead();

        }

        /// <summary>
        /// 戦闘タイプ別にボタンの画面上の表示を切り替える
        /// </summary>
        private void setBottomButtonDisplay()
        {
            // Fetched once here and used in every format branch below, including those that hide
            // objButtonsPrivate.
            BattleEntryDeckButtons buttonsPrivate = objButtonsPrivate.GetComponent<BattleEntryDeckButtons>();

            // Free format: PartyMatchMaster shows the join and matching groups, PartyMatchSub
            // shows only the join group, and any other mode shows only the matching group.
            if (battleFormat == BattleFormat.Free)
            {
                // マッチングモード全て表示
                if (battleDeckDisplayMode == BattleDeckDisplayMode.PartyMatchMaster)
                {
                    objButtonsJoin.SetActive(true);
                    objButtonsMatching.SetActive(true);
                    objButtonsPrivate.SetActive(false);
                }
                // マッチングモード参加表示のみ
                else if (battleDeckDisplayMode == BattleDeckDisplayMode.PartyMatchSub)
                {
                    objButtonsJoin.SetActive(true);
                    objButtonsMatching.SetActive(false);
                    objButtonsPrivate.SetActive(false);

                }
                // 通常
                else
                {
                    objButtonsJoin.SetActive(false);
                    objButtonsMatching.SetActive(true);
                    objButtonsPrivate.SetActive(false);
                }

                // Both private-group buttons are enabled for Free, whatever the mode.
                buttonsPrivate.SetActiveQuickButton(true);
                buttonsPrivate.SetActivePartyButton(true);
            }
            else if (battleFormat == BattleFormat.Colosseum)
            {
                // Colosseum always shows only the matching group, with the quick button on and the
                // party button off.
                objButtonsJoin.SetActive(false);
                objButtonsMatching.SetActive(true);
                objButtonsPrivate.SetActive(false);
                buttonsPrivate.SetActiveQuickButton(true);
                buttonsPrivate.SetActivePartyButton(false);
            }
            else if (battleFormat == BattleFormat.Private)
            {
                // Private format shows only the private group; PrivateMatchMaster gets the quick
                // button, while PrivateMatchSub and any other mode get the party button instead.
                objButtonsJoin.SetActive(false);
                objButtonsMatching.SetActive(false);
                objButtonsPrivate.SetActive(true);

                // プライベートマスターの場合
                if (battleDeckDisplayMode == BattleDeckDisplayMode.PrivateMatchMaster)
                {
                    buttonsPrivate.SetActiveQuickButton(true);
                    buttonsPrivate.SetActivePartyButton(false);
                }
                // プライベートマスター以外、招待、プライベートマッチIDに入るなど
                else if (battleDeckDisplayMode == BattleDeckDisplayMode.PrivateMatchSub)
                {
                    buttonsPrivate.SetActiveQuickButton(false);
                    buttonsPrivate.SetActivePartyButton(true);
                }
                else
                {
                    buttonsPrivate.SetActiveQuickButton(false);
                    buttonsPrivate.SetActivePartyButton(true);
                }

            }
        }

        public override void Hide()
        {// 非表示処理
            base.Hide();
        }

        public override void OnUnload()
        {// 開放処理
            base.OnUnload();
        }

        public override void BackPage()
        {// 戻る処理

            // エラーポップアップのViewがあれば戻るのをできないようにする
            if (FindObjectsOfType<AppErrorPopupController>().Length > 0)
            {
                // Back navigation is ignored while any AppErrorPopupController exists in the
                // scene, so an error popup cannot be bypassed.
                return;
            }

            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Close);

            // Back targets: Free with PartyMatchSub goes home, other Free modes and Colosseum go
            // to rule selection, Private with PrivateMatchMaster goes to stage selection, and
            // every other case goes to the battle top page.
            switch (battleFormat)
            {
                case BattleFormat.Free:
                    switch (battleDeckDisplayMode)
                    {
                        case BattleDeckDisplayMode.PartyMatchMaster:
                            BattleEntryLogic.TransitToBattleSelectRule();
                            break;
                        // マッチング中にホームに戻る
                        case BattleDeckDisplayMode.PartyMatchSub:
                            BattleEntryLogic.TransitToHomePage();
                            break;
                        default:
                            BattleEntryLogic.TransitToBattleSelectRule();
                            break;
                    }
                    break;
                case BattleFormat.Colosseum:
                    BattleEntryLogic.TransitToBattleSelectRule();
                    break;
                case BattleFormat.Private:
                    switch (battleDeckDisplayMode)
                    {
                        case BattleDeckDisplayMode.PrivateMatchMaster:
                            BattleEntryLogic.TransitToBattleSelectStage();
                            break;
                        case BattleDeckDisplayMode.PrivateMatchSub:
                            BattleEntryLogic.TransitToBattleTopPage();
                            break;
                        default:
                            BattleEntryLogic.TransitToBattleTopPage();
                            break;
                    }
                    break;
                default:
                    BattleEntryLogic.TransitToBattleTopPage();
                    break;
            }
        }

        /// <summary>
        /// Photon（ルーム）から切断する処理
        /// </summary>
        private void photonDisconnect()
        {
            // Disconnect is called only when a connection exists, so calling this from Show on a
            // fresh entry does nothing.
            if (PhotonNetwork.connected)
            {
                PhotonNetwork.Disconnect();
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private IEnumerator initialize()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Bgm_Battle_Before);
            // The loading indicator stays on across the two awaited coroutines below and is turned
            // off before the deck check.
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true);

            //----バトルトップデータ画面関連----
            initializeBattleTopData();
            //----デッキ編成一覧画面関連----
            initializeBattleDeckData();
            // Enemy CPU unit prefabs are loaded before the title and trap icons are built.
            yield return StartCoroutine(generateConquestUnitViewSync());
            yield return StartCoroutine(initializeBattleTopView());
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);

            // This check runs after the loading indicator is turned off; an empty or null deck
            // list throws BattleMasterNotFoundException out of the coroutine.
            if (unitDeck.UnitDeckList == null || unitDeck.UnitDeckList.Count == 0)
            {
                throw BattleMasterNotFoundException.New("デッキ情報がありません。");
            }
        }

        /// <summary>
        /// バトルトップデータ関連初期化
        /// </summary>
        private void initializeBattleTopData()
        {
            // バトルトップオンラインデータモデルの初期化
            battleEntryTopModel = new BattleEntryOnlineRuleModel();
            // Initialize is called before the Free or Colosseum entity is read from the model.
            battleEntryTopModel.Initialize();

            //バトルトップデータエンティティの初期化
            if (battleFormat == BattleFormat.Free)
            {
                // For the Private format neither branch runs, so the entity keeps its previous
                // value.
                battleTopOnlineDataEntity = battleEntryTopModel.FreeDataEntity;
            }
            else if (battleFormat == BattleFormat.Colosseum)
            {
                battleTopOnlineDataEntity = battleEntryTopModel.ColosseumDataEntity;
            }
        }

        /// <summary>
        /// バトルデッキデータ関連初期化
        /// </summary>
        private void initializeBattleDeckData()
        {
            //編成一覧の初期表示を非表示情報で上書き
            battleEntryDeckListView.ResetData();

            //ユニットデータ（マイデッキ内のユニット情報）の取得
            List<UnitIconButtonModel[]> myUnitList = new List<UnitIconButtonModel[]>();
            // The deck comes from the UnitDeckLoader singleton rather than from the server here.
            unitDeck = RalvizoSingletonMonoBehaviour<UnitDeckLoader>.Instance.unitDeck;
            myUnitList = unitDeck.GetMyUnitModelList(unitDeck.UnitDeckList);
            // A deck with no unit models sends the user back to the battle top page instead of
            // building the list.
            if (myUnitList.Count > 0)
            {
                // Not awaited: the deck list view builds in parallel with the rest of initialize.
                StartCoroutine(battleEntryDeckListView.GenerateViewSync(myUnitList, unitDeck, battleFormat, battleDeckDisplayMode));
            }
            else
            {
                BattleEntryLogic.TransitToBattleTopPage();
            }
        }
        /// <summary>
        /// バトルトップ画面初期化
        /// </summary>
        /// <returns></returns>
        private IEnumerator initializeBattleTopView()
        {
            // Three paths: private master, private sub, and the Free/Colosseum case that also
            // initializes the bottom buttons.
            if (battleFormat == BattleFormat.Private)
            {
                if (battleDeckDisplayMode == BattleDeckDisplayMode.PrivateMatchMaster)
                {
                    // The master path uses the stage entity already selected on the stage
                    // selection page and stored in MatchingDataEntity.
                    BattleTopEntity.BattlePrivateSelectStageEntity battlePrivateSelectStageEntity = MatchingDataEntity.battlePrivateSelectStageEntity;
                    //ルールIDをPrivateDataEntityのruleIdに変更
                    MatchingDataEntity.ruleId = battlePrivateSelectStageEntity.battleRuleEntity.ruleId;
                    // ruleId is switched to the selected stage's rule before the trap icons and
                    // title are built.
                    yield return StartCoroutine(generateTrapViewSyncPrivate());
                    titleUI.Initialize(MatchingDataEntity.battlePrivateSelectStageEntity);
                }
                else if (battleDeckDisplayMode == BattleDeckDisplayMode.PrivateMatchSub)
                {
                    // The sub path looks up the stage by the stageId stored when the room was
                    // found.
                    var battleDataAccess = new BattleDataAccess();
                    StageMstRecord stageMstRecord = battleDataAccess.GetStageMst(MatchingDataEntity.stageId);
                    List<BattleTopEntity.StageTrapPriorityDataEntity> stageTrapPriorityDataEntity = null;

                    // A coroutine cannot return a value, so the trap list comes back through this
                    // callback before InitializeSub uses it.
                    yield return StartCoroutine(generateTrapViewSyncSub((r) =>
                    {
                        stageTrapPriorityDataEntity = r;
                    }));

                    titleUI.InitializeSub(stageMstRecord, stageTrapPriorityDataEntity);

                }
            }
            else
            {
                // リージョンマスターから取得したルールを設定
                MatchingDataEntity.ruleId = battleTopOnlineDataEntity.battleTopBattleMstDataEntity.ruleType;
                // ruleId takes the rule type of the region's battle master before the trap icons
                // are built.
                yield return StartCoroutine(generateTrapViewSync());
                titleUI.Initialize(battleTopOnlineDataEntity);
                // Only this path passes cost and rule type to the bottom buttons; the private
                // paths leave them untouched.
                bottomButtonUI.Initialize(battleFormat, battleTopOnlineDataEntity.battleTopBattleMstDataEntity.cost, battleTopOnlineDataEntity.battleTopBattleMstDataEntity.ruleType);
            }
        }

        /// <summary>
        /// 消防車ビューの生成（フリー＆コロシアム）
        /// </summary>
        /// <returns></returns>
        IEnumerator generateTrapViewSync()
        {
            // A null trap list on the entity skips the icons, but the records drawn come from the
            // stage master, not from that list.
            if (battleTopOnlineDataEntity.stageTrapPriorityDataEntityList != null)
            {
                var accessModel = new BattleDataAccess();
                var stageTrapMstRecords = accessModel.GetStageTrapPriorityMst(battleTopOnlineDataEntity.battleTopBattleMstDataEntity.stageMstId);
                foreach (var stageTrapMstRecord in stageTrapMstRecords)
                {
                    // Priority 0 has no slot, so those traps are never drawn.
                    if (stageTrapMstRecord.priority == 0) continue;
                    // 偉業完了チェック
                    if (SessionService.session.extendDataSet.contentsReleaseTimings != null)
                    {
                        bool isRelease = false;
                        // A trap counts as released if it matches the single release record or any
                        // value in the release timing dictionary.
                        if (SessionService.session.extendDataSet.contentsReleaseTimings.cmmStageTrapReleaseTimingMstRecord != null)
                        {
                            if (SessionService.session.extendDataSet.contentsReleaseTimings.cmmStageTrapReleaseTimingMstRecord.cmmStageTrapMstId == stageTrapMstRecord.trapId)
                            {
                                isRelease = true;
                            }
                        }
                        if (!isRelease)
                        {
                            foreach (var cmmStageTrapReleaseTimingMstRecord in SessionService.session.extendDataSet.contentsReleaseTimings.cmmStageTrapReleaseTimingMstDic.Values)
                            {
                                if (cmmStageTrapReleaseTimingMstRecord.cmmStageTrapMstId == stageTrapMstRecord.trapId)
                                {
                                    isRelease = true;
                                    break;
                                }
                            }
                        }
                        // 偉業未完了の場合は非表示
                        if (!isRelease) continue;
                    }
                    // 消防車アイコンの設定
                    var deckItem = deckStatusUI.UnitContainer[0].transform.parent.GetChild(stageTrapMstRecord.priority - 1);
                    // The icon slot is the child at index priority − 1 under the parent of
                    // UnitContainer[0]; a trap with priority 3 fills the third child.
                    bool res = false;
                    yield return StartCoroutine(deckItem.GetComponent<BattleEntryDeckStatusItem>().Initialize(SessionService.session.GetCmmStageTrapMstRecord(stageTrapMstRecord.trapId), (x) => res = x));
                    // A false result from the item's Initialize stops the loop, so no later traps
                    // are drawn.
                    if (!res)
                    {
                        break;
                    }
                }
            }
            // Yields one more time so the caller always waits at least a frame.
            yield return 0;
        }
        /// <summary>
        /// 消防車ビューの生成（プライベート専用）
        /// </summary>
        /// <returns></returns>
        IEnumerator generateTrapViewSyncPrivate()
        {
            // The private master path draws the traps stored in the selected stage entity with no
            // unlock check.
            if (MatchingDataEntity.battlePrivateSelectStageEntity.stageEntity.stageTrapPriorityDataEntity != null)
            {
                foreach (var stageTrapMstRecord in MatchingDataEntity.battlePrivateSelectStageEntity.stageEntity.stageTrapPriorityDataEntity)
                {
                    // Same slot rule as the Free path: priority 0 is skipped and priority n fills
                    // child n − 1.
                    if (stageTrapMstRecord.priority == 0) continue;
                    // 消防車アイコンの設定
                    var deckItem = deckStatusUI.UnitContainer[0].transform.parent.GetChild(stageTrapMstRecord.priority - 1);
                    bool res = false;
                    yield return StartCoroutine(deckItem.GetComponent<BattleEntryDeckStatusItem>().Initialize(SessionService.session.GetCmmStageTrapMstRecord(stageTrapMstRecord.trapId), (x) => res = x));
                    if (!res)
                    {
                        break;
                    }
                }
            }
            yield return 0;
        }
        /// <summary>
        /// 消防車ビューの生成（プライベートサブ専用）
        /// </summary>
        /// <returns></returns>
        IEnumerator generateTrapViewSyncSub(Action<List<BattleTopEntity.StageTrapPriorityDataEntity>> callback)
        {
            // Trap records are read by the stageId of the room being joined.
            var accessModel = new BattleDataAccess();
            var stageTrapMstRecords = accessModel.GetStageTrapPriorityMst(MatchingDataEntity.stageId);
            List<BattleTopEntity.StageTrapPriorityDataEntity> stageTrapPriorityDataEntity = new List<BattleTopEntity.StageTrapPriorityDataEntity>();
            BattleTopEntity.StageTrapPriorityDataEntity stageTrapPriorityEntity;

            foreach (var stageTrapMstRecord in stageTrapMstRecords)
            {
                // Priority and unlock filtering match generateTrapViewSync.
                if (stageTrapMstRecord.priority == 0) continue;
                // 偉業完了チェック
                if (SessionService.session.extendDataSet.contentsReleaseTimings != null)
                {
                    bool isRelease = false;
                    if (SessionService.session.extendDataSet.contentsReleaseTimings.cmmStageTrapReleaseTimingMstRecord != null)
                    {
                        if (SessionService.session.extendDataSet.contentsReleaseTimings.cmmStageTrapReleaseTimingMstRecord.cmmStageTrapMstId == stageTrapMstRecord.trapId)
                        {
                            isRelease = true;
                        }
                    }
                    if (!isRelease)
                    {
                        foreach (var cmmStageTrapReleaseTimingMstRecord in SessionService.session.extendDataSet.contentsReleaseTimings.cmmStageTrapReleaseTimingMstDic.Values)
                        {
                            if (cmmStageTrapReleaseTimingMstRecord.cmmStageTrapMstId == stageTrapMstRecord.trapId)
                            {
                                isRelease = true;
                                break;
                            }
                        }
                    }
                    // 偉業未完了の場合は非表示
                    if (!isRelease) continue;
                }
                // 消防車アイコンの設定
                var deckItem = deckStatusUI.UnitContainer[0].transform.parent.GetChild(stageTrapMstRecord.priority - 1);
                bool res = false;
                var deckComp = deckItem.GetComponent<BattleEntryDeckStatusItem>();
                yield return StartCoroutine(deckComp.Initialize(SessionService.session.GetCmmStageTrapMstRecord(stageTrapMstRecord.trapId), (x) => res = x));

                // The entry is added after its icon is initialized, so a trap whose icon returned
                // false is still in the list when the loop stops.
                stageTrapPriorityEntity = new BattleTopEntity.StageTrapPriorityDataEntity(stageTrapMstRecord);
                stageTrapPriorityDataEntity.Add(stageTrapPriorityEntity);

                if (!res)
                {
                    break;
                }
            }

            // The callback always runs, with an empty list when no trap passes the filters.
            callback(stageTrapPriorityDataEntity);

            yield return 0;
        }
        /// <summary>
        /// 防衛戦敵マスタ取得
        /// </summary>
        /// <returns></returns>
        IEnumerator generateConquestUnitViewSync()
        {
            // The comparer passed to Distinct drops repeated CPU records so each prefab is
            // requested once; the loads run one after another.
            foreach (var cpu in BattleDataEntity.BattleConquestCpuUnitMstList.Distinct (new BattleUtil.BattleConquestCpuUnitMstRecordComparer()))
            {
                // For a unitMstId of 105 the path becomes SMALL_UNIT_PREFAB_DIR_PATH +
                // "unit_105.prefab".
                string imgFileName = string.Format("unit_{0}", cpu.unitMstId);
                yield return RsResourceManager.LoadAssetFromResourcesAsync<GameObject>(SmallUnitConst.SMALL_UNIT_PREFAB_DIR_PATH + imgFileName + ".prefab");
            }
        }

        /// <summary>
        /// サブユニット編成が完了しているか
        /// </summary>
        private bool IsExistSubUnit()
        {
            // サブユニット編成度のステータス取得
            return battleEntryDeckListView.IsCompleteEditBySelectedDeck();
        }
        private bool isEndBattleSchedule()
        {
            // Reads battleMstId from battleTopOnlineDataEntity, which is assigned only for Free
            // and Colosseum.
            return RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.IsEndBattleSchedule(battleFormat, battleTopOnlineDataEntity.battleTopBattleMstDataEntity.battleMstId);

        }

        /// <summary>
        /// クイック対戦ボタン
        /// </summary>
        public void OnClickQuickMatch()
        {
            // The flag is raised before the checks; each failed check shows its popup and lowers
            // it, and on success the started coroutine lowers it when done.
            if (!onClickFlg)
            {
                battleStartFlgControl(true);

                // SE
                SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);

                // サブユニット編成チェック
                if (!IsExistSubUnit())
                {
                    viewPopupUnitEdit();
                    battleStartFlgControl(false);
                }
                else if (isEndBattleSchedule())
                {//配信終了しているバトルがないか確認
                    viewPopupEndBattleSchedule();
                    battleStartFlgControl(false);
                }
                else
                {
                    // Matching parameters are rebuilt with the rule type from the battle master
                    // before matching starts.
                    BattleEntryLogic.GetMatchingParameter(battleFormat, BattleEntryLogic.GetPlayerSkill(unitDeck), (BattleRuleType)battleTopOnlineDataEntity.battleTopBattleMstDataEntity.ruleType, isGuideBattle);
                    MatchingDataEntity.inflowChannel = InflowChannel.BattleTop;
                    // A guide battle skips the last-battle and stamina checks that
                    // onClickQuickMatch performs.
                    if (isGuideBattle)
                    {
                        //ビギナーオンの場合は無条件で対戦開始
                        StartCoroutine(onClickBeginnerMatch());
                    }
                    else
                    {
                        // クイックマッチ実行
                        StartCoroutine(onClickQuickMatch());
                    }
                }
            }
        }

        /// <summary>
        /// ビギナーオンの場合
        /// </summary>
        private IEnumerator onClickBeginnerMatch()
        {
            // バトルタイプ、マッチングタイプ
            BattleEntryTopLogic.SetQuickAndPartyMatchData(battleTopOnlineDataEntity, unitDeck.UnitDeckList, BattleMatchType.Guide);

            // Unit resources finish loading before the page switch.
            yield return StartCoroutine(loadUnitResource());
            // The current format and mode are passed on to the quick matching page.
            object[] param = new object[] { battleFormat, battleDeckDisplayMode };
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(
                BattleEntryQuickMatching.SCENE,
                BattleEntryQuickMatching.TOP_PAGE,
                param,
                LoadingWindow.LoadEffectType.FullScreenLoading);

            // Lowers the click guard raised by OnClickQuickMatch.
            battleStartFlgControl(false);
        }

        /// <summary>
        /// クイック対戦実行
        /// </summary>
        private IEnumerator onClickQuickMatch()
        {
            // Awaited before the last-battle check.
            yield return StartCoroutine(BattleEntryTopLogic.IsBattleClose());

            //直近のバトルが終了しているか
            yield return StartCoroutine(BattleEntryTopLogic.GetIsEndLastBattle());
            // IsEndLastBattle is the value left by GetIsEndLastBattle just above.
            if (!BattleEntryTopLogic.IsEndLastBattle)
            {
                viewPopupWaitLastBattleEnd();
            }
            else
            {

                // スタミナのチェック
                yield return StartCoroutine(BattleEntryTopLogic.IsEnoughStamina(battleTopOnlineDataEntity.battleTopBattleMstDataEntity.cost));
                // The stamina result is read from the response stored by IsEnoughStamina, using
                // the battle's cost.
                if (BattleEntryTopLogic.userDataStaminaUpdateRes.result)
                {
                    // バトルタイプ、マッチングタイプ
                    BattleEntryTopLogic.SetQuickAndPartyMatchData(battleTopOnlineDataEntity, unitDeck.UnitDeckList, BattleMatchType.Quick);

                    yield return StartCoroutine(loadUnitResource());
                    object[] param = new object[] { battleFormat, battleDeckDisplayMode };
                    SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(
                        BattleEntryQuickMatching.SCENE,
                        BattleEntryQuickMatching.TOP_PAGE,
                        param,
                        LoadingWindow.LoadEffectType.FullScreenLoading);
                }
                else
                {
                    // スタミナ購入のポップアップを開けるアイテムリストの表示を設定
                    yield return StartCoroutine(battleEntryTopPopupItemList.InitializeView());
                    // スタミナ不足ポップアップ表示
                    popupStaminaEmpty.PopupOpen();
                }
            }
            // Reached on every branch, so the click guard is lowered after a popup as well as
            // after a page switch.
            battleStartFlgControl(false);
        }

        /// <summary>
        /// パーティー対戦部屋作成
        /// </summary>
        public void OnClickCreateParty()
        {
            // Same checks as quick match, but the sound plays before the click guard is raised.
            if (!onClickFlg)
            {
                // SE
                SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);

                battleStartFlgControl(true);
                // サブユニット編成チェック
                if (!IsExistSubUnit())
                {
                    viewPopupUnitEdit();
                    battleStartFlgControl(false);
                }
                else if (isEndBattleSchedule())
                {//配信終了しているバトルがないか確認
                    viewPopupEndBattleSchedule();
                    battleStartFlgControl(false);
                }
                else
                {
                    MatchingDataEntity.inflowChannel = InflowChannel.BattleTop;
                    StartCoroutine(onClickCreateParty());
                }
            }
        }

        /// <summary>
        /// パーティー対戦部屋作成実行
        /// </summary>
        private IEnumerator onClickCreateParty()
        {
            // Same sequence as onClickQuickMatch: battle close, last battle, then stamina.
            yield return StartCoroutine(BattleEntryTopLogic.IsBattleClose());

            //直近のバトルが終了しているか
            yield return StartCoroutine(BattleEntryTopLogic.GetIsEndLastBattle());
            if (!BattleEntryTopLogic.IsEndLastBattle)
            {
                viewPopupWaitLastBattleEnd();
            }
            else
            {

                // スタミナのチェック
                yield return StartCoroutine(BattleEntryTopLogic.IsEnoughStamina(battleTopOnlineDataEntity.battleTopBattleMstDataEntity.cost));
                if (BattleEntryTopLogic.userDataStaminaUpdateRes.result)
                {
                    // バトルタイプ、マッチングタイプ
                    BattleEntryTopLogic.SetQuickAndPartyMatchData(battleTopOnlineDataEntity, unitDeck.UnitDeckList, BattleMatchType.Party);

                    yield return StartCoroutine(loadUnitResource());

                    // The party check-in page is always entered as Free with PartyMatchMaster,
                    // whatever this page's format.
                    object[] param = new object[] { BattleFormat.Free, BattleDeckDisplayMode.PartyMatchMaster };
                    BattleEntryLogic.TransitToPartyCheckIn(param);
                }
                else
                {
                    // スタミナ購入のポップアップを開けるアイテムリストの表示を設定
                    yield return StartCoroutine(battleEntryTopPopupItemList.InitializeView());
                    // スタミナ不足ポップアップ表示
                    popupStaminaEmpty.PopupOpen();
                }
            }
            // Lowers the guard raised by OnClickCreateParty on every branch.
            battleStartFlgControl(false);
        }

        /// <summary>
        /// パーティー対戦部屋参加処理
        /// </summary>
        public IEnumerator OnClickJoinPartyExec()
        {
            // SE
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);

            // 直近のバトルが終了しているか
            yield return StartCoroutine(BattleEntryTopLogic.GetIsEndLastBattle());
            // Unlike create party, this path has no click guard and no stamina check.
            if (!BattleEntryTopLogic.IsEndLastBattle)
            {
                viewPopupWaitLastBattleEnd();
            }
            else
            {

                // The party match data is set before the room name is validated.
                BattleEntryTopLogic.SetQuickAndPartyMatchData(battleTopOnlineDataEntity, unitDeck.UnitDeckList, BattleMatchType.Party);

                string roomName = objPasswordInput.GetComponent<FriendSerachPopupPassInput>().strNum;//部屋名（８桁数字）

                // An empty room name skips the lookup, but the input is still cleared below.
                if (!string.IsNullOrEmpty(roomName))
                {
                    //マッチングパラメータを取得（ガイドなし）
                    BattleEntryLogic.GetMatchingParameter(battleFormat, BattleEntryLogic.GetPlayerSkill(unitDeck), (BattleRuleType)battleTopOnlineDataEntity.battleTopBattleMstDataEntity.ruleType, false);
                    
                    // 部屋名の数字のみのチェック（空の部屋名が登録されている可能性が低いと思われる為、全角などはサーバー側でエラー返却）
                GroupMatchingService.GetRoomNo(roomName, (res) =>
                {
                        // A room is rejected when no number comes back or when roomNoLong ends
                        // with "P"; a long number such as "12345678P" is refused here.
                        if (string.IsNullOrEmpty(res.roomNo) ||
                            (!string.IsNullOrEmpty(res.roomNo) && res.roomNoLong.EndsWith("P")))
                    {// 存在しない　or　プライベート
                        RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(string.Empty, objInvalidRoomNo);
                        // Clearing the stored room name keeps a rejected room from being used
                        // later.
                        MatchingDataEntity.ClearRoomName();
                    }
                    else
                    {
                        //------------------オーナー・部屋名・ステージID・ルールID設定------------------
                        MatchingDataEntity.roomOwner = res.userId;
                        MatchingDataEntity.roomName = res.roomNo;
                        MatchingDataEntity.stageId = res.stageId;
                        MatchingDataEntity.ruleId = res.ruleId;

                        // 遷移するパラメータ作成
                        object[] param = new object[] { BattleFormat.Free, BattleDeckDisplayMode.PartyMatchSub };


                        // An entry that came through the Line channel keeps that channel; any
                        // other becomes BattleTop.
                        if (MatchingDataEntity.inflowChannel != InflowChannel.Line)
                        {
                            MatchingDataEntity.inflowChannel = InflowChannel.BattleTop;
                        }
                        // Joins as Free with PartyMatchSub, which is the mode that shows only the
                        // join group.
                        BattleEntryLogic.TransitToPartyCheckIn(param);
                    }
                });
                }
                // パスワード削除
                objPasswordInput.GetComponent<FriendSerachPopupPassInput>().ClearNum(true);
                // Runs right after GetRoomNo is started, so the input may be cleared before the
                // callback fires.
                yield return null;
            }
        }

        /// <summary>
        /// パーティー対戦部屋参加処理
        /// </summary>
        public void OnClickJoinParty()
        {
            // ローディングアプリ起動
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true);

            // サブユニット編成チェック
            if (!IsExistSubUnit())
            {
                // The popup is shown without a click guard, since this handler never raises one.
                viewPopupUnitEdit();
            }
            else
            {
                // The coroutine is started but not awaited, so the loading indicator below is
                // turned off in the same call.
                StartCoroutine(OnClickJoinPartyExec());
            }
            // The inflow channel is updated even when the sub-unit check failed.
            if (MatchingDataEntity.inflowChannel != InflowChannel.Line)
            {
                MatchingDataEntity.inflowChannel = InflowChannel.BattleTop;
            }
            // ローディング閉じる
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
        }

        /// <summary>
        /// プライベート対戦クリック
        /// </summary>
        public void OnClickPrivateMatch()
        {
            // ローディングアプリ起動
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true);

            // The loading indicator is turned on before this check, so it also turns on when a
            // click arrives while the guard is raised.
            if (!onClickFlg)
            {
                battleStartFlgControl(true);

                // SE
                SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);

                // サブユニット編成チェック
                if (!IsExistSubUnit())
                {
                    viewPopupUnitEdit();
                    battleStartFlgControl(false);
                }
                else
                {
                    // 遷移するパラメータ作成
                    object[] param = new object[] { BattleFormat.Private, battleDeckDisplayMode };

                    // バトルタイプ、マッチングタイプ
                    BattleEntryTopLogic.SetPrivateMatchData(
                                        battleEntryTopModel.PrivateMatchSchedule,
                                        unitDeck.UnitDeckList);
                    // Not awaited: the page switch starts while unit resources are still loading.
                    StartCoroutine(loadUnitResource());
                    SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(
                        BattleEntryPrivateMatching.SCENE,
                        BattleEntryPrivateMatching.TOP_PAGE, param,
                        LoadingWindow.LoadEffectType.FullScreenLoading);


                    // ローディング閉じる
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
                }
                // The guard is lowered in both branches, right after the page switch call.
                battleStartFlgControl(false);
                // Unlike the join paths, a Line inflow channel is replaced here.
                MatchingDataEntity.inflowChannel = InflowChannel.BattleTop;
            }
        }

        /// <summary>
        /// プライベート招待待ちクリック
        /// </summary>
        public void OnClickJoinPrivateParty()
        {
            // ローディングアプリ起動
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true);

            // No click guard here; each tap starts a new room lookup when a name is entered.
            string roomName = objPasswordInput.GetComponent<FriendSerachPopupPassInput>().strNum;//部屋名（８桁数字）

            if (!string.IsNullOrEmpty(roomName))
            {
                // SE
                SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);

                // 部屋名の数字のみのチェック（空の部屋名が登録されている可能性が低いと思われる為、全角などはサーバー側でエラー返却）
                GroupMatchingService.GetRoomNo(roomName, (res) =>
                {
                    // Only a missing room is rejected; rooms ending in "P" are accepted on this
                    // private path.
                    if (string.IsNullOrEmpty(res.roomNo))
                    {// 存在しない
                        RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(string.Empty, objInvalidRoomNo);
                        MatchingDataEntity.ClearRoomName();
                    }
                    else
                    {
                        //------------------オーナー・部屋名・ステージID・ルールID設定------------------
                        MatchingDataEntity.roomOwner = res.userId;
                        MatchingDataEntity.roomName = res.roomNo;
                        MatchingDataEntity.stageId = res.stageId;
                        MatchingDataEntity.ruleId = res.ruleId;

                        // 遷移するパラメータ作成
                        object[] param = new object[] { BattleFormat.Private, BattleDeckDisplayMode.PrivateMatchSub };

                        // Switches to BattleEntryTop.DECK_PAGE as Private with PrivateMatchSub,
                        // which setBottomButtonDisplay turns into the private group with the party
                        // button.
                        SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(BattleEntryTop.DECK_PAGE, param);
                    }
                });
                // Runs as soon as the lookup is requested, without waiting for its result.
                if (MatchingDataEntity.inflowChannel != InflowChannel.Line)
                {
                    MatchingDataEntity.inflowChannel = InflowChannel.BattleTop;
                }
            }
            // パスワード削除
            objPasswordInput.GetComponent<FriendSerachPopupPassInput>().ClearNum(true);
            // ローディング閉じる
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
        }

        /// <summary>
        /// パーティ参加をやめるボタンを押したとき
        /// </summary>
        public void OnClickLeavePartyMatching()
        {
            // Leaving the party returns to the battle top page with no further cleanup here.
            Debug.Log("パーティに参加をやめる");

            // SE
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Close);

            //バトルトップへ遷移
            BattleEntryLogic.TransitToBattleTopPage();
        }

        /// <summary>
        /// パーティーマッチング
        /// </summary>
        public void OnClickEnterPartyMatching()
        {
            //------------------ラインフレンドから参加した時の処理------------------
            Debug.Log("パーティに参加する " + MatchingDataEntity.roomName);

            // SE
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);

            //ルームデータの取得(部屋名（８桁数字）)
            GroupMatchingService.GetRoomNo(MatchingDataEntity.roomName, (res) =>
            {
                // When the launch-link room no longer exists, closing the popup takes the user to
                // the battle top page.
                if (string.IsNullOrEmpty(res.roomNo))
                { //ランチリンクに記載されているパーティマッチングが作成されていない（取得できない場合）
                    Action popupAction = () =>
                            {
                                BattleEntryLogic.TransitToBattleTopPage();
                            };
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(string.Empty, objInvalidRoomNo, PopupManager.EnumTitle.Off, popupAction);
                    MatchingDataEntity.ClearRoomName();
                }
                else if (battleDeckDisplayMode == BattleDeckDisplayMode.PartyMatchSub)
                {
                    // Dispatch depends on the display mode; modes other than the two sub modes do
                    // nothing after a found room.
                    onClickEnterPartyMatching();
                }
                else if (battleDeckDisplayMode == BattleDeckDisplayMode.PrivateMatchSub)
                {
                    // The private sub case reuses the private match click handler, guard and all.
                    OnClickPrivateMatch();
                }
            });
        }

        /// <summary>
        /// パーティマッチング状態でパーティ参加するボタンを押したとき
        /// </summary>
        private void onClickEnterPartyMatching()
        {
            // バトルタイプ、マッチングタイプ
            BattleEntryTopLogic.SetQuickAndPartyMatchData(battleTopOnlineDataEntity, unitDeck.UnitDeckList, BattleMatchType.Party);
            // Not awaited; the check-in transition starts while resources load.
            StartCoroutine(loadUnitResource());

            // 遷移するパラメータ作成
            object[] param = new object[] { BattleFormat.Free, BattleDeckDisplayMode.PartyMatchSub };
            // Enters party check-in as Free with PartyMatchSub.
            BattleEntryLogic.TransitToPartyCheckIn(param);
        }

        /// <summary>
        /// 前回のバトル終了まで待つ必要がある場合にViewを表示
        /// </summary>
        private void viewPopupWaitLastBattleEnd()
        {
            // Shown when GetIsEndLastBattle reports the previous battle has not ended.
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(string.Empty, objWaitLastBattleEnd);
        }

        /// <summary>
        /// サブユニット編成をうながすViewを表示
        /// </summary>
        private void viewPopupUnitEdit()
        {
            // Shown when the selected deck's sub-unit setup is not complete.
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(string.Empty, objNeedToSpecifySubUnit);
        }
        /// <summary>
        /// 利用できないバトルがある場合現在遊べないバトルPopup表示
        /// </summary>
        private void viewPopupEndBattleSchedule()
        {
            // Closing this popup leaves for the battle top page, because the battle can no longer
            // be played.
            Action popupAction = () =>
            {
                BattleEntryLogic.TransitToBattleTopPage();
            };
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(string.Empty, objEndBattleSchedule, PopupManager.EnumTitle.Off, popupAction);
        }

        /// <summary>
        /// ボタンフェードトゥイーン開始
        /// </summary>
        private void StartFadeTween()
        {
            // バックボタン
            StartButtonTween(buttonBack);
            // チャットボタン
            StartButtonTween(buttonChat);
            // クイック対戦ボタン
            StartButtonTween(buttonQuick);
            // パーティー対戦ボタン
            StartButtonTween(buttonParty);
        }

        /// <summary>
        /// ボタントゥイーン開始
        /// </summary>
        private void StartButtonTween(GameObject obj)
        {
            RectTransform objectTransform = obj.GetComponent<RectTransform>();
            // The scale is set to zero only when x is exactly 1, so a button already mid-tween is
            // not snapped back.
            if (objectTransform.localScale.x == 1.0f)
            {
                objectTransform.localScale = Vector3.zero;
            }
            // The scale tween is played forward and then ResetBegin is called on the same
            // component.
            obj.GetComponent<uTools.uTweenScale>().Play(uTools.PlayDirection.Forward);
            obj.GetComponent<uTools.uTweenScale>().ResetBegin();
        }

        /// <summary>
        /// 対戦開始初期設定
        /// </summary>
        private void battleStartFlgControl(bool isOn)
        {
            // クリックした時の処理
            if (isOn)
            {
                // The guard and the loading indicator rise together, so the indicator shows while
                // a click is in progress.
                onClickFlg = true;
                // ローディングアプリ起動
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true);

            }
            // クリックできるようにする
            else
            {
                // ローディングアプリ終了
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);

                // The indicator is hidden before the guard is lowered.
                onClickFlg = false;
            }
        }

        /// <summary>
        /// 対戦開始前にユニット画像リソースを読み込んでおく
        /// </summary>
        private IEnumerator loadUnitResource()
        {
            // count starts at 1 and the callback drops it to 0, so the loop below waits frame by
            // frame until the preload reports completion.
            int count = 1;
            Action callback = () =>
            {
                count--;
            };

            // FirstOrDefault gives null when no unit matches MatchingDataEntity.UnitMstId, and
            // reading its fields on the next line then throws.
            UnitMstRecord unitMstRecords = BattleDataEntity.UnitMstList.Where(record => record.unitMstId == MatchingDataEntity.UnitMstId).FirstOrDefault();
            // The preload runs as a separate coroutine and signals completion only through the
            // callback.
            StartCoroutine(BattleEntryLogic.PreLoadUnitResource(this, MatchingDataEntity.UnitMstId, unitMstRecords.unitUniqueId, unitMstRecords.image, callback));
            while (count > 0)
            {
                yield return null;
            }
        }

        /// <summary>
        /// CBT期間一時対戦禁止
        /// </summary>
        private void isCBT()
        {
            // The party click on the matching buttons is disabled when betaFlag equals
            // APP_BETAFLAG_CBT and enabled for any other value.
            AppVersionService.GetAppVersionMst((res) =>
            {
                if (CommonConst.APP_BETAFLAG_CBT == res.appVersionMstRecord.betaFlag)
                {// CBT
                    objButtonsMatching.GetComponent<BattleEntryDeckButtons>().SetActiveClickParty(false);
                }
                else
                {// OBT
                    objButtonsMatching.GetComponent<BattleEntryDeckButtons>().SetActiveClickParty(true);
                }
            });
        }

        #endregion
    }
}
