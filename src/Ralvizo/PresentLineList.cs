/*
 * Shows the player's presents as a paged list of 20 rows. It queries present records through the
 * data access objects, loads the item and unit icon textures they need, then builds rows on the
 * first load and refills the same row objects on later page changes. CurrentPageNum, the row list
 * and the two icon dictionaries are shared across these steps, so PageSwitchPresentList with
 * isInit true has to run before any paging call. Receiving a present hides its row, and the ID
 * getters collect only rows still active, for bulk receipt. When no presents remain, a no-data
 * title replaces the list, pager and bulk button.
 */
using System.Collections;
using System.Collections.Generic;
using Ralvizo;
using Lorroren;
using Lorroren.ResourceManager;
using ValbeTec;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Ralvizo
{
	public partial class PresentLineList : UIBehaviour
	{
		/// <summary>
		/// Row models in display order; entries are added only on the first load and then reused,
		/// so an inactive entry means a hidden row.
		/// </summary>
		private List<PresentLineButtonModel> presentLineList = new List<PresentLineButtonModel>();

		/// <summary> 1行あるプレゼント要素 </summary>
		public GameObject PresentListPrefab;

		/// <summary> プレゼント0件の場合の表示テキスト要素 </summary>
		public GameObject ObjNoDataTitle;
		/// <summary> バンチテクスチャー要素 </summary>
		public GameObject BgBunch;

		/// <summary> アイテム画像テクスチャのリスト:ファイルの絶対パスリスト </summary>
		private List<string> itemImageFilePaths = new List<string>();
		
		/// <summary> ユニット画像テクスチャのリスト:ファイルの絶対パスリスト </summary>
		private List<string> unitImageFilePaths = new List<string>();

		/// <summary> プレゼントの表示制御変数 </summary>
		public static readonly int PRESENT_TYPE_ITEM = 1;
		public static readonly int PRESENT_TYPE_UNIT = 2;
		public static readonly int PRESENT_TYPE_GOLD = 3;
		public static readonly int PRESENT_TYPE_COIN = 4;
		public static readonly int PRESENT_TYPE_MEDAL = 5;
		public static readonly int PRESENT_DEADLINE_DAYS = 30; // プレゼント受け取りのデータ受取期限日数
		public static readonly int PRESENT_ACTION_TYPE_APOLOGY = 8;
		public static readonly int PRESENT_ACTION_TYPE_GIFT = 9;

		/// <summary> 一括受取ボタン要素 </summary>
		public GameObject AllReceiveButton;

		/// <summary> ページャーボタン要素 </summary>
		public GameObject Pager;

		/// <summary> プレゼント内容0件時のテキスト1 </summary>
		public Text NoPresentText1;

		/// <summary> プレゼント内容0件時のテキスト2 </summary>
		public Text NoPresentText2;

		/// <summary> ScrollRect要素 </summary>
		public ScrollRect ScrollRect;

        /// <summary> (ScrollRectに含まれる)Grid要素 </summary>
        public RectTransform GridRectTransform;

        /// <summary> アイテムのアイコンカラー</summary>
        IDictionary<string, Texture2D> itemIconTexture;

        /// <summary> ユニットのアイコンカラー</summary>
        IDictionary<string, Texture2D> unitIconTexture;

		/// <summary> id取得専用</summary>
		public static readonly int ITEM_NON_ATTRIBUTE = 99;

		/// <summary> 1ページごとのプレゼント数定数 </summary>
		public static readonly int PRESENT_BOX_PER_PAGE = 20;

        /// <summary>
        /// The 1-based page shown now. PageSwitchPresentList changes it only after the records
        /// load, so the pager query receives the page number from before the move.
        /// </summary>
        [HideInInspector]
        public int CurrentPageNum = 1;

		/// <summary>
		/// ページが切り替わるたびにプレゼントリストをセットする処理
		/// </summary>
		/// <param name="isInit">初回フラグ - trueなら初回時のリスト生成、falseならリストの更新</param>
		/// <param name="isNextPage">次へボタン押下時の表示フラグ</param>
		/// <param name="isPrevPage">前へボタン押下時の表示フラグ</param>
		public IEnumerator PageSwitchPresentList(bool isInit, bool isNextPage, bool isPrevPage)
		{
			// The loading overlay stays up until one of the exits below turns it off, including
			// the empty case.
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true, false);

			int intPresentDataCount = 0;
			var presentDataRecordList = getPresentDataRecordList(isInit, isPrevPage);

			if (null != presentDataRecordList)
			{
				// The count is the total number of stored presents, not the size of this page; the
				// pager works out page totals from it.
				intPresentDataCount = presentDataAccess.GetPresentDataListCount();
			}

			// A failed first query leaves the list null and the count 0, so it falls into the
			// no-data view. On a page change, the old rows were already hidden by
			// getPresentDataRecordList.
			if (0 == intPresentDataCount)
			{
				SetActiveNoDataTile(intPresentDataCount);
				RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false, false);
				yield break;
			}
			else if (null != presentDataRecordList)
			{
                // Waits for icons and rows to be ready before the page number changes and the
                // pager redraws.
                yield return StartCoroutine(loadPresentIcon(presentDataRecordList, isInit));
			}

			// For example, moving forward from page 2 fetches with page 2 and then sets
			// CurrentPageNum to 3.
			if (isPrevPage)
			{
				CurrentPageNum--;
			}
			if (isNextPage)
			{
				CurrentPageNum++;
			}

			Pager.GetComponent<PresentPagerButtonView>().PagerDisplaySwitching(CurrentPageNum, intPresentDataCount);

			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false, false);

            yield return null;
		}

		#region グローバル変数

		PresentDataAccess presentDataAccess = new PresentDataAccess();
		CommonResourceMstAccess commonResourceMstAccess = new CommonResourceMstAccess();

		#endregion

		/// <summary>
		/// DBからプレゼントデータを取得する処理
		/// </summary>
		/// <returns>プレゼントのテーブルレコードリスト</returns>
		/// <param name="isInit">初回フラグ - トーf初回時のリスト</param>
		/// <param name="isPrevPage">前へボタン押下時の表示フラグ</param>
		private IEnumerable<PresentDataRecord> getPresentDataRecordList(bool isInit, bool isPrevPage)
		{
			IEnumerable<PresentDataRecord> presentDataRecordObj = null;

			if (isInit)
			{
				NoPresentText1.text = TextUtilty.GetMsg(PresentController.PRESENT_DOMAIN, "1017");
				var prefix = PRESENT_DEADLINE_DAYS;
				// Message 1018 receives the deadline-days constant as its parameter.
				NoPresentText2.text = TextUtilty.GetMsg(PresentController.PRESENT_DOMAIN, "1018", prefix);

				// 初回ロード時
				try
				{
					// 受取期限内のプレゼントを取得
					presentDataRecordObj = presentDataAccess.GetPresentDataListTakePerPage(PRESENT_BOX_PER_PAGE);
				}
				catch (Exception e) // SQLException正常に機能せず
				{
					// The exception is logged and swallowed, leaving the result null for the
					// caller to treat as no data.
					Debug.LogError("プレゼントデータ取得エラー = " + e.Message);
				}
			}
			else
			{
				// 更新のたびj明示的に既存プレゼントは隠す
				foreach (var respresentData in presentLineList)
				{
					// All existing rows are hidden first. setPresentDataList reactivates one per
					// record on the new page, so leftover rows on a short page stay hidden.
					respresentData.gameObject.SetActive(false);
				}

				// Fetches with CurrentPageNum, before it is updated, together with the direction
				// flag.
				presentDataRecordObj = presentDataAccess.GetPresentDataListPager(isPrevPage, CurrentPageNum, PRESENT_BOX_PER_PAGE);
			}

			return presentDataRecordObj;
		}

		/// <summary>
		/// プレゼントのアイテム・ユニットのアイコンを読み込んでから、プレゼントデータをインスタンス化させる
		/// </summary>
		/// <param name="presentDataRecordList">プレゼントのテーブルレコードリスト</param>
		/// <param name="isInit">初回フラグ</param>
		private IEnumerator loadPresentIcon(IEnumerable<PresentDataRecord> presentDataRecordList, bool isInit)
		{
			ItemMstAccess itemMstAccess = new ItemMstAccess();
			UnitMstAccess unitMstAccess = new UnitMstAccess();
			List<string> itemIconPaths = new List<string>();
			List<string> unitIconPaths = new List<string>();
			// This first pass only gathers icon file paths; a record whose master record is
			// missing contributes no path.
			foreach (var record in presentDataRecordList)
			{
				if (record.presentType == PRESENT_TYPE_ITEM)
				{
					ItemMstRecord itemMst = itemMstAccess.GetDataByMstId(record.objectId);
					if (itemMst != null) itemIconPaths.Add(ViewElementEintity.Instance.strItemIconImagePath + itemMst.img + ".png");
				}
				else if (record.presentType == PRESENT_TYPE_UNIT)
				{
					UnitMstRecord unitMst = unitMstAccess.GetDataByUnitMstId(record.objectId);
					if (unitMst != null) unitIconPaths.Add(ViewElementEintity.Instance.strUnitIconImagePath + unitMst.image + ".png");
				}
			}

			// Distinct drops duplicate paths, so each texture loads once even when several
			// presents share an icon. The textures are taken with DetachContents inside the using
			// block, before the loader is disposed.
			using (var loader = new TextureLoader(itemIconPaths.Distinct().ToList()))
			{
				yield return StartCoroutine(loader);
				itemIconTexture = loader.DetachContents();
			}
			using (var loader = new TextureLoader(unitIconPaths.Distinct().ToList()))
			{
				yield return StartCoroutine(loader);
				unitIconTexture = loader.DetachContents();
			}

			// Rows are built only after both dictionaries are filled, because item and unit rows
			// read their icons from them.
			yield return StartCoroutine(setPresentDataList(presentDataRecordList, isInit));
		}

		/// <summary>
		/// プレゼントデータをインスタンス化させる処理
		/// </summary>
		/// <param name="presentDataRecordList">プレゼントのテーブルレコードリスト</param>
		/// <param name="isInit">初回フラグ - トーf初回時のリスト</param>
	    private IEnumerator setPresentDataList(IEnumerable<PresentDataRecord> presentDataRecordList, bool isInit)
		{
			int presentModelIndex = 0;

			// Newest first: records are sorted by presentDataId descending, so the highest ID
			// lands in row 0.
			foreach (var record in presentDataRecordList.OrderByDescending(u => (u.presentDataId)))
			{
				PresentLineButtonModel presentLineButtonModel = null;
				// The first load creates one row per record and appends it. Later loads reuse the
				// row at the same index, so a page can fill only as many rows as the first load
				// created.
				if (isInit)
				{
					// リストにプレゼント数分のモデルを作って詰める : 追加loadの際は行わない
					var obj = Instantiate(PresentListPrefab);

					presentLineButtonModel = obj.GetComponent<PresentLineButtonModel>();
					presentLineButtonModel.Initialize(gameObject, record); // 初回ロード
				}
				else
				{
					// アニメ表現用の値
					presentLineButtonModel = presentLineList[presentModelIndex];
					presentLineButtonModel.UpdateData(record);
				}
			
				presentLineButtonModel.SetAnimationNum(presentModelIndex);

				if (record.presentType == PRESENT_TYPE_ITEM) // アイテム
				{
                    presentLineButtonModel.SetItemIcon(itemIconTexture);
				}
				else if (record.presentType == PRESENT_TYPE_UNIT) // ユニット
				{
                    presentLineButtonModel.SetUnitIcon(unitIconTexture);
				}
				else if (record.presentType == PRESENT_TYPE_GOLD) // Gold
				{
					// Gold, coin and medal rows each use one common sprite. It is looked up in the
					// common resource cache, fetched from the server only on a miss, and then
					// looked up again.
					CommonResourceMstRecord commonResourceMstRecord = commonResourceMstAccess.GetDataByResourceMstId(CommonConst.COMMON_RESOURCE_MST_ID_GOLD);
					Sprite spriteGold = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite(commonResourceMstRecord.resourceFileName);
					if (null == spriteGold)
					{
						// ロードする
						yield return StartCoroutine(RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.LoadCommonResourceFromServer(commonResourceMstRecord.resourceFileName));
						spriteGold = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite(commonResourceMstRecord.resourceFileName);
					}
					presentLineButtonModel.SetGoldIcon(spriteGold);
				}
				else if (record.presentType == PRESENT_TYPE_COIN) // Coins
				{
					CommonResourceMstRecord commonResourceMstRecord = commonResourceMstAccess.GetDataByResourceMstId(CommonConst.COMMON_RESOURCE_MST_ID_DIA);
					Sprite spriteCoin = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite(commonResourceMstRecord.resourceFileName);
					if (null == spriteCoin)
					{
						// ロードする
						yield return StartCoroutine(RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.LoadCommonResourceFromServer(commonResourceMstRecord.resourceFileName));
						spriteCoin = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite(commonResourceMstRecord.resourceFileName);
					}
					presentLineButtonModel.SetCoinIcon(spriteCoin);
				}
				else if (record.presentType == PRESENT_TYPE_MEDAL) // Medal
				{
					CommonResourceMstRecord commonResourceMstRecord = commonResourceMstAccess.GetDataByResourceMstId(CommonConst.COMMON_RESOURCE_MST_ID_MEDAL);
					Sprite spriteMedal = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite(commonResourceMstRecord.resourceFileName);
					if (null == spriteMedal)
					{
						// ロードする
						yield return StartCoroutine(RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.LoadCommonResourceFromServer(commonResourceMstRecord.resourceFileName));
						spriteMedal = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite(commonResourceMstRecord.resourceFileName);
					}
					presentLineButtonModel.SetMedalIcon(spriteMedal);
				}
				else
				{
					// プレゼントタイプ毎分岐進行不可時(データ側に不具合あり)
					Debug.LogError("プレゼント判別エラー");
				}

				// New rows are recorded in presentLineList here; reused rows, hidden by
				// getPresentDataRecordList, are shown again.
				if (isInit)
				{
					presentLineList.Add(presentLineButtonModel);
				}
				else
				{
					presentLineButtonModel.gameObject.SetActive(true);
				}

				presentModelIndex++; // 前後ボタン未使用データはアニメ実行

			}

			yield return null;
        }

		/// <summary>
		/// 受け取ったプレゼントを非表示・削除にする処理
		/// 受け取ったイベント時の更新
		/// </summary>
		/// <param name="destroyPresentDataId">プレゼント1行のデータID</param>
		public void DestroyPresentList(long destroyPresentDataId)
		{
			// Every row with a matching ID is hidden, not destroyed, so it drops out of the ID
			// getters below while staying in presentLineList.
			foreach (var presentModel in presentLineList)
			{
				if (destroyPresentDataId == presentModel.PresentData.presentDataId)
				{
					presentModel.gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// 表示しているプレゼントのデータID配列作成して返却(一括取得処理など用)
		/// </summary>
		/// <returns>プレゼントのデータID配列</returns>
		public long[] GetPresentDataIdList()
		{
			// Only active rows count, so presents hidden after receipt or left over from a short
			// page are excluded.
			ArrayList resultList = new ArrayList();

			foreach (var presentModel in presentLineList)
			{
				// フラグによる判定
				if (true == presentModel.gameObject.GetActive())
				{
					resultList.Add(presentModel.PresentData.presentDataId);
				}
			}
			
			// The ArrayList holds boxed longs; ToArray with typeof(long) turns them into a long
			// array, which is empty when no row is active.
			return (long[])resultList.ToArray(typeof(long));
		}

		/// <summary>
		/// 表示しているプレゼントのデータID配列作成して返却(アイテムのみ一括取得処理など用)
		/// </summary>
		/// <returns>プレゼントのデータID配列(アイテムのみ)</returns>
		public long[] GetPresentDataIdListExceptUnit()
		{
			ArrayList resultList = new ArrayList();

			foreach (var presentModel in presentLineList)
			{
				// フラグによる判定
				if (true == presentModel.gameObject.GetActive())
				{
					// Unit presents are left out; every other type, including gold, coin and
					// medal, is kept.
					if (PRESENT_TYPE_UNIT != presentModel.PresentData.presentType)
					{
						resultList.Add(presentModel.PresentData.presentDataId);
					}
				}
			}
			
			return (long[])resultList.ToArray(typeof(long));
		}

		/// <summary>
		/// 表示しているプレゼントのデータID配列作成して返却
		/// </summary>
		/// <returns>プレゼントのデータID配列(アイテムのみ)</returns>
		public long[] GetImportantPresentDataIdList(bool exceptUnit)
		{
			ArrayList resultList = new ArrayList();

			foreach (var presentModel in presentLineList)
			{
				// フラグによる判定
				if (true == presentModel.gameObject.GetActive())
				{
					// Only apology action types are collected, and with exceptUnit true unit
					// presents are also dropped. Gift action types are never returned.
					if (exceptUnit)
					{
						if (PRESENT_TYPE_UNIT != presentModel.PresentData.presentType)
						{
							// アイテムのみの処理にてユニットタイプ以外で重要なお知らせタイプの取得であった場合
							if (PRESENT_ACTION_TYPE_APOLOGY == presentModel.PresentData.actionType)
							{
								resultList.Add(presentModel.PresentData.presentDataId);
							}
						}
					}
					else
					{
						// 何でも処理で重要なお知らせタイプの取得であった場合
						if (PRESENT_ACTION_TYPE_APOLOGY == presentModel.PresentData.actionType)
						{
							resultList.Add(presentModel.PresentData.presentDataId);
						}
					}
				}
			}
			
			return (long[])resultList.ToArray(typeof(long));
		}
		/// <summary>
		/// プレゼントデータが0件の場合テキスト記載処理
		/// </summary>
		/// <param name="intPresentDataCount">プレゼントのデータ数</param>
		private void SetActiveNoDataTile(int intPresentDataCount)
		{
			// A count of zero swaps the list for the no-data title and hides the pager and bulk
			// button; any other count brings them back.
			if (0 == intPresentDataCount)
			{
				// レコードが0件の場合の場合
				ObjNoDataTitle.SetActive(true);
				BgBunch.SetActive(false);
				Pager.gameObject.SetActive(false);
				AllReceiveButton.SetActive(false);
			}
			else
			{
				ObjNoDataTitle.SetActive(false);
				BgBunch.SetActive(true);
				Pager.gameObject.SetActive(true);
				AllReceiveButton.SetActive(true);
			}
		}

		/// <summary>
		/// プレゼントを個別受け取り処理後リストを再度並び替えて表示する処理
		/// 
		/// 受け取り後の現在ページ数を再度算出し、描画状態を更新させる
		/// </summary>
		public void ReceivedPresentPagerRedisplay()
		{
			// 受信したプレゼント削除後に全イベント(以下)再ロード
			int presentDataCount = presentDataAccess.GetPresentDataListCount();

			// With nothing left, the pager is redrawn for a count of 0, which hides its page
			// numbers and buttons.
			if (0 == presentDataCount) // 現在表示しているものがそもそもなければ(プレゼント受け取り0件)
			{
				SetActiveNoDataTile(presentDataCount);
				Pager.GetComponent<PresentPagerButtonView>().PagerDisplaySwitching(CurrentPageNum, presentDataCount);
			}
			else
			{
				// 現在のページの上に次ページが元々存在していなかったら現在ページはそのままにPagerを描画
				int pageCount = presentDataCount / PRESENT_BOX_PER_PAGE;
				// The page count rounds up: 41 presents give 41 / 20 = 2 with remainder 1, so 3
				// pages.
				if (0 < presentDataCount % PRESENT_BOX_PER_PAGE)
				{
					pageCount++;
				}

				// If the current page still exists, it is reloaded, since stepping back one and
				// then asking for the next page returns to the same number. For example, page 2
				// with 25 left gives 2 pages, so page 2 is fetched again. Page 2 with 20 left has
				// no page 2, so the previous page is shown.
				if (pageCount >= CurrentPageNum)
				{
					CurrentPageNum--;
					StartCoroutine(PageSwitchPresentList(false, true, false));
				}
				else
				{
					StartCoroutine(PageSwitchPresentList(false, false, true));
				}
			}
		}

		/// <summary>
		/// ScrollRectのワールドスペース座標をリセットする処理
		/// 
		/// 前後ボタン押下時にScrollRectのスクロールを最初の位置に戻す
		/// スクロール前や間に前ボタンを押されて元の位置にスクロールする
		/// ことを目的とした処理
		/// (15件以上で中途半端なスクロールで前ボタンを押したらエラー吐くので対策)
		/// </summary>
		public void ResetScrollPosition()
		{
			// Zeroing the velocity first keeps scroll inertia from moving the grid again after its
			// y position is put back to 0.
			ScrollRect.velocity = Vector2.zero;
			GridRectTransform.anchoredPosition = new Vector2(GridRectTransform.anchoredPosition.x, 0);
		}
	}
}
