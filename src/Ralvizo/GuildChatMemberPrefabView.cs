/*
 * Fills one recycled row of the guild detail member list: member text, a role icon and a unit
 * icon. The detail popup calls Initialize, then MakeIcon, then SetUIUnit each time it fills or
 * reuses the row. SetUIUnit depends on MakeIcon having run first, because unitIcon is only
 * assigned there. Clicks are passed on to OnClickIcon with the row's own GameObject.
 */
using UnityEngine;
using Lorroren;
using Lorroren.Localize;
using System;
using UnityEngine.UI;

namespace Ralvizo {
	//--------------------------------------------------------------------------------
	//--------------------------------------------------------------------------------
	public class GuildChatMemberPrefabView : BaseGuildView {
		[SerializeField] private Text				userName;
		[SerializeField] private Text				userTotalWinNum;
		[SerializeField] private Text				userRank;
		[SerializeField] private Text				loginTime;
		[SerializeField] private GameObject			guildMasterIcon;
		[SerializeField] private GameObject			guildSubMasterIcon;
		[SerializeField] private GameObject			objUnitIconBasePrefab;
		[SerializeField] private GameObject			objIconCover;
		[SerializeField] private Image				imageColosseumClass;
		/// <summary>
		/// Throws if read before Initialize has set memberData.
		/// </summary>
		public UserUnitDataRecord					UserUnitData { get { return memberData.UserUnitData; } }
		/// <summary>
		/// The detail popup sets this to ShowUnitDetail. That handler reads UserUnitData back from
		/// the GameObject it receives, so it must be this row's object.
		/// </summary>
		public Action<GameObject>					OnClickIcon;
		private GuildChatDetailPopupView			popupView;
		/// <summary>
		/// Kept so that OpenPopupUserInfo and UserUnitData refer to the member from the latest
		/// Initialize on a reused row.
		/// </summary>
		private GuildUserDataEntity					memberData;
		private UnitIcon							unitIcon;
		private bool								isMakeIcon			= false;

		//--------------------------------------------------------------------------------
		public void Initialize(GuildUserDataEntity memberData, GuildChatDetailPopupView popupView) {
			this.popupView = popupView;
			this.memberData = memberData;
			setMemberData(memberData);
			// Both icons are set explicitly in every branch, so a reused row never keeps the
			// previous member's role icon.
			setGuildRleType(memberData);
		}
		//--------------------------------------------------------------------------------
		private void setMemberData(GuildUserDataEntity memberData) {
			userName.text = memberData.UserName;
			userTotalWinNum.text = memberData.WinCount.ToString();
			userRank.text = memberData.Rank.ToString();
			imageColosseumClass.sprite = memberData.ColosseumIcon;
			loginTime.text = TextUtilty.TimeDiffToString(memberData.LastLoginTime);
		}
		//--------------------------------------------------------------------------------
		private void setGuildRleType(GuildUserDataEntity memberData) {
			if (memberData.RoleType == GuildCode.RoleType.Master) {
				guildMasterIcon.SetActive(true);
				guildSubMasterIcon.SetActive(false);
			}
			else if (memberData.RoleType == GuildCode.RoleType.SubMaster) {
				guildMasterIcon.SetActive(false);
				guildSubMasterIcon.SetActive(true);
			}
			else {
				guildMasterIcon.SetActive(false);
				guildSubMasterIcon.SetActive(false);
			}
		}

		/// <summary>
		/// Recycled rows call this again on each reuse. The flag keeps it to one icon instance per
		/// row.
		/// </summary>
		public void MakeIcon() {
			if (!isMakeIcon) {
				GameObject obj = Instantiate(objUnitIconBasePrefab);
				var parent = obj.transform;
				// Passing false keeps the prefab's local layout under objIconCover instead of its
				// world position.
				parent.SetParent(objIconCover.transform, false);
				unitIcon = obj.GetComponent<UnitIcon>();
			}
			isMakeIcon = true;
		}

		//--------------------------------------------------------------------------------
		// 流れてきたユニットの情報を元にUIの作成
		//--------------------------------------------------------------------------------
		public void SetUIUnit(GuildUserDataEntity memberData) {
			UnitIcon.UnitIconData units	= new UnitIcon.UnitIconData();
			units.iLv					= memberData.UserUnitData.unitLevel;
			// The current level comes from the member's unit record. The level cap, rarity and
			// element come from the unit master.
			units.iLvMax				= memberData.UnitMst.maxLevel;
			units.iStar					= memberData.UnitMst.rarity;
			units.iStarMax				= memberData.UnitMst.maxRarity;
			units.iElement				= memberData.UnitMst.element;
			// The sprite is looked up by the unit's master id.
			units.spriteUnit			= RalvizoSingletonMonoBehaviour<UnitIconLoader>.Instance.GetUnitSprite(memberData.UserUnitData.unitMstId);
			// unitIcon stays null on this row until MakeIcon has run.
			unitIcon.SetUI(units);
		}

		//--------------------------------------------------------------------------------
		public void OpenPopupUserInfo() {
			// Hands the stored member to the popup, which opens the member detail popup through
			// the controller.
			popupView.OpenPopupUserInfo(memberData);
		}

		//--------------------------------------------------------------------------------
		public void OnClick() {
			// Without a handler, a click does nothing.
			if (OnClickIcon != null) {
				OnClickIcon(gameObject);
			}
		}
	}
}
