/*
 * Fills the applicant detail popup and forwards its approve and reject buttons. Initialize stores
 * the application and passes its unit icon data, unit data, user data and colosseum icon to the
 * embedded user-detail widget. Both button handlers send the stored application to
 * guildMemberJoinController to open the matching confirmation popup.
 */
using Lorroren.Localize;
using LitJson;
using uTools;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class GuildMemberJoinMemberDetailPopupView : BaseGuildView
    {
        public PopupInnerUserDetail popupUserDetail;

        private GuildJoinRequestUserDataEntity userJoinData;

        public void Initialize(GuildJoinRequestUserDataEntity userJoinData)
        {
            this.userJoinData = userJoinData;

            setUIUser();
        }

        /// <summary>
        /// ユーザーデータセット
        /// </summary>
        private void setUIUser()
        {
            // The unit section uses the entity's prepared icon data together with the player's
            // unit record, while the user section adds the colosseum class icon.
            popupUserDetail.SetUIUnit(userJoinData.UnitIconData, userJoinData.UserUnitData);
            popupUserDetail.SetUIUser(userJoinData.UserData, userJoinData.ColosseumIcon);
        }

        /// <summary>
        /// 加入承認ボタン押下時処理
        /// </summary>
        public void OpenPopUpJoinApprovalConfirmation()
        {
            // Opens the approval confirmation on top of this detail popup. The actual request only
            // happens once that confirmation is accepted.
            guildMemberJoinController.OpenPopUpJoinApprovalConfirmation(userJoinData);
        }

        /// <summary>
        /// 加入拒否ボタン押下時処理
        /// </summary>
        public void OpenPopUpJoinDenialConfirmation()
        {
            guildMemberJoinController.OpenPopUpJoinDenialConfirmation(userJoinData);
        }
    }
}
