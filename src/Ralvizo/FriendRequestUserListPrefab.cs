/*
 * Drives one row of the friend request list. MakeIcon instantiates the unit icon under the cover
 * object, and SetUIIcon and SetNewIcon can only reach the icon after that. SetUIUser fills the
 * text fields and the class badge. The row's user id comes from its GameObject name, which UserId
 * and OpenUserDetail parse, so a non-numeric name makes int.Parse throw. StartAnim sets up a
 * per-row staggered scale tween and plays it. FriendSearch keeps the last input field text and
 * only logs it when search is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
public class FriendRequestUserListPrefab : MonoBehaviour {
	public GameObject	objUnitIconBasePrefab;
	public GameObject	objIconCover;

	public Text			textName;
	public Text			textRank;
	public Text			textComment;
    public Text			TextLogin;

	public FriendRequestUserList userList;
	[System.NonSerialized]
	public UnitIcon			unitIcon;

	[SerializeField]
	private UnitIcon.UnitIconData unitIconData;

	[SerializeField]
	public Image		imageColosseumClass;
	[SerializeField]
	private uTools.uTweenScale tweenScale;
	
	// アイコン生成
	public void MakeIcon(){
		GameObject objIcon = GameObject.Instantiate(objUnitIconBasePrefab);
		objIcon.name = "Icon";
		Transform transIcon = objIcon.transform;
		// Local position is zeroed and scale set to one after parenting, so the icon sits centred
		// on the cover at its own size.
		transIcon.SetParent(objIconCover.transform);
		transIcon.localPosition = Vector3.zero;
		transIcon.localScale = Vector3.one;
		
		unitIcon = objIcon.GetComponent<UnitIcon>();
	}
	
	// ユーザー情報
	public void SetUIUser(
		string strName,
        string strRank,
		string strComment,
		string strLogin,
        Sprite spriteColosseumClass)
    {
		textName.text = strName;
        textRank.text = strRank;
		textComment.text = strComment;
        TextLogin.text = strLogin;
        imageColosseumClass.sprite = spriteColosseumClass;
	}
	
	public void SetUIIcon(UnitIcon.UnitIconData data){
		unitIcon.SetUI(data);
		// Kept so that OpenUserDetail can pass the same icon data on to the detail view.
		unitIconData = data;
	}
	
	// ユニットアイコンのNew表示用
	public void SetNewIcon(bool isNew){
		unitIcon.SetActiveNew(isNew);
	}
	
	// The row's GameObject name is the user id (set by FriendRequestUserList).
	public int UserId { get { return int.Parse(gameObject.name); } }

	public void DestroySelf(){
		Destroy(gameObject);
	}

	// ユーザー詳細へ飛ぶ
	public void OpenUserDetail(){
		userList.OpenUserDetail(int.Parse(gameObject.name), unitIconData, imageColosseumClass.sprite);
	}
	
	
	
	//　アニメーション
	public void StartAnim(int iNum){
		SetUITween(iNum);
		StartTween();
	}

	public void StartTween(){
		tweenScale.Play(uTools.PlayDirection.Forward);
	}

	private void SetUITween(int iNum){
		tweenScale.duration 		= RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDuration;
		// The delay grows with the row index: row 3 starts three delay units after row 0, which
		// gives a cascading entry.
		tweenScale.delay 			= RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDelay * iNum;
		tweenScale.animationCurve	= RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.animCurveListScale;
		
		// Snaps the row to the tween's start scale before playing, so a reused row also animates
		// from the start.
		tweenScale.transform.localScale 		= tweenScale.from;
	}
}
public class FriendSearch : MonoBehaviour {
	public Text		textFriendNum;
	public Text		textFriendMax;
	public InputField	inputFieldUserName;
	private string strSearchUserName;
	// 入力
	public void InputFriendName(){
		strSearchUserName = inputFieldUserName.text;
	}

	// 検索
	public void OnClickSearchUserName() {
		ValbeTec.StaticUnityLoggerT<Debug>.Log ("search:  " + strSearchUserName);
	}
}
}
