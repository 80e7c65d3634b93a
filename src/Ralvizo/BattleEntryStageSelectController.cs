/*
 * Drives the private-match page where the player picks a stage and a rule before going to the deck
 * page. Show links the popup inner and starts a coroutine that, under a loading overlay, builds a
 * BattleEntryStageModel, loads the trap icons, fills the BattleEntryStageList and then sets that
 * list's onSelected callback to OnClickReadyOk. Picking a rule in the list fires that callback,
 * which stores the chosen stage and rule in the model and hands them on before switching pages.
 * The back key and the error modal's Cancel both return to the battle top page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lorroren.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using uTools;
using Object = UnityEngine.Object;

namespace Ralvizo
{

    /// <summary>
    ///  Battleトップ画面.
    /// </summary>
    public class BattleEntryStageSelectController : PageRoot, IAppNetworkErrorButton
    {
        public GameObject PupupInner = null;
        /// <summary>
        /// Must be assigned in the inspector; initialize fills it and sets its onSelected callback,
        /// and OnClickReadyOk reads its current selection.
        /// </summary>
        public BattleEntryStageList stageRulelist = null;
        /// <summary>
        /// Created anew on each Show by initializeBattleTopData, so data from an earlier visit is
        /// not reused.
        /// </summary>
        private BattleEntryStageModel battleEntryStageModel;
        /// <summary>ルールのPopupInnerクラス</summary>
        public PopupInner poupInnerRuleSelect = null;
        [SerializeField] private uTweenPosition subTitleTweenPosition = null;
        [SerializeField] private GameObject buttonChat = null;
        [SerializeField] private GameObject buttonBack = null;

        /// <summary>エラーモーダルのOKボタン</summary>
        void IAppNetworkErrorButton.OnOK()
        {

        }

        /// <summary>エラーモーダルのCancelボタン</summary>
        void IAppNetworkErrorButton.OnCancel()
        {
            // Cancel leaves this page for the battle top page, while OK and Resume do nothing.
            BattleEntryLogic.TransitToBattleTopPage();
        }

        /// <summary>エラーモーダルのResumeボタン</summary>
        void IAppNetworkErrorButton.OnResume()
        {

        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        public override void OnLoad()
        {
            base.OnLoad();
        }

        /// <summary>
        /// ページ表示時処理
        /// </summary>
        /// <param name="parameters">画面遷移パラメータ.省略可</param>
        public override void Show(object[] parameters = null)
        {
            base.Show();

            // インナーの紐付け
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PupupInner);

            // Runs as a coroutine so the trap-icon loads can yield across frames instead of
            // blocking Show.
            StartCoroutine(initialize());
        }

        /// <summary>
        /// ページ隠した時の処理
        /// </summary>
        public override void Hide()
        {
            base.Hide();
        }

        /// <summary>
        /// 後始末
        /// </summary>
        public override void OnUnload()
        {
            base.OnUnload();
        }

        /// <summary>
        /// バックキー処理
        /// </summary>
        public override void BackPage()
        {
            // The close sound plays before the check, so it is heard even when an open error popup
            // makes the back key do nothing else.
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Close);
            // エラーポップアップ表示中はバックキー処理を何もしない
            if (UnityEngine.Object.FindObjectsOfType<AppErrorPopupController>().Length > 0)
            {
                return;
            }

            // Closes the rule popup first when one is assigned, then leaves the page in either
            // case.
            if (this.poupInnerRuleSelect != null)
            {
                this.poupInnerRuleSelect.ClosePopup();
            }
            BattleEntryLogic.TransitToBattleTopPage();
        }

        /// <summary>
        /// 準備完了ボタンおされたとき
        /// </summary>
        public void OnClickReadyOk()
        {
            Debug.Log("準備完了");

            // Must come before SetPrivateMatchData, which reads BattlePrivateSelectStage; without
            // it that property is still null on the first press.
            setChoiceBattleStageRuleData();

            BattleEntryTopLogic.SetPrivateMatchData(battleEntryStageModel.BattlePrivateSelectStage, BattleMatchType.Private);
            // The deck page receives the private battle format and the private-match deck display
            // mode, in that order.
            object[] parameters = new object[] {
                BattleFormat.Private,
                BattleDeckDisplayMode.PrivateMatchMaster
            };
            PageSwitcher.Instance.SwitchPage(BattleEntryTop.SCENE, BattleEntryTop.DECK_PAGE, parameters, LoadingWindow.LoadEffectType.FullScreenLoading);
        }

        /**
         * 初期化処理
         * ロード画面を起動して、モデルを生成する
         * 生成が終わり次第初期化する
         */
        private IEnumerator initialize()
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true);
            initializeBattleTopData();
            // The view is built only after every trap icon load has finished, so the icons are
            // loaded before any list row is created.
            yield return StartCoroutine(generateTrapViewSync());
            initializeBattleTopView();
            // ボタンが押されたときの処理の登録
            stageRulelist.onSelected = OnClickReadyOk;
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
        }

        /**
         * モデルを初期化
         */
        private void initializeBattleTopData()
        {
            battleEntryStageModel = new BattleEntryStageModel();
            battleEntryStageModel.InitializeData();

            // ステージ情報がない＝プライベートマッチが存在しないなしマスタないか
            if (battleEntryStageModel.StageList == null || battleEntryStageModel.StageList.Count == 0)
            {
                // An empty or missing stage list ends initialisation with this exception, so the
                // rest of initialize, including building the view, does not run.
                throw BattleMasterNotFoundException.New(
                    "ステージ情報がありません。"
                );
            }
        }

        /**
         * モデルにある情報を元に初期化
         */
        private void initializeBattleTopView()
        {
            // Passes the whole model; the list takes the first stage and the first rule as its
            // defaults before building its rows.
            stageRulelist.Initialize(this.battleEntryStageModel);
        }

        /// <summary>
        /// 選択したステージとルールから準備確認
        /// </summary>
        private void setChoiceBattleStageRuleData()
        {
            // プライベートマッチのスケジュールステージ情報自体は保管しているのでUIから取得したステージ、ルールを入れて保管する
            this.battleEntryStageModel.SetChoiceStageRule(this.battleEntryStageModel.PrivateMatchScheduleEntity, this.stageRulelist.GetSelectedStageEntity(), this.stageRulelist.GetSelectedRuleEntity());
        }

        /// <summary>
        /// バトルで使用するトラップ画像をダウンロード.
        /// </summary>
        /// <returns>The trap view sync.</returns>
        private IEnumerator generateTrapViewSync()
        {
            foreach (TrapIconLoader.BattleTrapType battleTrapType in TrapIconLoader.BattleTrapType.GetValues(typeof(TrapIconLoader.BattleTrapType)))
            {
                // Every trap type except None is loaded, one at a time, whether or not the
                // current stages use it.
                if (battleTrapType != TrapIconLoader.BattleTrapType.None)
                {
                    yield return StartCoroutine(RalvizoSingletonMonoBehaviour<TrapIconLoader>.Instance.LoadTrapSpriteFromServer((int)battleTrapType));
                }
            }
        }

        #region  UI UITween

        /// <summary>
        /// uTween実施
        /// </summary>
        private void StartFadeTween()
        {
            // Starts the subtitle slide, then the chat and back button scale tweens; each runs on
            // its own timing.
            StartSubTitleTween();
            StartButtonTween(buttonChat);
            StartButtonTween(buttonBack);
        }

        #region サブタイトル

        /// <summary>
        /// SubTitleの移動Tween実施
        /// </summary>
        public void StartSubTitleTween()
        {
            SetSubTitleTween();
            this.subTitleTweenPosition.Play(PlayDirection.Forward);
            this.subTitleTweenPosition.ResetBegin();
        }

        /// <summary>
        /// SubTitleのuTween準備
        /// </summary>
        private void SetSubTitleTween()
        {
            this.subTitleTweenPosition.duration = UITweenEntity.Instance.SubTitleAnimation.fSubTitleDuration;
            this.subTitleTweenPosition.delay = UITweenEntity.Instance.SubTitleAnimation.fSubTitleDelay;
            this.subTitleTweenPosition.animationCurve = UITweenEntity.Instance.SubTitleAnimation.AnimationCurve;
            // The subtitle is moved to the tween's start position before play, so the delay is
            // spent there rather than at its current position.
            this.subTitleTweenPosition.GetComponent<RectTransform>().localPosition = this.subTitleTweenPosition.from;
        }

        #endregion サブタイトル

        #region ボタン

        /// <summary>
        /// uTween実施
        /// </summary>
        private void StartButtonTween(GameObject obj)
        {
            // アニメの設定
            RectTransform rectTransform = obj.GetComponent<RectTransform>();
            // uTweenの設定をデフォルトのままアニメーションさせると最初の表示が拡大率1(変形前の大きさ)になってしまうので
            // その制御
            if (rectTransform.localScale.x == 1.0f)
            {
                // Only the x scale is tested, and only an exact 1 triggers the reset to zero; any
                // other scale, such as a partly scaled button, is kept.
                rectTransform.localScale = Vector3.zero;
            }
            var tween = obj.GetComponent<uTweenScale>();
            tween.Play(PlayDirection.Forward);
            tween.ResetBegin();
        }

        #endregion ボタン
        #endregion UI UITween
    }
}
