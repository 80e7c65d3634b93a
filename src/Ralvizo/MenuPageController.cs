/*
 * Runs the menu page. Each Show plays the main BGM, shows the achievements button, registers this
 * page's popup parent with PopupManager, wires the page-switch buttons on the first visit only,
 * and replays a staggered scale-in over the listed objects. The buttons open web pages in a shared
 * webview popup, with the terms URL chosen per platform. The achievements button first
 * authenticates with the social platform when needed. BackPage does nothing while an error popup
 * exists, otherwise closes the topmost active popup, and if none is open returns to the my page
 * scene.
 */
using Lorroren.Common;
using static Ralvizo.Sound;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using uTools;

namespace Ralvizo
{
    public class MenuPageController : PageRoot
    {
        /// <summary>
        /// Handed to PopupManager on every Show as the parent for stacked popups.
        /// </summary>
        [SerializeField]
        private GameObject popupInner;                      //!< 複数のポップアップを重ねた際の一元管理を行うための親

        [SerializeField]
        private GameObject popupWebView;                    //!< webViewのポップアップが配置されているオブジェクト

        [SerializeField]
        private ButtonGroup buttonGroup;                    //!< ページ切り替えを行うボタングループ

        /// <summary>
        /// 実績ボタン
        /// </summary>
        [SerializeField]
        public GameObject achievementButton;

        [FloatLabel("初期遅延時間")]
        public float fListFirstScaleDelay;                  //!< 拡縮の初期開始の遅延時間

        [FloatLabel("遅延時間")]
        public float fListScaleDelay;                       //!< 拡縮の遅延時間

        [FloatLabel("時間")]
        public float fListScaleDuration;                    //!< 拡縮時間

        #region serializable class

        [System.Serializable]
        private class ButtonGroup
        {
            [System.Serializable]
            public class SwitchButtonGroup
            {
                [SerializeField]
                public Button btnObj;                       //!< 各々のページ切り替えボタンのゲームオブジェクト

                [SerializeField]
                public string sceneName;                    //!< 切り替えるシーンの名前

                [SerializeField]
                public string pageName;                     //!< 切り替えるページ名

                [SerializeField]
                public string[] parameters;                 //!< ページ切り替え時のパラメータ
            }

            [SerializeField]
            public SwitchButtonGroup[] switchBtnGroup;      //!< 各々のページ切り替えボタン
        }

        #endregion

        /// <summary>
        /// Objects carrying a uTweenScale, in display order; inactive ones are skipped when delays
        /// are assigned.
        /// </summary>
        [SerializeField]
        private List<GameObject> tweenScale = new List<GameObject>();

        /// <summary>
        /// Show can run many times on this component, and without this flag each visit would add
        /// another listener, so one click would switch pages once per listener.
        /// </summary>
        private bool isBtnEventAdded;                       //!< ページ切り替えのイベント追加済みか

        /// <summary>
        /// ページが開かれた時
        /// </summary>
        /// <param name="parameters"></param>
        public override void Show(object[] parameters)
        {
            // BGM
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Bgm_Main);

            base.Show(parameters);

            // 実績ボタン表示
            this.achievementButton.SetActive(true);

            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(popupInner);
            // Show runs each time the page opens; listeners are added only on the first visit.
            addBtnEvent();
            startAnim();
        }

        /// <summary>
        /// ボタンにページ切り替えのイベントを追加
        /// </summary>
        private void addBtnEvent()
        {
            if (isBtnEventAdded)
            {
                return;
            }
            isBtnEventAdded = true;

            // Each lambda captures its own entry, passing that button's scene, page and parameter
            // array.
            this.buttonGroup.switchBtnGroup.ToList().ForEach(btnInfo => btnInfo.btnObj.onClick.AddListener(() =>
            {
                switchPage(btnInfo.sceneName, btnInfo.pageName, btnInfo.parameters);
            }));
        }

        /// <summary>
        /// ボタンを押した時のボタンの切り替え
        /// </summary>
        /// <param name="sceneName"></param>切り替えるシーンの名前
        /// <param name="pageName"></param>切り替えるページ名
        /// <param name="parameters"></param>ページ切り替え時のパラメータ
        private void switchPage(string sceneName, string pageName, string[] parameters)
        {
            // A null or empty scene name switches pages within the current scene and still
            // forwards the parameters.
            if (string.IsNullOrEmpty(sceneName))
            {
                SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(pageName, parameters);

                return;
            }

            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(sceneName, pageName, parameters);
        }

        #region ボタン系

        /// <summary>
        /// ボタンを押下した際の物
        /// </summary>
        public void OnClickSound()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Main.Se_Ui_Decide);
        }

        /// <summary>
        /// ボタンを押すとwebViewのポップアップが開く「ヘルプページ」
        /// </summary>
        public void OnClickHelpShowWebView()
        {
            popupWebView.GetComponent<WebviewPopupController>().Show(GlobalDefine.GetWebUrl(CommonConst.HELP_URL));
        }

        /// <summary>
        /// ボタンを押すとwebViewのポップアップが開く「お問い合わせ」
        /// </summary>
        public void OnClickContactUsShowWebView()
        {
            // The user id is appended as a query parameter before GetWebUrl builds the final
            // address.
            popupWebView.GetComponent<WebviewPopupController>().Show(GlobalDefine.GetWebUrl(CommonConst.CONTACT_US_URL + "?userId=" + AppUtilty.UserId));
        }

        /// <summary>
        /// ボタンを押すとwebViewのポップアップが開く「クレジット」
        /// </summary>
        public void OnClickCreditShowWebView()
        {
            popupWebView.GetComponent<WebviewPopupController>().Show(GlobalDefine.GetWebUrl(CommonConst.CREDIT_URL));
        }

        /// <summary>
        /// ボタンを押すとwebViewのポップアップが開く「規約」
        /// </summary>
        public void OnClickTermsShowWebView()
        {
            // プラットフォーム毎に表示するURLを変更
            // Androidの場合
            if (Application.platform == RuntimePlatform.Android)
            {
                // Android, iPhone and every other platform, including the editor, each get their
                // own terms URL.
                popupWebView.GetComponent<WebviewPopupController>().Show(GlobalDefine.GetWebUrl(CommonConst.LEGAL_TERMS_ANDROID_URL));
            }
            else
                // iOSの場合
                if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                popupWebView.GetComponent<WebviewPopupController>().Show(GlobalDefine.GetWebUrl(CommonConst.LEGAL_TERMS_IOS_URL));
            }
            // それ以外の場合
            else
            {
                popupWebView.GetComponent<WebviewPopupController>().Show(GlobalDefine.GetWebUrl(CommonConst.LEGAL_TERMS_URL));
            }
        }

        /// <summary>ボタンを押すとwebViewのポップアップが開く「プライバシーポリシー」
        /// </summary>
        public void OnClickPrivacyPolicyShowWebView()
        {
            popupWebView.GetComponent<WebviewPopupController>().Show(GlobalDefine.GetWebUrl(CommonConst.LEGAL_APP_PRIVACY_POLICY_URL));
        }

        /// <summary>
        /// ボタンを押すとwebViewのポップアップが開く「ライセンス」
        /// </summary>
        public void OnClickLicenseShowWebView()
        {
            popupWebView.GetComponent<WebviewPopupController>().Show(GlobalDefine.GetWebUrl(CommonConst.LICENSE_URL));
        }

        /// <summary>
        /// 実績ボタンを押下した際の物
        /// </summary>
        public void OnClickAchievement()
        {

            // When the user is not signed in, the refresh and display happen inside the
            // authentication callback, and a failed sign-in simply returns.
            if (!Social.localUser.authenticated)
            {
                SocialUtility.Instance.UserMustAuthenticate(res =>
                {
                    if (!res)
                    {
                        return;
                    }
                    AchievementLogic.AchievementAll();
                    ShowAChievements();
                });

                return;
            }

            // 最新状態に更新してから実績画面を表示
            AchievementLogic.AchievementAll();

            ShowAChievements();
        }

        /// <summary>
        /// 実績を表示
        /// </summary>
        void ShowAChievements()
        {
            SocialUtility.Instance.ShowAchievements();
        }

        #endregion

        /// <summary>
        /// それぞれのuTweenScaleを設定する
        /// </summary>
        /// <returns></returns>
        private IEnumerator setAnim()
        {
            // Counts only active objects, so hidden entries leave no gaps in the stagger.
            var iCount = 0;

            foreach (var data in tweenScale)
            {
                if (!data.activeInHierarchy)
                {
                    continue;
                }

                // The delay for the nth active object (counting from 0) is fListFirstScaleDelay +
                // n * fListScaleDelay. For example, a first delay of 0.2 and a step of 0.05 give
                // 0.2, 0.25, 0.3. The n = 0 branch yields the same value as the formula.
                if (iCount == 0)
                {
                    data.GetComponent<uTweenScale>().delay = fListFirstScaleDelay;
                }
                else
                {
                    //指定オブジェクトのtweenScaleを遅延再生
                    data.GetComponent<uTweenScale>().delay = (fListScaleDelay * iCount) + fListFirstScaleDelay;
                }

                data.GetComponent<uTweenScale>().duration = fListScaleDuration;
                data.GetComponent<uTweenScale>().animationCurve = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.animCurveListScale;
                // Snaps each object to the tween's from scale so the animation replays from its
                // start rather than from where it ended last time.
                data.GetComponent<uTweenScale>().transform.localScale = data.GetComponent<uTweenScale>().from;

                iCount++;
            }

            yield return null;
        }

        /// <summary>
        /// スタートでやるAnimation
        /// </summary>
        private void startAnim()
        {
            // StartCoroutine runs setAnim up to its first yield before returning, so all delays
            // and scales are set before the Play loop below.
            StartCoroutine(setAnim());

            tweenScale.ForEach(data =>
            {
                // Plays every listed object, including inactive ones, which keep whatever delay
                // they had before.
                data.GetComponent<uTweenScale>().Play(PlayDirection.Forward);
            });
        }

        #region override method

        /// <summary>
        /// 戻る
        /// </summary>
        public override void BackPage()
        {
            // 通信エラーが発生している時は即終了
            if (FindObjectsOfType<AppErrorPopupController>().Length > 0)
            {
                return;
            }

            // Walks the viewing popups from the end of the list backward and closes only the first
            // active one found. For example, with [A active, B inactive], A is closed and the
            // method returns.
            for (int iNum = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup.Count; iNum > 0; iNum--)
            {
                if (RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[iNum - 1].GetComponent<PopupInner>().isActiveAndEnabled)
                {
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[iNum - 1].GetComponent<PopupInner>().ClosePopup();

                    return;
                }
            }
            // Reached only when no popup was closed.
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Main.Se_Ui_Decide);

            // マイページへ遷移
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "MyPageScene", "MyPage");
        }

        #endregion
    }
}
