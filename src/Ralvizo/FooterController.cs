/*
 * Runs the footer tab bar. On Start it wires each configured tab button to play a decide sound and
 * switch pages, and asks the unit service whether a merge campaign is running so a badge can be
 * shown or hidden. It then slides the footer up with a position tween. Page switches go through
 * the PageSwitcher singleton, and the guild tab first does an asynchronous join-status lookup.
 * isUp records the last requested direction, so ToggleFooter plays the tween only when the state
 * actually changes, and ToggleFotterResetBegin rewinds the tween and clears that flag together.
 */
namespace Ralvizo
{
    using Lorroren.Common;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Events;
    using uTools;

    public class FooterController : MonoBehaviour
    {
        /// <summary>
        /// Starts false, so the ToggleFooter(true) call in Start always plays the forward tween.
        /// </summary>
        bool isUp;                                          //!< 現在上がっているかのフラグ

        [SerializeField]
        private uTweenPosition tweenPosition;               //!< 移動のアニメーション

        [SerializeField]
        private ButtonGroup buttonGroup = null;             //!< タブを切り替えるボタングループ

        [FloatLabel("アニメーション時間")]
        [SerializeField]
        private float fDelay;                               //!< アニメーション開始までの時間

        /// <summary>
        /// The badge object whose active state is set from the campaign lookup result.
        /// </summary>
        [SerializeField]
        private GameObject isMergeCampaignBadge = null;     //!< マージキャンペーン中か

        #region serializable class

        /// <summary>
        /// Serializable so the button table can be filled in the Inspector; each entry pairs one
        /// button with the scene and page it opens.
        /// </summary>
        [System.Serializable]
        private class ButtonGroup
        {
            [System.Serializable]
            public class SwitchButtonGroup
            {
                [SerializeField]
                public Button btnObj;                       //!< ボタンのオブジェクト

                [SerializeField]
                public string sceneName;                    //!< 切り替え先のシーン名

                [SerializeField]
                public string pageName;                     //!< 切り替え先のページ名
            }

            [SerializeField]
            public SwitchButtonGroup[] switchBtnGroup;      //!< 各々のタブ切り替えボタン
        }

        #endregion

        private void Start()
        {
            // Listeners are added here only, and Unity calls Start once per component, so each
            // button gets one listener.
            addBtnEvent();

            // マージキャンペーンバッジの表示
            CheckIsInMergeCampaign();

            // Set before the first Play below so the initial slide-up uses the configured delay.
            tweenPosition.delay = fDelay;
            this.ToggleFooter(true);
        }

        #region Tab Methods

        /// <summary>
        /// ボタンにイベントを追加
        /// </summary>
        private void addBtnEvent()
        {
            // Each lambda captures its own btnInfo, so a click always opens the scene and page of
            // the button that was pressed.
            buttonGroup.switchBtnGroup.ToList().ForEach(btnInfo => btnInfo.btnObj.onClick.AddListener(() =>
            {
                SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);
                switchPage(btnInfo.sceneName, btnInfo.pageName);
            }));
        }

        /// <summary>
        /// ページスイッチャーを使って切り替えを行う
        /// </summary>
        /// <param name="sceneName"></param>シーン名
        /// <param name="pageName"></param>ページ名
        private void switchPage(string sceneName, string pageName)
        {
            // A null or empty scene name means the page lives in the current scene, so only the
            // page name is passed.
            if (string.IsNullOrEmpty(sceneName))
            {
                SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(pageName);
            }
            else if (sceneName == "GeneralPage/GuildScene")
            {
                // For the guild scene the configured pageName is ignored; the page is chosen from
                // the player's join status instead.
                setSwitchGuildPage(sceneName);
            }
            else
            {
                SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(sceneName, pageName);
            }
        }

        /// <summary>
        /// ギルド検索、ギルドチャットでのページ切り替え
        /// </summary>
        /// <param name="sceneName"></param>
        private void setSwitchGuildPage(string sceneName)
        {
            // The switch happens inside the callback when the status response arrives, not before
            // this method returns.
            GuildService.GetGuildJoinStatus((res) =>
            {
                // Only Joined leads to the chat page; every other status leads to the search page.
                if (res.guildJoinStatus == GuildCode.JoinStatus.Joined)
                {
                    SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(sceneName, "GuildChatPage");
                }
                else
                {
                    SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(sceneName, "GuildSearchPage");
                }
            }, null);
        }

        #endregion

        #region Public Method

        /// <summary>
        /// isActiveがtrueならtweenで上に移動します
        /// 現在とisActiveが同じ状態ならアニメーションは起こりません
        /// </summary>
        /// <param name="isActive"></param>trueなら上に、falseなら下に移動する
        public void ToggleFooter(bool isActive)
        {
            // Repeated requests for the current state do nothing; for example, calling
            // ToggleFooter(true) twice plays the forward tween once.
            if (isUp != isActive)
            {
                isUp = isActive;

                if (isActive == true)
                {
                    tweenPosition.Play(uTools.PlayDirection.Forward);

                    return;
                }

                // Reached only when isActive is false and the footer was up; Reverse plays the
                // tween back toward its start, moving the footer down.
                tweenPosition.Play(uTools.PlayDirection.Reverse);
            }
        }

        /// <summary>
        /// フッターの表示状態をリセットする
        /// </summary>
        public void ToggleFotterResetBegin()
        {
            // Resets the tween and clears isUp, so a later ToggleFooter(true) plays the upward tween.
            tweenPosition.ResetBegin();
            isUp = false;
        }

        #endregion

        #region private method

        /// <summary>
        /// マージキャンペーン中かを確認する
        /// </summary>
        private void CheckIsInMergeCampaign()
        {
            UnitService.isMergeCampaign(isMergeCampaignCallBack);
        }

        /// <summary>
        /// マージキャンペーン中かのバッジ表示
        /// </summary>
        /// <param name="res"></param>
        private void isMergeCampaignCallBack(UnitMergeCampaignRes res)
        {
            // Runs when the campaign lookup completes; true shows the badge and false hides it.
            isMergeCampaignBadge.SetActive(res.isInCampaign);
        }

        #endregion
    }

}
