/*
 * Drives the gacha top page: Show hides the sub-views, picks the starting tab from the passed
 * gacha type, and either stops at a unit-limit popup or starts loading display data from the
 * server. When that data and its images arrive, OnSuccess fills the special, diamond, medal,
 * ticket and hit-log areas from the shared gachaDataModel, which the confirmation-popup and
 * execution methods later read. Update re-applies tab visibility from the toggles every frame.
 * Execution is guarded by one isExec flag: a request gets its schedule id, runs on the server,
 * closes the matching confirmation popup, then switches to the animation page or shows an error.
 */
using System;
using System.Collections.Generic;
using Lorroren.Common;
using Lorroren.Localize;
using UnityEngine.UI;
using UnityEngine;
using Ralvizo;

namespace Ralvizo
{
    /// <summary>
    /// ガチャ：トップ画面のコントローラクラス.
    /// ※事前にサーバー側からガチャトップのレスポンスデータを取得しておくこと.
    /// </summary>
    public class GachaTopController : PageRoot
    {
        // 関連ページ
        public GameObject header;
        /// <summary>
        /// Header and footer are turned on by redrawObject on every Show, whichever branch Show
        /// takes.
        /// </summary>
        public GameObject footer;
        /// <summary>
        /// Passed to each generated ticket area in CreateTicketGachaArea.
        /// </summary>
        public GameObject canvas;

        // ガチャの存在する数だけのプレハブを動的生成し適応させる
        public GameObject TicketGachaAreaPrefab;
        /// <summary>
        /// Parent of the generated ticket areas; its children are destroyed and rebuilt each time
        /// OnSuccess runs.
        /// </summary>
        public GameObject ListGenerateTicketPoint;

        /// <summary>
        /// Shows the error popups for a failed display-data fetch and for a failed gacha execution.
        /// </summary>
        public PopupButton PopupErrorButton;
        [SerializeField]
        private GameObject popupWebView;
        public GameObject PopupInner;

        // ヒットログエリア
        public GachaTopHitLogListView hitLogView;

        public Text textIconStone;

        // ①スペシャルガチャ関連    
        [SerializeField]
        private GameObject topSpecialView = null;
        // ②ダイア召喚ガチャ関連
        [SerializeField]
        private GameObject topDiamondView = null;
        // ③メダルガチャ関連
        [SerializeField]
        private GameObject medalView = null;
        // ④ヒットログ関連
        [SerializeField]
        private GameObject quickView = null;

        /// <summary>
        /// Index 0 belongs to the special gacha and index 1 to the diamond gacha; initObject and
        /// OnSuccess index both directly, so the list needs at least two entries.
        /// </summary>
        [SerializeField]
        private List<GameObject> percentageView = null;
        // 実行処理全体の枠割り当て、仕切り

        public TabsContents Tabs = null;


        public PopupContents Popup;
        /// <summary>
        /// Shown instead of loading the gacha data when the unit count has reached the limit.
        /// </summary>
        public GameObject UnitOverCommonPopup;

        // ガチャ実行判定フラグ
        private bool isExec = false;

        // ガチャ種別
        private int gachaType;

        // モデル
        public GachaModel gachaDataModel = new GachaModel();

        // Update is called once per frame
        void Update()
        {
            // Runs every frame, so the visible contents always follow whichever toggle is on,
            // including the one setTabDisplay turns on during Show.
            ChangeTab();
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        public override void Show(object[] parameters = null)
        {
            // Hides the four views and both rate panels first; OnSuccess later turns back on only
            // what the server data allows.
            initObject();

            // Defaults to the special type; a caller can pass the type as parameters[0], which
            // must be a boxed int or the cast throws.
            gachaType = GachaConst.GACHA_TYPE_SPECIAL;
            if (parameters != null)
            {
                gachaType = (int)parameters[0];
            }

            base.Show(null);

            // ユニットの所持数が上限を超えていないかチェック
            if (checkUserUnitLimit())
            {
                // At or over the unit limit only the frame and tabs are shown, together with the
                // limit popup; no sound, loading indicator, data fetch or tutorial lead starts.
                redrawObject();
                UnitOverCommonPopup.SetActive(true);
            }
            else
            {
                initializeSound();
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PopupInner);

                // The loading indicator stays on until GachaTopHitLogListView.Initialize turns it
                // off, after the images have loaded and the areas are filled.
                RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true);


                // The fetch result is handled in a callback, so the areas are filled in OnSuccess
                // rather than here, and redrawObject does not wait for them.
                initializeGachaDisplay();

                // 画面制御
                redrawObject();


                //---------------------------------------
                //ガチャシーンの読み込みを複雑にしてしまったため、
                //チュートリアルのリードだけ初めに呼ばれるように変更
                //---------------------------------------
                // チュートリアルリード
                RalvizoSingletonMonoBehaviour<TutorialLeadView>.Instance.PlayTutorialLead();

            }

        }

        private void initializeSound()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Bgm_Main);
        }
        
        /// <summary>
        /// True when the held unit count has reached maxUnit: with maxUnit 300, a count of 300
        /// returns true and 299 returns false.
        /// </summary>
        private bool checkUserUnitLimit()
        {
            UserUnitDataAccess userUnit = new UserUnitDataAccess();
            int currentUnitCount = userUnit.GetUserUnitDataCount();

            UserDataAccess user = new UserDataAccess();
            UserDataRecord userData = user.GetUserData();

            return currentUnitCount >= userData.maxUnit;

        }

        /// <summary>
        /// Shared by both branches of Show: enables header and footer, starts the footer tween and
        /// selects the starting tab.
        /// </summary>
        private void redrawObject()
        {
            header.SetActive(true);
            footer.SetActive(true);
            StartFotterTween();

            setTabDisplay();
        }

        /// <summary>
        /// オブジェクトの初期化
        /// </summary>
        private void initObject()
        {
            topSpecialView.SetActive(false);
            topDiamondView.SetActive(false);
            medalView.SetActive(false);
            quickView.SetActive(false);
            percentageView[0].SetActive(false);
            percentageView[1].SetActive(false);
        }

        #region 『ガチャ種別ごとの表示コントロール』

        /// <summary>
        /// タブ表示切替
        /// </summary>
        public void ChangeTab()
        {
            // Checked in this order, so Diamond wins if several toggles are on, and Medal is shown
            // whenever neither Diamond nor Ticket is on, even if no toggle is on at all.
            if (Tabs.Diamond.toggleButton.isOn)
            {
                setDiamondDisplay();
            }
            else if (Tabs.Ticket.toggleButton.isOn)
            {
                setTicketDisplay();
            }
            else
            {
                setMedalDisplay();
            }
        }

        /// <summary>
        /// 『ダイアガチャ』の表示
        /// </summary>
        private void setDiamondDisplay()
        {
            Tabs.Diamond.objContents.SetActive(true);
            Tabs.Ticket.objContents.SetActive(false);
            Tabs.Medal.objContents.SetActive(false);
            // Hidden tabs are scrolled back to the top, where a normalized position of 1 is the
            // top edge, so a tab always opens at its start; each objContents needs a ScrollRect.
            Tabs.Ticket.objContents.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
            Tabs.Medal.objContents.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
        }

        /// <summary>
        /// 『チケットガチャ』の表示
        /// </summary>
        private void setTicketDisplay()
        {
            Tabs.Diamond.objContents.SetActive(false);
            Tabs.Ticket.objContents.SetActive(true);
            Tabs.Medal.objContents.SetActive(false);
            Tabs.Diamond.objContents.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
            Tabs.Medal.objContents.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
        }

        /// <summary>
        /// 『メダルガチャ』の表示
        /// </summary>
        private void setMedalDisplay()
        {
            Tabs.Diamond.objContents.SetActive(false);
            Tabs.Ticket.objContents.SetActive(false);
            Tabs.Medal.objContents.SetActive(true);
            Tabs.Diamond.objContents.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
            Tabs.Ticket.objContents.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
        }

        /// <summary>
        /// ガチャ種別に応じて『トグルボタン』の表示フラグを設定する
        /// </summary>
        private void setTabDisplay()
        {
            // Only medal and ticket select their own tabs; special, diamond and any other value
            // fall through to the diamond tab.
            if (gachaType == GachaConst.GACHA_TYPE_MEDAL)
            {
                Tabs.Medal.toggleButton.isOn = true;
                return;
            }
            if (gachaType == GachaConst.GACHA_TYPE_TICKET)
            {
                Tabs.Ticket.toggleButton.isOn = true;
                return;
            }

            Tabs.Diamond.toggleButton.isOn = true;
        }
        #endregion

        #region 『データ制御』
        /// <summary>
        /// ダイア召喚ガチャ表示関連データの取得
        /// </summary>
        private void initializeGachaDisplay()
        {

            // On success the response seeds gachaDataModel and image loading starts with OnSuccess
            // as its completion callback; on failure only an error popup appears.
            GachaService.GetGachaDisplayData((GachaDisplayInfoRes res) =>
            {

                // ガチャ表示結果の取得
                if (res.isResult == true)
                {
                    // モデル生成
                    gachaDataModel.Initialize(res);

                    // 画像読み込み
                    SingletonGameObjectComponent<GachaImageGetResource>.Instance.StartLoadResource(gachaDataModel, OnSuccess);
                }
                else
                {
                    PopupErrorButton.ErrorPopupOpen("データ取得に失敗しました。再取得してください。", "データ取得エラー", PopupError.EnumButtonPatern.OK);
                }
            });
        }

        /// <summary>
        /// 画像読み込み正常終了後の表示処理
        /// </summary>

        public void OnSuccess(GachaModel modelData)
        {

            //スペシャルガチャの表示
            if (modelData.ServerGachaData.gachaTopSpecialInfo != null && modelData.ServerGachaData.gachaTopSpecialInfo.isRelease)
            {
                // The special area and rate panel 0 appear only when the server sent special info
                // with isRelease set; otherwise the panel is hidden and the area stays as
                // initObject left it.
                topSpecialView.GetComponent<GachaTopSpecialGachaView>().Initialize(modelData);
                percentageView[0].SetActive(true);
            }
            else {
                percentageView[0].SetActive(false);
            }

            //ダイヤ召喚ガチャの表示
            if (modelData.ServerGachaData.gachaTopDiamondInfo != null && modelData.ServerGachaData.gachaTopDiamondInfo.isRelease)
            {
                // Same rule for the diamond area and rate panel 1.
                topDiamondView.GetComponent<GachaTopDiamondGachaView>().Initialize(modelData);
                percentageView[1].SetActive(true);
            }
            else {
                percentageView[1].SetActive(false);
            }

            //メダルガチャの表示
            medalView.GetComponent<GachaTopMedalGachaView>().Initialize(modelData);

            //チケットガチャ　一覧の表示
            initializeTicketGacha(modelData);

            //ヒットログの表示
            StartCoroutine(hitLogView.Initialize(gachaDataModel));

            // 読み込んだのでいい感じにコンテンツを表示させる
            quickView.SetActive(true);
        }




        /// <summary>
        /// チケットガチャの表示
        /// </summary>
        private void initializeTicketGacha(GachaModel modelData)
        {

            // 動的生成したチケットの一覧を破壊
            for (int i = 0; i < ListGenerateTicketPoint.transform.childCount; ++i)
            {
                // Destroy takes effect at the end of the frame, so childCount and the child
                // indexes stay fixed while this loop runs and every old area is reached.
                Destroy(ListGenerateTicketPoint.transform.GetChild(i).gameObject);
            }

            // One area per ticket entry, in the order the server sent them; an empty list leaves
            // the parent with no areas.
            foreach (GachaTicketInfo gachaTicketInfo in modelData.ServerGachaData.gachaTicketInfo)
            {
                CreateTicketGachaArea(modelData, gachaTicketInfo);               
            }
        }

        public void CreateTicketGachaArea(GachaModel modelData, GachaTicketInfo gachaTicketInfo)
        {
            var ticketObject = Instantiate(TicketGachaAreaPrefab);

            Transform trans = ticketObject.transform;
            // Parented with its world position kept, then local position and scale are reset, so
            // the area sits at the parent's origin at unit scale wherever the prefab was
            // instantiated.
            trans.SetParent(ListGenerateTicketPoint.transform, true);
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;
            // Deactivated before GachaTopTicketGachaView.Initialize receives the model, this
            // ticket entry and the canvas.
            ticketObject.SetActive(false);

            var script = ticketObject.GetComponent<GachaTopTicketGachaView>();
            script.Initialize(modelData, gachaTicketInfo, canvas);
        }

        #endregion

        #region 『確認ポップアップ制御』

        /// <summary>
        /// 単発スペシャルガチャ　確認ポップアップの表示
        /// </summary>
        public void OpenPopUpSingleSpecialConfirmation()
        {
            // Fills the special popup with name, single cost, held count and the single slot type,
            // then hands it to PopupManager with the title bar off; the other OpenPopUp methods
            // follow the same two steps.
            GachaCommonSpecialPopupView gachaCommonSpecialPopupViewScript = Popup.SpecialSingleConfirmation.GetComponent<GachaCommonSpecialPopupView>();

            gachaCommonSpecialPopupViewScript.SetUI(
                gachaDataModel.ServerGachaData.gachaTopSpecialInfo.gachaName,
                gachaDataModel.ServerGachaData.gachaTopSpecialInfo.singleStoneNum,
                gachaDataModel.ServerGachaData.gachaTopSpecialInfo.hasNum,
                GachaConst.SINGLE_SLOT_TYPE);
            
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.SpecialSingleConfirmation, PopupManager.EnumTitle.Off);

        }

        /// <summary>
        /// 複数回スペシャルガチャ　確認ポップアップの表示
        /// </summary>
        public void OpenPopUpMultipleSpecialConfirmation()
        {
            // The multiple version passes multipleStoneNum, and GachaCode.TopController in the
            // last argument where the single version passes the slot type.
            GachaCommonSpecialPopupView gachaCommonSpecialPopupViewScript = Popup.SpecialMultipleConfirmation.GetComponent<GachaCommonSpecialPopupView>();

            gachaCommonSpecialPopupViewScript.SetUI(
                gachaDataModel.ServerGachaData.gachaTopSpecialInfo.gachaName,
                gachaDataModel.ServerGachaData.gachaTopSpecialInfo.multipleStoneNum,
                gachaDataModel.ServerGachaData.gachaTopSpecialInfo.hasNum,
                GachaCode.TopController);

            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.SpecialMultipleConfirmation, PopupManager.EnumTitle.Off);

        }

        /// <summary>
        /// 単発ダイア召喚ガチャ　確認ポップアップの表示
        /// </summary>
        public void OpenPopUpSingleDiamondConfirmation()
        {
            GachaCommonDiamondPopupView gachaCommonDiamondPopupViewScript = Popup.DiamondSingleConfirmation.GetComponent<GachaCommonDiamondPopupView>();

            gachaCommonDiamondPopupViewScript.SetUI(
                gachaDataModel.ServerGachaData.gachaTopDiamondInfo.gachaName,
                gachaDataModel.ServerGachaData.gachaTopDiamondInfo.singleStoneNum,
                gachaDataModel.ServerGachaData.gachaTopDiamondInfo.hasNum,
                GachaConst.SINGLE_SLOT_TYPE);


            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.DiamondSingleConfirmation, PopupManager.EnumTitle.Off);


        }

        /// <summary>
        /// 複数回ダイア召喚ガチャ　確認ポップアップの表示
        /// </summary>
        public void OpenPopUpMultipleDiamondConfirmation()
        {
            GachaCommonDiamondPopupView gachaCommonDiamondPopupViewScript = Popup.DiamondMultipleConfirmation.GetComponent<GachaCommonDiamondPopupView>();

            gachaCommonDiamondPopupViewScript.SetUI(
                gachaDataModel.ServerGachaData.gachaTopDiamondInfo.gachaName,
                gachaDataModel.ServerGachaData.gachaTopDiamondInfo.multipleStoneNum,
                gachaDataModel.ServerGachaData.gachaTopDiamondInfo.hasNum,
                GachaCode.TopController);

            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.DiamondMultipleConfirmation, PopupManager.EnumTitle.Off);

        }

        /// <summary>
        /// 単発チケットガチャ　確認ポップアップの表示
        /// </summary>
        public void OpenPopUpSingleTicketConfirmation(GachaTicketInfo gachaTicketInfo)
        {
            GachaCommonTicketPopupView gachaCommonTicketPopupViewScript = Popup.TicketSingleConfirmation.GetComponent<GachaCommonTicketPopupView>();

            // Both ticket popups pass GachaCode.TopController as the last argument, and choose single
            // or multiple through the first argument.
            gachaCommonTicketPopupViewScript.SetUI(GachaConst.SINGLE_SLOT_TYPE, gachaTicketInfo, GachaCode.TopController);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.TicketSingleConfirmation, PopupManager.EnumTitle.Off);


        }

        /// <summary>
        /// 複数回チケットガチャ　確認ポップアップの表示
        /// </summary>
        public void OpenPopUpMultipleTicketConfirmation(GachaTicketInfo gachaTicketInfo)
        {
            GachaCommonTicketPopupView gachaCommonTicketPopupViewScript = Popup.TicketMultipleConfirmation.GetComponent<GachaCommonTicketPopupView>();

            gachaCommonTicketPopupViewScript.SetUI(GachaConst.MULTIPLE_SLOT_TYPE, gachaTicketInfo, GachaCode.TopController);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.TicketMultipleConfirmation, PopupManager.EnumTitle.Off);

        }

        /// <summary>
        /// 単発メダルガチャ　確認ポップアップの表示
        /// </summary>
        public void OpenPopUpSingleMedalConfirmation()
        {

            // Medal popups read gachaMedalInfo through the same name, stone-count and held-count
            // fields as the special and diamond popups.
            GachaCommonMedalPopupView gachaCommonMedalPopupViewScript = Popup.MedalSingleConfirmation.GetComponent<GachaCommonMedalPopupView>();

            gachaCommonMedalPopupViewScript.SetUI(
                gachaDataModel.ServerGachaData.gachaMedalInfo.gachaName,
                gachaDataModel.ServerGachaData.gachaMedalInfo.singleStoneNum,
                gachaDataModel.ServerGachaData.gachaMedalInfo.hasNum,
                GachaConst.SINGLE_SLOT_TYPE);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.MedalSingleConfirmation, PopupManager.EnumTitle.Off);


        }

        /// <summary>
        /// 複数回メダルガチャ　確認ポップアップの表示
        /// </summary>
        public void OpenPopUpMultipleMedalConfirmation()
        {

            GachaCommonMedalPopupView gachaCommonMedalPopupViewScript = Popup.MedalMultipleConfirmation.GetComponent<GachaCommonMedalPopupView>();

            gachaCommonMedalPopupViewScript.SetUI(
                gachaDataModel.ServerGachaData.gachaMedalInfo.gachaName,
                gachaDataModel.ServerGachaData.gachaMedalInfo.multipleStoneNum,
                gachaDataModel.ServerGachaData.gachaMedalInfo.hasNum,
                GachaCode.TopController);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.MedalMultipleConfirmation, PopupManager.EnumTitle.Off);

        }

        /// <summary>
        /// ダイヤ購入確認ポップアップの表示       
        /// </summary>
        public void OpenPopUpDiamondPurchaseConfirmation()
        {
            // Opened by the diamond area in place of a confirmation when the held count can't
            // cover the chosen draw.
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.DiamondPurchaseConfirmation, PopupManager.EnumTitle.Off);

        }

        /// <summary>
        /// スペシャル登場率の確認ポップアップの表示       
        /// </summary>
        public void OpenPopUpSpecialEmergencePercentage()
        {
            // The rates query is built from the special info's table, schedule and time-table ids
            // plus the gacha type: ids 3, 7 and 2 give ?tId=3&sId=7&ttId=2&gId= followed by
            // GACHA_TYPE_SPECIAL, and the whole path goes through GetApiUrl before the web view
            // shows it.
            popupWebView.GetComponent<WebviewPopupController>().Show(
              GlobalDefine.GetApiUrl(CommonConst.GACHA_EMERGENCE_PERCENTAGE_URL + "?tId="
                                     + gachaDataModel.ServerGachaData.gachaTopSpecialInfo.tableId + "&sId="
                                     + gachaDataModel.ServerGachaData.gachaTopSpecialInfo.scheduleId + "&ttId="
                                     + gachaDataModel.ServerGachaData.gachaTopSpecialInfo.timeTableId + "&gId="
                                     + GachaConst.GACHA_TYPE_SPECIAL)
              );
        }

        /// <summary>
        /// ダイヤ登場率の確認ポップアップの表示   
        /// </summary>
        public void OpenPopUpDiamondEmergencePercentage()
        {
            // Same query built from the diamond info, with GACHA_TYPE_DIAMOND as gId.
            popupWebView.GetComponent<WebviewPopupController>().Show(
             GlobalDefine.GetApiUrl(CommonConst.GACHA_EMERGENCE_PERCENTAGE_URL + "?tId="
                                    + gachaDataModel.ServerGachaData.gachaTopDiamondInfo.tableId + "&sId="
                                    + gachaDataModel.ServerGachaData.gachaTopDiamondInfo.scheduleId + "&ttId="
                                    + gachaDataModel.ServerGachaData.gachaTopDiamondInfo.timeTableId + "&gId="
                                     + GachaConst.GACHA_TYPE_DIAMOND)
             );
        }
        #endregion

        #region 『ガチャ実行処理』

        /// <summary>
        /// ガチャ実行ボタン押下時のイベント.
        /// </summary>
        /// <param name="reqParam">Request parameter.</param>
        public void OnClickGachaExecButton(GachaExecReq reqParam)
        {
            // Taps are ignored while a request is in flight, so a double tap can't send two
            // executions.
            if (isExec) return;

            // The schedule id is filled in before the request is sent.
            setScheduleId(reqParam);
            execProcess(reqParam);
        }

        private void setScheduleId(GachaExecReq reqParam)
        {
            // Special, diamond and medal take the schedule id from the loaded server data; ticket
            // and any other type keep whatever scheduleId the caller set.
            if (reqParam.gachaType == GachaConst.GACHA_TYPE_SPECIAL)
            {
                reqParam.scheduleId = gachaDataModel.ServerGachaData.gachaTopSpecialInfo.scheduleId;
            }
            else if (reqParam.gachaType == GachaConst.GACHA_TYPE_DIAMOND)
            {
                reqParam.scheduleId = gachaDataModel.ServerGachaData.gachaTopDiamondInfo.scheduleId;
            }
            else if (reqParam.gachaType == GachaConst.GACHA_TYPE_MEDAL)
            {
                reqParam.scheduleId = gachaDataModel.ServerGachaData.gachaMedalInfo.scheduleId;
            }
        }

        /// <summary>
        /// ガチャ実行処理
        /// </summary>
        /// <param name="reqParam">Request parameter.</param> 
        private void execProcess(GachaExecReq reqParam)
        {
            // ガチャ実行フラグ：ON
            isExec = true;

            GachaService.execGachaRequest(reqParam, (GachaExecRes GachaExecResData) =>
            {

                // ガチャ実行結果の取得
                if (GachaExecResData.isResult == true)
                {
                    // The confirmation popup is closed in both outcomes before the next screen or
                    // error appears.
                    popupClose(reqParam);

                    // ガチャ実行後、ガチャアニメーションを再生させる。
                    switchAnimationPage(GachaExecResData);
                }
                else
                {
                    popupClose(reqParam);
                    PopupErrorButton.ErrorPopupOpen("ガチャ実行エラーが起きました。通信のよいところで再度実行ください。", "ガチャ実行エラー", PopupError.EnumButtonPatern.OK);
                    // Cleared only on failure so the user can retry; after success the flag stays
                    // set while the page switches to the animation.
                    isExec = false;
                }
            });
        }
        private void popupClose(GachaExecReq reqParam)
        {
            // Closes the confirmation popup that started this request: any slot type other than
            // single closes the multiple popup, and a gacha type outside these four closes
            // nothing.
            switch (reqParam.gachaType)
            {
                case GachaConst.GACHA_TYPE_SPECIAL:
                    if (reqParam.slotType == GachaConst.SINGLE_SLOT_TYPE)
                    {
                        Popup.SpecialSingleConfirmation.GetComponent<PopupInner>().ClosePopup();
                    }
                    else
                    {
                        Popup.SpecialMultipleConfirmation.GetComponent<PopupInner>().ClosePopup();
                    }

                    break;
                case GachaConst.GACHA_TYPE_DIAMOND:

                    if (reqParam.slotType == GachaConst.SINGLE_SLOT_TYPE)
                    {
                        Popup.DiamondSingleConfirmation.GetComponent<PopupInner>().ClosePopup();
                    }
                    else
                    {
                        Popup.DiamondMultipleConfirmation.GetComponent<PopupInner>().ClosePopup();
                    }

                    break;
                case GachaConst.GACHA_TYPE_MEDAL:

                    if (reqParam.slotType == GachaConst.SINGLE_SLOT_TYPE)
                    {
                        Popup.MedalSingleConfirmation.GetComponent<PopupInner>().ClosePopup();
                    }
                    else
                    {
                        Popup.MedalMultipleConfirmation.GetComponent<PopupInner>().ClosePopup();
                    }
                    break;

                case GachaConst.GACHA_TYPE_TICKET:
                    if (reqParam.slotType == GachaConst.SINGLE_SLOT_TYPE)
                    {
                        Popup.TicketSingleConfirmation.GetComponent<PopupInner>().ClosePopup();
                    }
                    else
                    {
                        Popup.TicketMultipleConfirmation.GetComponent<PopupInner>().ClosePopup();
                    }
                    break;
            }
        }

        /// <summary>
        /// アニメーションページへの切り替え
        /// </summary>
        private void switchAnimationPage(GachaExecRes resData)
        {
            // The animation page receives the execution response as its only parameter.
            object[] args = { resData };

            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(
                CommonConst.GENERAL_PAGE_PATH + "UnitGacha/UnitGachaAnimeScene",
                "GachaAnimePage",
                args,
                LoadingWindow.LoadEffectType.FullScreenLoading);
        }
        #endregion
        #region 『その他』
        private void StartFotterTween()
        {
            var script = footer.GetComponent<FooterController>();
            script.ToggleFotterResetBegin();
            script.ToggleFooter(true);
        }

        //footer上にあるダイアの項目を押した際の遷移
        public void SwitchPurchasePage()
        {
            soundDecide();
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(
                CommonConst.GENERAL_PAGE_PATH + "DiamondBuyScene",
                "PurchasePage",
                null,
                LoadingWindow.LoadEffectType.FullScreenLoading);
        }

        private void soundDecide()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);
        }
        #endregion
        #region 『イベント追加』
        public void onClickTabSound(Toggle toggle)
        {
            // Plays the select sound only when the toggle turns on, not when it turns off.
            if (toggle.isOn)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
            }
        }

        /// <summary>
        /// マイページへ戻る
        /// </summary>
        public override void BackPage()
        {
            // Back presses are handled in priority order: an open app error popup blocks
            // everything, then an open unit detail is closed, then the latest active popup, and
            // only with none of these does the page return to MyPage.
            if (FindObjectsOfType<AppErrorPopupController>().Length > 0)
            {
                return;
            }

            PopupUnitDetail popupUnitDetail = (PopupUnitDetail)FindObjectOfType(typeof(PopupUnitDetail));
            if (popupUnitDetail != null && popupUnitDetail.isOpen)
            {
                popupUnitDetail.CloseTweenScale();
                popupUnitDetail.SetActiveUnitBackEffCover(false);
                return;
            }

            // Scans from the end of objListViewingPopup, so the most recently listed active popup
            // closes first and only one closes per press; with [A active, B inactive], A is
            // closed.
            for (int i = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup.Count; i > 0; i--)
            {
                if (RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().isActiveAndEnabled)
                {
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
                    return;
                }
            }

            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);

            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(
                CommonConst.GENERAL_PAGE_PATH + 
                "MyPageScene", 
                "MyPage",
                null,
                LoadingWindow.LoadEffectType.FullScreenLoading
                );
        }
        #endregion

        #region 『構造体定義』
        /// <summary>
        /// タブ表示制御関連
        /// </summary>
        [Serializable]
        public class TabsContents
        {
            /// <summary>
            /// ChangeTab and setTabDisplay use each tab's toggleButton and objContents, and
            /// objContents needs a ScrollRect component.
            /// </summary>
            public TabDiamondContents Diamond = null;
            public TabTicketContents Ticket = null;
            public TabMedalContents Medal = null;

            [Serializable]
            public class TabDiamondContents
            {
                public Toggle toggleButton = null;
                public GameObject objGrid = null;
                public GameObject objContents = null;
            }
            [Serializable]
            public class TabTicketContents
            {
                public Toggle toggleButton = null;
                public GameObject objGrid = null;
                public GameObject objContents = null;
            }
            [Serializable]
            public class TabMedalContents
            {
                public Toggle toggleButton = null;
                public GameObject objGrid = null;
                public GameObject objContents = null;
            }
        }
        #endregion

        #region 『構造体定義』
        /// <summary>
        /// ポップアップ表示制御関連
        /// </summary>
        [Serializable]
        public class PopupContents
        {
            /// <summary>
            /// Each of the eight confirmation objects needs its popup view component for the
            /// OpenPopUp methods and a PopupInner for popupClose.
            /// </summary>
            public GameObject SpecialSingleConfirmation = null;
            public GameObject SpecialMultipleConfirmation = null;

            public GameObject DiamondSingleConfirmation = null;
            public GameObject DiamondMultipleConfirmation = null;

            public GameObject TicketSingleConfirmation = null;
            public GameObject TicketMultipleConfirmation = null;

            public GameObject MedalSingleConfirmation = null;
            public GameObject MedalMultipleConfirmation = null;

            public GameObject DiamondPurchaseConfirmation = null;
        }
        #endregion

    }
}
