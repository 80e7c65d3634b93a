/*
 * Draws one mission row from a MissionMstRecord: the title, a status sprite, a capped progress
 * count and up to five reward slots. GetIconObj fills each slot by reusing the first child under
 * its Transform, or by placing a new ItemIconPrefab there. The icon then gets its picture by one
 * of three routes: an item texture from the controller's dictionary, a sprite cached as a static
 * on MissionController, or a common resource loaded by coroutine when no such sprite is cached.
 * SetAnim sets up a staggered scale tween from the shared UITweenEntity settings and plays it.
 */
using System.Security.Policy;
using System.Security.Cryptography;
using UnityEngine.UI;
using System;

using UnityEngine;
using System.Collections;
using Lorroren.Common;

namespace Ralvizo
{
    public class MissionListView : MonoBehaviour
    {
		/// <summary>
		/// SetItemIcon reads itemIconTextureList through this field, so it must be assigned before
		/// any item reward is drawn.
		/// </summary>
		public MissionListController missionListCon;
		public GameObject IconNew;
		public Text TitleText;
		public Image IconAchievement;
		/// <summary>
		/// The three status sprites are chosen by record.missionStatus in SetUI.
		/// </summary>
		[SerializeField]
		private Sprite NotYetClearedIcon;
		[SerializeField]
		private Sprite ClearedIcon;
		[SerializeField]
		private Sprite IsRewardReceivedIcon;


		public Text AchieveDegreeText;

		/// <summary>
		/// The five slot parents pair by number with the RewardNumObj and RewardNumText fields and
		/// with record.objectType1 to objectType5.
		/// </summary>
		public Transform Reward1;
		public Transform Reward2;
		public Transform Reward3;
		public Transform Reward4;
		public Transform Reward5;

		public GameObject RewardNumObj1;
		public GameObject RewardNumObj2;
		public GameObject RewardNumObj3;
		public GameObject RewardNumObj4;
		public GameObject RewardNumObj5;

		public Text RewardNumText1;
		public Text RewardNumText2;
		public Text RewardNumText3;
		public Text RewardNumText4;
		public Text RewardNumText5;
		public GameObject ItemIconPrefab;

		[SerializeField]private uTools.uTweenScale tweenScale;

        void Start()
        {
			
        }

        void Update()
        {

        }


		// 受注一覧画面のデータを表示する
		public void SetUI(MissionMstRecord record) {
			this.TitleText.text = record.title.Trim();
			string achieveDegeeValue = string.Empty;
			// A status that matches none of the three cases leaves the sprite assigned earlier in
			// place.
			switch (record.missionStatus) {
				case (int)MissionController.eMissionStatus.notYetCleared:
					IconAchievement.sprite = NotYetClearedIcon;
					break;
				case (int)MissionController.eMissionStatus.cleared:
					IconAchievement.sprite = ClearedIcon;
					break;
				case (int)MissionController.eMissionStatus.isRewardReceived:
					IconAchievement.sprite = IsRewardReceivedIcon;
					break;
			}
			this.IconNew.SetActive(record.isNew);

			achieveDegeeValue = string.Empty;
			// Progress is capped at the target. For example, achievedNum 12 with achievementNum 10
			// shows 10, and achievedNum 3 shows 3; the slash and total are then wrapped in a black
			// rich-text color tag.
			if (record.achievedNum > record.achievementNum) {
				achieveDegeeValue = record.achievementNum.ToString();
			}else{
				achieveDegeeValue = record.achievedNum.ToString();
			}

			AchieveDegreeText.text = achieveDegeeValue +"<color=#000000>/"+ record.achievementNum.ToString() +"</color>";

			#region 報酬が入っていない場合は隠しておく
			// All five switches follow one pattern for their slot. Gold, medal and coin use a
			// static sprite from MissionController when one is cached; otherwise they load by
			// common resource ID. Items use the record's rarity, element and image name. Any other
			// type hides the slot and its count object, and only this default branch touches
			// RewardNumObj.
			switch (record.objectType1) {
				case MissionController.OBJECT_TYPE_GOLD:
					if (MissionController.goldIconSprite != null) {
						SetCommonIcon(MissionController.goldIconSprite, this.Reward1);
					} else {
						this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_GOLD, this.Reward1);
					}
					break;
				case MissionController.OBJECT_TYPE_MEDAL:
					if (MissionController.medalIconSprite != null) {
						SetCommonIcon(MissionController.medalIconSprite, this.Reward1);
					} else {
						this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_MEDAL, this.Reward1);
					}
					break;
				case MissionController.OBJECT_TYPE_COIN:
					if (MissionController.coinIconSprite != null) {
						SetCommonIcon(MissionController.coinIconSprite, this.Reward1);
					} else {
						this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_DIA, this.Reward1);
					}
					break;
				case MissionController.OBJECT_TYPE_ITEM:
					SetItemIcon(record.itemRarity1, record.itemElement1, record.itemImg1, this.Reward1);
					break;
				default:
					this.Reward1.gameObject.SetActive (false);
					this.RewardNumObj1.SetActive (false);
					break;
			}
			switch (record.objectType2) {
				case MissionController.OBJECT_TYPE_GOLD:
					if (MissionController.goldIconSprite != null) {
						SetCommonIcon(MissionController.goldIconSprite, this.Reward2);
					} else {
						this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_GOLD, this.Reward2);
					}
					break;
				case MissionController.OBJECT_TYPE_MEDAL:
					if (MissionController.medalIconSprite != null) {
						SetCommonIcon(MissionController.medalIconSprite, this.Reward2);
					} else {
						this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_MEDAL, this.Reward2);
					}
					break;
				case MissionController.OBJECT_TYPE_COIN:
					if (MissionController.coinIconSprite != null) {
						SetCommonIcon(MissionController.coinIconSprite, this.Reward2);
					} else {
						this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_DIA, this.Reward2);
					}
					break;
				case MissionController.OBJECT_TYPE_ITEM:
					SetItemIcon(record.itemRarity2, record.itemElement2, record.itemImg2, this.Reward2);
					break;
				default:
					this.Reward2.gameObject.SetActive (false);
					this.RewardNumObj2.SetActive (false);
					break;
			}
			switch (record.objectType3) {
				case MissionController.OBJECT_TYPE_GOLD:
					if (MissionController.goldIconSprite != null) {
						SetCommonIcon(MissionController.goldIconSprite, this.Reward3);
					} else {
						this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_GOLD, this.Reward3);
					}
					break;
				case MissionController.OBJECT_TYPE_MEDAL:
					if (MissionController.medalIconSprite != null) {
						SetCommonIcon(MissionController.medalIconSprite, this.Reward3);
					} else {
						this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_MEDAL, this.Reward3);
					}
					break;
				case MissionController.OBJECT_TYPE_COIN:
					if (MissionController.coinIconSprite != null) {
						SetCommonIcon(MissionController.coinIconSprite, this.Reward3);
					} else {
						this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_DIA, this.Reward3);
					}
					break;
				case MissionController.OBJECT_TYPE_ITEM:
					SetItemIcon(record.itemRarity3, record.itemElement3, record.itemImg3, this.Reward3);
					break;
				default:
					this.Reward3.gameObject.SetActive (false);
					this.RewardNumObj3.SetActive (false);
					break;
			}
			switch (record.objectType4) {
				case MissionController.OBJECT_TYPE_GOLD:
					if (MissionController.goldIconSprite != null) {
						SetCommonIcon(MissionController.goldIconSprite, this.Reward4);
					} else {
						this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_GOLD, this.Reward4);
					}
					break;
				case MissionController.OBJECT_TYPE_MEDAL:
					if (MissionController.medalIconSprite != null) {
						SetCommonIcon(MissionController.medalIconSprite, this.Reward4);
					} else {
						this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_MEDAL, this.Reward4);
					}
					break;
				case MissionController.OBJECT_TYPE_COIN:
					if (MissionController.coinIconSprite != null) {
						SetCommonIcon(MissionController.coinIconSprite, this.Reward4);
					} else {
						this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_DIA, this.Reward4);
					}
					break;
				case MissionController.OBJECT_TYPE_ITEM:
					SetItemIcon(record.itemRarity4, record.itemElement4, record.itemImg4, this.Reward4);
					break;
				default:
					this.Reward4.gameObject.SetActive (false);
					this.RewardNumObj4.SetActive (false);
					break;
			}
			switch (record.objectType5) {
				case MissionController.OBJECT_TYPE_GOLD:
					if (MissionController.goldIconSprite != null) {
						SetCommonIcon(MissionController.goldIconSprite, this.Reward5);
					} else {
						this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_GOLD, this.Reward5);
					}
					break;
				case MissionController.OBJECT_TYPE_MEDAL:
					if (MissionController.medalIconSprite != null) {
						SetCommonIcon(MissionController.medalIconSprite, this.Reward5);
					} else {
						this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_MEDAL, this.Reward5);
					}
					break;
				case MissionController.OBJECT_TYPE_COIN:
					if (MissionController.coinIconSprite != null) {
						SetCommonIcon(MissionController.coinIconSprite, this.Reward5);
					} else {
						this.SetCommonResourceIcon(CommonConst.COMMON_RESOURCE_MST_ID_DIA, this.Reward5);
					}
					break;
				case MissionController.OBJECT_TYPE_ITEM:
					SetItemIcon(record.itemRarity5, record.itemElement5, record.itemImg5, this.Reward5);
					break;
				default:
					this.Reward5.gameObject.SetActive (false);
					this.RewardNumObj5.SetActive (false);
					break;
			}
			#endregion

			// Count texts are written for all five slots, hidden ones included; num1 of 300
			// becomes "x300".
			RewardNumText1.text = "x"+ record.num1;
			RewardNumText2.text = "x"+ record.num2;
			RewardNumText3.text = "x"+ record.num3;
			RewardNumText4.text = "x"+ record.num4;
			RewardNumText5.text = "x"+ record.num5;
		}

		//ミッション報酬でアイテムを設定する時に使う
		private void SetItemIcon(int rarity, int element, string imgName, Transform parent) {
			GameObject icon = GetIconObj(parent);

			var tex = missionListCon.itemIconTextureList[RalvizoSingletonMonoBehaviour<ViewElementEintity>
															.Instance.strItemIconImagePath + imgName + ".png"];

			// The sprite covers the whole texture, with its pivot at the bottom-left corner
			// (Vector2.zero).
			var sprite = Sprite.Create(tex,new Rect(0,0,tex.width,tex.height), Vector2.zero);

			ItemIcon itemIcon = icon.GetComponent<ItemIcon>();
			// Star and element markers are switched off, though rarity and element are still
			// passed on to SetUI.
			itemIcon.SetActiveStar(false);
			itemIcon.SetActiveElement(false);
			itemIcon.SetUI (rarity, element, sprite);
		}

		//missionバナーで共通アイテムを設定する時に使う
		private void SetCommonIcon(Sprite sprite,Transform parent) {

			GameObject icon = GetIconObj (parent);

			ItemIcon itemIcon = icon.GetComponent<ItemIcon>();
			itemIcon.SetActiveStar(false);
			itemIcon.SetActiveElement(false);
			// Common currencies have no rarity or element, so zero is passed for both.
			itemIcon.SetUI(0, 0, sprite);
		}

		//missionバナー 共通アイテムをリソースマスタから取得する
		private void SetCommonResourceIcon(int commonResourceId, Transform parent) {
			// Returns at once; the icon's sprite is set later, when the coroutine finishes.
			StartCoroutine (SetCommonIconByLoad (commonResourceId, parent));
		}

		//非同期サーバーからの読み込んで設定する
		private IEnumerator SetCommonIconByLoad(int commonResourceId, Transform parent) {
			// The icon is fetched or created before any wait, so the slot shows its icon, with
			// star and element hidden, while the sprite is still loading.
			GameObject obj = GetIconObj (parent);

			ItemIcon con = obj.GetComponent<ItemIcon>();
			con.SetActiveStar(false);
			con.SetActiveElement(false);

			CommonResourceMstAccess commonResourceMstAccess = new CommonResourceMstAccess();
			CommonResourceMstRecord commonResourceMstRecord = commonResourceMstAccess.GetDataByResourceMstId (commonResourceId);

			// The loader's cache is checked first. Only on a miss does the coroutine wait for a
			// server load and read the cache again; if that read still returns null, SetUI
			// receives null.
			Sprite sprite = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite(commonResourceMstRecord.resourceFileName);
			//まだロードされていなければ
			if (sprite == null) {
				
				yield return StartCoroutine (RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.LoadCommonResourceFromServer (commonResourceMstRecord.resourceFileName));

				//再取得
				sprite = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite(commonResourceMstRecord.resourceFileName);
			}

			con.SetUI(0, 0, sprite);
		}

		//アイテムを設定する親オブジェクトに配置するおアイテムを取得する
		private GameObject GetIconObj(Transform parent) {
			//親を更新
			parent.gameObject.SetActive(true);

			GameObject icon = null;
			//アイテムアイコンを作る or　子供から取得
			if (parent.childCount <= 0) {
				icon = Instantiate (ItemIconPrefab);
				Transform trans = icon.transform;
				// SetParent keeps world position by default, so local position and scale are
				// overwritten right after: the icon sits at the slot's origin at half size.
				trans.SetParent (parent);
				trans.localPosition = Vector3.zero;
				trans.localScale = new Vector3 (0.5f, 0.5f,0.5f);

			} else {
				icon = parent.GetChild (0).gameObject;
			}

			return icon;
		}

		// New マークの表示非表示を切り替える
		public void SetNewIconActive(bool flg){
			IconNew.SetActive (flg);
		}

       // Scaleのモーションを行う
       public void StartTween() {
            tweenScale.Play(uTools.PlayDirection.Forward);
        }
		/// <summary>
		/// The delay grows with the row index. With fListScaleDelay 0.05 and iNum 3, the fourth row
		/// waits 0.15, so rows scale in one after another. The scale is reset to the tween's from
		/// value before playing.
		/// </summary>
		private void SetUITween(int iNum){
			tweenScale.duration = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDuration;
			tweenScale.delay = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDelay * iNum;
			tweenScale.animationCurve = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.animCurveListScale;
			tweenScale.transform.localScale = tweenScale.@from;
		}
        /// <summary>
        /// Use SetAnim for a per-row delay; StartTween alone plays with whatever settings
        /// tweenScale already holds.
        /// </summary>
        public void SetAnim(int iNum) {
			SetUITween(iNum);
            StartTween();
        }
    }
}
