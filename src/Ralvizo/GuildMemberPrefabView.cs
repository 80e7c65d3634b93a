/*
 * Represents one row in a guild member list. Initialize stores the member, writes the name, win
 * count, rank and colosseum class icon, and turns on at most one of the master and sub-master
 * marks according to role. MakeIcon instantiates the unit icon prefab under the icon cover once
 * per row and must run before SetUIUnit, which draws the unit into that icon. OnClick forwards the
 * row's GameObject to whatever handler the owning list assigned to OnClickIcon.
 */
namespace Ralvizo
{
    using Lorroren.Localize;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// 所属ギルドのメンバーリスト表示
    /// </summary>
    public class GuildMemberPrefabView : BaseGuildView
    {
        //プレイヤー名
        [SerializeField]
        private Text userName = null;

        //プレイヤー累計勝利数
        [SerializeField]
        private Text userTotalWinNum = null;

        //プレイヤーのランク
        [SerializeField]
        private Text userRank = null;

        //ギルド長アイコン
        [SerializeField]
        private GameObject guildMasterIcon = null;

        //ギルド副マスターアイコン
        [SerializeField]
        private GameObject guildSubMasterIcon = null;

        //ユニットアイコンPrefab
        [SerializeField]
        private GameObject objUnitIconBasePrefab = null;

        //アイコンカバー
        [SerializeField]
        private GameObject objIconCover = null;
        //闘技場クラスのアイコン表示
        [SerializeField]
        private Image imageColosseumClass = null;

        //ユニットアイコンタップ時のイベント
        public Action<GameObject> OnClickIcon;

        //ユニットデータ
        private UnitIcon.UnitIconData unitIconData;

        //ギルドメンバーデータ
        private GuildUserDataEntity memberData;

        //ユニットアイコン表示
        private UnitIcon unitIcon;

        //アイコンを表示できているかのフラグ
        private bool isMakeIcon;

        /// <summary>
        /// Reads through memberData, so it is only valid after Initialize.
        /// </summary>
        public int UnitMstId
        {
            get { return memberData.UnitMstId; }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="memberData"></param>
        public void Initialize(GuildUserDataEntity memberData)
        {
            this.memberData = memberData;
            setMemberData(memberData);
            setGuildRleType(memberData);
        }

        /// <summary>
        /// メンバー情報を表示
        /// </summary>
        /// <param name="memberData"></param>GuildMemberData
        private void setMemberData(GuildUserDataEntity memberData)
        {
            userName.text = memberData.UserName;
            userTotalWinNum.text = memberData.WinCount.ToString();
            userRank.text = memberData.Rank.ToString();
            imageColosseumClass.sprite = memberData.ColosseumIcon;
        }

        /// <summary>
        /// ギルドRoleTypeで、誰が何の職に付いているかの表示
        /// </summary>
        /// <param name="memberData"></param>
        private void setGuildRleType(GuildUserDataEntity memberData)
        {
            // Master shows only the master mark, SubMaster shows only the sub-master mark, and any
            // other role hides both. Both marks are set every time so a reused row never keeps a
            // previous member's mark.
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

        /// <summary>
        /// アイコン生成
        /// </summary>
        public void MakeIcon()
        {
            // This guard stops rows that are bound repeatedly from stacking extra icon instances
            // under the cover.
            if (isMakeIcon)
            {
                return;
            }

            var objIcon = Instantiate<GameObject>(objUnitIconBasePrefab);
            var objTrans = objIcon.transform;
            var objIcons = objIconCover.transform;
            // Passing false makes the icon keep the prefab's local position, rotation and scale
            // under the cover instead of keeping its world position.
            objTrans.SetParent(objIcons, false);
            unitIcon = objIcon.GetComponent<UnitIcon>();
            isMakeIcon = true;
        }

        /// <summary>
        /// ユニットアイコンを生成します
        /// </summary>
        /// <param name="unitIconData"></param>
        public void SetUIUnit(UnitIcon.UnitIconData unitIconData)
        {
            // unitIcon is assigned only in MakeIcon, so MakeIcon must have run first.
            unitIcon.SetUI(unitIconData);
            this.unitIconData = unitIconData;
        }

        /// <summary>
        /// アイコンをタッチした時に、ユニット詳細画面へ遷移
        /// </summary>
        public void OnClick()
        {
            // With no handler assigned, a tap does nothing.
            if (OnClickIcon != null)
            {
                OnClickIcon(gameObject);
            }
        }
    }
}
