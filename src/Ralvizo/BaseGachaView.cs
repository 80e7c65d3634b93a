/*
 * Shared base for gacha popups and list views. It gives typed access to whichever page controller
 * the page switcher currently holds, a helper that disables a button and grays out three of its
 * graphics, and a check for whether a draw count exceeds what the player holds. Subclasses use the
 * controller properties to forward draw requests to the page they sit on.
 */
using Lorroren.Localize;
using Lorroren.Common;
using UnityEngine;

namespace Ralvizo
{
    public class BaseGachaView : MonoBehaviour
    {
        /// <summary>
        /// ガチャTopページを取得
        /// </summary>
        protected GachaTopController gachaTopController
        {
            // The cast succeeds only while the current page really is a GachaTopController; any
            // other controller type throws InvalidCastException. The two properties below follow
            // the same rule for their own types.
            get { return (GachaTopController)SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController; }
        }

        /// <summary>
        /// ガチャ結果ページを取得
        /// </summary>
        protected GachaSingleResultController gachaSingleResultController
        {
            get { return (GachaSingleResultController)SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController; }
        }

        /// <summary>
        /// ガチャ結果ページを取得
        /// </summary>
        protected GachaMultipleResultController gachaMultipleResultController
        {
            get { return (GachaMultipleResultController)SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController; }
        }

        /// <summary>
        /// ボタンのカラーを見えなくする
        /// </summary>
        /// <param name="objButton"></param>
        /// <param name="objText"></param>
        public void SetBlackOutButton(GameObject objButton, UnityEngine.UI.Image objText, UnityEngine.UI.Image objIcon, UnityEngine.UI.Text strText)
        {
            objButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
            objText.color = Color.gray;
            objIcon.color = Color.gray;
            strText.color = Color.gray;
        }

        /// <summary>
        /// 所持数を調べ引ける枚数かどうかをチェック
        /// </summary>
        /// <returns></returns>
        public bool IsCanNotDraw(int drawNum, int hasNum)
        {
            // Equal counts are still drawable: drawNum 10 with hasNum 10 gives false, while
            // drawNum 10 with hasNum 9 gives true.
            if (drawNum > hasNum)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

    }
}
