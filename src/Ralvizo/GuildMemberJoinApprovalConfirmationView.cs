/*
 * Shows a popup asking the guild to confirm approving one applicant. Initialize stores the
 * application and the guild's capacity and current member count, then puts the applicant's name
 * into the prompt. AcceptGuildJoinRequest passes the stored application to
 * guildMemberJoinController, which performs the request.
 */
using Lorroren.Localize;
using LitJson;
using uTools;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class GuildMemberJoinApprovalConfirmationView : BaseGuildView
    {
        [SerializeField]
        private Text userName;

        private GuildJoinRequestUserDataEntity userJoinData;

        private int guildMaxMember;
        private int guildMember;

        /// <summary>
        /// Called by the controller's OpenPopUpJoinApprovalConfirmation, which passes the applicant
        /// and the player's own guild data.
        /// </summary>
        public void Initialize(GuildJoinRequestUserDataEntity userJoinData, GuildDataEntity guildData)
        {
            this.userJoinData = userJoinData;

            guildMaxMember = guildData.MaxMember;
            guildMember = guildData.MemberNum;

            setUserName();
        }

        /// <summary>
        /// ユーザー名セット
        /// </summary>
        private void setUserName()
        {
            // The name is wrapped in red rich-text tags and put in after the sentence template
            // is localized.
            userName.text = string.Format(T.Get().GetString("<color=#F00>{0}</color>の" +
                                      "\nメンバー加入申請を承認します。\nよろしいですか？"), userJoinData.UserName);
        }

        /// <summary>
        /// 加入申請を承認
        /// </summary>
        public void AcceptGuildJoinRequest()
        {
            // The controller shows the loading icon and sends the approval. On success it rebuilds
            // the list and opens the completion popup. On error it only hides the loading icon.
            guildMemberJoinController.AcceptGuildJoinRequest(userJoinData);
        }
    }
}
