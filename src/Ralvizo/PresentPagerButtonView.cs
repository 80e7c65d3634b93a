/*
 * Draws the pager for the present list and forwards next and previous taps to the page controller.
 * A button disabled on tap becomes clickable again only when PagerDisplaySwitching shows it after
 * the new page loads, which blocks repeated taps during loading. The buttons and page numbers
 * appear only when there are more presents than one page holds.
 */
using Lorroren.Common;
using UnityEngine;

namespace Ralvizo
{
	using Lorroren.ResourceManager;
	using UnityEngine.UI;

	public class PresentPagerButtonView : BasePresentView
	{
		/// <summary> Pager要素 </summary>
		public GameObject ObjPager;

		/// <summary> PagerNum要素 </summary>
		public GameObject ObjPagerNum;

		/// <summary> 次のページボタン </summary>
		public GameObject ButtonNextPage;

		/// <summary> 前のページボタン </summary>
		public GameObject ButtonPreviousPage;

		/// <summary> 現在のページ数表示用要素 </summary>
		public Text TextCurrentPageNum;

		/// <summary> トータルページ数表示用要素 </summary>
		public Text TextTotalPageNum;

		/// <summary> トータルページ数表示用要素のParent要素 </summary>
		public GameObject ObjTotalNum;

		/// <summary>
		/// 次ページのデータ取得処理
		/// </summary>
		public void OnClickNextPageButton()
		{
			// 押し忘れ防止処理(ボタンロック) - 実行処理一つ目で行わないとガード効かない
			ButtonNextPage.GetComponent<Button>().interactable = false;

			// 非同期で非ブロック化させ描画遅延を回避(ダブルタップなど対処)
			controller.OnClickNextPageButton();
		}

		/// <summary>
		/// 前ページのデータ取得処理
		/// </summary>
		public void OnClickPreviousPageButton()
		{
			// 押し忘れ防止処理(ボタンロック) - 実行処理一つ目で行わないとガード効かない
			ButtonPreviousPage.GetComponent<Button>().interactable = false;

			// 非同期で非ブロック化させ描画遅延を回避(ダブルタップなど対処)
			controller.OnClickPreviousPageButton();
		}

		/// <summary>
		/// Pagerのページ表示をスイッチング描画させる処理
		/// 
		/// 各種条件に応じて表示を変更
		/// </summary>
		/// <param name="currentPageNum">現在表示しているページ数</param>
		/// <param name="totalListCount">現在表示できるページ数</param>
		public void PagerDisplaySwitching(int currentPageNum = 1, int totalListCount = 0)
		{
			// 初期化
			ButtonNextPage.gameObject.SetActive(false);
			ButtonPreviousPage.gameObject.SetActive(false);

			// totalListCount is a present count, not a page count. With 45 presents on page 2, 45
			// > 40 shows Next, page 2 > 1 shows Previous, and 45 / 20 rounded up gives 3 pages.
			if (PresentLineList.PRESENT_BOX_PER_PAGE < totalListCount)
			{
				// PagerNum表示
				ObjPagerNum.gameObject.SetActive(true);

				// 現在表示中のページが末尾でなかった場合
				if (totalListCount > PresentLineList.PRESENT_BOX_PER_PAGE * currentPageNum)
				{
					ButtonNextPage.gameObject.SetActive(true);
					ButtonNextPage.GetComponent<Button>().interactable = true;
				}

				// 現在表示中のページが先頭でなかった場合
				if (1 < currentPageNum)
				{
					ButtonPreviousPage.gameObject.SetActive(true);
					ButtonPreviousPage.GetComponent<Button>().interactable = true;
				}

				int pageCount = totalListCount / PresentLineList.PRESENT_BOX_PER_PAGE;
				if (0 < totalListCount % PresentLineList.PRESENT_BOX_PER_PAGE)
				{
					pageCount++;
				}

				TextTotalPageNum.text = pageCount.ToString();
				TextCurrentPageNum.text = currentPageNum.ToString();
			}
			else
			{
				// Pagerは非表示とし、左下数字は1とする
				ObjPagerNum.gameObject.SetActive(false);
				ButtonNextPage.gameObject.SetActive(false);
				ButtonPreviousPage.gameObject.SetActive(false);
				// With 20 or fewer presents only one page exists, so the total label is fixed to
				// 1.
				ObjTotalNum.GetComponent<Text>().text = 1.ToString();
			}
		}

		/// <summary>
		/// Button SE
		/// </summary>
		public void OnClickSound()
		{
			// Plays the shared UI select sound effect through SoundManager.
			SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
		}
	}
}
