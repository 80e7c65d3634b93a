/*
 * Lays out one party panel per unit deck, lets the player scroll between them, and records the
 * centred party as the active deck. GenerateViewSync stores the deck data, format and display
 * mode, loads each distinct unit icon texture once, and calls CreateUnitDeck. CreateUnitDeck fills
 * the preplaced status panels through makeList, switches the bottom indicator icons on or off, and
 * on the next frame centres the active deck's panel. OnScrollFinished, registered in Start, then
 * updates the arrows, moves the selection indicator and saves the centred deck as active. All of
 * these share transListParty, whose order matches the panel order.
 */
namespace Ralvizo {
	using Lorroren;
	using UnityEngine;
	using System.Collections;
	using System.Linq;
	using System.Collections.Generic;


	/// <summary>
	/// バトルエントリー機能のデッキリスト表示画面
	/// </summary>
	public class BattleEntryDeckListView : MonoBehaviour {

		/// <summary>
		/// リストの要素
		/// </summary>
		[SerializeField]
		public GameObject objListPrefab;

		/// <summary>
		/// 左矢印
		/// </summary>
		[SerializeField]
		private GameObject objArrowLeft;

		/// <summary>
		/// 右矢印
		/// </summary>
		[SerializeField]
		private GameObject objArrowRight;

		/// <summary>
		/// 下部のリストパーティのOFF画像
		/// </summary>
		[SerializeField]
		private GameObject objListIconOffPrefab;

		/// <summary>
		/// パーティのリスト
		/// </summary>
		[SerializeField]
		private Transform transListGrid;

		/// <summary>
		/// 下部のリストパーティ用
		/// </summary>
		[SerializeField]
		private Transform transListIconGrid;

		/// <summary>
		/// 選択しているパーティ
		/// </summary>
		[SerializeField]
		private Transform transListIcon;   

		/// <summary>
		/// 中央固定設定用スクリプト
		/// </summary>
		[SerializeField]
		private CenterOnChild centerOnChild;

		/// <summary>
		/// パーティの状態を管理する
		/// </summary>
		[SerializeField]
		private List<BattleEntryDeckStatus> listDeckStatus;

		/// <summary>
		/// 下部のリストのON
		/// </summary>
		[SerializeField]
		private List<GameObject> listObjListIcon;

		/// <summary>
		/// ユニットデッキの表示形式
		/// </summary>
		private BattleFormat format;

		/// <summary>
		/// バトルデッキの表示モード 
		/// </summary>
		private BattleDeckDisplayMode battleDeckDisplayMode;
 
		/// <summary>
		/// ユニットデッキ情報
		/// </summary>
		private UnitDeck unitDeck;

        /// <summary>
        /// Party編集画面切り替え
        /// </summary>
		[SerializeField]
		private BattleEntryDeckStatus.EnumPartyMode enumPartyMode = BattleEntryDeckStatus.EnumPartyMode.BattleView;

		/// <summary>
		/// 外部へTransformを参照する理由のためにつくったクラス
		/// </summary>
		private class UnitDeckTransformClass {
			/// <summary>
			/// パーティ
			/// </summary>
			public Transform transParty;

			/// <summary>
			/// ユニットデッキ情報
			/// </summary>
			public UnitDeck.UnitDeckMainData unitDeckData;

			/// <summary>
			/// 編集が完了済みか
			/// </summary>
			public bool isCompleteEdit;
		}

		/// <summary>
		/// 選択しているパーティの情報を管理
		/// </summary>
		private UnitDeckTransformClass selectedUnitDeck;

		/// <summary>
		/// アクティブのデッキを取得する
		/// </summary>
		private UnitDeckActiveAccess unitDeckActiveAccess = new UnitDeckActiveAccess();

		/// <summary>
		/// すべてのパーティ情報を管理
		/// </summary>
		private List<UnitDeckTransformClass> transListParty = new List<UnitDeckTransformClass>();

		/// <summary>
		/// 初期化処理
		/// </summary>
		private void Start() {
			// OnScrollFinished indexes transListParty[0], so at least one party must be created
			// before any scroll finishes.
			this.centerOnChild.onFinished = new CenterOnChild.OnFinished(this.OnScrollFinished);
		}

		/// <summary>
		/// データを初期化処理
		/// </summary>
		public void ResetData() {
			// makeList only appends, so the list is cleared here before the view is generated
			// again; without this, old entries stay ahead of the new ones.
			this.transListParty.Clear();
		}

		/// <summary>
		/// パーティ情報作成処理
		/// </summary>
		/// <param name="unitPartyList">ユニットのモデル情報</param>
		/// <param name="unitDeckData">ユニットデッキ情報</param>
		/// <param name="iNo">カウント数</param>
		private void makeList(UnitIconButtonModel[] unitPartyList, UnitDeck.UnitDeckMainData unitDeckData, int iNo) {
			UnitDeckTransformClass unitDeckTransform = new UnitDeckTransformClass();
			// iNo picks a preplaced panel, so it must be below listDeckStatus.Count.
			BattleEntryDeckStatus uiStatus = this.listDeckStatus[iNo];

			// 非表示解除
			uiStatus.gameObject.SetActive(true);


			// パーティの状態設定
			BattleEntryDeckStatus.DeckStatus deckStatus = UnitLogic.GetUnitDeckData(unitDeckData);
			// For example, deckNo 3 gives the title "パーティ3".
			deckStatus.strDeckTitle = "パーティ" + unitDeckData.deckNo;
			uiStatus.SetFormat(this.format, this.battleDeckDisplayMode);
			uiStatus.SetUIIcon(unitPartyList);
			uiStatus.SetUIStatus(deckStatus);
            // EditModeの時には表示しない
            uiStatus.SetActiveUnitButton(enumPartyMode);
            // EditModeの時には表示しない
            uiStatus.SetActiveStatusInfo(enumPartyMode);

			// 作成したユニットリストをデータ管理
			unitDeckTransform.transParty = listDeckStatus[iNo].transform;
			unitDeckTransform.unitDeckData = unitDeckData;
			// Entries are appended in panel order, so an entry's list index is also its position
			// for the selection indicator.
			transListParty.Add(unitDeckTransform);

			// 編集画面に進むことが可能かの判定
			if (unitDeckData.subUnit1 == null || unitDeckData.subUnit2 == null) {
				// A party counts as fully edited only when both subUnit1 and subUnit2 are set; a
				// party missing subUnit2, for example, gets false.
				unitDeckTransform.isCompleteEdit = false;
			} else {
				unitDeckTransform.isCompleteEdit = true;
			}
		}

		/// <summary>
		/// スクロール終了後の処理
		/// </summary>
		public void OnScrollFinished() {
			// 中央のオブジェクトを格納する
			Transform transMainList = this.centerOnChild.targetObjTrans;


			// デフォルトで表示する
			this.objArrowLeft.SetActive(true);
			// Both arrows start visible and are then hidden at the ends; with a single party both
			// are hidden.
			this.objArrowRight.SetActive(true);


			// 最初の場合には
			if (transMainList == this.transListParty[0].transParty) {
				this.objArrowLeft.SetActive(false);
			}


			// 最後の場合には
			if (transMainList == this.transListParty[this.transListParty.Count - 1].transParty) {
				this.objArrowRight.SetActive(false);
			}

			// Panels are matched by Transform reference, and the matching index i places the
			// indicator at sibling index i. For example, the third party moves it to index 2.
			for (int i = 0, max = this.transListParty.Count; i < max; i++) {
				if (transMainList == this.transListParty[i].transParty) {
					
					this.selectedUnitDeck = this.transListParty[i];
					this.transListIcon.SetSiblingIndex(i);


					// 選択したDeckを入れ替える
					this.unitDeckActiveAccess.UpdateUnitDeckActiveData(this.selectedUnitDeck.unitDeckData.deckNo);

					// The centred Transform can match only one entry, so the search stops at the
					// first match.
					break;
				}
			}
		}

		/// <summary>
		/// ユニットデッキ作成処理
		/// </summary>
		/// <returns>The unit deck list.</returns>
		/// <param name="unitDeck">Unit deck.</param>
		/// <param name="format">Format.</param>
		/// <param name="battleDeckDisplayMode">Battle deck display mode.</param>
		/// <param name="unitIconModelList">Unit icon model list.</param>
		public IEnumerator GenerateViewSync(List<UnitIconButtonModel[]> unitIconModelList, UnitDeck unitDeck,
			BattleFormat format, BattleDeckDisplayMode battleDeckDisplayMode) {
			// These are stored before the panels are built, because CreateUnitDeck and makeList
			// read them rather than taking parameters.
			this.unitDeck = unitDeck;
			this.format = format;
			this.battleDeckDisplayMode = battleDeckDisplayMode;

			// The loader is disposed only when the coroutine resumes after the yield below, one
			// frame after the textures are loaded.
			using (var loader = new Lorroren.ResourceManager.TextureLoader()) {
				List<string> iconIdList = new List<string>();


				// 最初に読み込み
				foreach (var unitPartyList in unitIconModelList) {
					foreach (var unit in unitPartyList) {
						if (unit == null) {
							continue;
						}

						iconIdList.Add(Def.GetUnitIconIDFromUnitID(unit.unitID));
					}
				}

				// Keyed by icon ID, so a unit that appears in several parties is loaded once. Null
				// slots in a party array are skipped.
				IDictionary<string, Texture2D> cachedTextureDict = new Dictionary<string, Texture2D>();

				foreach (var unitPartyList in unitIconModelList) {
					foreach (var unit in unitPartyList) {
						if (unit == null) {
							continue;
						}

						var unitIconID = Def.GetUnitIconIDFromUnitID(unit.unitID);

						if (cachedTextureDict.ContainsKey(unitIconID) == true) {
							continue;
						}

						// テクスチャを同期ロード(そんなに大きくないやつを1枚なので瞬間ロードの予定)
						var texture = loader.LoadSync<Texture2D>(AssetDataPathUtil.GenerateIconTexturePath(unitIconID));
						cachedTextureDict.Add(unitIconID, texture);
					}
				}
				// The panels are built in the same frame as the texture loads; only the
				// coroutine's end waits a frame.
				CreateUnitDeck(unitIconModelList);

				yield return null;
			}
		}

        /// <summary>
        /// ユニットデッキを生成する
        /// </summary>
        private void CreateUnitDeck(List<UnitIconButtonModel[]> unitIconModelList) {
			int i = 0;


            // パーティリスト内にユニット追加
			foreach (var unitPartyList in unitIconModelList) {
				// A party is built only while UnitDeckList has a deck at the same index, so
				// surplus icon arrays are skipped. i still advances, which keeps each panel index
				// equal to its deck index.
				if (this.unitDeck.UnitDeckList.Count > i) {
					makeList(unitPartyList, this.unitDeck.UnitDeckList[i], i);
				}

				i++;
			}

			int numOfList = this.listObjListIcon.Count;

            // リストのユニット数の調整（-1は最後がEditボタンのため）
			int numOfListParty = this.transListParty.Count - 1;

            // For example, 4 parties give numOfListParty 3, so icons 0 to 2 are on and the rest
            // are off.
            for (int j = 0; j < numOfList; j++)
            {
                if (j < numOfListParty)
                {
                    this.listObjListIcon[j].SetActive(true);
                }
                else
                {
                    this.listObjListIcon[j].SetActive(false);
                }
            }
            // Centring runs on the next frame rather than inside this build step.
            StartCoroutine(this.delayMethod());

		}

		/// <summary>
		/// Waits one frame, then reads the active deck through a new UnitDeckActiveAccess and snaps
		/// the CenterOnChild on this GameObject to that deck's panel without animation.
		/// </summary>
		public IEnumerator delayMethod() {
			yield return null;

			var unitDeckActiveAccess = new UnitDeckActiveAccess();

			var centerOnChild = GetComponent<CenterOnChild>();
			// The active deck's number must belong to a created party. Otherwise FirstOrDefault
			// returns null and reading transParty throws.
			var trans = this.getTransByUnitDeck(unitDeckActiveAccess.GetUnitDeckData().deckNo);

			centerOnChild.CenterOnNoAnim(trans, true);
		}

		private Transform getTransByUnitDeck(int deckNo) {
			if (this.transListParty == null) {
				return null;
			}
			// If several entries share a deckNo, the first in panel order is used.
			return this.transListParty.Where((record) => record.unitDeckData.deckNo == deckNo).FirstOrDefault().transParty;
		}

		/// <summary>
		/// パーティが編集が可能かどうの判定を渡す処理
		/// </summary>
		/// <returns><c>true</c> if this instance is complete edit by selected deck; otherwise, <c>false</c>.</returns>
		public bool IsCompleteEditBySelectedDeck() {
			// selectedUnitDeck stays null until the first scroll finishes, so editing is reported
			// as not possible before then.
			if (this.selectedUnitDeck == null) {
				return false;
			}

			return this.selectedUnitDeck.isCompleteEdit;
		}
	}
}
