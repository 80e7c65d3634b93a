/*
 * Sets up one row of the sub-master appointment list. Initialize copies the member's name, rank,
 * wins, colosseum class sprite and time since last login into the row. It also picks the role
 * marks and which of the appoint and release buttons appear, and prepares the row's scale tween.
 * The owning list then calls StartTween, MakeIcon and SetUIUnit in that order and sets
 * OnClickIcon. The appoint and release buttons forward this row's member to the controller's
 * confirmation popups.
 */
using UnityEngine;
using System;
using uTools;

namespace Ralvizo
{
    using UnityEngine.UI;

    public class GuildSubMemberAppointmentPrefabView : BaseGuildView
    {

        [SerializeField]
        private Text userName;

        [SerializeField]
        private Text userRank;

        [SerializeField]
        private Text userTotalWinNum;

        [SerializeField]
        private Text loginTime;

        [SerializeField]
        private GameObject appointmentButton;

        [SerializeField]
        private GameObject releaseButton;

        [SerializeField]
        private GameObject guildMasterIcon;

        [SerializeField]
        private GameObject guildSubMasterIcon;

        [SerializeField]
        private GameObject objUnitIconBasePrefab;

        [SerializeField]
        private GameObject objIconCover;

        [SerializeField]
        private Image imageColosseumClass;

        [SerializeField]
        private uTools.uTweenScale tweenScale;

        /// <summary>
        /// Assigned by the list view; OnClick passes this row's GameObject to it and does nothing
        /// while it is null.
        /// </summary>
        public Action<GameObject> OnClickIcon;

        private UnitIcon unitIcon;

        private UserDataRecord userData;

        private GuildUserDataEntity memberData;

        /// <summary>
        /// Keeps MakeIcon from instantiating a second icon when a pooled row is set up again.
        /// </summary>
        private bool isMakeIcon;

        public UserUnitDataRecord UserUnitData
        {
            get
            {
                return memberData.UserUnitData;
            }
        }


        public void Initialize(GuildUserDataEntity memberData, int iNum)
        {
            this.memberData = memberData;
            userData = memberData.UserData;
            setMemberData(memberData);
            setRoleType(memberData.RoleType);
            // Puts the row back at the tween's start scale, so a reused row stays collapsed until
            // StartTween plays.
            SetUITween(iNum);
        }

        private void setMemberData(GuildUserDataEntity memberData)
        {
            userName.text = memberData.UserName;
            userTotalWinNum.text = memberData.WinCount.ToString();
            userRank.text = memberData.Rank.ToString();
            imageColosseumClass.sprite = memberData.ColosseumIcon;
            loginTime.text = TextUtilty.TimeDiffToString(memberData.LastLoginTime);
        }

        public void MakeIcon()
        {
            if (!isMakeIcon)
            {
                GameObject objBase = UnityEngine.Object.Instantiate(objUnitIconBasePrefab);
                Transform transform = objBase.transform;
                transform.SetParent(objIconCover.transform, false);
                unitIcon = objBase.GetComponent<UnitIcon>();
            }

            isMakeIcon = true;
        }

        public void SetUIUnit(GuildUserDataEntity memberData)
        {
            UnitIcon.UnitIconData iconData = new UnitIcon.UnitIconData();
            iconData.iLv = memberData.UserUnitData.unitLevel;               //!< レベル（現在）
            iconData.iLvMax = memberData.UnitMst.maxLevel;                    //!< レベル（最大）
            iconData.iStar = memberData.UnitMst.rarity;                        //!< 現在
            iconData.iStarMax = memberData.UnitMst.maxRarity;                        //!< 最大
            iconData.iElement = memberData.UnitMst.element;	                //!< 属性
            iconData.spriteUnit = RalvizoSingletonMonoBehaviour<UnitIconLoader>.Instance.GetUnitSprite(memberData.UserUnitData.unitMstId);      //!< テクスチャ
            // unitIcon is only set once MakeIcon has run on this row.
            unitIcon.SetUI(iconData);
        }

        /// <summary>
        /// 自分のギルド情報にあるROLE
        /// </summary>
        /// <param name="myRoleType"></param>
        private void setRoleType(GuildCode.RoleType myRoleType)
        {
            // The master row gets no button, a sub-master row offers only release, and any other
            // role offers only appointment. Each branch sets all four objects, so a reused row
            // keeps nothing from its previous member.
            if (myRoleType == GuildCode.RoleType.Master)
            {
                guildMasterIcon.SetActive(true);
                guildSubMasterIcon.SetActive(false);
                appointmentButton.SetActive(false);
                releaseButton.SetActive(false);
            }
            else if (myRoleType == GuildCode.RoleType.SubMaster)
            {
                guildMasterIcon.SetActive(false);
                guildSubMasterIcon.SetActive(true);
                appointmentButton.SetActive(false);
                releaseButton.SetActive(true);
            }
            else
            {
                appointmentButton.SetActive(true);
                releaseButton.SetActive(false);
                guildMasterIcon.SetActive(false);
                guildSubMasterIcon.SetActive(false);
            }
        }

        public void OpenPopUpAppointmentConfirmation()
        {
            // The controller fills and opens the shared confirmation popup for this row's member.
            guildSubMasterAppointmentController.OpenPopUpAppointmentConfirmation(memberData);
        }

        public void OpenPopUpReleaseConfirmation()
        {
            guildSubMasterAppointmentController.OpenPopUpReleaseConfirmation(memberData);
        }

        /// <summary>
        /// ボタンクリック
        /// </summary>
        public void OnClick()
        {
            if (OnClickIcon != null)
            {
             	OnClickIcon(gameObject);	// クリックイベントを通知
            }
        }

        /// <summary>
        /// 収納アニメーション
        /// </summary>
        private void SetUITween(int iNum)
        {
            // Duration and curve come from the shared vertical list settings, and the delay grows
            // with the row index. For example, a per-row delay of 0.05 seconds with iNum 3 gives
            // 0.15 seconds, so rows appear one after another.
            tweenScale.duration = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDuration;
            tweenScale.delay = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDelay * iNum;
            tweenScale.animationCurve = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.animCurveListScale;
            // Applies the tween's from scale at once, so the row holds that scale until the tween
            // starts moving it.
            tweenScale.transform.localScale = tweenScale.from;
        }

        /// <summary>
        /// アニメーション始まり
        /// </summary>
        public void StartTween(bool reset = false)
        {
            // ResetBegin is called only when reset is true, which the list does on first fill but
            // not for rows recycled on scroll.
            tweenScale.Play(uTools.PlayDirection.Forward);
            if(reset)
            {
                tweenScale.ResetBegin();
            }
        }
    }
}
