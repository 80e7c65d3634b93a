/*
 * Fills the guild detail popup from a GuildModel: header texts, the settings button for master and
 * sub-master roles, a join-request badge, and a recycled member list. Initialize runs before the
 * popup is shown. It clears the grid, hands the member list to ScrollLoopLogic and fills the first
 * pooled rows. Later rows are filled through the OnScrollUp and OnScrollDown callbacks, which
 * reuse createGuildMemberData. Member icons route clicks to ShowUnitDetail, which loads unit
 * resources and opens the unit detail popup on success. Other buttons forward to the guild chat
 * controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorroren;
using UnityEngine;
using UnityEngine.UI;
using Lorroren.Common;
using Lorroren.Localize;

namespace Ralvizo {
	public class GuildChatDetailPopupView : BaseGuildView {
		[SerializeField] private Text guildName;
		[SerializeField] private Text guildTotalWinNum;
		[SerializeField] private Text guildRequirement;
		[SerializeField] private Text guildDescription;
		[SerializeField] private Text guildMember;
		[SerializeField] private Text guildMemberMax;
		[SerializeField] private GameObject badgeIcon;
		[SerializeField] private Text badgeText;
		[SerializeField] private GameObject secessionButton;
		[SerializeField] private GameObject settingButton;

		[SerializeField] private GameObject grid;
		[SerializeField] private GameObject listPrefab;
		[SerializeField] private ScrollRect scrollRect;
		[SerializeField] private ListScrollViewLoop scrolLoop;


		private GuildDataEntity					guildData;
		private List<GuildUserDataEntity>		guildUserDataList;

		private UnitMstAccess					unitMstAccess							= new UnitMstAccess();
		private IDictionary<string, Texture2D>	UnitIconTexture;
		private ScrollLoopLogic<GuildUserDataEntity> scrollLoopLogic = new ScrollLoopLogic<GuildUserDataEntity>();

		//--------------------------------------------------------------------------------
		public void Initialize(GuildModel guildModel) {
			var parent = grid.transform;
			// Children are removed back to front with DestroyImmediate, so the grid is empty
			// before the new list is built in this same call.
			for (int i = grid.transform.childCount - 1; i >= 0; i--) {
				DestroyImmediate(parent.transform.GetChild(i).gameObject);
			}

			guildData			= guildModel.MyGuildData;
			guildUserDataList	= guildModel.MyGuildData.GuildUserDataList;

			setGuildData();
			setRoleTypeButton(guildModel.MyRole);
			setIconBadge(guildModel);

			scrollLoopLogic.Initialize(listPrefab, scrolLoop, guildUserDataList);
			scrollLoopLogic.OnScrollUp = OnScrollUp;
			scrollLoopLogic.OnScrollDown = OnScrollDown;

			// With no members, no pooled rows are filled.
			if (guildUserDataList.Count >= 1) {
				createPrefab();
			}
		}
		//--------------------------------------------------------------------------------
		private void setGuildData() {
			guildName.text				= guildData.GuildName;
			guildTotalWinNum.text		= guildData.TotalWinCount.ToString();
			guildDescription.text		= T.Get().GetString(guildData.GuildDescription);
			guildMember.text			= guildData.GuildUserDataList.Count().ToString();
			guildMemberMax.text			= guildData.MaxMember.ToString();

			// Any approval type other than Approval is shown as open to anyone.
			if (guildData.GuildApprovalType != GuildCode.ApprovalType.Approval) {
				guildRequirement.text = T.Get().GetString("誰でも参加可能");
			}
			else {
				guildRequirement.text = T.Get().GetString("承認が必要");
			}
		}
		//--------------------------------------------------------------------------------
		private void setIconBadge(GuildModel guildModel) {
			// Unlike the controller's badge, this one does not check the viewer's role.
			if (guildModel.ExistsReceivedJoinRequestDatad) {
				badgeIcon.SetActive(true);
				badgeText.text = guildModel.ReceivedJoinRequestDataList.Count().ToString();
			}
			else {
				badgeIcon.SetActive(false);
			}
		}

		//--------------------------------------------------------------------------------
		private void setRoleTypeButton(GuildCode.RoleType myRoleType) {
			if (myRoleType == GuildCode.RoleType.Master ||
				myRoleType == GuildCode.RoleType.SubMaster) {
				settingButton.SetActive(true);
			}
			else {
				settingButton.SetActive(false);
			}
		}

		//--------------------------------------------------------------------------------
		private void createPrefab() {
			var objList = scrolLoop.GetObjList();

			// Fills the smaller of the pool size and the member count. Example: 6 pooled rows and
			// 15 members fill rows 0 to 5, and the others come through the scroll callbacks.
			for (int i = 0, listCount = objList.Count, memberCount = guildUserDataList.Count; i < listCount && i < memberCount; i++) {
				objList[i].SetActive(true);
				createGuildMemberData(objList[i], guildUserDataList[i]);
			}
		}

		//--------------------------------------------------------------------------------
		private void createGuildMemberData(GameObject obj, GuildUserDataEntity memberData) {
			var script = obj.GetComponent<GuildChatMemberPrefabView>();
			script.Initialize(memberData, this);
			script.MakeIcon();
			script.SetUIUnit(memberData);
			// Clicking this row's icon opens the unit detail for its member.
			script.OnClickIcon = ShowUnitDetail;
			obj.SetActive(true);
		}

		//--------------------------------------------------------------------------------
		public void SetScrollRect() {
			// In Unity's ScrollRect, 1 is the top edge.
			scrollRect.verticalNormalizedPosition = 1f;
		}
		//--------------------------------------------------------------------------------
		public void OpenPopUpGuildSecessionConfirmation() {
			guildChatController.OpenPopUpGuildSecessionConfirmation();
		}

		//--------------------------------------------------------------------------------
		public void PageChangeGuildSetting() {
			// Invoke calls the method by name after 0.3 seconds, so renaming
			// pageChangeGuildSetting breaks this without a compile error.
			Invoke("pageChangeGuildSetting", 0.3f);
		}
		//--------------------------------------------------------------------------------
		private void pageChangeGuildSetting(){
			guildChatController.PageChangeGuildSetting();
		}

		public void OnScrollUp(GameObject obj, GuildUserDataEntity data) {
			createGuildMemberData(obj, data);
		}
		public void OnScrollDown(GameObject obj, GuildUserDataEntity data) {
			createGuildMemberData(obj, data);
		}
		//--------------------------------------------------------------------------------
		public void OpenPopupUserInfo(GuildUserDataEntity memberData) {
			guildChatController.OpenPopUpUserInfo(memberData);
		}

		//--------------------------------------------------------------------------------
		// ボタンにセットする
		public void ShowUnitDetail(GameObject icon) {
			SoundManager.Instance.Play(Sound.Main.Se_Ui_Open);
			var script = icon.GetComponent<GuildChatMemberPrefabView>();
			UnitIconButtonModel model = new UnitIconButtonModel();
			// The model is built from the unit data held by the clicked row's view.
			model.Initialize(script.UserUnitData);
			SingletonGameObjectComponent<UnitDetailGetResource>.Instance.StartLoadResource(model, UnitDetailDesplay.Current, UnitDetailLayoutType.Battle, 
				OnSuccess);
		}

		//--------------------------------------------------------------------------------
		/// 成功時のコールバック
		//--------------------------------------------------------------------------------
		public void OnSuccess(UnitIconButtonModel res, UnitDetailDesplay desplay, UnitDetailLayoutType layoutType) {
			// Runs after the unit resources load and turns the result into detail parameters for
			// the popup manager.
			var param = UnitLogic.GetUnitDetailData(res, desplay, layoutType);
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.OpenUnitDetail(param);
		}

	}
}
