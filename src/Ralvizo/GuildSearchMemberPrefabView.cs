/*
 * Fills one guild member row in a search-result list. Initialize copies the member's name, win
 * count, rank and colosseum class sprite into the row, and shows at most one of the master and
 * sub-master marks. MakeIcon must run before SetUIUnit, because SetUIUnit writes into the unit
 * icon that MakeIcon instantiates under the icon cover. OnClick passes this row's GameObject to
 * whatever handler the owner put in OnClickIcon. OpenPopupUserInfo hands the stored member to the
 * detail popup view given at Initialize.
 */
using UnityEngine;
using System;

namespace Ralvizo
{
    using UnityEngine.UI;

    public class GuildSearchMemberPrefabView : BaseGuildView
    {
        [SerializeField]
        private Text userName;

        [SerializeField]
        private Text userTotalWinNum;

        [SerializeField]
        private Text userRank;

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

        /// <summary>
        /// The owner sets this handler, and it receives this row's GameObject on click; while it is
        /// null, OnClick does nothing.
        /// </summary>
        public Action<GameObject> OnClickIcon;

        private GuildSearchDetailPopupView popupView;

        private GuildUserDataEntity memberData;

        private UnitIcon unitIcon;

        /// <summary>
        /// Guards MakeIcon so that repeated calls on the same row reuse the first instantiated icon
        /// instead of stacking more under the cover.
        /// </summary>
        private bool isMakeIcon;

        /// <summary>
        /// Reads through the member stored by Initialize, so it can only be used after Initialize
        /// has run.
        /// </summary>
        public UserUnitDataRecord UserUnitData
        {
            get
            {
                return memberData.UserUnitData;
            }
        }

        public void Initialize(GuildUserDataEntity memberData, GuildSearchDetailPopupView popupView)
        {
            this.popupView = popupView;
            this.memberData = memberData;
            setMemberData(memberData);
            setGuildRleType(memberData);
        }

        private void setMemberData(GuildUserDataEntity memberData)
        {
            userName.text = memberData.UserName;
            userTotalWinNum.text = memberData.WinCount.ToString();
            userRank.text = memberData.Rank.ToString();
            imageColosseumClass.sprite = memberData.ColosseumIcon;
        }

        private void setGuildRleType(GuildUserDataEntity memberData)
        {
            // Master shows only the master mark, SubMaster only the sub-master mark, and any other
            // role hides both, so a reused row never keeps a mark from its previous member.
            if (memberData.RoleType == GuildCode.RoleType.Master)
            {
                guildMasterIcon.SetActive(true);
                guildSubMasterIcon.SetActive(false);
            }
            else if (memberData.RoleType == GuildCode.RoleType.SubMaster)
            {
                guildMasterIcon.SetActive(false);
                guildSubMasterIcon.SetActive(true);
            }
            else
            {
                guildMasterIcon.SetActive(false);
                guildSubMasterIcon.SetActive(false);
            }
        }

        public void MakeIcon()
        {
            if (!isMakeIcon)
            {
                GameObject objBase = UnityEngine.Object.Instantiate(objUnitIconBasePrefab);
                Transform transform = objBase.transform;
                // Passing false for worldPositionStays makes the icon take its placement from the
                // cover rather than keep its prefab world position.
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
            // unitIcon is null here unless MakeIcon has already been called on this row.
            unitIcon.SetUI(iconData);
        }

        public void OpenPopupUserInfo()
        {
            //ユーザーのステ画面
            popupView.OpenPopupUserInfo(memberData);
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
    }
}
