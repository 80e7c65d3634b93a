/*
 * Fills the solo-battle result reward panel. Clear rewards are spawned into the clear grid one
 * every 0.1 s, and item-type ones are kept in listReward for StartAnim. When the first-clear flag
 * is set, that reward's image is downloaded first and then shown either as an ItemIcon with rarity
 * and element or as a plain image. Otherwise the first-clear block is hidden and a counter is
 * advanced; the panel hides itself when that counter reaches 2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Lorroren;

namespace Ralvizo
{
	public class BattleResultRewardItemSoloView : MonoBehaviour
	{
		[SerializeField]
		private GameObject objListPrefab;
		[SerializeField]
		private GameObject objClearBlock;
		[SerializeField]
		private GameObject objFirstBlock;
		[SerializeField]
		private Transform transGridClear;
		[SerializeField]
		private Text textFirstClearItemnum;
		[SerializeField]
		private GameObject firstCleardRewardBlock;
		[SerializeField]
		private ItemIcon itemIcon;
		[SerializeField]
		private Image imageFirstItem;
		[SerializeField]
		private Sprite spriteDia;
		[SerializeField]
		private Sprite spriteMedal;

		private List<ItemMstRecord> itemMst;
		/// <summary>
		/// Incremented only by SetActiveCountRewardBlock, and the panel hides when it reaches 2.
		/// </summary>
		private int iCouner;
		private List<BattleResultSoloRewardPrefab> listReward=new List<BattleResultSoloRewardPrefab>();


		public void InitializeBattleResultUserView()
		{
			if (this.canView () == true) {
				this.gameObject.SetActive (true);
			} else {
				this.gameObject.SetActive (false);
				return;
			}

			// Cached item master, used for rarity and element by both clear and first-clear paths.
			itemMst = RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.GetItemMstAll();

			//クリア報酬
			StartCoroutine (setUIClear ());

			//ファーストクリア報酬
			if (RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.BattleResultSoloUserData.isFirstCleared) {
				// Runs concurrently with the clear-reward coroutine started above.
				StartCoroutine (setUIFirstClear ());
			} else {
				objFirstBlock.SetActive (false);
				SetActiveCountRewardBlock ();
			}
		}

		private bool canView()
		{
			return true;
		}
		private void SetActiveCountRewardBlock()
		{
			iCouner++;
			if (iCouner == 2) {
				this.gameObject.SetActive (false);
			}
		}

		IEnumerator setUIClear()
		{
			List<BattleResultRewardDataModel.BattleResultRewardDataEntity> dtArrarySet = RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.GetRewardListByType (BatleResultRewardType.SoloItem);
			foreach (BattleResultRewardDataModel.BattleResultRewardDataEntity dtSet in dtArrarySet) {
				//生成
				GameObject objTemp=makeTemplate();
				//Item報酬か
				if (BattleResultCommonModel.CheckRewardType (dtSet.itemId) == BattleResultRewardType.Item) {
					//ItemMst検索
					ItemMstRecord dtTemp=RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.GetItemMst(itemMst,dtSet.itemId);
					setPrefab(objTemp,dtSet.itemId, dtTemp.rarity, dtTemp.element);
				} else {
					//コイン・ダイヤ・きのみ
				}
				//ディレイ
				yield return new WaitForSeconds(0.1f);
			}
		}
		private GameObject makeTemplate()
		{
			GameObject objTemp = Instantiate (objListPrefab);
			Transform transTemp = objTemp.transform;
			transTemp.SetParent (transGridClear);
			transTemp.localPosition = Vector3.zero;
			transTemp.localScale = Vector3.one;
			return objTemp;
		}
		private void setPrefab(GameObject obj,int itemId,int rarity,int element)
		{
			BattleResultSoloRewardPrefab BerIlp=obj.GetComponent<BattleResultSoloRewardPrefab>();
			// The shown count is the constant CLEAR_REWARD_NUM, not a value from the reward entry.
			BerIlp.SetUI (RalvizoSingletonMonoBehaviour<ItemIconLoader> .Instance.GetItemSprite(itemId), rarity, element, (int)Const.SoloResult.CLEAR_REWARD_NUM);
			listReward.Add (BerIlp);
		}
		public void StartAnim()
		{
			for (int i = 0, j = listReward.Count; i < j; i++) {
				listReward [i].StartAnim ();
			}
		}

		IEnumerator setUIFirstClear()
		{
			BattleResultSoloModel.BattleResultSoloFirstClearRewardDataEntity firstRewardData = RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.BattleResultSoloFirstClearRewardData;

			// 報酬アイコンの画像リソースを準備
			yield return StartCoroutine(generateRewardViewSync(firstRewardData));

			// 報酬アイコンの画像をセット
			Sprite sprite = getFirstRewardSprite (firstRewardData);

			// Only ITEM rewards use the ItemIcon with rarity and element; DIA, MEDAL and COIN use
			// the plain image.
			bool isItemIcon = firstRewardData.rewardType == Const.RewardType.ITEM;

			// 表示
			this.firstCleardRewardBlock.SetActive(true); // ブロックの親
			this.textFirstClearItemnum.text = firstRewardData.count.ToString();
			// Exactly one of the plain image and the item icon is active.
			this.imageFirstItem.gameObject.SetActive (!isItemIcon);
			this.itemIcon.gameObject.SetActive (isItemIcon);
			if (isItemIcon) {
				ItemMstRecord itemData = RalvizoSingletonMonoBehaviour<BattleResultCommonModel>.Instance.GetItemMst (this.itemMst, firstRewardData.itemId);
				this.itemIcon.SetUI (itemData.rarity, itemData.element, sprite);
			} else {
				this.imageFirstItem.sprite = sprite;
			}
		}

		private IEnumerator generateRewardViewSync(BattleResultSoloModel.BattleResultSoloFirstClearRewardDataEntity firstRewardData)
		{
			// ダイヤ・メダル・コイン、またはアイテムの場合
			if (firstRewardData.rewardType == Const.RewardType.DIA) {
				// Each currency type maps to its common resource id; types other than these four
				// load nothing.
				yield return StartCoroutine (generateItemExViewSync (CommonConst.COMMON_RESOURCE_MST_ID_DIA)); // ダイヤ
			} else if (firstRewardData.rewardType == Const.RewardType.MEDAL) {
				yield return StartCoroutine (generateItemExViewSync (CommonConst.COMMON_RESOURCE_MST_ID_MEDAL)); // メダル
			} else if (firstRewardData.rewardType == Const.RewardType.COIN) {
				yield return StartCoroutine (generateItemExViewSync (CommonConst.COMMON_RESOURCE_MST_ID_GOLD)); // コイン
			} else if (firstRewardData.rewardType == Const.RewardType.ITEM) {
				yield return StartCoroutine (generateItemViewSync (firstRewardData.itemId));
			}
		}

		private IEnumerator generateItemViewSync(int itemId) {
			yield return StartCoroutine(ItemIconLoader.Instance.LoadItemSpriteFromServer(itemId));
		}

		private IEnumerator generateItemExViewSync(int type)
		{
			yield return StartCoroutine(RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.LoadCommonResourceFromServer (type));
		}

		private Sprite getFirstRewardSprite(BattleResultSoloModel.BattleResultSoloFirstClearRewardDataEntity firstRewardData) {
			Sprite sprite;

			// ダイヤ・メダル・コイン、またはアイテム
			if (firstRewardData.rewardType == Const.RewardType.DIA) { // ダイヤ
				sprite = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite (CommonConst.COMMON_RESOURCE_MST_ID_DIA);
			} else if (firstRewardData.rewardType == Const.RewardType.MEDAL) { // メダル
				sprite = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite (CommonConst.COMMON_RESOURCE_MST_ID_MEDAL);
			} else if (firstRewardData.rewardType == Const.RewardType.COIN) { // コイン
				sprite = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite (CommonConst.COMMON_RESOURCE_MST_ID_GOLD);
			} else {
				sprite = ItemIconLoader.Instance.GetItemSprite (firstRewardData.itemId); // アイテムの場合
			}

			return sprite;
		}

		/// <summary>
		/// Public toggles for the clear and first-clear blocks.
		/// </summary>
		public void SetActiveClearRewardBlock(bool isActive)
		{
			objClearBlock.SetActive (isActive);
		}
		public void SetActiveFirstRewardBlock(bool isActive)
		{
			objFirstBlock.SetActive (isActive);
		}
	}
}
