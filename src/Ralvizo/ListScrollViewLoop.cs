/*
 * Recycles a fixed pool of item objects under a Grid or Vertical layout group, so a long list can
 * scroll while only about one screen of items exists. InitScrollLoop measures the viewport and the
 * row height, builds (visible rows + 2) × columns pieces and turns on the per-frame Update. Each
 * frame the content is sized for iDataNum items. When the scroll position crosses a row boundary,
 * whole rows of pieces move from top to bottom as siblings, or back again, and the layout's top
 * padding grows or shrinks by one row so the rows left in place keep their position. Each moved
 * piece's onScrollUp or onScrollDown callback then lets the caller refill it, with
 * iOffPieceCounter giving the data offset. ResetScroll restores creation order and the start
 * position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ValbeTec;

namespace Ralvizo
{
	/// <summary>
	/// Scroll loop view
	/// </summary>
	public class ListScrollViewLoop : MonoBehaviour
	{
		
		/// <summary>
		/// Chosen by InitScrollLoop from whichever layout group rectGrid carries; it decides where
		/// spacing and padding are read from and written back to.
		/// </summary>
		public enum EnumLayoutMode
		{
			Grid,
			Vertical,
		}
		[SerializeField]
		private GameObject objItemListPrefab;						// リストプレファブ
		[SerializeField]
		private RectTransform rectGrid;								// スクロールするリスト
		[SerializeField]
		private RectTransform rectScroll;							// ビューポート
		/// <summary>
		/// Rebuilt on each ChangeObject call to hold the one row of pieces being moved.
		/// </summary>
		private List<Transform> listTransChangeObject;				// 位置を交換するポジションのリスト
		
		/// <summary>
		/// Every piece in creation order; its Count is the pool size, and ResetScroll restores
		/// sibling order from it.
		/// </summary>
		private List<Transform> transListObj;

		private Vector2 v2StartSize;								// リストのサイズ

		[IntLabelAttribute("データ数")]
		public int iDataNum = 0;									// データ数
		/// <summary>
		/// Height of one row including spacing; every position-to-row calculation divides by it.
		/// </summary>
		private float fLowSize;										// 一行のサイズ
		[System.NonSerialized]
		public int iMakedObjNum = 0;								// 作成済みオブジェクトの数
		/// <summary>
		/// Pieces moved past the top so far; a piece moved to the bottom takes data index
		/// transListObj.Count plus this value, and ChangeObject reads it that way.
		/// </summary>
		public int iOffPieceCounter = 0;									// ビューポートからOffになったオブジェクトの数
		/// <summary>
		/// Rows moved past the top; ChangeGridPaddingSize turns it into extra top padding.
		/// </summary>
		private int iOffCounter;									// ビューポートからOffになった行数
		private EnumLayoutMode enumLayoutMode = EnumLayoutMode.Grid;	// レイアウトタイプ
		private Vector2 v2ScrollSize;								// ビューポートサイズ
		private int iConstantCount;									// 1列に並ぶ数
		private int iListLowNum;									// リスト行の数
		private RectOffset rectPadding;								// リストのmargin
		private int iPaddingTop;									// 初期の上余白
		private GridLayoutGroup gridLayout;							// GridLayout
		private VerticalLayoutGroup verticalLayout;					// vertical
		private bool isScroll;										// スクロールを許可する
		/// <summary>
		/// Row index recorded by the last CheckLine, which the next frame compares against.
		/// </summary>
		public int iNowLine;										// 現在の先頭行
		private Vector3 v2debugLine1;

		/// <summary>
		/// Deletes the children.
		/// </summary>
		public void DeleteChild()
		{
			// Walks backwards and destroys immediately, so each remaining index is still valid as
			// children disappear.
			for (int i = rectGrid.transform.childCount - 1, max = rectGrid.transform.childCount; i >= 0; i--)
			{
				DestroyImmediate(rectGrid.transform.GetChild(i).gameObject);
			}
			transListObj.Clear();
		}
		/// <summary>
		/// Must run before any scrolling, because Update does nothing until isScroll is set at the
		/// end. rectGrid must carry a GridLayoutGroup or VerticalLayoutGroup, since fLowSize and
		/// rectPadding come only from them. Non-null callbacks given here are set on every piece.
		/// </summary>
		public void InitScrollLoop(GameObject objListPrefab, System.Action<GameObject> onScrollUp = null, System.Action<GameObject> onScrollDown = null)
		{
			// サイズの記録
			v2ScrollSize = new Vector2(rectScroll.rect.width, rectScroll.rect.height);
			v2StartSize = rectGrid.sizeDelta;

			//CellSizeとPaddingを取得します
			if (rectGrid.GetComponent<GridLayoutGroup>() != null)
			{
				enumLayoutMode = EnumLayoutMode.Grid;

				gridLayout = rectGrid.GetComponent<GridLayoutGroup>();
				iConstantCount = gridLayout.constraintCount;
				rectPadding = gridLayout.padding;
				iPaddingTop = rectPadding.top;
				Vector2 v2CellSize = gridLayout.cellSize;
				Vector2 v2Spacing = gridLayout.spacing;
				fLowSize = v2CellSize.y + v2Spacing.y;
			}
			else if (rectGrid.GetComponent<VerticalLayoutGroup>() != null)
			{
				enumLayoutMode = EnumLayoutMode.Vertical;
				verticalLayout = rectGrid.GetComponent<VerticalLayoutGroup>();

				iConstantCount = 1;
				rectPadding = verticalLayout.padding;
				iPaddingTop = rectPadding.top;

				// 行のサイズを取得します
				if (objListPrefab.GetComponent<LayoutElement>() != null)
				{
					// A LayoutElement's preferred height takes priority over the prefab's
					// RectTransform height.
					fLowSize = objListPrefab.GetComponent<LayoutElement>().preferredHeight;
				}
				else
				{
					fLowSize = objListPrefab.GetComponent<RectTransform>().sizeDelta.y;
				}

				fLowSize += verticalLayout.spacing;
			}

			// Example: a viewport 500 high with cell 100 and spacing 10 gives fLowSize 110 and 4
			// full rows; with 3 columns, (4 + 2) × 3 = 18 pieces, the two spare rows covering
			// partly visible rows while scrolling.
			iListLowNum = (int)(v2ScrollSize.y / fLowSize);
			iMakedObjNum = (iListLowNum + 2) * iConstantCount;
			// The start height covers one more row than fits, plus top and bottom padding;
			// SetGridSize replaces it on the first Update.
			v2StartSize.y = fLowSize * (iListLowNum + 1) + rectPadding.top + rectPadding.bottom;

			// 先UIを作成ます
			MakeUIObject(objListPrefab, iMakedObjNum, onScrollUp, onScrollDown);

			// 自身の大きさで設置します->Paddingを含める
			rectGrid.sizeDelta = v2StartSize;
			isScroll = true;
		}
		/// <summary>
		/// Checks the data to object.
		/// </summary>
		public void CheckDataToObject()
		{
			// データ数が作成オブジェクト数より少ない場合、余ったオブジェクトをOFFします
			if (iDataNum < iMakedObjNum)
			{
				// Runs every frame, but only when there are fewer items than pieces. It turns on
				// the first iDataNum children by sibling index and hides the rest; for example, 5
				// items with 18 pieces leaves children 0 to 4 on.
				for (int i = 0, max = iMakedObjNum; i < max; i++)
				{
					if (i < iDataNum)
					{
						rectGrid.GetChild(i).gameObject.SetActive(true);
					}
					else
					{
						rectGrid.GetChild(i).gameObject.SetActive(false);
					}
				}
				// 配列をリセットします
				iOffCounter = 0;
			}
		}


		// Update is called once per frame
		void Update()
		{
			// Nothing runs until InitScrollLoop has set isScroll.
			if (isScroll)
			{
				CheckDataToObject();
				CheckLine();
			}

		}

		/// <summary>
		/// Checks the line.
		/// </summary>
		private void CheckLine()
		{
			// キャンバスのPosition取得
			Vector2 v2old = rectGrid.anchoredPosition;

			// Gridのサイズを設定します
			SetGridSize();

			// キャンバスのPosition取得
			float fNowPos = rectGrid.anchoredPosition.y;

			// Truncates toward zero: an anchored y of 250 with fLowSize 110 gives row 2, and any y
			// between -110 and 110 gives row 0.
			int iChangeLine = (int)(fNowPos / fLowSize);                    // 現在行数を計算
			int iSubLine = iChangeLine - iNowLine;                          // 変化行数を計算

			// Scrolling down by whole rows moves that many top rows to the bottom, so going from
			// row 0 to row 2 calls ChangePieces(true) twice. At positive positions the off count
			// must not exceed iDataNum; at negative positions some pieces must already be off the
			// top.
			if (iSubLine > 0 &&                                         	// 行数が増えた時
				(fNowPos > 0 && iOffPieceCounter <= iDataNum ||  			// 正の位置でまだデータが残っている場合
				fNowPos < 0 && iOffPieceCounter > 0))                     	// 負の位置で画面外のオブジェクトがある場合
			{
				for (int i = 0; i < iSubLine; i++)
				{
					ChangePieces(true);                            // 先頭を末尾へ移動
				}
			}
			else if (iSubLine < 0 && iOffPieceCounter > 0 && iOffCounter >= iChangeLine)   // 行数が減った時
			{
				for (int i = iSubLine; i < 0; i++)
				{
					ChangePieces(false);                          // 末尾を先頭へ移動
				}
			}
			// 現在行を記録
			iNowLine = iChangeLine;
		}

		/// <summary>
		/// Gridのサイズを設定
		/// </summary>
		private void SetGridSize()
		{
			// 間隔の設定を取得します
			float sizeDeltaOffset = 0;
			if (enumLayoutMode == EnumLayoutMode.Grid)
			{
				sizeDeltaOffset = gridLayout.spacing.y;
			}
			else if (enumLayoutMode == EnumLayoutMode.Vertical)
			{
				sizeDeltaOffset = verticalLayout.spacing;
			}

			// Gridの全体の高さ = 行数 * 1行のサイズ + 下の余白
			int iGridAllLineCount = iDataNum;
			// Example: 25 items in 3 columns need CeilToInt(25 / 3) = 9 rows, so the height
			// becomes 9 × 110 plus the bottom padding.
			iGridAllLineCount = Mathf.CeilToInt((float)iGridAllLineCount / (float)iConstantCount);
			float fAllGridSize = iGridAllLineCount * fLowSize + rectPadding.bottom;

			Vector2 sizeDelta = rectGrid.sizeDelta;
			// The content is never made shorter than the viewport.
			if (fAllGridSize < rectScroll.rect.height)
			{
				fAllGridSize = rectScroll.rect.height;
			}
			sizeDelta.y = fAllGridSize;
			rectGrid.sizeDelta = sizeDelta;
		}

		/// <summary>
		/// 位置の調整
		/// </summary>
		/// <param name="isUp">アップ画面外フラグ</param>
		private void ChangePieces(bool isUp)
		{
			// Stops moving rows down once the pool already reaches the last item: with 30 items,
			// 18 pieces and 12 off, 30 <= 30 returns. The upward direction has no such check here.
			if (isUp && iDataNum <= transListObj.Count + iOffPieceCounter)
			{
				return;
			}
			if (isUp)
			{
				iOffCounter += 1;   //ビューポートから外れる行の数 
			}
			else
			{
				// The row count is clamped at zero.
				if (--iOffCounter < 0)
				{
					iOffCounter = 0;
				}
			}
			// 配列交換
			ChangeObject(isUp);
			// 表示サイズ変更のため
			ChangeGridPaddingSize();
		}

		/// <summary>
		/// Gridのpadding変更します
		/// </summary>
		private void ChangeGridPaddingSize()
		{
			// 表示しない行の分のPaddingを計算
			rectPadding.top = iPaddingTop + (int)fLowSize * iOffCounter;

			// margin変更
			if (enumLayoutMode == EnumLayoutMode.Grid)
			{
				// The top padding is the start top plus one row per moved row, so rows left in
				// place do not jump when a row changes sibling position. fLowSize is truncated to
				// int first, so 110.6 × 3 rows gives 330. Assigning the padding back through the
				// group's property lets the group apply it.
				gridLayout.padding = rectPadding;
			}
			else if (enumLayoutMode == EnumLayoutMode.Vertical)
			{
				verticalLayout.padding = rectPadding;
			}
		}

		/// <summary>
		/// 位置を交換
		/// </summary>
		/// <param name="isUp">アップ画面外フラグ</param>
		private void ChangeObject(bool isUp)
		{
			// A fresh list on each call, so it only ever holds the row being moved.
			listTransChangeObject = new List<Transform>();
			// 先頭の行を保存します
			if (isUp)
			{
				// Takes the first iConstantCount children, which form the top row, and turns on
				// any hidden ones before moving them.
				for (int i = 0, max = iConstantCount; i < max; i++)
				{
					Transform trans = rectGrid.GetChild(i);
					if (!trans.gameObject.activeInHierarchy)
					{
						trans.gameObject.SetActive(true);
					}
					listTransChangeObject.Add(trans);
				}
				for (int i = 0, max = listTransChangeObject.Count; i < max; i++)
				{
					// Moving pieces in collected order keeps the row's order at the end.
					listTransChangeObject[i].SetAsLastSibling();

					// Hides a piece whose data index (pool size plus the off count before the
					// increment) is past the last item. With 20 items, 18 pieces and 3 columns,
					// the third piece moved gets index 20 and is hidden.
					if (iDataNum <= transListObj.Count + iOffPieceCounter)
					{
						listTransChangeObject[i].gameObject.SetActive(false);
					}

					iOffPieceCounter++;
					// コールバック
					if (listTransChangeObject[i].GetComponent<ListScrollViewLoopPiece>().onScrollUp != null)
					{
						// The callback lets the caller fill the piece for its new data index.
						listTransChangeObject[i].GetComponent<ListScrollViewLoopPiece>().onScrollUp(listTransChangeObject[i].gameObject);
					}
				}
			}
			else
			{
				// If nothing is off the top, there is nothing to bring back.
				if (iOffPieceCounter == 0)
					return;

				// 末尾の行を保存します
				for (int i = transListObj.Count - 1, max = transListObj.Count - iConstantCount; i >= max; i--)
				{
					// Collects the bottom row from the last child backwards, using the pool size
					// as the child count.
					Transform trans = rectGrid.GetChild(i);
					if (!trans.gameObject.activeInHierarchy)
					{
						trans.gameObject.SetActive(true);
					}
					listTransChangeObject.Add(trans);
				}
				for (int i = 0, max = listTransChangeObject.Count; i < max; i++)
				{
					// Because the row was collected last-first, putting each piece at the front in
					// turn restores its order: c17, then c16 before it, then c15.
					listTransChangeObject[i].SetAsFirstSibling();
					
					// Clamped so the data offset never goes below zero.
					iOffPieceCounter--;
					if (iOffPieceCounter < 0)
					{
						iOffPieceCounter = 0;
					}
					// コールバック
					if (listTransChangeObject[i].GetComponent<ListScrollViewLoopPiece>().onScrollDown != null)
					{
						listTransChangeObject[i].GetComponent<ListScrollViewLoopPiece>().onScrollDown(listTransChangeObject[i].gameObject);
					}
				}
			}
		}

		/// <summary>
		/// Draws a 20-unit white horizontal line centred on the grid's anchored position, for one
		/// frame in the Scene view.
		/// </summary>
		private void LineDebug()
		{
			int iLineWidth = 10;
			v2debugLine1 = rectGrid.anchoredPosition;
			// 左
			Debug.DrawLine(new Vector2(v2debugLine1.x - iLineWidth, v2debugLine1.y), new Vector2(v2debugLine1.x + iLineWidth, v2debugLine1.y), Color.white);
			float fY = 0;

		}

		/// <summary>
		/// アイコンの作成
		/// </summary>
		/// <param name="objPrefab">アイコンプレファブ</param>
		/// <param name="iNum">作成数</param>
		/// <param name="OnScrollUp">アップ関数</param>
		/// <param name="OnScrollDown">ダウン関数</param>
		private void MakeUIObject(GameObject objPrefab, int iNum, System.Action<GameObject> OnScrollUp = null, System.Action<GameObject> OnScrollDown = null)
		{
			// The pool list is rebuilt here; the recycling counts and ResetScroll depend on its
			// Count.
			transListObj = new List<Transform>();
			for (int i = 0; i < iNum; i++)
			{
				GameObject objItemListPiese = GameObject.Instantiate(objPrefab);
				// The name is the 1-based creation index, so it stays with the piece while its
				// sibling index changes.
				objItemListPiese.name = (i + 1).ToString();
				Transform transform = objItemListPiese.transform;
				transform.SetParent(this.rectGrid.transform);
				// Parenting keeps the world transform by default, so local position and scale are
				// reset to sit in the layout at scale 1.
				transform.localPosition = Vector3.zero;
				transform.localScale = Vector3.one;

				// 設定がなければ、自動的に生成ます.
				if (objItemListPiese.GetComponent<ListScrollViewLoopPiece>() == null)
				{
					objItemListPiese.AddComponent<ListScrollViewLoopPiece>();
				}
				// 確認
				ListScrollViewLoopPiece addComponent = objItemListPiese.GetComponent<ListScrollViewLoopPiece>();
				// The back-reference is used by the piece's SetChildToBottom.
				addComponent.SetScrollView(this);
				// コールバック登録
				if (OnScrollUp != null)
				{
					addComponent.onScrollUp = OnScrollUp;
				}
				if (OnScrollDown != null)
				{
					addComponent.onScrollDown = OnScrollDown;
				}
				transListObj.Add(objItemListPiese.transform);
			}
		}

		/// <summary>
		/// 新しい列は行末に移動
		/// </summary>
		/// <param name="trans">移動するオブジェクト</param>
		public void SetChildToBottom(Transform trans)
		{
			// Moves a piece to the end and counts it as off the top, without changing iOffCounter
			// or the padding.
			trans.SetAsLastSibling();
			iOffPieceCounter++;
		}
		/// <summary>
		/// ※Unity5.x系で要素の位置を即時更新してくれないため、強制更新処理
		/// </summary>
		/// <returns>The active coroutine.</returns>
		/// <param name="trans">対象のオブジェクト</param>
		IEnumerator SetActiveCoroutine(Transform trans)
		{
			// Turning the object off for one frame, since yield null resumes on the next frame,
			// and then on again makes its layout position refresh.
			trans.gameObject.SetActive(false);
			yield return null;
			trans.gameObject.SetActive(true);
		}

		/// <summary>
		/// リストを取得する
		/// 　本当はよくないが
		/// </summary>
		/// <returns>The object list.</returns>
		public List<GameObject> GetObjList()
		{
			// A new list on each call, holding children in their current sibling order, which is
			// display order.
			List<GameObject> objList = new List<GameObject>();
			for (int i = 0, max = rectGrid.childCount; i < max; i++)
			{
				objList.Add(rectGrid.GetChild(i).gameObject);
			}
			return objList;
		}

		/// <summary>
		/// スクロールをリセット
		/// </summary>
		public void ResetScroll()
		{
			// 配列をリセットします
			iOffCounter = 0;
			// With iOffCounter zeroed, this restores the initial top padding.
			ChangeGridPaddingSize();
			// 位置をリセットします
			for (int i = 0, max = transListObj.Count; i < max; i++)
			{
				// Restores creation order and shows every piece; if there are fewer items than
				// pieces, CheckDataToObject hides the extras again on the next frame.
				transListObj[i].SetSiblingIndex(i);
				transListObj[i].gameObject.SetActive(true);
			}
			// アンカー位置をリセットします
			rectGrid.anchoredPosition = Vector2.zero;  //ScrollView content 返回初始位置
			// Needs a ScrollRect on rectScroll; zeroing its velocity stops inertia from carrying
			// the content away. iNowLine is left as it was: the next CheckLine sees row 0, a
			// negative change, but with iOffPieceCounter at zero it moves nothing and just records
			// row 0.
			rectScroll.GetComponent<ScrollRect>().velocity = Vector2.zero;
			// 行数余白をリセットします
			iOffPieceCounter = 0;
		}

		//　デバックで
		public void TextScrollUp(GameObject obj)
		{
			// Logging handlers with the Action<GameObject> signature, usable as onScrollUp or
			// onScrollDown to watch recycling.
			Debug.Log("TextScrollUp  " + obj.name);
		}

		public void TextScrollDown(GameObject obj)
		{
			Debug.Log("TextScrollDown  " + obj.name);
		}
	}
}
