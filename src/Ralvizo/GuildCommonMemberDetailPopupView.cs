/*
 * Fills a popup with one guild member's details and toggles its friend request button. SetUIUser
 * stores the member's id and hands the member data to the inner user detail. OnClickFriend later
 * sends that stored id.
 */
using UnityEngine;

namespace Ralvizo
{
    public class GuildCommonMemberDetailPopupView : BaseGuildView
    {
        // detail
        public PopupInnerUserDetail popupUserDetail;
        /// <summary>
        /// Set only by SetUIUser, so OnClickFriend uses the last member shown, or 0 before any.
        /// </summary>
        private int userId = 0;

        [SerializeField]
        private GameObject friendPetitionButton;

        #region UI Set
        public void SetUIUser( GuildUserDataEntity memberData)
        {
            this.userId = memberData.UserId;

            // basic
            this.popupUserDetail.SetUIUnit(memberData.UnitIconData, memberData.UserUnitData );
            this.popupUserDetail.SetUIUser(memberData.UserData, memberData.ColosseumIcon);

            this.popupUserDetail.SetGuildData(memberData);

            InactiveFriendButton();
        }

        public void OnClickFriend( PopupButton popupButton )
        {
            FriendService.SetRelationshipDataRequest( this.userId, popupButton );
        }

        /// <summary>
        /// The button is disabled when the shown member is the current user and enabled otherwise.
        /// It is reset on every SetUIUser call, so a reused popup never keeps the previous member's
        /// state.
        /// </summary>
        private void InactiveFriendButton()
        {
            if ( AppUtilty.UserId == this.userId )
            {
                this.friendPetitionButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
            }
            else
            {
                this.friendPetitionButton.GetComponent<UnityEngine.UI.Button>().interactable = true;
            }
        }
        #endregion
    }
}
