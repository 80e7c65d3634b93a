/*
 * Renders the two panels of the online battle-entry page, free match and colosseum, from a
 * BattleEntryOnlineRuleModel. ResetView and Initialize both start from resetData, which hides both
 * button groups, blanks the texts and sprites, hides the reward icons and puts the colosseum panel
 * into its not-planned look. Initialize then fills the free panel, then the colosseum panel. Each
 * panel is gated first by player rank, then (colosseum only) by the not-planned and coming-soon
 * states, and reward areas appear only when a reward master is set. Many helpers toggle the same
 * objects, so the last call on a path decides what stays visible.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Ralvizo
{
	/// <summary>
	/// The serialized icon lists are paired by index. Each cover list must be at least as long as
	/// its icon list, because the loops index the covers with the icon count.
	/// </summary>
	public class BattleEntryOnlineRuleView : MonoBehaviour
	{
		// - field -
		// ==============================================================
		//! チームバトル開催中タイトル
		[SerializeField]	private Text						textTeamComment = null;
		//! 個人バトル開催中タイトル
		[SerializeField]	private Text						textTeamCommentPersonal = null;
		//! チームバトルの開催時間
		[SerializeField]	private Text						textTeamTime = null;
		//! チームバトルのステージ名
		[SerializeField]	private Text						textTeamStage = null;
		//! 個人バトルの開催時間
		[SerializeField]	private Text						textPersonalTime = null;
		//! 個人バトルのステージ名
		[SerializeField]	private Text						textPersonalStage = null;
		//! 開放ランクテキスト
		[SerializeField]	private Text						textOpenRank = null;
		//! 開放ランクテキスト(チーム)
		[SerializeField]	private Text						textOpenRankTeam = null;
		//! 現在のポイント表示
		[SerializeField]	private Text						textClassPoint = null;
		//! フリー開催中の言葉
		[SerializeField]	private Text						textFreeMatchRule = null;

		//! チームバトルステージ画像
		[SerializeField]	private Image						imageTeam = null;
		//! 個人バトルステージ画像
		[SerializeField]	private Image						imagePersonal = null;
		//! クラスアイコン
		[SerializeField]	private Image						imageClassIcon = null;

		//! チームバトル報酬プレゼンテーション領域
		[SerializeField]	private GameObject					objBonusBlock = null;
		//! 個人バトル報酬プレゼンテーション領域
		[SerializeField]	private GameObject					objBonusPersonalBlock = null;
		//! ボタンロックイメージ(クラスマッチ)
		[SerializeField]	private GameObject					objLock = null;
		//! ボタンロックイメージ(フリーマッチ)
		[SerializeField]	private GameObject					objLockTeam = null;
		//! 開催外ロックイメージ(コロシアム)
		[SerializeField]	private GameObject					objCommingSoon = null;
		//! 開催中(コロシアム)
		[SerializeField]	private GameObject					objNextText = null;

		//! ボタン(コロシアム)
		[SerializeField]	private Button						buttonPersonal = null;
		//! ボタン(フリー)
		[SerializeField]	private Button						buttonTeam = null;
		//! フリー報酬表示アイテムアイコンカバー
		[SerializeField]	private List<GameObject>			listItemIconCover = null;
		//! フリー報酬表示アイテムアイコン
		[SerializeField]	private List<ItemIcon>				listItemIcon = null;
		//! コロシアム報酬表示アイテムアイコンカバー
		[SerializeField]	private List<GameObject>			listItemIconPersonalCover = null;
		//! コロシアム報酬表示アイテムアイコン
		[SerializeField]	private List<ItemIcon>				listItemIconPersonal = null;
		//! フリー場合存在するオブジェクト群
		[SerializeField]	private GameObject					freeButton;
		//! コロシアム場合存在するオブジェクト群
		[SerializeField]	private GameObject					colosseumButton;

		// - Class -
		// ==============================================================
		//! 報酬表示データ
		public class RewardItemViewer
		{
			//! 所属属性
			public int iElement;
			//! 星の数
			public int iRare;
			//! アイコン
			public Sprite spriteIcon;
		}

		// - method -
		// ==============================================================
		/// <summary>
		/// display内容のリセット処理
		/// </summary>
		public void ResetView()
		{
			//! リセット処理
			this.resetData();
		}

		/// <Summary>
		/// 初期化処理
		/// </Summary>
		public void Initialize(BattleEntryOnlineRuleModel model)
		{
			//! リセット処理
			resetData();

			//! フリーマッチ設定
			this.setFreeBattle(model.FreeDataEntity);
			//! コロッセオ設定
			this.setColosseumBattle(model.IsColosseumNonePlanned, model.ColosseumDataEntity);
		}

		/// <summary>
		/// フリーマッチ側表示設定
		/// </summary>
		private void setFreeBattle(BattleTopEntity.BattleTopOnlineDataEntity freeDataEntity)
		{
			//! フリーバトル用のボタン表示
			this.freeButton.SetActive(true);

			// The free panel's time, stage, rule and image are filled before the rank check, so
			// they are set even when the panel ends up locked.
			this.setUIFree(
				//! 開催時間
				this.getBattleStartEndTimeViewFormat(
					freeDataEntity.battleTopBattleMstDataEntity.battleMstId,
					freeDataEntity.battleTopBattleMstDataEntity.startDateTime,
					freeDataEntity.battleTopBattleMstDataEntity.endDateTime
				),
				//! ステージ予定
				freeDataEntity.battleTopStageMstDataEntity.stageName,
				//! ルール名
				((BattleRuleType)freeDataEntity.battleTopBattleMstDataEntity.ruleType).DisplayName(),
				//! ステージ画像
				RalvizoSingletonMonoBehaviour<StageImageLoader>.Instance.GetStageSprite(freeDataEntity.battleTopStageMstDataEntity.stageMstId)
				);

			//! ランクによるロック
			var openRank = RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.GetFreeBattleOpenRank();
			var isLock = RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.IsFreeBattleLock(openRank);
			// Shows or hides the lock overlay and rank text, and sets the team button's
			// interactable state. Setting that state also toggles the free reward area.
			this.setActiveTeamLock(isLock, openRank.ToString());
			if (isLock)
			{
				this.setInteractableTeamButton(false);
				return;
			}

			//! 報酬消滅期間チェック
			//! Noneの時かもしくは、消滅可能処理on
			if (freeDataEntity.battleRewardDataEntity.battleRewardMstId == 0 || freeDataEntity.battleRewardDataEntity.isView == 1)
			{
				// Either a reward master id of zero or an isView of 1 is enough to hide the free
				// reward area.
				this.setActiveBonusFree(false);
			}
			else
			{
				this.setActiveBonusFree(true);
				//! 報酬情報設定
				this.setUIFreeBattleBonus(
					//! 報酬の名前
					freeDataEntity.battleRewardDataEntity.name,
					//! 報酬一覧
					this.getRewardItemViewerList(
						freeDataEntity.battleRewardProbabilityEntityList
					)
				);
			}
		}

		/// <summary>
		/// コロセウム側の表示内容設定
		/// </summary>
		/// <param name="isColosseumNonePlanned">開催未定か</param>
		/// <param name="colosseumDataEntity">コロセウム側の情報</param>
		private void setColosseumBattle(bool isColosseumNonePlanned, BattleTopEntity.BattleTopOnlineDataEntity colosseumDataEntity)
		{
			//! クラスマッチ用のボタン表示
			this.colosseumButton.SetActive(true);

			//! クラスマッチロック(ランク)
			var openRank = RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.GetColosseumOpenRank();
			var isLock = RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.IsColosseumLock(openRank);
			// One call toggles the lock overlay, the rank text, the button and its reward area,
			// and the time, stage and next-text objects.
			this.setActiveColosseumLock(isLock, openRank.ToString());
			// When locked, the method returns before any colosseum data is read, so
			// ColosseumDataEntity is never touched on this path.
			if (isLock)
			{
				this.setInteractableColosseumButton(false);
				this.setActiveColosseumNonePlan(false);
				this.objNextText.SetActive(false);
				return;
			}

			//! クラスマッチ開催未定時
			if (isColosseumNonePlanned)
			{
				//! 開催未定処理
				this.setActiveColosseumNonePlan(true);
				// Disabling the button also hides the reward area. The return below comes before
				// ColosseumDataEntity is read, because the model leaves it unset in this state.
				this.setInteractableColosseumButton(false);

				//! 開催予定時用果て報表示
				this.objNextText.SetActive(false);

				//! 報酬プレゼン表示領域非表示処理
				this.setActiveBonusColosseum(false);

				return;
			}

			// Coming soon keeps the button disabled but still fills the time, stage, class and
			// rewards below, using the data of the next scheduled battle.
			if (colosseumDataEntity.battleOpenStatus == BattleOpenStatus.CommingSoon)
			{
				this.setInteractableColosseumButton(false);
				// Both branches clear the not-planned look, which shows again the time and stage
				// texts that resetData hid.
				setActiveColosseumNonePlan(false);
			}
			else
			{
				//! 開催中は果て報を非表示
				this.objNextText.SetActive(false);
				setActiveColosseumNonePlan(false);
			}

			//! 前に設定
			this.setUIColosseum(
				//! 開催時間
				this.getBattleStartEndTimeViewFormat(
					colosseumDataEntity.battleTopBattleMstDataEntity.battleMstId,
					colosseumDataEntity.battleTopBattleMstDataEntity.startDateTime,
					colosseumDataEntity.battleTopBattleMstDataEntity.endDateTime
				),
				//! ステージ予定
				colosseumDataEntity.battleTopStageMstDataEntity.stageName,
				//! ステージ画像
				RalvizoSingletonMonoBehaviour<StageImageLoader>.Instance.GetStageSprite(colosseumDataEntity.battleTopStageMstDataEntity.stageMstId)
			);

			//! 自分のクラス情報処理
			var myColosseumUserData = RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.GetMyColosseumUserData();

			// Shows the player's colosseum points and class icon. The icon is the sprite the
			// controller loaded before calling Initialize.
			this.setUIClass(
				//! 現在のポイント
				myColosseumUserData.point,
				//! 現在のクラスアイコン
				RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.GetColosseumClassSprite(myColosseumUserData.colosseumClassMstId)
			);

			//! 報酬消滅期間チェック
			if (colosseumDataEntity.battleRewardDataEntity.battleRewardMstId == 0)
			{
				setActiveBonusColosseum(false);
			}
			else
			{
				// Reward visibility is decided last. In the coming-soon state the reward area
				// therefore shows again when a reward master is set, even though disabling the
				// button hid it earlier.
				setActiveBonusColosseum(true);

				this.setUIColosseumBattleBonus(
					colosseumDataEntity.battleRewardDataEntity.name,
					this.getRewardItemViewerList(colosseumDataEntity.battleRewardProbabilityEntityList)
				);
			}
		}

		/// <summary>
		/// コロッセオ側の表示表示内容のまとめて
		/// </summary>
		/// <param name="strTime">表示時間</param>
		/// <param name="strStage">ステージ名</param>
		/// <param name="spriteStage">ステージ画像</param>
		private void setUIColosseum(string strTime, string strStage, Sprite spriteStage)
		{
			// Also activates the time and stage texts. A caller that wants them hidden must toggle
			// them afterwards, as resetData does through setActiveColosseumNonePlan(true).
			this.textPersonalTime.text		= strTime;
			this.textPersonalTime.gameObject.SetActive(true);
			this.textPersonalStage.text		= strStage;
			this.textPersonalStage.gameObject.SetActive(true);
			this.imagePersonal.sprite		= spriteStage;

			//! 開催予定時用果て報表示
			this.objNextText.SetActive(false);
		}

		/// <summary>
		/// フリーマッチ側の表示内容のまとめ
		/// </summary>
		/// <param name="strTime"></param>
		/// <param name="strStage"></param>
		/// <param name="strRule"></param>
		/// <param name="spriteStage"></param>
		private void setUIFree(string strTime, string strStage, string strRule, Sprite spriteStage)
		{
			this.textTeamTime.text = strTime;
			this.textTeamStage.text = strStage;
			// The rule name gets the suffix appended. With the empty rule that resetData passes,
			// the text is just the suffix.
			this.textFreeMatchRule.text = strRule + "開催中";
			this.imageTeam.sprite = spriteStage;
		}

		/// <summary>
		/// フリーマッチ側の報酬情報部分の設定
		/// </summary>
		/// <param name="strComment">コメント</param>
		/// <param name="listItems">表示アイテムリスト</param>
		private void setUIFreeBattleBonus(string strComment, List<BattleEntryOnlineRuleView.RewardItemViewer> listItems)
		{
			this.textTeamComment.text = strComment;

			// Walks every icon slot rather than the reward list. With 5 slots and 3 rewards, slots
			// 0–2 are filled and shown and slots 3–4 are hidden. With 7 rewards and 5 slots, the
			// last 2 rewards are not shown.
			for (int iNum = 0, iNumMax = this.listItemIcon.Count, iSize = listItems.Count; iNum < iNumMax; iNum++)
			{
				if (iNum < iSize)
				{
					this.listItemIconCover[iNum].gameObject.SetActive(true);
					// SetUI takes rarity before element.
					this.listItemIcon[iNum].SetUI(listItems[iNum].iRare, listItems[iNum].iElement, listItems[iNum].spriteIcon);
				}
				else
				{
					this.listItemIconCover[iNum].gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// コロシアム側の報酬情報部分の設定
		/// </summary>
		/// <param name="strComment">コメント</param>
		/// <param name="listItems">表示アイテムリスト</param>
		private void setUIColosseumBattleBonus(string strComment, List<BattleEntryOnlineRuleView.RewardItemViewer> listItems)
		{
			this.textTeamCommentPersonal.text = strComment;

			// Same slot-by-slot fill as the free side, using the personal lists, and the same slot
			// examples apply.
			for (int iNum = 0, iNumMax = this.listItemIconPersonal.Count, iSize = listItems.Count; iNum < iNumMax; iNum++)
			{
				if (iNum < iSize)
				{
					this.listItemIconPersonalCover[iNum].gameObject.SetActive(true);
					this.listItemIconPersonal[iNum].SetUI(listItems[iNum].iRare, listItems[iNum].iElement, listItems[iNum].spriteIcon);
				}
				else
				{
					this.listItemIconPersonalCover[iNum].gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// ユーザーのクラス情報設定
		/// </summary>
		/// <param name="iPoint">現在のポイント</param>
		/// <param name="spriteClassIcon"></param>
		private void setUIClass(int iPoint, Sprite spriteClassIcon)
		{
			// For example, 1200 points shows as "1200pt".
			this.textClassPoint.text	= iPoint.ToString() + "pt";
			this.imageClassIcon.sprite	= spriteClassIcon;
		}

		/// <summary>
		/// フリーマッチ報酬のプレゼン領域を設定
		/// </summary>
		/// <param name="isActive">表示切替フラグ</param>
		private void setActiveBonusFree(bool isActive)
		{
			this.objBonusBlock.SetActive(isActive);
		}

		/// <summary>
		/// クラスマッチ報酬プレゼン領域を設定
		/// </summary>
		/// <param name="isActive"></param>
		private void setActiveBonusColosseum(bool isActive)
		{
			this.objBonusPersonalBlock.SetActive(isActive);
		}

		/// <summary>
		/// ロック画像等を表示するオブジェクト切替
		/// </summary>
		/// <param name="isActive">true:ロック表示 false:非表示</param>
		/// <param name="strOpenRank">ギルドランク名</param>
		private void setActiveColosseumLock(bool isActive, string strOpenRank)
		{
			this.objLock.SetActive(isActive);
			// The rank text is written even when unlocked; a rank that prints as 10 reads
			// "Rank.10以上".
			this.textOpenRank.text = "Rank." + strOpenRank + "以上";

			//! ボタン状態遷移
			setInteractableColosseumButton(!isActive);

			//! 開催中ならば時間を表記
			this.textPersonalTime.gameObject.SetActive(!isActive);
			// Locking hides the time and stage texts and the next-text object, and unlocking shows
			// them. Later calls on the same path may hide them again.
			this.textPersonalStage.gameObject.SetActive(!isActive);
			this.objNextText.SetActive(!isActive);
		}

		/// <summary>
		/// チーム対戦の開放オブジェクト表示状態切替
		/// </summary>
		/// <param name="isActive">true:開放オブジェクト表示</param>
		/// <param name="strOpenRank">ギルドランク名</param>
		private void setActiveTeamLock(bool isActive, string strOpenRank)
		{
			this.objLockTeam.SetActive(isActive);
			this.textOpenRankTeam.text = "Rank." + strOpenRank + "以上";

			//! ボタン状態遷移
			setInteractableTeamButton(!isActive);
		}

		/// <summary>
		/// コロセウムのイベントなし時の処理を行う
		/// </summary>
		/// <param name="isActive">true:開放オブジェクト表示</param>
		private void setActiveColosseumNonePlan(bool isActive)
		{
			// true shows the coming-soon overlay and hides the time and stage texts, while false
			// does the reverse. The next-text object is hidden in both cases.
			this.objCommingSoon.SetActive(isActive);

			//! 開催中ならば時間を表記
			this.textPersonalTime.gameObject.SetActive(!isActive);
			this.textPersonalStage.gameObject.SetActive(!isActive);
			//! 折り返しメッセージ機能をOFF
			this.objNextText.SetActive(false);
		}

		/// <summary>
		/// ボタンのinteractableを変更
		/// </summary>
		/// <param name="isActive">true: interactable有効 false: interactable無効</param>
		private void setInteractableColosseumButton(bool isActive)
		{
			// The reward area follows the button: disabling the button hides the rewards and
			// enabling it shows them.
			this.buttonPersonal.interactable = isActive;

			//! 報酬エリア表示切替
			setActiveBonusColosseum(isActive);

			// ColorBlock is a struct, so it is copied, changed and assigned back. An enabled
			// button gets a fully transparent pressed colour, and a disabled button keeps whatever
			// pressed colour it had.
			if (this.buttonPersonal.interactable)
			{
				ColorBlock block = this.buttonPersonal.colors;
				block.pressedColor = new Color(0, 0, 0, 0);
				this.buttonPersonal.colors = block;
			}
		}

		/// <summary>
		/// ボタンのinteractableを変更
		/// </summary>
		/// <param name="isActive">true: interactable有効 false: interactable無効</param>
		private void setInteractableTeamButton(bool isActive)
		{
			// Team counterpart of setInteractableColosseumButton, driving the free reward area.
			this.buttonTeam.interactable = isActive;

			//! 報酬エリア表示切替
			setActiveBonusFree(isActive);

			if (this.buttonTeam.interactable)
			{
				ColorBlock block = this.buttonTeam.colors;
				block.pressedColor = new Color(0, 0, 0, 0);
				this.buttonTeam.colors = block;
			}
		}

		/// <summary>
		/// 表示用フォーマットに変更
		/// </summary>
		/// <param name="battleMstId"></param>
		/// <param name="startDateTime"></param>
		/// <param name="endDateTime"></param>
		/// <returns></returns>
		private string getBattleStartEndTimeViewFormat(int battleMstId, System.DateTime startDateTime, System.DateTime endDateTime)
		{
			// The guide battle shows no time span at all.
			if (battleMstId == BattleCommonConst.GUIDE_BATTLE_MST_ID)
			{
				return string.Empty;
			}
			// The start shows month, day and time, but the end shows only the time, so a span that
			// crosses midnight shows no end date.
			var startDateTimeViewFormat = startDateTime.ToString("MM/dd HH:mm");
			var endDateTimeViewFormat = endDateTime.ToString("HH:mm");
			return startDateTimeViewFormat + "〜" + endDateTimeViewFormat;
		}

		/// <summary>
		/// 報酬表示整形
		/// </summary>
		/// <param name="rewardDataList">報酬情報</param>
		/// <returns></returns>
		private List<RewardItemViewer> getRewardItemViewerList(List<BattleTopEntity.BattleRewardProbabilityEntity> rewardDataList)
		{
			// One ItemMstAccess is reused for every lookup. The output keeps the input's order and
			// count, and an empty input gives an empty list.
			var itemMstAccess = new ItemMstAccess();
			var viewerList = new List<RewardItemViewer>();
			foreach(var rewardData in rewardDataList)
			{
				viewerList.Add(this.getRewardItemViewer(itemMstAccess, rewardData.itemId));
			}

			return viewerList;
		}

		/// <summary>
		/// 報酬表示用のrewardItemViewer取得
		/// </summary>
		/// <param name="itemMstAccess">アイテムマスタアクセス</param>
		/// <param name="itemMstId">アイテムマスタID</param>
		/// <returns></returns>
		private RewardItemViewer getRewardItemViewer(ItemMstAccess itemMstAccess, int itemMstId)
		{
			//! 変数作成
			RewardItemViewer rewardItemViewer = new RewardItemViewer();

			//! 属性取得
			ItemMstRecord itemMstRecord = itemMstAccess.GetDataByMstId(itemMstId);
			// Element and rarity come from the item master. The sprite is whatever ItemIconLoader
			// holds for the id, which the controller loads for the displayed reward lists before
			// Initialize runs.
			rewardItemViewer.iElement = itemMstRecord.element;

			//! レアリティ取得
			rewardItemViewer.iRare = itemMstRecord.rarity;

			//! アイコン取得
			rewardItemViewer.spriteIcon = RalvizoSingletonMonoBehaviour<ItemIconLoader>.Instance.GetItemSprite(itemMstId);

			return rewardItemViewer;
		}

		/// <summary>
		/// txt系の初期化
		/// </summary>
		private void resetData()
		{
			//! フリーのボタンを一端無効
			this.freeButton.SetActive(false);
			//! コロシアムのボタンを一端無効
			this.colosseumButton.SetActive(false);

			//! フリー
			this.setUIFree(string.Empty, string.Empty, string.Empty, null);
			//! コロシアム
			this.setUIColosseum(string.Empty, string.Empty, null);

			//! 報酬エリア非表示
			this.setActiveBonusFree(false);
			
			this.textTeamComment.text = string.Empty;
			this.textTeamCommentPersonal.text = string.Empty;

			// Hides covers by icon index, one for each icon slot.
			for (int iNum = 0, iNumMax = this.listItemIcon.Count; iNum < iNumMax; iNum++)
			{
				this.listItemIconCover[iNum].gameObject.SetActive(false);
			}

			for (int iNum = 0, iNumMax = this.listItemIconPersonal.Count; iNum < iNumMax; iNum++)
			{
				this.listItemIconPersonalCover[iNum].gameObject.SetActive(false);
			}

			// Runs last, so the colosseum panel starts in its not-planned look. This hides again
			// the time and stage texts that setUIColosseum above had just activated.
			setActiveColosseumNonePlan(true);
		}
	}
}
