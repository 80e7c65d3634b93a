/*
 * Drives one row in the join-applicant list. Initialize stores the application, fills the name,
 * rank, win count, colosseum class and last-login time, and prepares a scale-in tween whose delay
 * grows with the row index. The list view then calls StartTween, MakeIcon and SetUIUnit, in that
 * order. MakeIcon instantiates the unit icon prefab only once per row. Tapping the icon raises
 * OnClickIcon, and the row can also ask guildMemberJoinController to open the applicant detail
 * popup.
 */
using System;
using Lorroren.Localize;
using LitJson;
using uTools;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class GuildMemberJoinPrefabView : BaseGuildView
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
        private GameObject objUnitIconBasePrefab;
        [SerializeField]
        private GameObject objIconCover;
        [SerializeField]
        private Image imageColosseumClass;
        [SerializeField]
        private uTweenScale tweenScale;

        /// <summary>
        /// Assigned by the list view to ShowUnitDetail every time the row is filled. If it is
        /// unset, OnClick does nothing.
        /// </summary>
        public Action<GameObject> OnClickIcon;

        private UnitIcon unitIcon;
        private GuildJoinRequestUserDataEntity userData;

        /// <summary>
        /// Lets pooled rows be refilled many times while creating only one UnitIcon child.
        /// </summary>
        private bool isMakeIcon;

        public UserUnitDataRecord UserUnitData
        {
            get { return userData.UserUnitData; }
        }

        /// <summary>
        /// Called again whenever the row is recycled, so userData and the displayed text always
        /// follow the latest application.
        /// </summary>
        public void Initialize(GuildJoinRequestUserDataEntity userData, int iNum)
        {
            this.userData = userData;

            setUserData(userData);

            SetUITween(iNum);
        }

        /// <summary>
        /// ユーザーデータセット
        /// </summary>
        private void setUserData(GuildJoinRequestUserDataEntity userData)
        {
            // The applicant name is shown as given, without a localization lookup.
            userName.text = userData.UserName;
            userTotalWinNum.text = "-";
            userRank.text = userData.Rank.ToString();
            userTotalWinNum.text = userData.WinCount.ToString();
            imageColosseumClass.sprite = userData.ColosseumIcon;
            // Shows the time since the applicant's last login as text, not the login time itself.
            loginTime.text = TextUtilty.TimeDiffToString(userData.LastLoginTime);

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
                // Passing false keeps the icon's prefab-local layout inside objIconCover.
                trans.SetParent(objIconCover.transform, false);

                unitIcon = obj.GetComponent<UnitIcon>();
            }

            isMakeIcon = true;
        }

        /// <summary>
        /// ユニットアイコンの表示をセットする
        /// </summary>
        public void SetUIUnit(GuildJoinRequestUserDataEntity userData)
        {
            // ユニットアイコンに反映するデータをメンバーから持ってくる
            var data = new UnitIcon.UnitIconData();
            // unitIcon must already exist from MakeIcon. The current level comes from the
            // applicant's unit, and the level cap, rarity, rarity cap and element come from the
            // unit master entry.
            data.iLv = userData.UserUnitData.unitLevel;
            data.iLvMax = userData.UnitMst.maxLevel;
            data.iStar = userData.UnitMst.rarity;
            data.iStarMax = userData.UnitMst.maxRarity;
            data.iElement = userData.UnitMst.element;
            data.spriteUnit = UnitIconLoader.Instance.GetUnitSprite(userData.UserUnitData.unitMstId);

            unitIcon.SetUI(data);
        }

        /// <summary>
        /// ポップアップ表示：ユーザー詳細
        /// </summary>
        public void OpenPopUpUserDetail()
        {
            // Passes the stored application, so a recycled row opens the applicant it currently
            // shows.
            guildMemberJoinController.OpenPopUpUserDetail(userData);
        }

        /// <summary>
        /// クリックイベント
        /// </summary>
        public void OnClick()
        {
            // Sends the row's own GameObject, so the handler can read this view's UserUnitData.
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
            var home = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation;

            this.tweenScale.duration = home.fListScaleDuration;
            // For example, with fListScaleDelay 0.05 and iNum 2 the delay is 0.1. Recycled rows
            // pass 0 and appear without delay.
            this.tweenScale.delay = home.fListScaleDelay * (iNum);
            this.tweenScale.animationCurve = home.animCurveListScale;
            // Starts the row at the tween's from-scale, so it stays hidden until the tween plays.
            this.tweenScale.transform.localScale = this.tweenScale.from;
        }

        public void StartTween(bool reset = false)
        {
            // With reset false, as used for rows recycled while scrolling, the tween only plays
            // forward and ResetBegin is not called.
            this.tweenScale.Play(PlayDirection.Forward);

            if (reset)
            {
                this.tweenScale.ResetBegin();
            }
        }
    }
}
