/*
 * Runs the gacha result page. It receives an execution result, fetches fresh gacha display data,
 * and hands both to UnitListView to play the result list. From this page the user can open
 * confirmation popups for another draw, send a new draw request, or leave for the present box, the
 * unit screen or the gacha top. isExec blocks repeated draw requests and the present box switch
 * from when a request is sent until it fails; on success the page is replaced. BackPage closes the
 * foremost overlay before it ever leaves the page.
 */
using System;
using System.Linq;
using Lorroren.Common;
using UnityEngine;

namespace Ralvizo
{
    public class GachaMultipleResultController : PageRoot
    {
        public GameObject header;
        public GameObject footer;
        public GameObject PopupInner;
        public GachaMultipleResultUnitListView UnitListView;
        /// <summary>
        /// Starts with an empty response and is filled by initializeGachaDisplay; the popup and
        /// schedule methods read its sections, so they depend on that fetch having succeeded.
        /// </summary>
        public GachaModel gachaDataModel = new GachaModel();
        private GachaExecRes gachaExecRes;
        public PopupButton PopupErrorButton;

        /// <summary>
        /// Marked Serializable so the popup objects can be assigned as a group in the Unity
        /// inspector.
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

        public PopupContents Popup;

        /// <summary>
        /// Set by execProcess before a request is sent and cleared only when the request fails.
        /// </summary>
        private bool isExec;

        public GameObject UnitOverCommonPopup;

        public override void Show(object[] parameters = null)
        {
            // The base page gets no parameters; the result arrives only through this method's own
            // parameters.
            base.Show(null);
            // With no parameters an error popup is shown, and the method stops before the display
            // data is fetched or the header and footer are hidden.
            if (parameters == null)
            {
                PopupErrorButton.ErrorPopupOpen("データ取得に失敗しました。 履歴画面をご確認ください。", 
                    "データ取得エラー", PopupError.EnumButtonPatern.OK, null, null);
                return;
            }

            // Only the first parameter is used, cast to GachaExecRes; an empty array leaves
            // gachaExecRes null.
            this.gachaExecRes = (GachaExecRes) parameters.FirstOrDefault();
            // The fetch is asynchronous, so the steps below run before the display data arrives.
            this.initializeGachaDisplay();
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(this.PopupInner);
            this.header.SetActive(false);
            this.footer.SetActive(false);
            RalvizoSingletonMonoBehaviour<TutorialLeadView>.Instance.PlayTutorialLead();
        }

        private void initializeGachaDisplay()
        {
            GachaService.GetGachaDisplayData((GachaDisplayInfoRes res) =>
            {
                // The model is initialized and the result list started only on success; on failure
                // an error popup is shown and gachaDataModel keeps its earlier data.
                if (res.isResult)
                {
                    this.gachaDataModel.Initialize(res);
                    StartCoroutine(this.UnitListView.GachaResult(this.gachaExecRes, this.gachaDataModel));
                }
                else
                {
                    PopupErrorButton.ErrorPopupOpen("データ取得に失敗しました。再取得してください。", 
                        "データ取得エラー", PopupError.EnumButtonPatern.OK, null, null);
                }
            });
        }

        public void OpenPopUpUnitOverCommon()
        {
            this.UnitOverCommonPopup.SetActive(true);
        }

        /// <summary>
        /// Each confirmation opener fills the popup view with the gacha name, the single or
        /// multiple cost and the held count from the matching section of the display data, then
        /// opens it with no title.
        /// </summary>
        public void OpenPopUpSingleSpecialConfirmation()
        {
            Popup.SpecialSingleConfirmation
                .GetComponent<GachaCommonSpecialPopupView>()
                .SetUI(this.gachaDataModel.ServerGachaData.gachaTopSpecialInfo.gachaName,
                    this.gachaDataModel.ServerGachaData.gachaTopSpecialInfo.singleStoneNum,
                    this.gachaDataModel.ServerGachaData.gachaTopSpecialInfo.hasNum,
                    (int) UnitDefine.GameMedalType.SPECIAL);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.SpecialSingleConfirmation,
                PopupManager.EnumTitle.Off, null);
        }

        public void OpenPopUpMultipleSpecialConfirmation()
        {
            Popup.SpecialMultipleConfirmation
                .GetComponent<GachaCommonSpecialPopupView>()
                .SetUI(this.gachaDataModel.ServerGachaData.gachaTopSpecialInfo.gachaName,
                    this.gachaDataModel.ServerGachaData.gachaTopSpecialInfo.multipleStoneNum,
                    this.gachaDataModel.ServerGachaData.gachaTopSpecialInfo.hasNum,
                    (int) UnitDefine.GameMedalType.SPECIAL);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.SpecialMultipleConfirmation,
                PopupManager.EnumTitle.Off, null);
        }

        public void OpenPopUpSingleDiamondConfirmation()
        {
            Popup.DiamondSingleConfirmation
                .GetComponent<GachaCommonDiamondPopupView>()
                .SetUI(this.gachaDataModel.ServerGachaData.gachaTopDiamondInfo.gachaName,
                    this.gachaDataModel.ServerGachaData.gachaTopDiamondInfo.singleStoneNum,
                    this.gachaDataModel.ServerGachaData.gachaTopDiamondInfo.hasNum,
                    (int) UnitDefine.GameMedalType.SPECIAL);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.DiamondSingleConfirmation,
                PopupManager.EnumTitle.Off, null);
        }

        public void OpenPopUpMultipleDiamondConfirmation()
        {
            Popup.DiamondMultipleConfirmation.GetComponent<GachaCommonDiamondPopupView>().
                SetUI(this.gachaDataModel.ServerGachaData.gachaTopDiamondInfo.gachaName,
                    this.gachaDataModel.ServerGachaData.gachaTopDiamondInfo.multipleStoneNum,
                    this.gachaDataModel.ServerGachaData.gachaTopDiamondInfo.hasNum,
                    (int) UnitDefine.GameMedalType.SPECIAL);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(
                null, Popup.DiamondMultipleConfirmation, PopupManager.EnumTitle.Off, null);
        }

        /// <summary>
        /// Ticket popups take the ticket entry from the caller instead of the display data,
        /// together with the exec type and button type.
        /// </summary>
        public void OpenPopUpSingleTicketConfirmation(GachaTicketInfo gachaTicketInfo)
        {
            Popup.TicketSingleConfirmation.GetComponent<GachaCommonTicketPopupView>().
                SetUI((int)GachaExecType.Single, gachaTicketInfo, (int)GachaButtonType.TicketGacha);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(
                null, Popup.TicketSingleConfirmation, PopupManager.EnumTitle.Off, null);
        }

        public void OpenPopUpMultipleTicketConfirmation(GachaTicketInfo gachaTicketInfo)
        {
            Popup.TicketMultipleConfirmation.GetComponent<GachaCommonTicketPopupView>().
                SetUI((int)GachaExecType.Multiple, gachaTicketInfo, (int)GachaButtonType.TicketGacha);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(
                null, Popup.TicketMultipleConfirmation, PopupManager.EnumTitle.Off, null);
        }

        public void OpenPopUpSingleMedalConfirmation()
        {
            Popup.MedalSingleConfirmation.GetComponent<GachaCommonMedalPopupView>().
                SetUI(this.gachaDataModel.ServerGachaData.gachaMedalInfo.gachaName,
                    this.gachaDataModel.ServerGachaData.gachaMedalInfo.singleStoneNum,
                    this.gachaDataModel.ServerGachaData.gachaMedalInfo.hasNum,
                    (int)UnitDefine.GameMedalType.SPECIAL);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(
                null, Popup.MedalSingleConfirmation, PopupManager.EnumTitle.Off, null);
        }

        public void OpenPopUpMultipleMedalConfirmation()
        {
            Popup.MedalMultipleConfirmation.GetComponent<GachaCommonMedalPopupView>().
                SetUI(this.gachaDataModel.ServerGachaData.gachaMedalInfo.gachaName,
                    this.gachaDataModel.ServerGachaData.gachaMedalInfo.multipleStoneNum,
                    this.gachaDataModel.ServerGachaData.gachaMedalInfo.hasNum,
                    (int)UnitDefine.GameMedalType.SPECIAL);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(
                null, Popup.MedalMultipleConfirmation, PopupManager.EnumTitle.Off, null);
        }

        /// <summary>
        /// This popup and the unit-over popup are opened as they are, with no data set.
        /// </summary>
        public void OpenPopUpDiamondPurchaseConfirmation()
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.DiamondPurchaseConfirmation,
                PopupManager.EnumTitle.Off, null);
        }

        public void OpenPopUpUnitOver()
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.UnitOver,
                PopupManager.EnumTitle.Off, null);
        }

        public override void BackPage()
        {
            // Back is ignored while any app error popup exists.
            if (FindObjectsOfType<AppErrorPopupController>().Length > 0)
            {
                return;
            }

            PopupUnitDetail popupUnitDetailObj =
            (PopupUnitDetail)FindObjectOfType(typeof(PopupUnitDetail));

            // An open unit detail popup is closed first, and the page stays.
            if (popupUnitDetailObj != null && popupUnitDetailObj.isOpen)
            {
                popupUnitDetailObj.CloseTweenScale();
                popupUnitDetailObj.SetActiveUnitBackEffCover(false);
                return;
            }

            // Walks the viewing popup list from the last entry to the first and closes only the
            // first active one, so one back press closes one popup; with three entries it checks
            // index 2, then 1, then 0.
            for (int i = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup.Count; i > 0; i--)
            {
                if (RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1]
                    .GetComponent<PopupInner>().isActiveAndEnabled)
                {
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1]
                        .GetComponent<PopupInner>().ClosePopup();
                    return;
                }
            }

            // With no overlay open, the page returns to the gacha top and passes the current gacha
            // type.
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Close);
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("GachaTopPage", 
                new object[] { UnitListView.GachaType });
        }

        public void OnClickGachaExecButton(GachaExecReq reqParam)
        {
            // Taps are ignored while a request is in flight.
            if (this.isExec)
            {
                return;
            }

            // scheduleId must be filled in before the request is sent.
            this.setScheduleId(reqParam);
            this.execProcess(reqParam);
        }

        private void setScheduleId(GachaExecReq reqParam)
        {
            // Copies the scheduleId from the section that matches gachaType; any other type leaves
            // the value the caller set.
            if (reqParam.gachaType == (int) UnitDefine.GachaType.Special)
            {
                reqParam.scheduleId = this.gachaDataModel.ServerGachaData.gachaTopSpecialInfo.scheduleId;
            }
            else if (reqParam.gachaType == (int) UnitDefine.GachaType.Diamond)
            {
                reqParam.scheduleId = this.gachaDataModel.ServerGachaData.gachaTopDiamondInfo.scheduleId;
            }
            else if (reqParam.gachaType == (int) UnitDefine.GachaType.Medal)
            {
                reqParam.scheduleId = this.gachaDataModel.ServerGachaData.gachaMedalInfo.scheduleId;
            }
        }

        private void execProcess(GachaExecReq reqParam)
        {
            // Set before the request, so a second tap during the round trip is dropped.
            this.isExec = true;
            GachaService.execGachaRequest(reqParam, (GachaExecRes GachaExecResData) =>
            {
                if (GachaExecResData.isResult)
                {
                    // On success isExec stays true while the page switches to the animation scene.
                    this.switchAnimationPage(GachaExecResData);
                }
                else
                {
                    PopupErrorButton.ErrorPopupOpen("ガチャ実行エラーが起きました。通信のよいところで再度実行ください。", 
                        "ガチャ実行エラー", PopupError.EnumButtonPatern.OK, null, null);
                   // Only a failure clears isExec, which allows a retry.
                   this.isExec = false;
                }
            });
        }

        private void switchAnimationPage(GachaExecRes resData)
        {
            // The exec result is passed as the only page parameter.
            var parameters = new object[]
            {
                resData
            };
            SingletonGameObjectComponent<PageSwitcher>.Instance
                .SwitchPage(CommonConst.GENERAL_PAGE_PATH + "UnitGacha/UnitGachaAnimeScene", "GachaAnimePage",
                    parameters, LoadingWindow.LoadEffectType.FullScreenLoading);
            
        }

        public void SwitchPresentBoxPage()
        {
            // Leaving for the present box is blocked while a draw request is running.
            if (this.isExec)
            {
                return;
            }

            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(
                CommonConst.GENERAL_PAGE_PATH + "PresentBoxScene", 
                "PresentBoxPage", null, LoadingWindow.LoadEffectType.FullScreenLoading);
        }

        public void OnClickToUnit()
        {
            // Unlike SwitchPresentBoxPage, this switch has no isExec check.
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(
                "GeneralPage/UnitScene", "UnitTopPage", null, LoadingWindow.LoadEffectType.FullScreenLoading);
        }
    }
}
