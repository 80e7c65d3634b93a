/*
 * One friend list row. It places a unit icon under its cover, fills name, rank, comment, login
 * text and colosseum class sprite, and drives a friend meter slider shown with the next reward's
 * sprite. It also stores the seconds since last login and plays a scale-in tween delayed by row
 * index.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	public class FriendListButtonView : MonoBehaviour
	{
		public GameObject
			objUnitIconBasePrefab;
		
		public GameObject
			objUnitIconCover;
		
		[SerializeField]
		private GameObject
			objItemIconCover;
		
		public UnitIcon
			unitIcon;
		
		public Text
			textPlayerName;
		
		public Text
			textRank;
		
		public Text
			textComment;
		
		public Text
			textLogin;

		public double
			LastLoginTime;
		
		[SerializeField]
		public Image
			imageColosseumClass;
	
		[SerializeField]
		private Image
			imageItemIcon;
	
		[SerializeField]
		private Image
			imageFriendMator;
		
		[SerializeField]
		private Slider
			sliderFriendMator;
		
		[SerializeField]
		private Sprite
			spriteFriendMax;
		
		[SerializeField]
		uTools.uTweenScale
			tweenScale;
		
		/// <summary>
		/// ユニット画像を張り付ける
		/// </summary>
		public void MakeUnitIcon ()
		{
			// Must run before SetUIUnit or SetNewIcon; reused rows keep the icon made here, which
			// sits at zero local position and unit scale.
			GameObject objUnitIcon = GameObject.Instantiate (objUnitIconBasePrefab);
			objUnitIcon.name = "Unit";
			
			Transform tf = objUnitIcon.transform;
			tf.SetParent (objUnitIconCover.transform);
			tf.localPosition = Vector3.zero;
			tf.localScale = Vector3.one;
			unitIcon = objUnitIcon.GetComponent<UnitIcon> ();
		}
		
		public void SetUIPlayer ( string strName, string strRank, string strComment, string strLogin, Sprite spriteColosseumClass, Sprite spriteItemIcon, int friendMeterPointCount, int maxPoint)
		{
			textPlayerName.text = strName;
			textRank.text = strRank;
			textComment.text = strComment;
			textLogin.text = strLogin;
			imageColosseumClass.sprite = spriteColosseumClass;

			SetUIFriendMator (friendMeterPointCount, maxPoint, spriteItemIcon);
		}
		
		public void SetUIUnit (UnitIcon.UnitIconData data)
		{
			unitIcon.SetUI (data);
		}
		
		public void SetNewIcon (bool isNew)
		{
			unitIcon.SetActiveNew (isNew);
		}
		
		public void SetUIFriendMator (int iFriendPoint, int iFriendMax, Sprite spriteItem)
		{
			// The fill ratio is point over max as floats, so 30 of 100 gives 0.3. Only an exact
			// match switches the meter image to spriteFriendMax and shows the item cover; below it
			// the cover is hidden and the meter image is left as it was.
			sliderFriendMator.value = (float)iFriendPoint / (float)iFriendMax;
			imageItemIcon.sprite = spriteItem;
			imageItemIcon.gameObject.SetActive (true);
			if (iFriendPoint == iFriendMax) {
				imageFriendMator.sprite = spriteFriendMax;
				objItemIconCover.SetActive (true);
			} else {
				objItemIconCover.SetActive (false);
			}
		}
		
		/// <summary>
		/// ログイン時間表記をセットする
		/// </summary>
		/// <param name="lastLoginTime">Last login time.</param>
		public void SetLastLoginTime (System.DateTime lastLoginTime)
		{
			var timeSpan = System.DateTime.Now - lastLoginTime;
			// Holds elapsed seconds measured against local DateTime.Now, not a timestamp: a login
			// two hours ago stores 7200.
			LastLoginTime = timeSpan.TotalSeconds;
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
			tweenScale.delay = UITweenEntity.Instance.VerticalListAnimation.fListScaleDelay * iNum;
			tweenScale.animationCurve = UITweenEntity.Instance.VerticalListAnimation.animCurveListScale;
			// Starting from tweenScale.from lets a reused row replay the scale-in; the delay is
			// fListScaleDelay times the row index.
			tweenScale.transform.localScale = tweenScale.from;
		}
	}
}
