/*
 * One black list row. It places a unit icon under a cover object, fills the user's texts and
 * colosseum class sprite, and forwards detail and release clicks to the owning FriendBlackList,
 * passing the row's object name as an int. StartAnim plays a scale-in tween whose delay grows with
 * the row index.
 */
using UnityEngine;

using UnityEngine.UI;

namespace Ralvizo
{
	public class FriendBlackListPrefab : MonoBehaviour
	{
		/// <summary>
		/// ユニット画像を張り付ける場所
		/// </summary>
		public GameObject objIconBasePrefab;
		public GameObject objIconCover;
		
		[System.NonSerialized]
		public UnitIcon unitIcon;
		
		public Text textName;
		public Text textRank;
		public Text textComment;
		public Text TextLogin;

		[SerializeField]
		public Image imageColosseumClass;

		[SerializeField]
		UnitIcon.UnitIconData unitIconData;
		
		[SerializeField]
		uTools.uTweenScale tweenScale;

		[System.NonSerialized]
		public FriendBlackList
			userList;
		
		/// <summary>
		/// Must run before SetUIIcon or SetNewIcon, since unitIcon is not serialized and stays null
		/// until this assigns it; the icon is reset to zero local position and unit scale under
		/// objIconCover.
		/// </summary>
		public void MakeIcon ()
		{
			GameObject objUnitIcon = GameObject.Instantiate (objIconBasePrefab);
			objUnitIcon.name = "Icon";
			Transform tf = objUnitIcon.transform;
			tf.SetParent (objIconCover.transform);
			tf.localPosition = Vector3.zero;
			tf.localScale = Vector3.one;
			unitIcon = objUnitIcon.GetComponent<UnitIcon> ();
		}
		
		public void SetUIIcon (UnitIcon.UnitIconData data)
		{
			unitIcon.SetUI (data);
			unitIconData = data;
		}
		
		public void SetUIUser (string strName, string strRank, string strComment, string strLogin, Sprite spriteColosseumClass)
		{
			textName.text = strName;
			textRank.text = strRank;
			textComment.text = strComment;
			TextLogin.text = strLogin;
			imageColosseumClass.sprite = spriteColosseumClass;
		}
		
		public void SetNewIcon (bool isNew)
		{
			unitIcon.SetActiveNew (isNew);
		}
		
		/// <summary>
		/// フレンドのユーザー詳細ポップアップを開く
		/// </summary>
		public void OpenUserDetail ()
		{
			// userList must be set and the object name must parse as an int, otherwise int.Parse
			// throws FormatException; the same holds for the release click.
			userList.OpenUserDetail (int.Parse (gameObject.name), unitIconData, imageColosseumClass.sprite);
		}

		/// <summary>
		/// 解除ボタンを押したときの動作
		/// </summary>
		/// <param name="popupButton">Popup button.</param>
		public void OnClickSetRelationshipRejectButton (PopupButton popupButton)
		{
			userList.OnClickSetRelationshipRejectButton (int.Parse (gameObject.name), popupButton);
		}

		public void StartAnim (int iNum)
		{
			SetUITween (iNum);
			
			StartTween ();
		}
		
		public void StartTween ()
		{
			tweenScale.Play (uTools.PlayDirection.Forward);
		}

		void SetUITween (int iNum)
		{			
			tweenScale.duration = UITweenEntity.Instance.VerticalListAnimation.fListScaleDuration;
			// The delay grows by index: with fListScaleDelay at 0.05, row 4 starts after 0.2.
			tweenScale.delay = UITweenEntity.Instance.VerticalListAnimation.fListScaleDelay * iNum;
			tweenScale.animationCurve = UITweenEntity.Instance.VerticalListAnimation.animCurveListScale;
			tweenScale.transform.localScale = tweenScale.from;
		}
	}
}
