/*
 * Fills the exchange-confirmation popup with the prize unit name, the held stone count and a
 * localized prompt, and sends its OK click to the page controller.
 */
using Lorroren.Localize;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class StoneChangePopupView : BaseStoneChangeView
    {
        public GameObject bgItem;

        public Text unitName;

        public Text stonePossessionNum;

        public Text textInfo;

        /// <summary>
        /// The required count is wrapped in a red rich-text color tag inside the localized prompt.
        /// </summary>
        public void SetUI(string strName, string strStoneName, string strStonePossessionNum, string strNeedNum)
        {
            unitName.text = strName;
            stonePossessionNum.text = strStonePossessionNum;
            textInfo.text = T.Get().GetString(strStoneName + "を<color=red>" + strNeedNum + "</color>使用して\nユニットに交換しますか？");
        }

        /// <summary>
        /// Runs and then clears the controller's pending onExchanged callback.
        /// </summary>
        public void OnClickOKButton()
        {
            controller.OnClickOKButton();
        }
    }
}
