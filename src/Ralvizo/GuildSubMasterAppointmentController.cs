/*
 * Runs the sub-master appointment page. Show turns on the loading icon; when the base controller
 * reports it is initialized, createList fills the member list and the counts and hides the icon.
 * Row buttons call the confirmation methods, which fill the shared confirmation popup with the
 * chosen member before opening it. The confirm buttons then call AppointRoleSubMaster or
 * DismissalRoleSubMaster, which show the loading icon and hand success and error callbacks to the
 * base overloads. On success they rebuild the list and open the matching completion popup.
 * BackPage closes popups, collapses the rows and returns to the settings page.
 */
using UnityEngine;
using System;
using System.Linq;
using Lorroren.Common;

namespace Ralvizo
{
    using UnityEngine.UI;

    public class GuildSubMasterAppointmentController : BaseGuildController
    {
        public GameObject PopupInner;

        [SerializeField]
        private GuildSubMasterAppointmentListView guildSubMasterAppointmentListView;

        [SerializeField]
        private Text guildMemberTotalNum;

        [SerializeField]
        private Text guildMemberTotalMaxNum;

        [SerializeField]
        private Text subMasterNum;

        [SerializeField]
        private PopupContents Popup;

        /// <summary>
        /// Groups the four popup roots so they can be assigned in the inspector; each is passed to
        /// MakePopup as the popup's content object.
        /// </summary>
        [Serializable]
        private class PopupContents
        {
            public GameObject AppointmentConfirmation;
            public GameObject AppointmentCompletion;
            public GameObject ReleaseConfirmation;
            public GameObject ReleaseCompletion;
        }

        public override void Show(object[] parameters = null)
        {
            // ローディング画面を出す
            base.Show(parameters);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PopupInner);
            // The no-data title stays hidden until the list view's Initialize checks whether the
            // member list is empty.
            guildSubMasterAppointmentListView.NoDataTitle.SetActive(false);
            SingletonGameObjectComponent<LoadingWindow>.Instance.Show(LoadingWindow.LoadEffectType.LoadingIcon);
        }

        protected override void onInitializedBaseController()
        {
            createList();
            SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
        }

        /// <summary>
        /// リストを作る
        /// </summary>
        private void createList()
        {
            // Also called after each successful appointment or dismissal, so the rows and counts
            // reflect guildModel as it stands at that moment.
            guildSubMasterAppointmentListView.Initialize(guildModel);
            setGuildMemberData();
        }

        /// <summary>
        /// メンバー総数と最大数とサブマスター人数
        /// </summary>
        private void setGuildMemberData()
        {
            var showSubMasterNum = guildModel.MyGuildData.GuildSubMasterList.Count().ToString();
            var showMaxSubMasterNum = guildModel.MyGuildData.MaxSubMasterNum.ToString();
            guildMemberTotalNum.text = guildModel.MyGuildData.MemberNum.ToString();
            guildMemberTotalMaxNum.text = guildModel.MyGuildData.MaxMember.ToString();
            // Builds the sub-master count as current/maximum; for example, 2 sub-masters with a
            // maximum of 3 gives "2/3". That built text is then passed through the localization
            // lookup.
            subMasterNum.text = Lorroren.Localize.T.Get().GetString(showSubMasterNum + "/" + showMaxSubMasterNum);
        }

        /// <summary>
        /// 任命確認ポップアップ
        /// </summary>
        /// <param name="memberData"></param>
        public void OpenPopUpAppointmentConfirmation(GuildUserDataEntity memberData)
        {
            // The confirmation view is initialized before MakePopup, so the popup opens already
            // showing this member's name.
            Popup.AppointmentConfirmation.GetComponent<GuildSubMasterAppointmentConfirmationView>().Initialize(memberData);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.AppointmentConfirmation, PopupManager.EnumTitle.Off);
        }

        /// <summary>
        /// 解除確認ポップアップ
        /// </summary>
        /// <param name="memberData"></param>
        public void OpenPopUpReleaseConfirmation(GuildUserDataEntity memberData)
        {
            Popup.ReleaseConfirmation.GetComponent<GuildSubMasterReleaseConfirmationView>().Initialize(memberData);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.ReleaseConfirmation, PopupManager.EnumTitle.Off);
        }

        /// <summary>
        /// 任命完了ポップアップ
        /// </summary>
        private void openPopUpAppointmentCompletion()
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.AppointmentCompletion, PopupManager.EnumTitle.Off);
        }

        /// <summary>
        /// 解除完了ポップアップ
        /// </summary>
        private void openPopUpReleaseCompletion()
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, Popup.ReleaseCompletion, PopupManager.EnumTitle.Off);
        }

        /// <summary>
        /// サブマスター任命
        /// </summary>
        /// <param name="memberData"></param>
        public void AppointRoleSubMaster(GuildUserDataEntity memberData)
        {
            SingletonGameObjectComponent<LoadingWindow>.Instance.Show(LoadingWindow.LoadEffectType.LoadingIcon);
            // On success the loading icon is hidden, the list and counts are rebuilt from
            // guildModel, and the appointment completion popup opens.
            Action callBack = () =>
            {
                SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
                createList();
                openPopUpAppointmentCompletion();
            };
            // On error only the loading icon is hidden; the list is not rebuilt and no completion
            // popup appears.
            Action<AppResErrorContainer> errCallBack = (AppResErrorContainer error) =>
            {
                SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
            };
            // Calls the overload that takes callbacks, passing the member and both callbacks.
            AppointRoleSubMaster(memberData, callBack, errCallBack);
        }

        /// <summary>
        /// サブマスター解除
        /// </summary>
        public void DismissalRoleSubMaster(GuildUserDataEntity memberData)
        {
            // Follows the same flow as AppointRoleSubMaster but ends in the release completion
            // popup.
            SingletonGameObjectComponent<LoadingWindow>.Instance.Show(LoadingWindow.LoadEffectType.LoadingIcon);
            Action callBack = () =>
            {
                SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
                createList();
                openPopUpReleaseCompletion();
            };
            Action<AppResErrorContainer> errCallBack = (AppResErrorContainer error) =>
            {
                SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
            };
            DismissalRoleSubMaster(memberData, callBack, errCallBack);
        }

        /// <summary>
        /// 戻る
        /// </summary>
        public override void BackPage()
        {
            // Error 発生時は無効
            if (UnityEngine.Object.FindObjectsOfType<AppErrorPopupController>().Length > 0) return;

            // popup初期化処理
            for (var i = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup.Count; i > 0; i--)
            {
                if (RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().isActiveAndEnabled)
                {
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
                }
            }

            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);
            // Collapses every row to zero scale before leaving, so the rows start hidden on the
            // next visit.
            guildSubMasterAppointmentListView.InitializeScale();
            object[] pArg = new object[] { guildModel };
            // The settings page is given guildModel as its single parameter.
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("GuildSettingPage", pArg);

        }
    }
}
