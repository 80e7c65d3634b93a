/*
 * Shows one member row on the expulsion list: name, win count, rank, colosseum class sprite,
 * last-login text, role icon, ban button and the member's unit icon. The list view calls
 * Initialize, StartTween, MakeIcon and SetUIUnit in that order whenever it fills or recycles the
 * row. The unit icon object is created once and reused. The ban button opens the controller's
 * expulsion confirmation for this member, and an icon tap is passed to the list view through
 * OnClickIcon.
 */
using UnityEngine;
using UnityEngine.UI;
using Ralvizo;
using System;
using Lorroren.Localize;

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
		private GameObject banButton;
		[SerializeField]
		private GameObject guildMasterIcon;     // ギルドマスターアイコン
		[SerializeField]
		private GameObject guildSubMasterIcon;  // ギルド副マスターアイコン
		[SerializeField]
		private GameObject objUnitIconBasePrefab;   // Uniticonのprefab
		[SerializeField]
		private GameObject objIconCover;            // 実際にユニットiconが作れるオブジェクト
		[SerializeField]
		private Image imageColosseumClass;
		[SerializeField]
		private uTools.uTweenScale tweenScale; // プレハブのオブジェクト
		/// <summary>
		/// Set by the list view; OnClick does nothing while it is null.
		/// </summary>
		public Action<GameObject> OnClickIcon;     // UnitDetail用
		

		UnitIcon unitIcon;  //unitのプレハブ
		UserDataRecord userData;
		GuildUserDataEntity memberData;
		/// <summary>
		/// Stays true once the icon exists, so reuse of the row never adds a second icon.
		/// </summary>
		private bool isMakeIcon;

		public UserUnitDataRecord UserUnitData {
			get{
				// Gives the list view this row's unit record for the unit detail request.
				return this.memberData.UserUnitData;
			}
		}

		//=============================Method=============================
		//ユーザー情報をセット
		public void Initialize(GuildUserDataEntity memberData, int iNum){
			this.memberData = memberData;
			userData = memberData.UserData;
			setMemberData(memberData);
			setRoleType(memberData.RoleType);
			SetUITween(iNum);
		}

		// メンバーの情報をセット
		void setMemberData(GuildUserDataEntity memberData){
			userName.text = memberData.UserName;
			userTotalWinNum.text = (memberData.WinCount).ToString();
			userRank.text = (memberData.Rank).ToString();
			imageColosseumClass.sprite = memberData.ColosseumIcon;
			// The last-login time is turned into text by TextUtilty.TimeDiffToString.
			loginTime.text = TextUtilty.TimeDiffToString(memberData.LastLoginTime);
		}

		//Iconを作成
		public void MakeIcon() {
			// すでにIconがあるなら作らない
			if(!isMakeIcon){
				// Only the first call creates the icon under objIconCover. SetParent with false
				// keeps the prefab's local transform values.
				GameObject obj = GameObject.Instantiate(objUnitIconBasePrefab);
				Transform tObj = obj.transform;
				tObj.SetParent(objIconCover.transform, false);
				unitIcon = obj.GetComponent<UnitIcon>();
			}
			// 一度Icon化したらフラグを立てる
			isMakeIcon = true;
		}

		//　Iconのユニット情報をセット
		public void SetUIUnit(GuildUserDataEntity memberData) {
			UnitIcon.UnitIconData data = new UnitIcon.UnitIconData ();
			data.iLv = memberData.UserUnitData.unitLevel;
			data.iLvMax = memberData.UnitMst.maxLevel;
			data.iStar = memberData.UnitMst.rarity;
			data.iStarMax = memberData.UnitMst.maxRarity;
			data.iElement = memberData.UnitMst.element;
			// The sprite comes from the shared UnitIconLoader by unit master id, and the level,
			// rarity and element come from the member's unit record and master.
			data.spriteUnit = RalvizoSingletonMonoBehaviour<UnitIconLoader>.Instance.GetUnitSprite(memberData.UserUnitData.unitMstId);
			unitIcon.SetUI(data);
		}

		//ギルドランク情報をセット
		void setRoleType(GuildCode.RoleType myRoleType){
			// Master and SubMaster each turn on their own icon and off the other, and any other
			// role turns both icons off. A master row never shows the expel button.
			if (myRoleType == GuildCode.RoleType.Master) {
				// A recycled row is fully rewritten here, so a row that once showed a master never
				// keeps a stale icon or a hidden button.
				guildMasterIcon.SetActive(true);
				guildSubMasterIcon.SetActive(false);
				banButton.SetActive(false);
			} else if (myRoleType == GuildCode.RoleType.SubMaster) {
				guildMasterIcon.SetActive(false);
				guildSubMasterIcon.SetActive(true);
				banButton.SetActive(true);
			} else {
				guildMasterIcon.SetActive(false);
				guildSubMasterIcon.SetActive(false);
				banButton.SetActive(true);
			}
		}

		//-----------
		//ボタン処理
		//guildMemberExpulsionControllerのボタン起動
		public void OpenPopUpGuildMemberExpulsionConfirmation(){
			// Uses the controller reference from BaseGuildView to open the expulsion confirmation
			// for this row's member.
			guildMemberExpulsionController.OpenPopUpExpulsionConfirmation(memberData);
		}

		// クリックされた
		public void OnClick(){
			if (OnClickIcon != null)
				OnClickIcon(gameObject);
		}

		/// <summary>
					/// SetUITween
					/// </summary>
		private void SetUITween(int iNum)
		{
			tweenScale.duration = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDuration;
			// The per-row delay is multiplied by iNum. With a per-row delay d, iNum 2 waits 2d,
			// and recycled rows with iNum 0 wait nothing.
			tweenScale.delay = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDelay * iNum;
			tweenScale.animationCurve = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.animCurveListScale;

			// Sets the row to the tween's start scale at once, where it stays until the tween
			// plays.
			tweenScale.transform.localScale = tweenScale.from;
		}

		/// <summary>
					/// StartTween
					/// </summary>
		public void StartTween(bool reset = false)
		{
			// Play always runs. ResetBegin follows only when reset is true, which the first fill
			// passes and the scroll callbacks do not.
			tweenScale.Play();
			if (reset) {
				tweenScale.ResetBegin();
			}
		}
	}//ClassEnd
}
