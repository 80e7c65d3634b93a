/*
 * Drives the battle top page, from which the player goes to online rule selection, to private
 * stage selection, or back home. Show raises a loading overlay, starts a version check that shows
 * or hides the private button, clears the Photon room context and starts an initialize coroutine.
 * That coroutine waits for the battle-close check and a local-storage update, plays the
 * Bgm_Battle_Before sound, drops any Photon connection, builds the model, loads the banner images,
 * builds the view, hides the overlay and one frame later plays the tutorial lead. onClickFlg lets
 * the back key start at most one home transition until a page transition finishes.
 */
using System.Collections;
using UnityEngine;
using Lorroren.Common;
using UnityEngine.EventSystems;
using uTools;

namespace Ralvizo
{
    /// <summary>
    /// Battleトップ画面.
    /// </summary>
    public class BattleEntryTopController : PageRoot, IAppNetworkErrorButton
    {
        public GameObject PupupInner = null;
        /// <summary>
        /// Receives the model in initializeView and is also toggled from the version callback in
        /// isCBT.
        /// </summary>
        [SerializeField] private BattleEntryTopView view;
        private BattleEntryTopModel model;
        [SerializeField] private uTweenPosition subTitleTweenPosition = null;
        [SerializeField] private GameObject buttonBack = null;
        [SerializeField] private GameObject buttonChat = null;
        [SerializeField] private GameObject buttonResult = null;

        // foreach文内の早期リターンで何回も動かないように
        // ボタンが押されたかどうかのフラグ
        private bool onClickFlg;

        /// <summary>エラーモーダルのOKボタン</summary>
        void IAppNetworkErrorButton.OnOK()
        {

        }

        /// <summary>エラーモーダルのCancelボタン</summary>
        void IAppNetworkErrorButton.OnCancel()
        {
            Debug.Log("IAppNetworkErrorButton.OnCancel()");
            // Cancel on the error modal goes to the home page through BattleEntryLogic, while OK
            // and Resume do nothing.
            BattleEntryLogic.TransitToHomePage();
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
            // loading画像表示開始
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true,true);
            
            // The version check starts before base.Show, and the private button is toggled only
            // when its callback runs, which may be after Show has returned.
            isCBT();
            base.Show();

            // インナーの紐付け
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PupupInner);

            // PhotonRoomへの入室情報を削除
            PhotonRoomContext.Clear();

            // The notification call below runs right away, before initialize has passed its first
            // yield.
            StartCoroutine(initialize());
            // テスト送付時にプッシュ通知OFFで向かうと、onResumeで通知設定を
            // 取得して通信エラー起こし復帰後もOFFのままになるため。
            // onResumeで取得している値、SmartFoxサーバ管理サイトで設定変更可能
            InGameChat.Instance.SetAllowNotification(ChatCode.AllowPushNotifacation.On);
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

        /** フォトンサーバーと接続していれば接続を切る */
        private void photonDisconnect()
        {
            // フォトンサーバーに接続してなければ何もしない
            if (PhotonNetwork.connected == false)
            {
                return;
            }

            PhotonNetwork.Disconnect();
        }

        /**
         * 初期化処理
         * ロード画面を起動して、モデルを生成する
         * 生成が終わり次第初期化する
         */
        private IEnumerator initialize()
        {
            // Each of these two steps is waited on fully before the sound starts and the Photon
            // connection is dropped.
            yield return StartCoroutine(BattleEntryTopLogic.IsBattleClose());
            yield return StartCoroutine(BattleEntryTopLogic.GetBattleEntryTopUpdateLocalStorage());

            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Bgm_Battle_Before);

            // Done before the model is built, so a Photon connection left open from earlier is
            // closed on every Show of this page.
            photonDisconnect();

            initializeModel();

            // initializeView runs only after both banner loads have completed.
            yield return StartCoroutine(generateBannerViewSync());

            initializeView();
            // 初期化が正常に終了したらloading画像を非表示
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
            // Waits one frame after the overlay is hidden before the tutorial lead plays.
            yield return null;
            RalvizoSingletonMonoBehaviour<TutorialLeadView>.Instance.PlayTutorialLead();
        }

        /**
         * モデルを初期化
         */
        private void initializeModel()
        {
            model = new BattleEntryTopModel();
            model.Initialize();
        }

        /**
         * モデルにある情報を元に初期化
         */
        private void initializeView()
        {
            this.view.Initialize(model);
        }

        /**
        * バナーマスタにデータが存在するなら、
        * バナー画像をダウンロードしてローカルストレージに保存。
        **/
        private IEnumerator generateBannerViewSync()
        {
            // Each banner is loaded only when its record exists, online first, then private; with
            // neither record the coroutine ends at once.
            if (model.OnlineBannerMstRecord != null)
            {
                yield return StartCoroutine(RalvizoSingletonMonoBehaviour<BannerImageLoader>.Instance.LoadBannerSpriteFromServer(model.OnlineBannerMstRecord.bannerMstId, model.OnlineBannerMstRecord.bannerImage));
            }

            if (model.PrivateBannerMstRecord != null)
            {
                yield return StartCoroutine(RalvizoSingletonMonoBehaviour<BannerImageLoader>.Instance.LoadBannerSpriteFromServer(model.PrivateBannerMstRecord.bannerMstId, model.PrivateBannerMstRecord.bannerImage));
            }
        }

        /// <summary>
        /// オンラインマッチボタンが押されたとき
        /// </summary>
        public void OnClickOnline()
        {
            // The online and private buttons neither check nor set onClickFlg; only the back key
            // does.
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
            // ルール選択ページへ遷移
            PageSwitcher.Instance.SwitchPage(BattleEntryTop.SELECT_RULE_PAGE);
        }

        /// <summary>
        /// プライベートマッチボタンが押されたとき
        /// </summary>
        public void OnClickPrivate()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
            // ステージ＋ルール選択ページへ遷移
            PageSwitcher.Instance.SwitchPage(BattleEntryTop.STAGE_SELECT_PAGE);
        }

        /// <summary>
        /// ページ遷移が終わった
        /// </summary>
        public override void OnFinishTransition()
        {
            // Clears the flag set in BackPage, so the back key works again once a page transition
            // completes.
            this.onClickFlg = false;
        }

        /// <summary>
        /// バックキー処理
        /// </summary>
        public override void BackPage()
        {
            // The decide sound plays before the error-popup check, so it is heard even when the
            // back key is otherwise ignored.
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);
            // エラーポップアップ表示中はバックキー処理を何もしない
            if (UnityEngine.Object.FindObjectsOfType<AppErrorPopupController>().Length > 0)
            {
                return;
            }

            // Repeated back presses start only one TransitToHomePage, because the flag stays set
            // until OnFinishTransition clears it.
            if (this.onClickFlg == false)
            {
                this.onClickFlg = true;
                BattleEntryLogic.TransitToHomePage();
            }
        }

        /// <summary>
        /// uTween実施
        /// </summary>
        private void StartFadeTween()
        {
            // Starts the subtitle slide, then the back, chat and result button scale tweens.
            StartSubTitleTween();
            StartButtonTween(buttonBack);
            StartButtonTween(buttonChat);
            StartButtonTween(buttonResult);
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
            // The subtitle is put at the tween's start position before play, so the delay is spent
            // there rather than at its current position.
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
                // Only an exact x scale of 1 triggers the reset to zero; any other value, such as
                // a partly scaled button, is kept.
                rectTransform.localScale = Vector3.zero;
            }
            var tween = obj.GetComponent<uTweenScale>();
            tween.Play(PlayDirection.Forward);
            tween.ResetBegin();
        }

        #endregion ボタン

        #region CBT
        /// <summary>
        /// CBT判定
        /// </summary>
        private void isCBT()
        {

            AppVersionService.GetAppVersionMst(
                (AppVersionMstRes AppVersionMstRes) =>
                {
                    // The private button is hidden only when the returned betaFlag equals
                    // APP_BETAFLAG_CBT; any other value shows it.
                    if (CommonConst.APP_BETAFLAG_CBT == AppVersionMstRes.appVersionMstRecord.betaFlag)
                    {
                        view.SetActiveClickPrivate(false);
                    }
                    else
                    {
                        view.SetActiveClickPrivate(true);
                    }
                });
        }
        #endregion
    }
}
