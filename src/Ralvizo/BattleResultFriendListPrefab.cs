/*
 * Fills one row of the battle result friend list: a player's name, a unit icon, a COM marker, a
 * friend request button and a friend meter that can animate from the old point total to the new
 * one. Initialize is a coroutine. It stores the data, builds the UI and decides whether the
 * request button shows, setting isMyFriend along the way. Then, only for friends with meter data,
 * it loads the reward sprite before filling the meter. StartAnim and EndAnim are called afterwards
 * to play the meter tween and show the full state. Long taps and request clicks are passed on to
 * the owning list view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Ralvizo;
using Lorroren.Common;
using uTools;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Object = UnityEngine.Object;

namespace Ralvizo
{
	public class BattleResultFriendListPrefab : MonoBehaviour
	{
		[SerializeField]
		private Text textName;

		[SerializeField]
		private GameObject objUnitIcon;

		[SerializeField]
		private GameObject objComIcon;

		[SerializeField]
		private GameObject objRequestButton;

		[SerializeField]
		private GameObject objLongTap;

		[SerializeField]
		private GameObject objFriendMator;

		[SerializeField]
		private GameObject objItemCover;

		[SerializeField]
		private GameObject objDisconnect;

		[SerializeField]
		private Transform transCover;

		[SerializeField]
		private Image imageBg;

		[SerializeField]
		private Image imageItemIcon;

		[SerializeField]
		private Image imageFriendMator;

		[SerializeField]
		private Slider sliderFriendMator;

		[SerializeField]
		private uTweenSlider tweenSliderFriendMator;

		[SerializeField]
		private Sprite spriteMatorMax;

		[SerializeField]
		private Sprite spriteBgEnemy;

		[SerializeField]
		private UnitIconLongTap longTap;

		/// <summary>
		/// Created once by makeIcon and reused on later setUI calls.
		/// </summary>
		private UnitIcon unitIcon;
		private UnitIcon.UnitIconData icondata;
		private BattleResultFriendListView listView;
		private BattleResultFriendInfoDataModel.BattleResultFriendInfoEntity battleResultFriendInfoEntity;
		private FriendLogic friendLogic;
		/// <summary>
		/// Meter points as given by the result data. iFriendPointAfter is forced to the before
		/// value on disconnect, and iFriendMax holds the points per full tank.
		/// </summary>
		private int iFriendPointBefore;
		private int iFriendPointAfter;
		private int iFriendMax;
		/// <summary>
		/// Set only by canRequest when the relationship is ACCEPT; setFriendMeter reads it, so
		/// canRequest has to run first.
		/// </summary>
		private bool isMyFriend;

		// ゲーム内データ
		private List<FriendMeterRewardMstRecord> friendMeterRewardMstList = new List<FriendMeterRewardMstRecord>();

		private void Start()
		{
			// Hooks the long-tap start event to LongTap, which opens the user info popup through
			// listView.
			longTap.OnLongTapStart += LongTap;
		}

		/// <summary>
		/// The caller has to run this coroutine to completion before StartAnim, because the meter
		/// values are only set at its end. The order of steps matters:
		/// setActiveRequest(canRequest(...)) sets isMyFriend before setFriendMeter reads it.
		/// </summary>
		public IEnumerator Initialize(BattleResultFriendListView listView, BattleResultFriendInfoDataModel.BattleResultFriendInfoEntity battleResultFriendInfoEntity, BattleResultUserDataModel.BattleResultUserDataEntity battleResultUserDataEntity, UnitIcon.UnitIconData icondata, List<FriendMeterRewardMstRecord> friendMeterRewardMstList)
		{
			friendLogic = new FriendLogic();
			setData(listView, battleResultFriendInfoEntity, icondata, friendMeterRewardMstList);
			// Team membership only decides the row background; the user id is checked by the
			// shared result model.
			setUI(battleResultUserDataEntity.battleUserDataEntity.userName, icondata, RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.IsMyTeam(battleResultUserDataEntity.battleUserDataEntity.userId));
			setActiveCom(battleResultUserDataEntity.battleUserDataEntity.isCpu);
			setActiveRequest(canRequest(battleResultUserDataEntity.battleUserDataEntity.isCpu));
			yield return StartCoroutine(setFriendMeter());
		}

		/// <summary>
		/// アイテム画像読み込み処理.
		/// </summary>
		private IEnumerator generateItemViewSync(int itemId)
		{
			yield return StartCoroutine(RalvizoSingletonMonoBehaviour<ItemIconLoader>.Instance.LoadItemSpriteFromServer(itemId));
		}

		/// <summary>
		/// アイテム画像読み込み処理.
		/// </summary>
		private IEnumerator generateItemExViewSync(int resourceId)
		{
			yield return StartCoroutine(RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.LoadCommonResourceFromServer(resourceId));
		}

		/// <summary>
		/// データセット.
		/// </summary>
		private void setData(BattleResultFriendListView listView, BattleResultFriendInfoDataModel.BattleResultFriendInfoEntity battleResultFriendInfoEntity, UnitIcon.UnitIconData icondata, List<FriendMeterRewardMstRecord> friendMeterRewardMstList)
		{
			this.listView = listView;
			this.battleResultFriendInfoEntity = battleResultFriendInfoEntity;
			this.icondata = icondata;
			this.friendMeterRewardMstList = friendMeterRewardMstList;
		}

		/// <summary>
		/// UI初期化.
		/// </summary>
		private void setUI(string struserName, UnitIcon.UnitIconData icondata, bool isMyTeam)
		{
			textName.text = struserName;
			makeIcon();
			unitIcon.SetUI(icondata);
			unitIcon.SetActiveAll(false);
			// Own-team rows keep the background sprite set on the prefab; only players outside the
			// team get spriteBgEnemy.
			if (!isMyTeam)
			{
				imageBg.sprite = spriteBgEnemy;
			}
		}

		/// <summary>
		/// アイコン生成.
		/// </summary>
		private void makeIcon()
		{
			// Keeps setUI from building a second icon when it runs again. The new icon is parented
			// to transCover with its local position and scale reset, so it sits at the cover's
			// origin at its own size.
			if (unitIcon == null)
			{
				var obj = Instantiate(objUnitIcon);
				var trans = obj.transform;
				trans.SetParent(transCover);
				trans.localPosition = Vector3.zero;
				trans.localScale = Vector3.one;
				unitIcon = obj.GetComponent<UnitIcon>();
			}
		}

		/// <summary>
		/// COM表示.
		/// </summary>
		private void setActiveCom(bool isActive)
		{
			// CPU players show the COM icon and lose the long-tap object, so only human players
			// get the long-tap user info.
			objComIcon.SetActive(isActive);
			objLongTap.SetActive(!isActive);
		}

		/// <summary>
		/// 申請ボタン表示.
		/// </summary>
		private void setActiveRequest(bool isActive)
		{
			objRequestButton.SetActive(isActive);
		}

		/// <summary>
		/// フレンドメータ表示.
		/// </summary>
		private void setActiveFriendMeter(bool isActive)
		{
			objFriendMator.SetActive(isActive);
		}

		/// <summary>
		/// フレンドメータ表示.
		/// </summary>
		private IEnumerator setFriendMeter()
		{
			// The meter shows only for accepted friends that have meter data.
			if (isMyFriend && battleResultFriendInfoEntity.friendMeterPointData != null)
			{
				setActiveFriendMeter(true);
			}
			else
			{
				setActiveFriendMeter(false);
				yield break;
			}

			// Takes the reward record whose full-tank count equals the meter round; if none
			// matches, the meter is hidden.
			var rewardMst = friendMeterRewardMstList.Where(record => record.friendMeterFullTankCount == battleResultFriendInfoEntity.friendMeterPointData.round).FirstOrDefault();
			if (rewardMst == null)
			{
				setActiveFriendMeter(false);
				yield break;
			}
			// The sprite is loaded from the server first, so that getFriendMeterRewardSprite can
			// ask the loader for it afterwards.
			yield return StartCoroutine(loadRewardSprite(rewardMst));
			var sprite = getFriendMeterRewardSprite(rewardMst);
			// Points per tank come from integer division: a total of 300 over a full-tank count of
			// 3 gives a max of 100. A Disconnect status holds the meter at the before value.
			setUIFriendMeter(battleResultFriendInfoEntity.friendMeterPointData.beforePoint, battleResultFriendInfoEntity.friendMeterPointData.afterPoint, rewardMst.friendMeterTotalPointCount / rewardMst.friendMeterFullTankCount, sprite, battleResultFriendInfoEntity.friendMeterPointData.status == (int)FriendConst.FriendMeterDataStatusType.Disconnect);
		}

		/// <summary>
		/// 報酬画像読み込み.
		/// </summary>
		private IEnumerator loadRewardSprite(FriendMeterRewardMstRecord rewardMst)
		{
			// 報酬種別｜ 1:アイテム|4:ダイヤ|5:メダル|3:ゴールド
			if (rewardMst.rewardType == (int)FriendConst.FriendMeterRewardType.Item)
			{
				// アイテム画像をサーバーから取得
				yield return StartCoroutine(RalvizoSingletonMonoBehaviour<ItemIconLoader>.Instance.LoadItemSpriteFromServer(rewardMst.rewardMstId));
			}
			else if (rewardMst.rewardType == (int)FriendConst.FriendMeterRewardType.Dia)
			{
				// Dia, medal and gold rewards use fixed common resource ids instead of the
				// record's rewardMstId; a reward type outside the four branches loads nothing.
				yield return StartCoroutine(RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.LoadCommonResourceFromServer(CommonConst.COMMON_RESOURCE_MST_ID_DIA));
			}
			else if (rewardMst.rewardType == (int)FriendConst.FriendMeterRewardType.Medal)
			{
				yield return StartCoroutine(RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.LoadCommonResourceFromServer(CommonConst.COMMON_RESOURCE_MST_ID_MEDAL));
			}
			else if (rewardMst.rewardType == (int)FriendConst.FriendMeterRewardType.Gold)
			{
				yield return StartCoroutine(RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.LoadCommonResourceFromServer(CommonConst.COMMON_RESOURCE_MST_ID_GOLD));
			}
		}

		/// <summary>
		/// 報酬スプライト取得.
		/// </summary>
		private Sprite getFriendMeterRewardSprite(FriendMeterRewardMstRecord rewardMst)
		{
			Sprite sprite = null;
			// 報酬種別｜ 1:アイテム|4:ダイヤ|5:メダル|3:ゴールド
			if (rewardMst.rewardType == (int)FriendConst.FriendMeterRewardType.Item)
			{
				// アイテム画像を取得
				sprite = RalvizoSingletonMonoBehaviour<ItemIconLoader>.Instance.GetItemSprite(rewardMst.rewardMstId);
			}
			else if (rewardMst.rewardType == (int)FriendConst.FriendMeterRewardType.Dia)
			{
				sprite = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite(CommonConst.COMMON_RESOURCE_MST_ID_DIA);
			}
			else if (rewardMst.rewardType == (int)FriendConst.FriendMeterRewardType.Medal)
			{
				sprite = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite(CommonConst.COMMON_RESOURCE_MST_ID_MEDAL);
			}
			else if (rewardMst.rewardType == (int)FriendConst.FriendMeterRewardType.Gold)
			{
				sprite = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite(CommonConst.COMMON_RESOURCE_MST_ID_GOLD);
			}
			// A reward type outside the four branches returns null.
			return sprite;
		}

		/// <summary>
		/// 進捗メータ表示.
		/// </summary>
		private void setUIFriendMeter(int beforePoint, int afterPoint, int maxPoint, Sprite spriteFriendItem, bool isDisconnect)
		{
			// 値セット
			iFriendPointBefore = beforePoint;
			iFriendPointAfter = afterPoint;
			// On disconnect the after value is replaced by the before value, so the tween has no
			// distance to cover and the disconnect marker shows instead.
			if (isDisconnect)
			{
				objDisconnect.SetActive(true);
				iFriendPointAfter = iFriendPointBefore;
			}
			iFriendMax = maxPoint;
			// The float cast avoids integer division: 40 of 100 points gives 0.4, where int
			// division would give 0.
			sliderFriendMator.value = iFriendPointBefore / (float)iFriendMax;
			imageItemIcon.sprite = spriteFriendItem;
			imageItemIcon.gameObject.SetActive(true);
		}

		/// <summary>
		/// アニメ再生開始.
		/// </summary>
		public void StartAnim()
		{
			// A meter that was already full before this battle skips the tween and lets EndAnim
			// decide on the full display.
			if (iFriendMax == iFriendPointBefore)
			{
				EndAnim();
				return;
			}

			// The tween runs between the before and after fractions; for example, 40 to 70 of 100
			// moves the slider from 0.4 to 0.7.
			tweenSliderFriendMator.from = iFriendPointBefore / (float)iFriendMax;
			tweenSliderFriendMator.to = iFriendPointAfter / (float)iFriendMax;
			tweenSliderFriendMator.Play(PlayDirection.Forward);
		}
		
		/// <summary>
		/// アニメ再生終了.
		/// </summary>
		public void EndAnim()
		{
			// The full state is shown only when the after points exactly equal the max: the item
			// cover is turned on and the max meter sprite is put in place.
			if (iFriendMax == iFriendPointAfter)
			{
				sliderFriendMator.value = iFriendMax;
				objItemCover.SetActive(true);
				imageFriendMator.sprite = spriteMatorMax;
			}
		}

		/// <summary>
		/// 申請ボタン有無の確認.
		/// </summary>
		private bool canRequest(bool isCpu)
		{
			//// false : ボタン非表示（相手がフレンド or CPUの場合）
			if (isCpu)
			{
				return false;
			}
			// No friend data means there is no relationship yet, so a request can be sent.
			if (battleResultFriendInfoEntity.friendData == null)
			{
				return true;
			}
			// An accepted friend hides the button and marks the row as a friend, which later
			// enables the meter. A rejected player can be asked again, while a pending request or
			// a block hides the button.
			if (battleResultFriendInfoEntity.friendData.relationship == "ACCEPT")
			{
				isMyFriend = true;
				return false;
			}
			else if (battleResultFriendInfoEntity.friendData.relationship == "REJECT")
			{
				return true;
			}
			else if (battleResultFriendInfoEntity.friendData.relationship == "REQUEST" || battleResultFriendInfoEntity.friendData.relationship == "BLOCK")
			{
				return false;
			}
			return friendLogic.FriendCountMaxCheck() && false;
		}

		/// <summary>
		/// 長押し.
		/// </summary>
		public void LongTap()
		{
			ValbeTec.StaticUnityLoggerT<Debug>.Log("log tap friend");
			// Needs Initialize to have run, so that listView and the entity are set.
			listView.OpenPopupUserInfo(battleResultFriendInfoEntity, icondata);
		}

		/// <summary>
		/// 申請ボタンクリック処理.
		/// </summary>
		public void OnClickRequest(PopupButton popupButton)
		{
			ValbeTec.StaticUnityLoggerT<Debug>.Log("申請ボタンクリック");
			// Sends the other player's user id, together with the pressed button, to the list
			// view, which handles the request.
			listView.OnClickRequest(battleResultFriendInfoEntity.userData.userId, popupButton);
		}
	}
}
