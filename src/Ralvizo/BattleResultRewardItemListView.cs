/*
 * Builds the multiplayer result reward list and its header icons. A coroutine spawns one prefab
 * per reward entry into the grid for its category, 0.1 s apart, in the order Join, then Win or
 * Ranking, then Luck and Grade. Alongside it, the grade icon, win/lose/draw or ranking text, and
 * the team or ranking block are set. Item-type prefabs are collected, so PlayAnim can play them
 * and, after a delay that grows with their count, hand the coin count to the controller while
 * bottom buttons are disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Lorroren;

namespace Ralvizo
{
	public class BattleResultRewardItemListView : MonoBehaviour
	{
		[SerializeField]
		private BattleResultController resultController;
		[SerializeField]
		private GameObject objRewardItemPrefab;
		[SerializeField]
		private GameObject objWinIcon;
		[SerializeField]
		private GameObject objLuckIcon;
		[SerializeField]
		private GameObject objPointIcon;
		[SerializeField]
		private GameObject objWinBlock;
		[SerializeField]
		private GameObject objRankingBLock;
		[SerializeField]
		private GameObject objWinEff;
		[SerializeField]
		private Transform transGridParticipation;
		[SerializeField]
		private Transform transGridWin;
		[SerializeField]
		private Transform transGridLuck;
		[SerializeField]
		private Transform transGridRanking;
		[SerializeField]
		private Transform transGridPoint;
		[SerializeField]
		private Image imagePointIcon;
		[SerializeField]
		private Image imageWinIcon;
		[SerializeField]
		private Text textLuckNum;
		[SerializeField]
		private Text textRanking;
		[SerializeField]
		private Sprite[] spriteArrayRank;
		[SerializeField]
		private Sprite spriteWin;
		[SerializeField]
		private Sprite spriteLose;
		[SerializeField]
		private Sprite spriteDraw;

		/// <summary>
		/// Holds only item-type rewards; non-item entries still spawn a prefab but are not added.
		/// PlayAnim iterates this list, and its count sets the wait.
		/// </summary>
		private List<BattleResultRewardItemListPrefab> listiItemPrefab=new List<BattleResultRewardItemListPrefab>();
		/// <summary>
		/// Full item master, loaded before the coroutine starts and passed to GetItemMst on every
		/// lookup.
		/// </summary>
		private List<ItemMstRecord> itemMst;
		private int iIconMakedNum;
		public void InitializeBattleResultUserView()
		{
			this.gameObject.SetActive (true);
			//Item
			itemMst=RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.GetItemMstAll();
			BattleResultUserDataModel.BattleResultUserDataEntity dtUser = RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance .GetMyBattleResultUserData ();
			//Item設定
			StartCoroutine (setRewardList ());
			//アイコン設定
			SetUIIcon ("0", dtUser.totalGrade);
			// Team rules show the win/lose block; other rules show the ranking block with the
			// player's rank.
			if (BattleRuleTypeExt.IsTeamBattleRule ((BattleRuleType)RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.BattleResultBattleData.ruleType)) {
				SetUIIconWin (RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.IsMyTeamWin (), RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.IsMyTeamDraw ());
				SetChangeViewMode (false);
			} else {
				SetUIRanking (dtUser.rank.ToString ());
				SetChangeViewMode (true);
			}
		}

		IEnumerator setRewardList()
		{
			// Passed to SetUITween as the icon index.
			iIconMakedNum = 0;
			//参加報酬
			yield return StartCoroutine(setRewardListToView (BatleResultRewardType.Join));

			//勝利・ランキング全てが毎回くるわけではない
			BattleResultBattleDataModel.BattleResultBattleDataEntity dtBattle = RalvizoSingletonMonoBehaviour<BattleResultCommonModel> . Instance.BattleResultBattleData;
			// Win rewards come only under team rules, and Ranking only under GIGERISK outside
			// them; other rules get neither.
			if (BattleRuleTypeExt.IsTeamBattleRule ((BattleRuleType)dtBattle.ruleType)) {
				yield return StartCoroutine(setRewardListToView (BatleResultRewardType.Win));
			} else {
				if (RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.BattleResultBattleData.ruleType == Const.RuleType.GIGERISK) {
					yield return StartCoroutine(setRewardListToView (BatleResultRewardType.Ranking));
				}
			}

			//運とグレードは共有
			yield return StartCoroutine(setRewardListToView (BatleResultRewardType.Luck));
			yield return StartCoroutine(setRewardListToView (BatleResultRewardType.Grade));
		}

		IEnumerator setRewardListToView(BatleResultRewardType rewardType)
		{
			List<BattleResultRewardDataModel.BattleResultRewardDataEntity> dtArrarySet = RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.GetRewardListByType (rewardType);
			// An empty list spawns nothing and adds no delay.
			foreach (BattleResultRewardDataModel.BattleResultRewardDataEntity dtSet in dtArrarySet) {
				//生成
				GameObject objTemp=MakeTemplate(rewardType);
				//Item報酬か
				if (BattleResultCommonModel.CheckRewardType (dtSet.itemId) == BattleResultRewardType.Item) {
					//ItemMst検索
					ItemMstRecord dtTemp=RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.GetItemMst(itemMst,dtSet.itemId);
					setPrefab(objTemp,dtSet.itemId, dtTemp.rarity, dtTemp.element);
				} else {
					//コイン・ダイヤ・きのみ
				}
				//View表示
				setViewActive(rewardType);
				//ディレイ
				yield return new WaitForSeconds(0.1f);
			}
			// Waits one more frame before the caller's next category starts.
			yield return null;
		}

		/// <summary>
		/// Unmapped reward types fall back to the participation grid.
		/// </summary>
		private GameObject MakeTemplate(BatleResultRewardType rewardType)
		{
			Transform transGrid;
			switch (rewardType) {
			case BatleResultRewardType.Join:
				transGrid = transGridParticipation;
				break;
			case BatleResultRewardType.Win:
				transGrid = transGridWin;
				break;
			case BatleResultRewardType.Ranking:
				transGrid = transGridRanking;
				break;
			case BatleResultRewardType.Luck:
				transGrid = transGridLuck;
				break;
			case BatleResultRewardType.Grade:
				transGrid = transGridPoint;
				break;
			default:
				transGrid = transGridParticipation;
				break;
			}

			GameObject objTemp = Instantiate (objRewardItemPrefab);
			Transform transTemp = objTemp.transform;
			transTemp.SetParent (transGrid);
			transTemp.localPosition = Vector3.zero;
			transTemp.localScale = Vector3.one;
			return objTemp;
		}

		private void setPrefab(GameObject obj,int itemId,int rarity,int element)
		{
			BattleResultRewardItemListPrefab BerIlp=obj.GetComponent<BattleResultRewardItemListPrefab>();
			BerIlp.SetUI (rarity, element, RalvizoSingletonMonoBehaviour<ItemIconLoader> .Instance.GetItemSprite (itemId));
			BerIlp.SetUITween (iIconMakedNum);
			listiItemPrefab.Add (BerIlp);
		}

		private void SetUIIcon(string strLuck,int iPointRank)
		{
			textLuckNum.text = strLuck;
			// iPointRank must be between 1 and the sprite array length; grade 1 uses element 0,
			// and 0 would throw IndexOutOfRangeException.
			imagePointIcon.sprite = spriteArrayRank [iPointRank - 1];
			//エフェクト表示
			if (RalvizoSingletonMonoBehaviour<BattleResultEffectEntity> .Instance.objRankEffPrefab [iPointRank-1] != null) {
				GameObject objTemp = Instantiate (RalvizoSingletonMonoBehaviour<BattleResultEffectEntity> .Instance.objRankEffPrefab [iPointRank - 1]);
				Transform transTemp = objTemp.transform;
				transTemp.SetParent (imagePointIcon.transform);
				transTemp.localPosition = Vector3.zero;
				transTemp.localScale = Vector3.one;
			}
		}
		private void SetUIIconWin(bool isWin,bool isDraw)
		{
			if (isWin) {
				imageWinIcon.sprite = spriteWin;
				objWinEff.SetActive (true);
			} else {
				imageWinIcon.sprite = spriteLose;
			}
			// Checked after win/lose so the draw sprite overrides either one; the win effect stays
			// on if both flags are true.
			if (isDraw) {
				imageWinIcon.sprite = spriteDraw;
			}
		}
		private void SetUIRanking(string strRanking)
		{
			textRanking.text = strRanking;
		}

		private void SetChangeViewMode(bool isColosseum)
		{
			// Exactly one of the two blocks is visible.
			objWinBlock.SetActive (!isColosseum);
			objRankingBLock.SetActive (isColosseum);
		}

		private void setViewActive(BatleResultRewardType rewardType)
		{
			switch (rewardType) {
			case BatleResultRewardType.Win:
				setActiveGameObject (objWinIcon, true);
				break;
			case BatleResultRewardType.Luck:
				setActiveGameObject (objLuckIcon, true);
				break;
			case BatleResultRewardType.Grade:
				setActiveGameObject (objPointIcon, true);
				break;
			// Join and Ranking entries toggle no header icon.
			default:
				break;
			}
		}

		private void setActiveGameObject(GameObject obj,bool isActive)
		{
			obj.SetActive (isActive);
		}

		public void PlayAnim()
		{
			for (int i = 0, j = listiItemPrefab.Count; i < j; i++) {
				listiItemPrefab [i].PlayAnim ();
			}
			BattleResultRewardDataModel.BattleResultRewardItemExDataEntity dtCoin = RalvizoSingletonMonoBehaviour<BattleResultCommonModel> .Instance.GetRewardListByTypeOne (BatleResultRewardType.Coin);
			// Wait is count × 0.1 + 0.3, e.g. 5 items gives 0.8 s.
			StartCoroutine (CheckFreeWinReward (listiItemPrefab.Count*0.1f+0.3f, dtCoin.count));
		}

		public IEnumerator CheckFreeWinReward(float fWaitTime,int count)
		{
			// Buttons stay disabled during the wait and are re-enabled only after the controller's
			// check.
			resultController.SetActiveBottomButtonClick (false);
			yield return new WaitForSeconds (fWaitTime);
			resultController.CheckFreeWinReward (count);
			resultController.SetActiveBottomButtonClick (true);
		}

	}
}
