/*
 * Drives the solo-battle deck select screen. Show starts the initialize coroutine, which does
 * these steps in order: load owned-unit data, build the stage model from the static solo entities,
 * and download trap and CPU unit icons one after another. It then fills the deck list and the
 * stage panel, hides the loading overlay and preloads enemy resources in the background. Pressing
 * battle start first requires both sub units. It then runs the close and stamina checks and, with
 * enough stamina, requests solo battle data whose id goes to startBattle. That coroutine preloads
 * resources and loads the stage scene. onClickFlg blocks repeated starts and the back button while
 * this runs.
 */
using Ralvizo;
using uTools;
using Lorroren.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// ソロバトルでデッキ選択画面のコントローラークラス
    /// </summary>
    public class BattleSoloDeckSelectController : PageRoot, IAppNetworkErrorButton
    {
        /// <summary>
        /// Handed to PopupManager.SetObjInner on every Show.
        /// </summary>
        public GameObject PupupInner;

        /// <summary>
        /// デッキステータス
        /// </summary>
        public BattleEntryDeckStatus deckStatusUI;

        /// <summary>
        /// デッキのテキスト結果
        /// </summary>
        [SerializeField]
        private BattleEntryDeckListView battleEntryDeckListView;

        /// <summary>
        /// ユニットデッキ情報
        /// </summary>
        private UnitDeck unitDeck;

        /// <summary>
        /// バトルフォーマット
        /// </summary>
        private BattleFormat battleFormat;

        /// <summary>
        /// ステージの説明文
        /// </summary>
        [SerializeField]
        private BattleSoloDeckStageInfo battleSoloDeckStageInfo;

        /// <summary>
        /// スタミナ切れポップアップ
        /// </summary>
        [SerializeField]
        private PopupButton popupStaminaEmpty;

        /// <summary>
        /// スタミナ回復上ポップアップアイテムリスト
        /// </summary>
        [SerializeField]
        private BattleEntryTopPopupItemList battleEntryTopPopupItemList;

        /// <summary>
        /// サブユニット未指定ポップアップ
        /// </summary>
        [SerializeField]
        private GameObject objNeedToSpecifySubUnit;

        /// <summary>
        /// バトルデータ情報
        /// </summary>
        private BattleSoloStageModel battleSoloStageModel;

        /// <summary>
        /// Click guard: set when a battle start is accepted, and cleared again by
        /// battleStartFlgControl(false) or OnUnload. While it is true, OnClickBattle ignores
        /// presses and BackPage stays on this page.
        /// </summary>
        private bool onClickFlg = false;

        /// <summary>
        /// 戻るボタン
        /// </summary>
        [SerializeField]
        private GameObject buttonBack;

        /// <summary>
        /// バトル開始ボタン
        /// </summary>
        [SerializeField]
        private GameObject buttonBattleStart;

        /// <summary>
        /// Each network error handler hides the loading overlay. OK and resume keep this page,
        /// while cancel also goes to the home page.
        /// </summary>
        void IAppNetworkErrorButton.OnOK()
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false, false);
        }

        void IAppNetworkErrorButton.OnCancel()
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false, false);
            BattleEntryLogic.TransitToHomePage();
        }

        void IAppNetworkErrorButton.OnResume()
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false, false);
        }

        public override void OnLoad()
        {
            base.OnLoad();
        }

        /// <summary>
        /// parameters is not read, and the base Show is called without it. Every Show resets the
        /// popup parent and reruns the full initialize coroutine.
        /// </summary>
        public override void Show(object[] parameters = null)
        {
            base.Show();
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PupupInner);
            StartCoroutine(initialize());
        }

        public override void Hide()
        {
            base.Hide();
        }

        public override void OnUnload()
        {
            base.OnUnload();
            // Clears the guard so it is not left set after the page unloads.
            onClickFlg = false;
        }

        /// <summary>
        /// バック処理します
        /// </summary>
        public override void BackPage()
        {
            // The close sound plays even when the back navigation is refused.
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Close);
            if (!onClickFlg)
            {
                BattleEntryLogic.TransitToBattleSoloTopPage();
            }
            else
            {
                ValbeTec.StaticUnityLoggerT<Debug>.Log("バトルデータ作成中のためバッグボタン無効");
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <returns>コルーチン</returns>
        private IEnumerator initialize()
        {
            // The overlay stays up until the view is filled. The stage model must exist before the
            // icon loaders walk its trap and CPU unit lists. The unit icons must be downloaded
            // before initializeView asks the loader for their sprites.
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true, true);

            this.battleFormat = BattleFormat.Solo;
            this.initializeResetView();

            // ユーザ所持ユニット情報を取得
            yield return StartCoroutine(BattleEntryLogic.GetUserDataOwn(this));
            this.initializeBattleStageData();
            yield return StartCoroutine(this.generateTrapViewSync());
            yield return StartCoroutine(this.generateUnitViewSync());
            this.initializeBattleDeckData();
            this.initializeView();

            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false, false);

            // Not awaited: enemy resources load in the background after the overlay is gone.
            StartCoroutine(this.loadUnitResource());

            setBattleSound();
        }

        /// <summary>
        /// バトルの設定データを初期化
        /// </summary>
        private void initializeBattleStageData()
        {
            // A fresh model on every initialize, built from the category and solo entries held
            // statically in BattleEntrySoloDataEntity.
            this.battleSoloStageModel = new BattleSoloStageModel();
            this.battleSoloStageModel.InitializeData(BattleEntrySoloDataEntity.battleSoloCategoryMstEntity,
                BattleEntrySoloDataEntity.battleSoloMstEntity);
        }

        /// <summary>
        /// 罠のアイコンを読み込む
        /// </summary>
        /// <returns>コルーチン</returns>
        private IEnumerator generateTrapViewSync()
        {
            // One trap sprite at a time, each download finishing before the next starts. An empty
            // trap list ends at once.
            foreach (BattleTopEntity.StageTrapPriorityDataEntity trapData in this.battleSoloStageModel.BattleSoloDataEntity.stageTrapPriorityDataEntity)
            {
                yield return StartCoroutine(RalvizoSingletonMonoBehaviour<TrapIconLoader>.Instance.LoadTrapSpriteFromServer(trapData.trapId));
            }
        }

        /// <summary>
        /// 敵ユニットのアイコンを読み込む
        /// </summary>
        /// <returns>コルーチン</returns>
        private IEnumerator generateUnitViewSync()
        {
            // Loads icons for every CPU unit entry, not only those flagged isEnemy, again one
            // after another.
            foreach (BattleTopEntity.BattleSoloCpuUnitEntity unitEntity in this.battleSoloStageModel.BattleSoloDataEntity.battleSoloCpuUnitEntity)
            {
                yield return StartCoroutine(RalvizoSingletonMonoBehaviour<UnitIconLoader>.Instance.LoadUnitSpriteFromServer(unitEntity.unitMstId));
            }
        }

        /// <summary>
        /// 敵ユニットのリソースを読み込む
        /// </summary>
        private IEnumerator loadUnitResource()
        {
            // Counts outstanding preloads. Each started load adds one and its callback subtracts
            // one, so three CPU units take count to 3, and it reaches 0 after three callbacks.
            // Unlike the icon downloads, these loads run in parallel.
            var count = 0;
            var cb = new Action(() => --count);

            foreach (var unitEntity in this.battleSoloStageModel.BattleSoloDataEntity.battleSoloCpuUnitEntity)
            {
                // The unit master record supplies the id, unique id and image passed to the
                // preload.
                var unitRecord = new UnitMstAccess().GetDataByUnitMstId(unitEntity.unitMstId);
                ++count;
                StartCoroutine(BattleEntryLogic.PreLoadUnitResource(this,
                        unitRecord.unitMstId,
                        unitRecord.unitUniqueId,
                        unitRecord.image,
                        cb));
            }

            // One frame passes before polling. With no CPU units, count is already 0 and the wait
            // ends immediately.
            yield return null;
            yield return new WaitWhile(() => count > 0);

            Debug.Log("ユニットリソースの読込が完了しました");
        }

        /// <summary>
        /// バトルのBGMをセットする
        /// </summary>
        private void setBattleSound()
        {
            SoundManager.Instance.SetBattleSound(this.battleSoloStageModel.BattleSoloDataEntity.stageDataEntity.soundBattleMstId);
        }

        /// <summary>
        /// バトルデッキデータを初期化
        /// </summary>
        private void initializeBattleDeckData()
        {
            // Clears the list view, then loads the battle-top decks into a new UnitDeck, replacing
            // the previous one.
            this.battleEntryDeckListView.ResetData();
            this.unitDeck = new UnitDeck();
            List<UnitIconButtonModel[]> myUnitModelList = new List<UnitIconButtonModel[]>();
            this.unitDeck.InitializeBattleTop();
            myUnitModelList = this.unitDeck.GetMyUnitModelList(this.unitDeck.UnitDeckList);
            // With no deck models, the player is sent back to the solo top page. Otherwise the
            // list is built by a coroutine that initialize does not wait for.
            if (myUnitModelList.Count > 0)
            {
                StartCoroutine(this.battleEntryDeckListView.GenerateViewSync(myUnitModelList, this.unitDeck, this.battleFormat, BattleDeckDisplayMode.None));
            }
            else
            {
                BattleEntryLogic.TransitToBattleSoloTopPage();
            }
        }

        /// <summary>
        /// 表示を初期化
        /// </summary>
        private void initializeResetView()
        {
            this.battleSoloDeckStageInfo.ResetData();
        }

        /// <summary>
        /// ステージ情報を表示
        /// </summary>
        private void initializeView()
        {
            this.battleSoloDeckStageInfo.InitializeView(this.battleSoloStageModel.BattleSoloDataEntity);
        }

        /// <summary>
        /// サブユニットが存在するか
        /// </summary>
        /// <returns>true:存在する　false:存在しない</returns>
        private bool IsExistSubUnit()
        {
            // Both sub unit slots of the current main deck must be filled; one empty slot returns
            // false.
            return this.unitDeck.GetCurrentMainDeckData().subUnit1 != null
                && this.unitDeck.GetCurrentMainDeckData().subUnit2 != null;
        }

        /// <summary>
        /// バトル開始ボタン押下
        /// </summary>
        public void OnClickBattle()
        {
            // The guard goes on before the sub unit check, so a second tap during the run is
            // ignored. If the check fails, the popup opens and the guard and overlay are released.
            if (!onClickFlg)
            {
                battleStartFlgControl(true);

                if (!this.IsExistSubUnit())
                {
                    SoundManager.Instance.Play(Sound.Main.Se_Ui_Open);
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(string.Empty, this.objNeedToSpecifySubUnit, PopupManager.EnumTitle.Off);
                    battleStartFlgControl(false);
                }
                else
                {
                    StartCoroutine(battleStartExec());
                }
            }
        }

        /// <summary>
        /// バトル開始の実行
        /// </summary>
        /// <returns>コルーチン</returns>
        private IEnumerator battleStartExec()
        {
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Decide);

            yield return StartCoroutine(BattleEntryTopLogic.IsBattleClose());

            var battleSoloDataEntity = this.battleSoloStageModel.BattleSoloDataEntity;

            // The stage's stamina cost is checked. The outcome is then read from
            // BattleEntryTopLogic.userDataStaminaUpdateRes.result rather than returned.
            yield return StartCoroutine(BattleEntryTopLogic.IsEnoughStamina(
                battleSoloDataEntity.battleSoloMstEntity.cost));

            // スタミナ切れチェック
            if (BattleEntryTopLogic.userDataStaminaUpdateRes.result)
            {
                // With enough stamina, the stage and deck list are stored and battle data is
                // created; the id the callback receives starts startBattle. The guard and overlay
                // stay on until the scene change.
                BattleEntryTopLogic.SetSoloBattleData(this.battleSoloStageModel.BattleSoloDataEntity.battleSoloMstEntity, this.unitDeck.UnitDeckList);
                var callback = new Action<int>((id) =>
                {
                    StartCoroutine(this.startBattle(id));
                });
                BattleEntryLogic.CreateBattleDataSolo(callback,
                    MatchingDataEntity.battleSoloMstEntity);
            }
            else
            {
                // Without enough stamina, the guard is released. The recovery item list is filled
                // before the stamina-empty popup opens.
                SoundManager.Instance.Play(Sound.Main.Se_Ui_Open);
                this.battleStartFlgControl(false);
                yield return StartCoroutine(this.battleEntryTopPopupItemList.InitializeView());
                this.popupStaminaEmpty.PopupOpen();
            }
        }

        /// <summary>
        /// バトル開始の実行
        /// </summary>
        /// <param name="battleDataId">バトルデータテーブルのキー</param>
        /// <returns>コルーチン</returns>
        private IEnumerator startBattle(int battleDataId)
        {
            // These steps run strictly in order: log the quest start, fill the battle data, set up
            // the offline room, then preload. The preloads read BattleDataEntity lists after
            // SetBattleDataEntity has run.
            yield return StartCoroutine(BattleEntryLogic.PushQuestStartLogger(battleDataId));
            yield return StartCoroutine(BattleEntryLogic.SetBattleDataEntity(this));
            RalvizoSingletonMonoBehaviour<BattleSoloLogic>.Instance.ConnectOfflineMode();
            RalvizoSingletonMonoBehaviour<BattleSoloLogic>.Instance.CreateRoom();

            // Single-job counter: it starts at 1 and the master preload's callback drops it to 0.
            // The loop below checks it once per frame.
            var count = 1;
            var cb = new Action(() => --count);
            this.StartCoroutine(BattleEntryLogic.PreLoadBattleMst(this, cb));

            while (count > 0)
                yield return null;

            // 味方ユニットのリソースロード
            count = BattleDataEntity.BattleUserUnitDataList.Count;
            // count was set to the ally count, so four allies mean waiting for four callbacks, and
            // no allies skip the wait.
            cb = new Action(() => --count);
            foreach (var userUnitRecord in BattleDataEntity.BattleUserUnitDataList)
            {
                // Looks up the ally's unit master by unitMstId, taking the first match in
                // UnitMstList.
                var unitRecord = BattleDataEntity.UnitMstList.Where(record => record.unitMstId == userUnitRecord.unitMstId).FirstOrDefault();
                this.StartCoroutine(BattleEntryLogic.PreLoadUnitResource(this,
                        unitRecord.unitMstId,
                        unitRecord.unitUniqueId,
                        unitRecord.image,
                        cb));
            }

            while (count > 0)
                yield return null;

            // チュートリアルの場合、チュートリアル用リソースをロード
            if (BattleEntryLogic.IsTutorialBattle(BattleDataEntity.BattleSoloMst))
            {
                // Tutorial battles also wait for their tutorialType resources before the scene
                // change.
                count = 1;
                cb = new Action(() => --count);
                this.StartCoroutine(BattleEntryLogic.PreLoadTutorialResource(this, BattleDataEntity.BattleSoloMst.tutorialType, cb));

                while (count > 0)
                    yield return null;
            }

            // The scene name comes from the stage data built during initialize.
            string sceneName = this.battleSoloStageModel.BattleSoloDataEntity.stageDataEntity.sceneName;
            BattleEntryLogic.TransitBattleSceneAsNewGame(this, sceneName);
        }

        /// <summary>
        /// On sets the guard and shows the loading overlay; off hides the overlay and then clears
        /// the guard.
        /// </summary>
        private void battleStartFlgControl(bool isOn)
        {
            // 各種ボタン非アクティブ
            if (isOn)
            {
                this.onClickFlg = true;
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true, true);
            }
            else
            {
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false, false);
                onClickFlg = false;
            }
        }

        /// <summary>
        /// Plays the scale tween on the back and battle start buttons.
        /// </summary>
        private void StartFadeTween()
        {
            StartButtonTween(this.buttonBack);
            StartButtonTween(this.buttonBattleStart);
        }

        private void StartButtonTween(UnityEngine.GameObject obj)
        {
            UnityEngine.RectTransform buttonBack = obj.GetComponent<UnityEngine.RectTransform>();
            // A button at full scale (x == 1) is first collapsed to zero so the forward tween
            // grows it. A button at any other scale keeps its current scale.
            if (buttonBack.localScale.x == 1)
            {
                buttonBack.localScale = UnityEngine.Vector3.zero;
            }
            obj.GetComponent<uTools.uTweenScale>().Play(uTools.PlayDirection.Forward);
            obj.GetComponent<uTools.uTweenScale>().ResetBegin();
        }
    }
}
