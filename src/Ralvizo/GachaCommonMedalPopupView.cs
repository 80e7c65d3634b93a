/*
 * Confirmation popup for a medal draw. SetUI shows the title, a cost line in medals and the held
 * medal count with a 枚 suffix, and stores the opening screen number. The OK buttons create a
 * GachaExecReq with the medal gacha type and a single or multiple slot. commonController then
 * passes it to the current page's controller, picked by that number.
 */
using System;
using System.Text;
using Lorroren.Localize;
using Lorroren.Common;

namespace Ralvizo
{
    public class GachaCommonMedalPopupView : BaseGachaView
    {
        public UnityEngine.UI.Text textTitle;
        public UnityEngine.UI.Text textDetail;
        public UnityEngine.UI.Text textMedalNum;

        public int intScreenType;


        public void SetUI(string strTitle, int intNeedNum, int intHasMedalNum, int intScreenNo)
        {
            this.textTitle.text = T.Get().GetString(strTitle);

            textDetail.text = T.Get().GetString("メダルを<color=red>" + intNeedNum + "枚</color>消費します。\nよろしいですか？");

            this.textMedalNum.text = intHasMedalNum.ToString() + "枚";
            // This needs to be set before an OK click; any number other than the three screen
            // codes makes the OK buttons do nothing.
            intScreenType = intScreenNo;

        }

        /// <summary>
        /// 単発引く際のOKボタン
        /// </summary>
        public void OnClickSingleOKButton()
        {
            GachaExecReq gachaExecReq = new GachaExecReq();
            gachaExecReq.gachaType = Convert.ToInt32(GachaCode.MedalType);
            gachaExecReq.slotType = Convert.ToInt32(GachaCode.SingleType);
            commonController(gachaExecReq);
        }

        /// <summary>
        /// 複数引く際のOKボタン
        /// </summary>
        public void OnClickMultipleOKButton()
        {
            GachaExecReq gachaExecReq = new GachaExecReq();
            gachaExecReq.gachaType = Convert.ToInt32(GachaCode.MedalType);
            gachaExecReq.slotType = Convert.ToInt32(GachaCode.Multitype);
            commonController(gachaExecReq);
        }

        /// <summary>
        /// 共通呼び出し処理
        /// </summary>
        /// <param name="reqParam"></param>
        private void commonController(GachaExecReq reqParam)
        {
            if (intScreenType == Convert.ToInt32(GachaCode.TopController))
            {
                // The property casts the current page controller, so a screen number that does not
                // match the shown page throws InvalidCastException.
                this.gachaTopController.OnClickGachaExecButton(reqParam);
            }
            else if (intScreenType == Convert.ToInt32(GachaCode.SingleController))
            {
                this.gachaSingleResultController.OnClickGachaExecButton(reqParam);
            }
            else if (intScreenType == Convert.ToInt32(GachaCode.MultiController))
            {
                this.gachaMultipleResultController.OnClickGachaExecButton(reqParam);
            }
        }

    }
}
