/*
 * Shows the result of one gacha draw and lets the player draw again from the same page. Show takes
 * the draw result passed in its parameters, fetches the gacha display data from the server when
 * online, fills gachaDataModel from it and then starts the unit detail view's result coroutine
 * with both. The stone and medal confirmation popups read names, costs and held counts from that
 * model, so they rely on that fetch having succeeded. A new draw goes through
 * OnClickGachaExecButton, which fills in the schedule ID and, on success, moves to the animation
 * page, while isExec blocks repeated requests.
 */
namespace Ralvizo
{
    using Lorroren.Common;
    using System;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;

    // シングルガチャの実行結果を表示する
    // ガチャ実行の結果を表示する
    public class GachaSingleResultController : PageRoot
    {
        /// <summary>
        /// Both are hidden in Show, so this page is displayed without the shared header and footer.
        /// </summary>
        public GameObject header;
        public GameObject footer;

        [SerializeField]
        public GameObject PopupInner;

        /// <summary>
        /// Serializable so the group of popup objects can be assigned in the Inspector as one
        /// nested block; each object must carry the popup view component that its Open method looks
        /// up with GetComponent.
        /// </summary>
        [Serializable]
        public class PopupContents
        {
            public GameObject SpecialSingleConfirmation;
            public GameObject SpecialMultipleConfirmation;
            public GameObject DiamondSingleConfirmation;
            public GameObject DiamondMultipleConfirmation;
            public GameObject TicketSingleConfirmation;
            public GameObject TicketMultipleConfirmation;
            public GameObject MedalSingleConfirmation;
            public GameObject MedalMultipleConfirmation;
            public GameObject DiamondPurchaseConfirmation;
            public GameObject UnitOver;
        }

        [SerializeField]
        public PopupContents Popup;

        [SerializeField]
        public GachaSingleResultUnitDetailView UnitDetailView;

        /// <summary>
        /// The draw result read in Show; it reaches the unit detail view only after the display
        /// data has loaded.
        /// </summary>
        private GachaExecRes gachaExecRes;

        public PopupButton PopupErrorButton;

        /// <summary>
        /// Set when a draw request is sent and cleared only when it fails, so taps while a request
        /// is pending, or after a successful one, are ignored.
        /// </summary>
        private bool isExec;

        /// <summary>
        /// Created inline so the reference is never null; it holds server data only after
        /// Initialize runs in initializeGachaDisplay.
        /// </summary>
        public GachaModel gachaDataModel = new GachaModel();

        public override void Show(object[] parameters = null)
        {
            // The parameters are read here rather than passed on; base.Show is given null.
            base.Show(null);

            // With no parameters the error popup opens and the method stops, so the popup inner is
            // not registered, the header and footer stay visible and the tutorial lead does not
            // play.
            if(parameters == null)
            {
                this.PopupErrorButton.ErrorPopupOpen("データ取得に失敗しました。 履歴画面をご確認ください。",
                    "データ取得エラー", PopupError.EnumButtonPatern.OK);
                return;
            }

            // Only the first element is used. An empty array gives null, which casts without
            // error; an element of another type throws InvalidCastException.
            this.gachaExecRes = (GachaExecRes)parameters.FirstOrDefault();
            
            // When offline the display data is not requested, so the result coroutine never starts
            // and no message is shown here.
            if (this.networkCheck())
            {
                this.initializeGachaDisplay();
            }
            
            PopupManager.Instance.SetObjInner(this.PopupInner);
            
            this.header.SetActive(false);
            this.footer.SetActive(false);
            
            TutorialLeadView.Instance.PlayTutorialLead();
        }

        private void initObject()
        {
            // ユニットの表示
            this.UnitDetailView.image2DUnit.sprite = Resources.Load<Sprite>("Images/GeneralPage/Gacha/UnitEmpty");
        }


        private bool networkCheck()
        {
            // ネットに繋がっているかを判定
            bool isConnectionValid = true;
            // Only NotReachable counts as offline; carrier data and local area network
            // reachability both pass.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                isConnectionValid = false;
            }
            return isConnectionValid;
        }

        // ガチャデータモデルの初期化   
        private void initializeGachaDisplay()
        {
            GachaService.GetGachaDisplayData(
                (GachaDisplayInfoRes res) =>
                {
                    if (res.isResult)
                    {
                        // The model is filled before the coroutine starts because GachaResult
                        // receives it together with the draw result.
                        this.gachaDataModel.Initialize(res);
                        this.StartCoroutine(this.UnitDetailView.GachaResult(this.gachaExecRes, this.gachaDataModel));
                    }
                    else
                    {
                        this.PopupErrorButton.ErrorPopupOpen("データ取得に失敗しました。再取得してください。",
                        "データ取得エラー", PopupError.EnumButtonPatern.OK);
                    }
                });
        }

        // スペシャルガチャシングルの確認ポップアップを表示する
        public void OpenPopUpSingleSpecialConfirmation()
        {
            // Name, single-draw cost and held count come from the special entry of the model; the
            // multiple version differs only in using multipleStoneNum.
            this.Popup.SpecialSingleConfirmation.
                GetComponent<GachaCommonSpecialPopupView>().
                SetUI(this.gachaDataModel.ServerGachaData.gachaTopSpecialInfo.gachaName,
                this.gachaDataModel.ServerGachaData.gachaTopSpecialInfo.singleStoneNum,
                this.gachaDataModel.ServerGachaData.gachaTopSpecialInfo.hasNum, GachaCode.SingleController);
            PopupManager.Instance.MakePopup(null, this.Popup.SpecialSingleConfirmation, PopupManager.EnumTitle.Off);
        }

        // スペシャルガチャマルチの確認ポップアップを表示する
        public void OpenPopUpMultipleSpecialConfirmation()
        {
            this.Popup.SpecialMultipleConfirmation.
                GetComponent<GachaCommonSpecialPopupView>().
                SetUI(this.gachaDataModel.ServerGachaData.gachaTopSpecialInfo.gachaName,
                this.gachaDataModel.ServerGachaData.gachaTopSpecialInfo.multipleStoneNum,
                this.gachaDataModel.ServerGachaData.gachaTopSpecialInfo.hasNum, GachaCode.SingleController);
            PopupManager.Instance.MakePopup(null, this.Popup.SpecialMultipleConfirmation, PopupManager.EnumTitle.Off);
        }

        // ダイヤモンドガチャシングルの確認ポップアップを表示する
        public void OpenPopUpSingleDiamondConfirmation()
        {
            // Same pattern as the special popups, but reading gachaTopDiamondInfo into the diamond
            // popup view.
            this.Popup.DiamondSingleConfirmation.
                GetComponent<GachaCommonDiamondPopupView>().
                SetUI(this.gachaDataModel.ServerGachaData.gachaTopDiamondInfo.gachaName,
                this.gachaDataModel.ServerGachaData.gachaTopDiamondInfo.singleStoneNum,
                this.gachaDataModel.ServerGachaData.gachaTopDiamondInfo.hasNum, GachaCode.SingleController);
            PopupManager.Instance.MakePopup(null, this.Popup.DiamondSingleConfirmation, PopupManager.EnumTitle.Off);
        }

        // ダイヤモンドガチャマルチの確認ポップアップを表示する
        public void OpenPopUpMultipleDiamondConfirmation()
        {
            this.Popup.DiamondMultipleConfirmation.
                GetComponent<GachaCommonDiamondPopupView>().
                SetUI(this.gachaDataModel.ServerGachaData.gachaTopDiamondInfo.gachaName,
                this.gachaDataModel.ServerGachaData.gachaTopDiamondInfo.multipleStoneNum,
                this.gachaDataModel.ServerGachaData.gachaTopDiamondInfo.hasNum, GachaCode.SingleController);
            PopupManager.Instance.MakePopup(null, this.Popup.DiamondMultipleConfirmation, PopupManager.EnumTitle.Off);
        }

        // ティケットガチャシングルの確認ポップアップを表示する
        public void OpenPopUpSingleTicketConfirmation(GachaTicketInfo GachaTicketInfo)
        {
            // The first argument selects single (1) or multiple (2). The trailing
            // GachaCode.SingleController is the same value passed by every popup on this page.
            this.Popup.TicketSingleConfirmation.GetComponent<GachaCommonTicketPopupView>().SetUI(GachaCode.SingleType, GachaTicketInfo, GachaCode.SingleController);
            PopupManager.Instance.MakePopup(null, this.Popup.TicketSingleConfirmation, PopupManager.EnumTitle.Off);
        }

        // ティケットガチャマルチの確認ポップアップを表示する
        public void OpenPopUpMultipleTicketConfirmation(GachaTicketInfo GachaTicketInfo)
        {
            // Unlike the stone and medal popups, both ticket popups take their data from the
            // caller's GachaTicketInfo instead of gachaDataModel.
            this.Popup.TicketMultipleConfirmation.GetComponent<GachaCommonTicketPopupView>().SetUI(GachaCode.Multitype, GachaTicketInfo, GachaCode.SingleController);
            PopupManager.Instance.MakePopup(null, this.Popup.TicketMultipleConfirmation, PopupManager.EnumTitle.Off);
        }

        // メダルガチャシングルの確認ポップアップを表示する
        public void OpenPopUpSingleMedalConfirmation()
        {
            // Reads gachaMedalInfo into the medal popup view, otherwise as the special popups.
            this.Popup.MedalSingleConfirmation.
                GetComponent<GachaCommonMedalPopupView>().
                SetUI(this.gachaDataModel.ServerGachaData.gachaMedalInfo.gachaName,
                this.gachaDataModel.ServerGachaData.gachaMedalInfo.singleStoneNum,
                this.gachaDataModel.ServerGachaData.gachaMedalInfo.hasNum, GachaCode.SingleController);
            PopupManager.Instance.MakePopup(null, this.Popup.MedalSingleConfirmation, PopupManager.EnumTitle.Off);
        }

        // メダルガチャマルチの確認ポップアップを表示する
        public void OpenPopUpMultipleMedalConfirmation()
        {
            this.Popup.MedalMultipleConfirmation.GetComponent<GachaCommonMedalPopupView>().
                SetUI(this.gachaDataModel.ServerGachaData.gachaMedalInfo.gachaName,
                this.gachaDataModel.ServerGachaData.gachaMedalInfo.multipleStoneNum,
                this.gachaDataModel.ServerGachaData.gachaMedalInfo.hasNum, GachaCode.SingleController);
            PopupManager.Instance.MakePopup(null, this.Popup.MedalMultipleConfirmation, PopupManager.EnumTitle.Off);
        }

        // ユニット所持数超過の共通ポップアップ
        public GameObject UnitOverCommonPopup;
        public void OpenPopUpUnitOverCommon()
        {
            // Shown by activating the object directly, not through PopupManager.MakePopup like the
            // other popups of this page.
            this.UnitOverCommonPopup.SetActive(true);
        }

        // ダイヤ購入確認ポップアップ
        public void OpenPopUpDiamondPurchaseConfirmation()
        {
            PopupManager.Instance.MakePopup(null, this.Popup.DiamondPurchaseConfirmation, PopupManager.EnumTitle.Off);
        }


        // 最大保存数のポップアップを表示
        public void OpenPopUpUnitOver()
        {
            PopupManager.Instance.MakePopup(null, this.Popup.UnitOver, PopupManager.EnumTitle.Off);
        }

        // 戻る操作時の挙動
        public override void BackPage()
        {
            // While any application error popup exists, back input is ignored entirely.
            if (FindObjectsOfType<AppErrorPopupController>().Length > 0)
            {
                return;
            }

            // FindObjectOfType finds at most one active PopupUnitDetail; if it is open, back
            // closes it with its scale tween and hides the back effect cover instead of leaving
            // the page.
            var detail = (PopupUnitDetail)FindObjectOfType(typeof(PopupUnitDetail));
            if (detail != null && detail.isOpen == true)
            {
                detail.CloseTweenScale();
                detail.SetActiveUnitBackEffCover(false);
            }
            else
            {
                // Walks the viewing list from the last entry down and closes only the first
                // PopupInner that is active and enabled, so each back press closes one popup. With
                // three entries it checks indices 2, 1 and 0; if 2 is inactive and 1 is active,
                // only 1 closes. An empty list skips the loop.
                for (int num = PopupManager.Instance.objListViewingPopup.Count; num > 0; --num)
                {
                    if (PopupManager.Instance.objListViewingPopup[num - 1]
                        .GetComponent<PopupInner>().isActiveAndEnabled)
                    {
                        PopupManager.Instance.objListViewingPopup[num - 1]
                            .GetComponent<PopupInner>().ClosePopup();
                        return;
                    }
                }

                // 前のページに帰りたい場合はUnitDetailViewのGachaTypeをセットして戻る
                SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Close);

                // Reached only when nothing was closed above, so the close sound and the page
                // switch happen in the same press.
                var param = new object[] { this.UnitDetailView.GachaType };
                SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("GachaTopPage",param);
            }
        }

        // ガチャ実行ボタンのコールバック
        public void OnClickGachaExecButton(GachaExecReq reqParam)
        {
            // Rejects taps while a request is pending or after a successful one, keeping one draw
            // per request.
            if (this.isExec)
            {
                return;
            }

            // 実行パラメタ作成
            this.setScheduleId(reqParam);

            // 本処理
            this.execProcess(reqParam);
        }

        // 実行パラメタにスケジュールIDをセットする
        private void setScheduleId(GachaExecReq reqParam)
        {
            // Only special, diamond and medal types get a schedule ID from the model; any other
            // type, such as a ticket draw, keeps whatever the caller set. The request object is
            // changed in place, so execProcess sends the updated one.
            if (reqParam.gachaType == GachaCode.SpecialType)
            {
                reqParam.scheduleId = this.gachaDataModel.ServerGachaData.gachaTopSpecialInfo.scheduleId;
            }
            else if (reqParam.gachaType == GachaCode.DiamondType)
            {
                reqParam.scheduleId = this.gachaDataModel.ServerGachaData.gachaTopDiamondInfo.scheduleId;
            }
            else if (reqParam.gachaType == GachaCode.MedalType)
            {
                reqParam.scheduleId = this.gachaDataModel.ServerGachaData.gachaMedalInfo.scheduleId;
            }
        }

        // ガチャ実行
        private void execProcess(GachaExecReq reqParam)
        {
            // Set before the request goes out so a second tap during the network call is turned
            // away by OnClickGachaExecButton.
            this.isExec = true;

            // ガチャ実行リクエスト
            GachaService.execGachaRequest(
                reqParam,
                (GachaExecRes GachaExecResData) =>
                {
                    // On success isExec stays true, since the page is being replaced by the
                    // animation page.
                    if (GachaExecResData.isResult)
                    {
                        // ガチャアニメーション画面に遷移する
                        this.switchAnimationPage(GachaExecResData);
                    }
                    else
                    {
                        // 失敗ポップアップ
                        this.PopupErrorButton.ErrorPopupOpen("ガチャ実行エラーが発生しました。通信のよいところで再度実行ください。",
                            "ガチャ実行エラー", PopupError.EnumButtonPatern.OK);

                        // 画面ボタンを押せるようにする
                        this.isExec = false;
                    }
                });
        }

        // ガチャ実行アニメーション画面へ遷移
        private void switchAnimationPage(GachaExecRes resData)
        {
            // The response is passed as the only element of the parameter array for the animation
            // page.
            var param = new object[] { resData };
            // The scene path is the general page path plus UnitGacha/UnitGachaAnimeScene, with
            // GachaAnimePage as the page name and a full-screen loading effect during the switch.
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH +
                "UnitGacha/UnitGachaAnimeScene", "GachaAnimePage", param, LoadingWindow.LoadEffectType.FullScreenLoading);
        }
    }
}
