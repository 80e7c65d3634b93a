/*
 * Confirmation popup for a ticket draw. SetUI keeps the GachaTicketInfo and shows its name as the
 * title, the ticket cost for the chosen slot and the held ticket count; it also stores the opening
 * screen number. The OK buttons build a GachaExecReq with the ticket gacha type, the slot and the
 * stored schedule id. commonController then sends it to the current page's controller.
 */
using System;
using System.Text;
using UnityEngine;
using Lorroren.Localize;
using Lorroren.Common;

namespace Ralvizo
{
    public class GachaCommonTicketPopupView : BaseGachaView
    {
        public UnityEngine.UI.Text textTitle;
        public UnityEngine.UI.Text textDetail;
        public UnityEngine.UI.Text textTicketNum;
        public UnityEngine.UI.Image imageTicketIcon;
        /// <summary>
        /// Only SetUI sets this field. An OK click before SetUI finds it null and throws when
        /// reading scheduleId.
        /// </summary>
        private GachaTicketInfo ticketInfoModel;

        public int intScreenType;

        public void SetUI(int intSlotType, GachaTicketInfo GachaTicketInfo, int intScreenNo)
        {
            ticketInfoModel = GachaTicketInfo;
            this.textTitle.text = T.Get().GetString(GachaTicketInfo.gachaName);

            // A single slot shows singleStoneNum as the cost, and a multiple slot shows
            // multipleStoneNum. Any other slot code leaves the detail text as it was.
            if (intSlotType == Convert.ToInt32(GachaCode.SingleType))
            {
                textDetail.text = T.Get().GetString(GachaTicketInfo.gachaName + "を<color=red>" + GachaTicketInfo.singleStoneNum.ToString() + "枚</color>消費します。\nよろしいですか？");
            }
            else if (intSlotType == Convert.ToInt32(GachaCode.Multitype))
            {
                textDetail.text = T.Get().GetString(GachaTicketInfo.gachaName + "を<color=red>" + GachaTicketInfo.multipleStoneNum.ToString() + "枚</color>消費します。\nよろしいですか？");
            }

            this.textTicketNum.text = GachaTicketInfo.hasNum.ToString() + "枚";
            intScreenType = intScreenNo;
        }

        /// <summary>
        /// 単発引く際のOKボタン
        /// </summary>
        public void OnClickSingleOKButton()
        {
            GachaExecReq gachaExecReq = new GachaExecReq();
            gachaExecReq.gachaType = Convert.ToInt32(GachaCode.TicketType);
            gachaExecReq.slotType = Convert.ToInt32(GachaCode.SingleType);
            // Unlike the other confirmation popups, the ticket request also carries the schedule
            // id taken from the stored ticket info.
            gachaExecReq.scheduleId = ticketInfoModel.scheduleId;
            commonController(gachaExecReq);
        }

        /// <summary>
        /// 複数引く際のOKボタン
        /// </summary>
        public void OnClickMultipleOKButton()
        {
            GachaExecReq gachaExecReq = new GachaExecReq();
            gachaExecReq.gachaType = Convert.ToInt32(GachaCode.TicketType);
            gachaExecReq.slotType = Convert.ToInt32(GachaCode.Multitype);
            gachaExecReq.scheduleId = ticketInfoModel.scheduleId;
            commonController(gachaExecReq);
        }

        /// <summary>
        /// 共通呼び出し処理
        /// </summary>
        /// <param name="reqParam"></param>
        private void commonController(GachaExecReq reqParam)
        {
            // Screen numbers outside the three controller codes send nothing.
            if (intScreenType == Convert.ToInt32(GachaCode.TopController))
            {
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
