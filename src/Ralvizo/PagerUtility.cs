/*
 * Splits a list of totalListNum items into pages of maxListNumOnePage, keeps the 1-based current
 * page, drives the previous and next buttons and an "x/y" label, and raises an event with the new
 * page's first index and item count. Initialize must run first: it sets the total and hooks the
 * button listeners. Button-driven changes also scroll the registered view back to the top;
 * SetCurrentPage only redraws, with no event or scroll reset.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// 一覧のページ送り (前へ/次へボタンとページ表示)。
    /// ページが変わると、そのページの先頭インデックスと件数をイベントで通知する
    /// </summary>
    public class PagerUtility : MonoBehaviour
    {
        public delegate void OnLeftButtonClickedDelegate(int firstIndex, int listNum);
        public delegate void OnRightButtonClickedDelegate(int firstIndex, int listNum);

        public event OnLeftButtonClickedDelegate OnLeftButtonClickedEvent;
        public event OnRightButtonClickedDelegate OnRightButtonClickedEvent;

        [SerializeField]
        private int maxListNumOnePage = 10;
        [SerializeField]
        private Button leftButton;
        [SerializeField]
        private Button rightButton;
        [SerializeField]
        private Text pageText;

        private int totalListNum;
        private int currentPage = 1;
        /// <summary>
        /// Stops repeated Initialize calls from adding the click listeners again, which would move
        /// several pages per click.
        /// </summary>
        private bool listenersAdded;
        private ScrollRect scrollView;
        private RectTransform content;

        public int CurrentPage
        {
            get { return currentPage; }
        }

        public int MaxListNumOnePage
        {
            get { return maxListNumOnePage; }
        }

        public int GetMaxListNumOnePage()
        {
            return maxListNumOnePage;
        }

        /// <summary>
        /// 全件数を設定する。resetPage なら 1 ページ目に戻す
        /// </summary>
        public void Initialize(int totalListNum, bool resetPage)
        {
            this.totalListNum = totalListNum;
            if (resetPage)
            {
                currentPage = 1;
            }
            if (!listenersAdded)
            {
                if (leftButton != null) leftButton.onClick.AddListener(OnLeftButtonClicked);
                if (rightButton != null) rightButton.onClick.AddListener(OnRightButtonClicked);
                listenersAdded = true;
            }
            refreshUI();
        }

        public void SwitchPager(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        /// <summary>
        /// The page is stored as given without a range check; the buttons' enabled state follows
        /// from it.
        /// </summary>
        public void SetCurrentPage(int page)
        {
            currentPage = page;
            refreshUI();
        }

        /// <summary>
        /// ページを変えた時に先頭へ戻すスクロールビュー
        /// </summary>
        public void SetScrollViewAndContent(ScrollRect scrollView, RectTransform content)
        {
            this.scrollView = scrollView;
            this.content = content;
        }

        public int GetFirstListIndex(int page)
        {
            // Page 3 with 10 per page starts at index 20.
            return (page - 1) * maxListNumOnePage;
        }

        /// <summary>
        /// 現在のページに並ぶ件数
        /// </summary>
        public int GetCurrentPageListNum()
        {
            // With 25 items and 10 per page: page 1 gives 10, page 3 gives 25 - 20 = 5, and a page
            // past the end clamps to 0.
            return Mathf.Clamp(totalListNum - GetFirstListIndex(currentPage), 0, maxListNumOnePage);
        }

        public void OnLeftButtonClicked()
        {
            // The button is already disabled on page 1, but this public method can also be called
            // directly.
            if (currentPage <= 1)
            {
                return;
            }
            currentPage--;
            // The scroll reset and label refresh run before the event, so handlers see the new
            // state.
            onPageChanged();
            if (OnLeftButtonClickedEvent != null)
            {
                OnLeftButtonClickedEvent(GetFirstListIndex(currentPage), GetCurrentPageListNum());
            }
        }

        public void OnRightButtonClicked()
        {
            if (currentPage >= getMaxPage())
            {
                return;
            }
            currentPage++;
            onPageChanged();
            if (OnRightButtonClickedEvent != null)
            {
                OnRightButtonClickedEvent(GetFirstListIndex(currentPage), GetCurrentPageListNum());
            }
        }

        private int getMaxPage()
        {
            // Ceiling division: 25 items over 10 give (25 + 9) / 10 = 3 pages; 0 items give 0,
            // raised to 1 so the label reads "1/1".
            return Mathf.Max(1, (totalListNum + maxListNumOnePage - 1) / maxListNumOnePage);
        }

        private void onPageChanged()
        {
            if (scrollView != null)
            {
                // A vertical normalized position of 1 is the top of the ScrollRect.
                scrollView.verticalNormalizedPosition = 1f;
            }
            if (content != null)
            {
                content.anchoredPosition = Vector2.zero;
            }
            refreshUI();
        }

        private void refreshUI()
        {
            if (pageText != null)
            {
                pageText.text = string.Format("{0}/{1}", currentPage, getMaxPage());
            }
            if (leftButton != null) leftButton.interactable = currentPage > 1;
            // The next button is enabled only before the last page, so it is off for a single
            // page.
            if (rightButton != null) rightButton.interactable = currentPage < getMaxPage();
        }
    }
}
