/*
 * Shows a paged help popup. SetUIData takes a list of pages and shows the first one. The pager
 * buttons move iViewNo through the list with clamping, and each move redraws the title, text,
 * image and page counter. The main button reads Next until the last page, where it reads OK and
 * closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Ralvizo
{
    /// <summary>
    /// ヘルプポップアップ
    /// </summary>
    public class HelpPopupView : MonoBehaviour
    {
        /// <summary>
        /// ポップアップデータ
        /// </summary>
        public class HelpPopupData
        {
            public string strTitle;           //タイトル
            public string strExplanation;     //説明
            public Sprite spriteImage;    //画像
        }

        [SerializeField]
        private Text TextTitle;           //タイトル
        [SerializeField]
        private Text TextExplanation;     //説明
        [SerializeField]
        private Text textPagerNum;     //ページ数
        [SerializeField]
        private Text textPagerNumMax;      //ページ数最大
        [SerializeField]
        private Text textButton;
        [SerializeField]
        private Image Explanation;    //画像
        [SerializeField]
        private GameObject LogoTutorial;    //背景画像
        [SerializeField]
        private GameObject objPagerArrowLeft;  //ページ矢印（左）
        [SerializeField]
        private GameObject objPagerArrowRight;  //ページ矢印（右）

        [SerializeField]
        private PopupInner popupInner;

        /// <summary>
        /// Zero-based index of the page shown; the pager methods keep it between 0 and the last
        /// index.
        /// </summary>
        private int iViewNo;
        private List<HelpPopupData> listPopupData = new List<HelpPopupData>();

        /// <summary>
        /// UIへデータ反映
        /// </summary>
        public void SetUIData(List<HelpPopupData> listPopupData)
        {
            this.listPopupData = listPopupData;
            // Restarts at the first page. The list needs at least one page, because ChangeViewData
            // reads the entry at iViewNo.
            iViewNo = 0;
            ChangeViewData();
        }

        /// <summary>
        /// データ差し替え
        /// </summary>
        public void ChangeViewData()
        {
            TextTitle.text = listPopupData[iViewNo].strTitle;
            TextExplanation.text = listPopupData[iViewNo].strExplanation;
            Explanation.sprite = listPopupData[iViewNo].spriteImage;

            SetUIPager();
        }

        /// <summary>
        /// ページャー設定
        /// </summary>
        private void SetUIPager()
        {
            textPagerNum.text = (iViewNo + 1).ToString();
            textPagerNumMax.text = listPopupData.Count.ToString();

            textButton.text = "Next";
            // On the last page the button reads OK and the right arrow hides; for example, with 3
            // pages at iViewNo 2 the counter shows 3 of 3. The left arrow is not changed here.
            if (iViewNo + 1 == listPopupData.Count)
            {
                textButton.text = "OK";
                objPagerArrowRight.SetActive(false);
            }
            else
            {
                objPagerArrowRight.SetActive(true);
            }
        }

        /// <summary>
        /// ページャー右ボタン
        /// </summary>
        public void OnClickPagerRight()
        {
            iViewNo++;
            // Clamps at the last page, so pressing right there just redraws the same page.
            if (iViewNo >= listPopupData.Count)
            {
                iViewNo = listPopupData.Count - 1;
            }

            ChangeViewData();
        }

        /// <summary>
        /// ページャー左ボタン
        /// </summary>
        public void OnClickPagerLeft()
        {
            iViewNo--;
            // Clamps at the first page, so pressing left there redraws page one.
            if (iViewNo < 0)
            {
                iViewNo = 0;
            }

            ChangeViewData();
        }

        /// <summary>
        /// Okボタンクリック
        /// </summary>
        public void OnClickOk()
        {
            // On the last page the button closes the popup; on any other page it advances like the
            // right arrow.
            if(iViewNo + 1 == listPopupData.Count)
            {
                popupInner.ClosePopup();
            }
            else
            {
                OnClickPagerRight();
            }
        }
    }
}
