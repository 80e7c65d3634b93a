/*
 * One row in the friend search results. It creates a unit icon under the icon holder, fills in the
 * user's name, rank, comment, last login and class image, and forwards clicks to the owning
 * FriendSearchPopupResult. MakeIcon must run before SetUIUnit or SetNewIcon, and SetUIUser must
 * run before a request click, because those calls use the stored icon and user record.
 */
using UnityEngine;
using Lorroren.Localize;
using uTools;

namespace Ralvizo
{
	public class FriendSearchPopupResultListPrefab : MonoBehaviour
	{
		#region インスペクタ用
		public GameObject objUnitIconBasePrefab;
		public GameObject objIconCover;
		public FriendSearchPopupResult friendSearchPopupResult;
		public UnityEngine.UI.Text textUserName;
		public UnityEngine.UI.Text textRank;
		public UnityEngine.UI.Text textComment;
		public UnityEngine.UI.Text textLogin;

		private UnitIcon unitIcon;
		private UnitIcon.UnitIconData unitIconData;
		private SearchUserDataRecord searchUserDataRecord;

		[SerializeField]
		public UnityEngine.UI.Image imageColosseumClass;

		[SerializeField]
		private uTweenScale tweenScale;

		#endregion

		/// <summary>
		/// ユニットアイコン作成
		/// </summary>
		public void MakeIcon()
		{
			GameObject obj = Instantiate(objUnitIconBasePrefab);
			obj.name = "Icon";
			Transform tr = obj.transform;
			// This SetParent call keeps the world placement, so local position and scale are reset
			// right after it to put the icon at the holder's origin at unit scale.
			tr.SetParent(objIconCover.transform);
			tr.localPosition = Vector3.zero;
			tr.localScale = Vector3.one;
			this.unitIcon = obj.GetComponent<UnitIcon>();
		}


		/// <summary>
		/// UI設定
		/// </summary>
		public void SetUIUser(string strName, string strRank, string strComment, string strLogin,UnityEngine.Sprite spriteColosseumClass, SearchUserDataRecord model)
		{
			this.textUserName.text = strName; // ユーザ名
			this.textRank.text = strRank;
			this.textComment.text = strComment; // コメント
			this.textLogin.text = strLogin; // 最終ログイン
			this.imageColosseumClass.sprite = spriteColosseumClass;
			this.searchUserDataRecord = model;
		}

		public void SetUIUnit(UnitIcon.UnitIconData data)
		{
			this.unitIcon.SetUI(data);
			this.unitIconData = data;
		}

		#region NEW表示
		/// <summary>
		/// NEW表示
		/// </summary>
		public void SetNewIcon(bool isNew)
		{
			this.unitIcon.SetActiveNew(isNew);
		}
		#endregion

		/// <summary>
		/// クリック時
		/// </summary>
		public void OnClicFriendkRequest(PopupButton popupButton)
		{
			SoundManager.Instance.Play(Sound.Main.Se_Ui_Select); // SE再生
			friendSearchPopupResult.OnClickSetRelationshipRequestButton(this.searchUserDataRecord.userId, popupButton);
		}

		public void OpenUserDetail()
		{
			// The row's GameObject name must parse as an integer, which is passed as the first
			// argument; a non-numeric name makes int.Parse throw FormatException.
			friendSearchPopupResult.OpenUserDetail(int.Parse(this.gameObject.name),unitIconData,imageColosseumClass.sprite);
		}

		public void OpenUnitDetail()
		{

		}

		public void StartAnim(int iNum)
		{
			SetUITween(iNum);
			StartTween();
		}
		public void StartTween()
		{
			tweenScale.Play(PlayDirection.Forward);
		}

		//UIのアニメーション設定
		private void SetUITween(int iNum)
		{
			tweenScale.duration = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDuration;
			// The delay grows linearly with the row index. With a step of 0.05 and iNum 3, the row
			// waits 0.15 seconds, so rows appear one after another.
			tweenScale.delay = (RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDelay * iNum);
			tweenScale.animationCurve = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.animCurveListScale;
			// Setting the scale to the tween's start value keeps the row at its initial size
			// during the delay, rather than at its current size.
			tweenScale.transform.localScale = tweenScale.from;
		}
	}
}
