/*
 * Runs the purchase page: on each show it checks the app's beta status, clears and rebuilds the
 * purchase list, and prompts for or enforces age-based purchase limits. It registers with
 * PurchaseManager as an IPurchaseEventListener, so payment start, payment finish and coin delivery
 * arrive here as callbacks and drive the popups. The time of the most recent payment start is kept
 * in PlayerPrefs through LastPurchaseTime; purchaseAgeOpenPopUp compares it with the start of the
 * current month and with the server's age category to choose a popup. The public Open, Answer and
 * Close methods serve as UI button handlers and go through the shared PopupManager instance.
 */
using Lorroren.Purchase;
using Lorroren.Common;
using UnityEngine;
using System;
using Lorroren.Purchase.Server;
using Lorroren.Http;
using Lorroren.Localize;


namespace Ralvizo
{
    /// <summary>
    /// Page root for the purchase screen and the listener for purchase events; it stays registered
    /// with PurchaseManager from each initialize call until OnDestroy.
    /// </summary>
    public class PurchaseController : PageRoot, IPurchaseEventListener
    {
        // 年齢制限種別 : 15歳未満
        const int AGE_MST_UNDER_FIFTEEN = 1;
        // 年齢制限種別 : 16～19歳
        const int AGE_MST_BETWEEN_1619 = 2;
        // 年齢制限種別 : 20歳以上
        const int AGE_MST_OVER_20 = 3;

        /// <summary>
        /// PlayerPrefs key under which LastPurchaseTime is stored as a string.
        /// </summary>
        const string LastPurchaseTimeKey = "226bf856-3770-41d0-8d05-d6cb282c2467";


        /// <summary>
        /// 購入ログが表示される Popup の内部構造.
        /// </summary>
        public GameObject PupupInner;

        /// <summary>
        /// Purchase list whose children listResetData destroys and whose Initialize CreateList
        /// calls.
        /// </summary>
        public PurchaseList PurchaseList;

        /// <summary>
        /// 購入ログデータなし
        /// </summary>
        public GameObject ObjNoDataTitle;

        /// <summary>
        /// エラー画面
        /// </summary>
        public PopupButton PopupErrorButton;

        // ポップアップ
        public PopUpContets Popup;

        // 初期化フラグ
        private bool isInit = false;

        /// <summary>
        /// Object that holds the WebviewPopupController used by the two legal-notice buttons.
        /// </summary>
        [SerializeField]
        private GameObject popupWebView = null;

        // CBT
        [SerializeField]
        private GameObject objCBTMask = null;

        /// <summary>
        /// Shown only when the beta check reports the open status, and hidden otherwise.
        /// </summary>
        [SerializeField]
        private GameObject purchaseHistoryButton = null;

        /// <summary>
        /// Serializable so the popup content objects can be assigned in the inspector; each field
        /// is handed to PopupManager.MakePopup or closed through its PopupInner.
        /// </summary>
        [Serializable]
        public class PopUpContets
        {
            public GameObject AgeAuthentication;
            public GameObject Minor;
            public GameObject UnderFifteen;
            public GameObject Between1619;
            public GameObject UpperLimit;
            public GameObject CoinFinished;
        }


        /// <summary>
        /// Persistent time of the last payment start, used by the age-limit checks.
        /// </summary>
        public static DateTime LastPurchaseTime
        {
            get
            {
                // When nothing has been stored, the default is 1900-01-01, which is earlier than
                // any month start, so the first visit falls through to the age authentication
                // popup; the value is written and read with the default culture format.
                return DateTime.Parse(PlayerPrefs.GetString(LastPurchaseTimeKey, new System.DateTime(1900, 1, 1).ToString()));
            }
            set
            {
                // Called from OnPaymentStarted, so a payment that is later cancelled or fails
                // still updates this time.
                PlayerPrefs.SetString(LastPurchaseTimeKey, value.ToString());
            }
        }

        /// <summary>
        /// Unregisters here so PurchaseManager stops calling back into a destroyed page.
        /// </summary>
        private void OnDestroy()
        {
            PurchaseManager.RemovePurchaseEventListener(this);
        }

        /// <summary>
        /// The beta check starts first and acts in its own callback; the list is then cleared, the
        /// popup host is set, and list creation runs only when initialize reports success.
        /// </summary>
        public override void Show(object[] parameters = null)
        {
            base.Show();

            // CBT中のチェック
            isCBT();

            // リストのデータを削除
            listResetData();

            // PopupManager に Popup の内部構造を設定する.
            PopupManager.Instance.SetObjInner(PupupInner);

            //初期化
            isInit = this.initialize();

            //初期化エラー時は抜けます
            if (!isInit)
            {
                // The loading indicator is not switched on when initialization did not report
                // success.
                return;
            }

            // Turns on the shared loading indicator before the list is built.
            PopupManager.Instance.SetActiveLoading(true);

            // 購入リスト生成
            this.CreateList();
        }

        /// <summary>
        /// Registers for purchase events, then starts PurchaseManager initialization and returns
        /// the success flag that the callback captures.
        /// </summary>
        private bool initialize()
        {
            // 購入処理の完了を受け取れるように登録
            PurchaseManager.AddPurchaseEventListener(this);

            var isSucceeded = false;

            // The callback sets the no-data title from the result: hidden on success and shown on
            // failure.
            PurchaseManager.Initialize(result =>
            {
                if (result.succeeded)
                {
                    ObjNoDataTitle.SetActive(false);
                }
                else
                {
                    ObjNoDataTitle.SetActive(true);
                }
                isSucceeded = result.succeeded;
            });

            // isSucceeded starts as false, so unless the callback has already run by this point,
            // false is returned and Show stops before building the list.
            return isSucceeded;
        }

        /// <summary>
        /// ポップアップ.
        /// </summary>
        private void purchaseAgeOpenPopUp()
        {
            // One current time is taken for the month comparison; the day gaps below read
            // AppUtilty.Now again when the status arrives.
            var nowTime = AppUtilty.Now;
            Debug.Log(nowTime);

            // 今月すでに購入している
            if (LastPurchaseTime >= this.BeginOfMonth(nowTime))
            {
                // Example: now is March 20 and the last purchase was March 3, so the stored time
                // is on or after March 1; with category 1 the 17-day gap exceeds 15 days, so the
                // under-fifteen popup opens, and with category 2 the gap exceeds 1 day, so the
                // 16–19 popup opens.
                PurchaseAgeLimitationManager.GetStatus(status =>
                {
                    // Category 3 (20 and over), or any other id, opens no popup.
                    if (status.PurchaseAgeLimitationMstId == AGE_MST_UNDER_FIFTEEN)
                    {
                        if (AppUtilty.Now - LastPurchaseTime > TimeSpan.FromDays(15))
                        {
                            this.OpenPopUpUnderFifteen();
                        }
                    }
                    else if( status.PurchaseAgeLimitationMstId == AGE_MST_BETWEEN_1619)
                    {
                        if (AppUtilty.Now - LastPurchaseTime > TimeSpan.FromDays(1))
                        {
                            this.OpenPopUpBetween1619();
                        }
                    }
                });
            }
            else
            {
                // No purchase so far this month, including the 1900 default, asks for the age
                // category again.
                this.OpenPopUpAgeAuthentication();
            }
        }

        /// <summary>
        /// Returns midnight on day 1 of dt's month; the time of day is dropped, and DateTimeKind
        /// takes its default.
        /// </summary>
        public DateTime BeginOfMonth( DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, 1);
        }

        /// <summary>
        /// 購入リスト生成.
        /// </summary>
        private void CreateList()
        {
            //購入リストの初期化
            this.PurchaseList.Initialize();
        }

        /// <summary>
        /// リストから子のオブジェクトの削除.
        /// </summary>
        private void listResetData()
        {
            // Unity's Destroy takes effect only at the end of the frame, so childCount stays the
            // same during this loop and every child is visited.
            for (int i = 0; i < PurchaseList.transform.childCount; i++)
            {
                GameObject.Destroy(PurchaseList.transform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// ボタンからページ遷移
        /// deststr:遷移先ページ名を入れます
        /// </summary>
        public void ChangePage(string strPage)
        {
            // Plays the select sound, then switches to the page named by strPage.
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);

            PageSwitcher.Instance.SwitchPage(strPage);
        }

        /// <summary>
        /// 年齢認証 : 未認証 : 購入を行おうとしたとき
        /// </summary>
        public void OpenPopUpAgeAuthentication()
        {
            // Only this age popup shows a title bar; the result popups below pass null with
            // EnumTitle.Off.
            PopupManager.Instance.MakePopup("年齢確認", this.Popup.AgeAuthentication, PopupManager.EnumTitle.On);
        }

        /// <summary>
        /// 年齢認証 : 未成年 : 購入しようとしたとき
        /// </summary>
        public void OpenPopUpMinor()
        {
            PopupManager.Instance.MakePopup(null, this.Popup.Minor, PopupManager.EnumTitle.Off);
        }

        /// <summary>
        /// 年齢認証 : 15歳未満
        /// </summary>
        public void OpenPopUpUnderFifteen()
        {
            PopupManager.Instance.MakePopup(null, this.Popup.UnderFifteen, PopupManager.EnumTitle.Off);
        }

        /// <summary>
        /// 年齢認証 : 16〜19歳
        /// </summary>
        public void OpenPopUpBetween1619()
        {
            PopupManager.Instance.MakePopup(null, this.Popup.Between1619, PopupManager.EnumTitle.Off);
        }

        /// <summary>
        /// 年齢認証 : 成人(20歳以上)
        /// </summary>
        public void OpenPopUpUpperLimit()
        {
            PopupManager.Instance.MakePopup(null, this.Popup.UpperLimit, PopupManager.EnumTitle.Off);
        }

        /// <summary>
        /// Closes the upper-limit popup, then the age authentication popup when that one has a
        /// popupFrame.
        /// </summary>
        public void ClosePopUpUpperLimit()
        {
            this.Popup.UpperLimit.GetComponent<PopupInner>().ClosePopup();
            var p = this.Popup.AgeAuthentication.GetComponent<PopupInner>();
            // popupFrame is checked so that the authentication popup is closed only when it has a
            // frame.
            if (p.popupFrame != null)
            {
                p.ClosePopup();
            }
        }

        /// <summary>
        /// 年齢認証 : 未認証 : 購入を行おうとしたときのポップアップで「15歳未満」を選んだとき
        /// </summary>
        public void AnswerUnderFifteen()
        {
            // Sends category 1 to the server; on success the under-fifteen notice and the
            // authentication popup are closed, and on failure a communication error popup is shown
            // and the error is logged.
            PurchaseAgeLimitationManager.Answer(AGE_MST_UNDER_FIFTEEN, () =>
                {
                    this.Popup.UnderFifteen.GetComponent<PopupInner>().ClosePopup();
                    var p = this.Popup.AgeAuthentication.GetComponent<PopupInner>();
                    if (p.popupFrame != null)
                    {
                        p.ClosePopup();
                    }
                }, (err) =>
                {
                    // The same localized title and message are used for every communication error
                    // on this page.
                    var titleTxt = T.Get().GetString("通信エラー");
                    var buttonTxt = T.Get().GetString("データの取得に失敗しました。通信環境のよい所で再度お試しください。");
                    this.PopupErrorButton.ErrorPopupOpen(buttonTxt, titleTxt, PopupError.EnumButtonPatern.OK, null, null);
                    Debug.LogError(err);
                }
            );
        }

        /// <summary>
        /// 年齢認証 : 未認証 : 購入を行おうとしたときのポップアップで「16～19歳」を選んだとき
        /// </summary>
        public void AnswerBetween1619()
        {
            // Sends category 2; on success the 16–19 notice is closed along with the
            // authentication popup.
            PurchaseAgeLimitationManager.Answer(AGE_MST_BETWEEN_1619, () =>
                {
                    this.Popup.Between1619.GetComponent<PopupInner>().ClosePopup();
                    var p = this.Popup.AgeAuthentication.GetComponent<PopupInner>();
                    if (p.popupFrame != null)
                    {
                        p.ClosePopup();
                    }
                }, (err) =>
                {
                    var titleTxt = T.Get().GetString("通信エラー");
                    var buttonTxt = T.Get().GetString("データの取得に失敗しました。通信環境のよい所で再度お試しください。");
                    this.PopupErrorButton.ErrorPopupOpen(buttonTxt, titleTxt, PopupError.EnumButtonPatern.OK, null, null);
                    Debug.LogError(err);
                }
            );
        }

        /// <summary>
        /// 年齢認証 : 未認証 : 購入を行おうとしたときのポップアップで「20歳以上」を選んだとき
        /// </summary>
        public void AnswerOver20()
        {
            // Sends category 3; only the authentication popup is closed here, because no limit
            // notice is shown for adults.
            PurchaseAgeLimitationManager.Answer(AGE_MST_OVER_20, () =>
                {
                    var p = this.Popup.AgeAuthentication.GetComponent<PopupInner>();
                    if (p.popupFrame != null)
                    {
                        p.ClosePopup();
                    }
                }, (err) =>
                {
                    var titleTxt = T.Get().GetString("通信エラー");
                    var buttonTxt = T.Get().GetString("データの取得に失敗しました。通信環境のよい所で再度お試しください。");
                    this.PopupErrorButton.ErrorPopupOpen(buttonTxt, titleTxt, PopupError.EnumButtonPatern.OK, null, null);
                    Debug.LogError(err);
                }
            );
        }

        /// <summary>
        /// 戻るボタン
        /// </summary>
        public override void BackPage()
        {
            // AppErrorPopupの場合は何もしない
            if (AppErrorPopupController.FindObjectsOfType<AppErrorPopupController>().Length > 0)
            {
                return;
            }
            // Walks the viewed-popup list from newest to oldest and closes every active one before
            // leaving the page.
            for (int i = PopupManager.Instance.objListViewingPopup.Count; i > 0; i--)
            {
                if (PopupManager.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().isActiveAndEnabled)
                {
                    PopupManager.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
                }
            }
            // Leaving is blocked only by an open app error popup; open regular popups are closed
            // first, not treated as a reason to stay.
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Decide);
            PageSwitcher.Instance.BackPage();
            return;
        }

        /// <summary>
        /// 特定商取引法に基づく表示を手動で開く
        /// </summary>
        public void OnClickTradingShowWebView()
        {
            // Opens the trading notice URL, which GlobalDefine builds from the constant, inside
            // the shared webview popup.
            this.popupWebView.GetComponent<WebviewPopupController>().Show(GlobalDefine.GetWebUrl(CommonConst.LEGAL_TRADING_URL));
        }
        /// <summary>
        /// 資金決済法に基づく表示を手動で開く
        /// </summary>
        public void OnClickPaymentShowWebView()
        {
            this.popupWebView.GetComponent<WebviewPopupController>().Show(GlobalDefine.GetWebUrl(CommonConst.LEGAL_PAYMENT_URL));
        }

        /// <summary>
        /// IPurchaseEventListener
        /// 購入開始時に呼ばれます
        /// </summary>
        public void OnPaymentStarted(string productId)
        {
            // 最終購入日を保存.
            PurchaseController.LastPurchaseTime = AppUtilty.Now;
        }

        /// <summary>
        /// IPurchaseEventListener
        /// 購入終了時に呼ばれます
        /// </summary>
        public void OnPaymentFinished(PaymentResult payment)
        {
            // A retried payment is passed straight on for coin delivery, without the status switch
            // or any popup.
            if (payment.isRetry)
            {
                // 常に成功
                PurchaseManager.StartProvidingCoin(payment);
                return;
            }

            string titleTxt;
            // The first argument to ErrorPopupOpen is the message body, and the second is the
            // title.
            string buttonTxt = null;

            // Finished starts coin delivery, which ends in OnProvideCoinFinished; the other three
            // statuses only show an OK popup; any other status does nothing.
            switch (payment.status)
            {
            case PaymentStatus.Finished:
                PurchaseManager.StartProvidingCoin(payment);
                break;
            case PaymentStatus.Error:
                titleTxt = T.Get().GetString("通信エラー");
                buttonTxt = T.Get().GetString("データの取得に失敗しました。通信環境のよい所で再度お試しください。");
                PopupErrorButton.ErrorPopupOpen(buttonTxt, titleTxt, PopupError.EnumButtonPatern.OK);
                Debug.LogError(payment.error);
                break;
            case PaymentStatus.Cancelled:
                titleTxt = T.Get().GetString("購入キャンセル");
                buttonTxt = T.Get().GetString("購入をキャンセルしました。");
                PopupErrorButton.ErrorPopupOpen(buttonTxt, titleTxt, PopupError.EnumButtonPatern.OK);
                Debug.LogError(payment.error);
                break;
            // Deferred shows a notice that a guardian's permission is needed and logs nothing.
            case PaymentStatus.Deferred:
                titleTxt = T.Get().GetString("年齢確認");
                buttonTxt = T.Get().GetString("購入には保御者（ほごしゃ）の方からのおゆるしが必要です。");
                PopupErrorButton.ErrorPopupOpen(buttonTxt, titleTxt, PopupError.EnumButtonPatern.OK);
                break;
            }
        }

        /// <summary>
        /// IPurchaseEventListener
        /// ジェム付与終了時に呼ばれます
        /// </summary>
        public void OnProvideCoinFinished(PurchaseResult result)
        {
            // Only the Purchased result shows the completion popup; any other status is ignored
            // without feedback.
            if (result.status == PurchaseResultStatus.Purchased)
            {
                PopupManager.Instance.MakePopup(null, this.Popup.CoinFinished, PopupManager.EnumTitle.Off);
                // Reloads header data from the server so the shown coin balance includes the
                // delivered coins.
                HeaderManager.Instance.SetHeaderDataFromServer();
            }
        }

        /// <summary>
        /// CBT中のチェック
        /// </summary>
        private void isCBT()
        {
            // Fetches the app version record; the age checks run only when its betaFlag equals
            // APP_STATUS_OPEN, and null is passed as the error callback.
            AppVersionService.GetAppVersionMst((AppVersionMstRes) =>
            {
                // Open status: the age-limit popup check runs and the purchase history button is
                // shown.
                if (CommonConst.APP_STATUS_OPEN == AppVersionMstRes.appVersionMstRecord.betaFlag)
                {
                    this.purchaseAgeOpenPopUp();
                    this.purchaseHistoryButton.SetActive(true);
                }
                else
                {
                    // Any other status covers the page with the beta mask and hides the history
                    // button.
                    this.objCBTMask.SetActive(true);
                    this.purchaseHistoryButton.SetActive(false);
                }
            }, null);
        }
    }
}
