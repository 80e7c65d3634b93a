/*
 * Drives the online event schedule page. When the page is shown, it registers its popup container
 * and starts a coroutine that turns on the loading overlay, hides the view's pooled rows and
 * builds a BattleEntryOnlineScheduleModel. The coroutine then loads the reward item icons and
 * every non-None stage trap icon from the server, one after another. Only after that does it hand
 * the model to the view and turn the overlay off. The back key and the top button both leave this
 * page, and the back key is ignored while an error popup exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lorroren;
using Ralvizo;
using UnityEngine;
using uTools;

namespace Ralvizo
{
    /// <summary>
    /// オンラインイベント開催スケジュールページのコントローラ
    /// </summary>
    public class BattleEntryOnlineScheduleController : PageRoot
    {
        #region variable

        /// <summary>
        /// The view draws the rows, while the model is rebuilt on every Show, so no schedule data
        /// is kept between visits.
        /// </summary>
        [SerializeField]
        BattleEntryOnlineScheduleView view;
        BattleEntryOnlineScheduleModel model;

        [SerializeField]
        uTweenPosition subTitleTweenPosition;

        [SerializeField]
        GameObject buttonChat;

        [SerializeField]
        GameObject buttonEvent;

        public GameObject PupupInner;
        #endregion variable

        #region PageRoot virtual method implementation

        /// <summary>
        /// Pageの初期化時、画面横断的に使われるデータのロードを行う.
        /// </summary>
        public override void OnLoad()
        {
            // 基本動作
            base.OnLoad();
        }

        /// <summary>
        /// Pageの遷移時に呼ばれるコード
        /// 特殊パラメータ引数でもらう場合有
        /// 引数の型はObject[]
        /// </summary>
        public override void Show(object[] parameters = null)
        {
            // 基本動作
            base.Show();

            // The container is set before the initialize coroutine starts, so it is already
            // registered when that coroutine calls SetActiveLoading.
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PupupInner);

            // InstantiateViewItemがAwakeでやっている処理はShow前に走る処理
            // Start内の処理については遷移したその時に走らないので、ここでプレハブ作り直して中身を作る
            // cf.beat
            base.StartCoroutine(initialize());
        }

        /// <summary>
        /// Pageの非表示に入るときに呼ばれるコード
        /// </summary>
        public override void Hide()
        {
            // 基本動作
            base.Hide();
        }
        

        /// <summary>
        /// Pageの削除のときに呼ばれるコード
        /// 基本Memoryにのるデータが対象
        /// </summary>
        public override void OnUnload()
        {
            // 基本動作
            base.OnUnload();
        }

        /// <summary>
        /// バックキー押した時の動作
        /// </summary>
        public override void BackPage()
        {
            // FindObjectsOfType returns only active objects, so the back key does nothing while
            // any AppErrorPopupController is active in the scene.
            if (GameObject.FindObjectsOfType<AppErrorPopupController>().Length > 0)
            {
                return;
            }

            BattleEntryLogic.TransitToBattleTopPage();
        }

        /// <summary>
        /// Start()
        /// </summary>
        IEnumerator initialize()
        {
            // The loading overlay stays up through both icon downloads and is switched off only
            // after the view has been filled in.
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true, true);

            // Old rows are hidden before the model is rebuilt, so rows from an earlier visit do
            // not stay visible while the icons load.
            this.initializeResetView();
            this.initializeModel();

            // Each yield waits for the whole nested coroutine, so item icons finish before trap
            // icons start, and the view is built only after both finish.
            yield return StartCoroutine(this.generateItemViewSync());
            yield return StartCoroutine(this.generateTrapViewSync());

            this.initializeView();

            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false, false);

            yield return null;
        }

        /// <summary>
        /// View初期化（リセット）
        /// </summary>
        void initializeResetView()
        {
            this.view.ResetView();
        }

        /// <summary>
        /// View初期化
        /// </summary>
        void initializeView()
        {
            this.view.Initialize(this.model);
        }

        /// <summary>
        /// Model初期化
        /// </summary>
        void initializeModel()
        {
            this.model = new BattleEntryOnlineScheduleModel();
            this.model.Initialize();
        }

        /// <summary>
        /// アイテムViewを生成
        /// </summary>
        IEnumerator generateItemViewSync()
        {
            // Walks every reward entry of every scheduled battle and waits for each icon load in
            // turn, so an item id that appears in several battles is requested once per appearance
            // here.
            foreach (BattleTopEntity.BattleTopOnlineDataEntity battleScheduleEntity in this.model.ScheduleEntity)
            {
                // 戦利品の確率
                foreach (BattleTopEntity.BattleRewardProbabilityEntity battleReward in battleScheduleEntity.battleRewardProbabilityEntityList)
                {
                    //アイテムアイコンロード
                    yield return StartCoroutine(RalvizoSingletonMonoBehaviour<ItemIconLoader>.Instance.LoadItemSpriteFromServer(battleReward.itemId));
                }
            }
        }
        
        /// <summary>
        /// トラップViewを生成
        /// </summary>
        IEnumerator generateTrapViewSync()
        {
            // Enum.GetValues lists every declared trap type. Every value except None is cast to
            // int and passed as the trap id to load, one at a time.
            foreach (TrapIconLoader.BattleTrapType type in Enum.GetValues(typeof(TrapIconLoader.BattleTrapType)))
            {
                //ステージトラップの表示アイコンをロード
                switch (type)
                {
                    case TrapIconLoader.BattleTrapType.None:
                        // Inside the switch, continue moves on to the next enum value of the
                        // foreach.
                        continue;
                    default:
                        yield return StartCoroutine(RalvizoSingletonMonoBehaviour<TrapIconLoader>.Instance.LoadTrapSpriteFromServer((int)type));
                        break;
                }
            }
        }
        
        #endregion PageRoot virtual method implementation

        #region OnClick
        /// <summary>
        /// Plays the selection sound first, then switches to BattleEntryTop.SELECT_RULE_PAGE with
        /// no parameters.
        /// </summary>
        public void OnClickBattleTop()
        {
            // 遷移SE
            Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);

            Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(BattleEntryTop.SELECT_RULE_PAGE, null);
        }

        #endregion OnClick

        /// <summary>
        /// Tweenアニメーション：バトルトップ開始
        /// </summary>
        private void StartFadeTween()
        {
            this.StartSubTitleTween();
            this.StartButtonTween(this.buttonChat);
            this.StartButtonTween(this.buttonEvent);
        }

        /// <summary>
        /// Tweenアニメーション：SubTitle開始
        /// </summary>
        public void StartSubTitleTween()
        {
            // The subtitle is configured and snapped to its from position before the tween is
            // played forward.
            this.SetSubTitleTween();
            this.subTitleTweenPosition.Play(PlayDirection.Forward);
            this.subTitleTweenPosition.ResetBegin();
        }

        /// <summary>
        /// Tweenアニメーションのの初期設定：SubTitle
        /// </summary>
        private void SetSubTitleTween()
        {
            // Duration, delay and curve are read from the shared UITweenEntity settings on every
            // run, so changes to those settings apply to the next run.
            this.subTitleTweenPosition.duration = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.SubTitleAnimation.fSubTitleDuration;
            this.subTitleTweenPosition.delay = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.SubTitleAnimation.fSubTitleDelay;
            this.subTitleTweenPosition.animationCurve = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.SubTitleAnimation.AnimationCurve;

            // Moves the subtitle to the tween's start value so that a replay begins from the same
            // place rather than where the last run ended.
            this.subTitleTweenPosition.GetComponent<RectTransform>().localPosition = this.subTitleTweenPosition.from;
        }

        /// <summary>
        /// Tweenアニメーション：ButtonScale開始
        /// </summary>
        private void StartButtonTween(GameObject obj)
        {
            RectTransform rect = obj.GetComponent<RectTransform>();
            if (rect.localScale.x == 1.0f)
            {
                rect.localScale = Vector3.zero; ;
            }

            obj.GetComponent<uTweenScale>().Play(PlayDirection.Forward);
            obj.GetComponent<uTweenScale>().ResetBegin();
        }
    }
}
