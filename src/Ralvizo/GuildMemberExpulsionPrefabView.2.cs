/*
 * Drives one member row in the guild member list. Initialize stores the member, fills the name,
 * rank, win count, colosseum class and last-login text, sets the role badges, and prepares a
 * staggered scale-in tween from the row index. The owner then calls StartTween, then MakeIcon,
 * then SetUIUnit. MakeIcon creates the unit icon only once, so a reused row keeps its icon. Clicks
 * go out through OnClickIcon, or to guildMemberExpulsionController to confirm removing the member.
 */
using System;
using BestHTTP;
using Lorroren.Localize;
using Lorroren.UI.Widget;
using GF.Network;
using GF.Unit;
using GF.Unit.Models;
using Gpm.Ui;
using LitJson;
using uTools;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class GuildMemberExpulsionPrefabView : BaseGuildView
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
        private GameObject expulsionButton;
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
        private uTweenScale tweenScale;

        /// <summary>
        /// Set by whoever owns the row. OnClick passes it this row's GameObject, and nothing
        /// happens if it is unset.
        /// </summary>
        public Action<GameObject> OnClickIcon;

        private UnitIcon unitIcon;
        private UserDataRecord userData;
        private GuildUserDataEntity memberData;

        /// <summary>
        /// Makes MakeIcon idempotent: the icon prefab is instantiated on the first call only, and
        /// later calls, such as on a recycled row, reuse unitIcon.
        /// </summary>
        private bool isMakeIcon;

        /// <summary>
        /// Reads through the current memberData, so it reflects whichever member was last passed to
        /// Initialize. It throws if Initialize has not run.
        /// </summary>
        public UserUnitDataRecord UserUnitData
        {
            get { return memberData.UserUnitData; }
        }

        /// <summary>
        /// iNum is the row's position and only scales the tween delay. The role badges come from
        /// the member's own RoleType.
        /// </summary>
        public void Initialize(GuildUserDataEntity memberData, int iNum)
        {
            this.memberData = memberData;
            userData = memberData.UserData;

            setMemberData(memberData);
            setRoleType(memberData.RoleType);

            SetUITween(iNum);
        }

        /// <summary>
        /// メンバーデータセット
        /// </summary>
        private void setMemberData(GuildUserDataEntity memberData)
        {
            // The member name is passed through the localization lookup, so a name that matches a
            // localization key is shown translated.
            userName.text = T.Get().GetString(memberData.UserName);
            userTotalWinNum.text = memberData.WinCount.ToString();
            userRank.text = memberData.Rank.ToString();
            imageColosseumClass.sprite = memberData.ColosseumIcon;
            loginTime.text = TextUtilty.TimeDiffToString(memberData.LastLoginTime);
        }

        /// <summary>
        /// ユニットアイコン作成
        /// </summary>
        public void MakeIcon()
        {
            if (!isMakeIcon)
            {
                var obj = Instantiate(objUnitIconBasePrefab);
                var trans = obj.transform;
                // Passing false keeps the prefab's local position, scale and rotation relative to
                // objIconCover, instead of preserving its world placement.
                trans.SetParent(objIconCover.transform, false);

                unitIcon = obj.GetComponent<UnitIcon>();
            }

            isMakeIcon = true;
        }

        /// <summary>
        /// ユニットアイコンの表示をセットする
        /// </summary>
        public void SetUIUnit(GuildUserDataEntity memberData)
        {
            // ユニットアイコンに反映するデータをメンバーから持ってくる
            var data = new UnitIcon.UnitIconData();
            // MakeIcon must have run first, because unitIcon is null until then. Level comes from
            // the player's unit, while the level cap, rarity, rarity cap and element come from the
            // unit master data.
            data.iLv = memberData.UserUnitData.unitLevel;
            data.iLvMax = memberData.UnitMst.maxLevel;
            data.iStar = memberData.UnitMst.rarity;
            data.iStarMax = memberData.UnitMst.maxRarity;
            data.iElement = memberData.UnitMst.element;
            data.spriteUnit = UnitIconLoader.Instance.GetUnitSprite(memberData.UserUnitData.unitMstId);

            unitIcon.SetUI(data);
        }

        /// <summary>
        /// 除名ボタン表示切り替え
        /// </summary>
        private void setRoleType(GuildCode.RoleType myRoleType)
        {
            // Master shows the master badge and hides the expulsion button. SubMaster shows the
            // sub-master badge and the button. Every other role shows no badge but keeps the
            // button.
            if (myRoleType == GuildCode.RoleType.Master)
            {
                guildMasterIcon.SetActive(true);
                guildSubMasterIcon.SetActive(false);
                expulsionButton.SetActive(false);
            }
            else if (myRoleType == GuildCode.RoleType.SubMaster)
            {
                guildMasterIcon.SetActive(false);
                guildSubMasterIcon.SetActive(true);
                expulsionButton.SetActive(true);
            }
            else
            {
                guildMasterIcon.SetActive(false);
                guildSubMasterIcon.SetActive(false);
                expulsionButton.SetActive(true);
            }
        }

        /// <summary>
        /// ポップアップ表示：除名確認
        /// </summary>
        public void OpenPopUpExpulsionConfirmation()
        {
            // Hands the whole member entity to the controller, which owns the confirmation popup.
            guildMemberExpulsionController.OpenPopUpExpulsionConfirmation(memberData);
        }

        /// <summary>
        /// クリックイベント
        /// </summary>
        public void OnClick()
        {
            if (OnClickIcon != null)
            {
                OnClickIcon(gameObject);
            }
        }

        /// <summary>
        /// UIのTween をセット
        /// </summary>
        /// <param name="iNum">埋め込み時に使用する</param>
        private void SetUITween(int iNum)
        {
            // Timing and curve come from the shared vertical-list animation settings, so every
            // list using them animates alike.
            var home = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation;

            this.tweenScale.duration = home.fListScaleDuration;
            // The delay grows linearly with the row index. For example, with fListScaleDelay 0.05
            // and iNum 3 the delay is 0.15, so rows appear one after another from the top.
            this.tweenScale.delay = home.fListScaleDelay * (iNum);
            this.tweenScale.animationCurve = home.animCurveListScale;
            // The row starts at the tween's from-scale, so it does not show at full size before
            // the tween plays.
            this.tweenScale.transform.localScale = this.tweenScale.from;
        }

        public void StartTween(bool reset = false)
        {
            // The tween plays forward first. ResetBegin is called afterward, and only when reset
            // is true.
            this.tweenScale.Play(PlayDirection.Forward);

            if (reset)
            {
                this.tweenScale.ResetBegin();
            }
        }
    }
}
