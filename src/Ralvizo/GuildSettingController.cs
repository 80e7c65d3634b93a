/*
 * Drives the guild settings menu. Show collapses the menu buttons listed in tweenScale and turns
 * on the loading icon. Once the base controller reports it is initialized,
 * onInitializedBaseController sets which buttons the player's role and the guild's approval
 * setting allow, updates the join-request badge, hides the loading icon and plays each button's
 * scale-in tween. Each PageChange method plays the select sound and switches page with the current
 * guildModel as the only argument. BackPage closes open popups and returns to the guild chat page.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Lorroren.Common;

namespace Ralvizo
{
    using UnityEngine.UI;

    public class GuildSettingController : BaseGuildController
    {

        public GameObject PopupInner;

        [SerializeField]
        private GameObject memberJoinButton;

        [SerializeField]
        private GameObject subMasterAppointmentButton;

        [SerializeField]
        private GameObject guildMasterChangeButton;

        [SerializeField]
        private GameObject memberExpulsionButton;

        [SerializeField]
        private GameObject guildSettingButton;

        [SerializeField]
        private GameObject badgeIcon;

        [SerializeField]
        private Text badgeText;

        [FloatLabel("初期遅延時間")]
        public float fListFirstScaleDelay;

        [FloatLabel("遅延時間")]
        public float fListScaleDelay;

        [FloatLabel("時間")]
        public float fListScaleDuration;

        // 編集用に表示しておく
        [SerializeField]
        private List<GameObject> tweenScale = new List<GameObject>();

        public override void Show(object[] parameters = null)
        {
            // Runs before base.Show, so buttons left at full scale from an earlier visit are
            // collapsed and can grow in again when startFadeTween runs.
            setHideMenuList();
            base.Show(parameters);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PopupInner);
            SingletonGameObjectComponent<LoadingWindow>.Instance.Show(LoadingWindow.LoadEffectType.LoadingIcon);
        }

        protected override void onInitializedBaseController()
        {
            // For a role other than master or sub-master, initialize calls BackPage, but the
            // badge, loading and tween steps below still run.
            initialize(guildModel);
            setIconBadge(guildModel);
            SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
            startFadeTween();
        }

        /// <summary>
        /// 初期オブジェクト作成
        /// </summary>
        /// <param name="guildModel"></param>
        private void initialize(GuildModel guildModel)
        {
            //メンバー加入
            if (guildModel.MyGuildApproval == GuildCode.ApprovalType.Approval)
            {
                // The member-join button appears only when the guild's approval type is Approval;
                // any other type hides it.
                memberJoinButton.SetActive(true);
            }
            else
            {
                memberJoinButton.SetActive(false);
            }

            // Only a master gets the sub-master appointment and master change buttons. A
            // sub-master keeps the rest of the menu, and any other role is sent back to the chat
            // page through BackPage.
            if (guildModel.MyRole == GuildCode.RoleType.Master)
            {
                subMasterAppointmentButton.SetActive(true);
                guildMasterChangeButton.SetActive(true);
            }
            else if (guildModel.MyRole == GuildCode.RoleType.SubMaster)
            {
                subMasterAppointmentButton.SetActive(false);
                guildMasterChangeButton.SetActive(false);
            }
            else
            {
                BackPage();
            }
            // These two buttons are turned on for every role, including the case that has already
            // called BackPage.
            memberExpulsionButton.SetActive(true);
            guildSettingButton.SetActive(true);
        }

        private void setIconBadge(GuildModel guildModel)
        {
            //ギルド申請があった場合バッジ表示
            if (guildModel.ExistsReceivedJoinRequestDatad)
            {
                badgeIcon.SetActive(true);
                // The badge shows the number of received join requests; for example, three pending
                // requests display 3.
                badgeText.text = guildModel.ReceivedJoinRequestDataList.Count().ToString();
            }
            else
            {
                badgeIcon.SetActive(false);
            }
        }

        /// <summary>
        /// メンバー加入ページ遷移
        /// </summary>
        public void PageChangeMemberJoin()
        {
            setOnClickButtonSound();
            // The target page receives guildModel as its single parameter; the other PageChange
            // methods pass the same one-element array.
            object[] args = new object[] { guildModel };
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("GuildMemberJoinPage", args);
        }

        /// <summary>
        /// メンバー除名ページ遷移
        /// </summary>
        public void PageChangeMembersExpulsion()
        {
            setOnClickButtonSound();
            object[] args = new object[] { guildModel };
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("GuildMemberExpulsionPage", args);
        }

        /// <summary>
        /// サブマスター任命ページ遷移
        /// </summary>
        public void PageChangeSubMasterAppointment()
        {
            setOnClickButtonSound();
            object[] args = new object[] { guildModel };
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("GuildSubMasterAppointmentPage", args);
        }

        /// <summary>
        /// ギルドマスター変更ページ遷移
        /// </summary>
        public void PageChangeGuildMasterChange()
        {
            setOnClickButtonSound();
            object[] args = new object[] { guildModel };
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("GuildMasterChangePage", args);
        }

        /// <summary>
        /// ギルド情報ページ遷移
        /// </summary>
        public void PageChangeGuildInfo()
        {
            setOnClickButtonSound();
            object[] args = new object[] { guildModel };
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("GuildInfoPage", args);
        }

        private void setOnClickButtonSound()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
        }

        /// <summary>
        /// アニメーション大きさ非表示
        /// </summary>
        private void setHideMenuList()
        {
            tweenScale.ToList().ForEach(data =>
            {
                var rectTransform = data.GetComponent<RectTransform>();
                // Only items at exactly full x scale are collapsed; an item caught mid-tween keeps
                // its current scale.
                if (rectTransform.localScale.x == 1)
                {
                    rectTransform.localScale = Vector3.zero;
                }
            });
        }

        private void startFadeTween()
        {
            tweenScale.ToList().ForEach(data =>
            {
                startButtonTween(data);
            });
        }

        /// <summary>
        /// スケールアニメーション
        /// </summary>
        /// <param name="obj"></param>
        private void startButtonTween(GameObject obj)
        {
            var rectTransform = obj.GetComponent<RectTransform>();
            if (rectTransform.localScale.x == 1)
            {
                rectTransform.localScale = Vector3.zero;
            }
            if (obj.GetComponent<uTools.uTweenScale>().enabled)
            {
                obj.GetComponent<uTools.uTweenScale>().enabled = true;
            }
            // Playing forward and then calling ResetBegin restarts the tween from its beginning,
            // so the button grows from zero each time the menu opens.
            obj.GetComponent<uTools.uTweenScale>().Play(uTools.PlayDirection.Forward);
            obj.GetComponent<uTools.uTweenScale>().ResetBegin();
        }

        /// <summary>
        /// 戻る
        /// </summary>
        public override void BackPage()
        {
            // Error 発生時は無効
            if (UnityEngine.Object.FindObjectsOfType<AppErrorPopupController>().Length > 0) return;

            // Walks the viewing-popup list from the last entry to the first and closes each popup
            // whose PopupInner is active and enabled; inactive entries are left as they are.
            for (int i = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup.Count; i > 0; i--)
            {
                if (RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().isActiveAndEnabled)
                {
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
                }
            }

            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);
            // This returns to the chat page with no arguments, while the sub-master page returns
            // to the settings page with guildModel.
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("GuildChatPage");
        }
    }
}
