/*
 * Shows a popup asking the guild to confirm rejecting one applicant. Initialize stores the
 * application and shows the applicant's name in a localized prompt. RejectGuildJoinRequest passes
 * that application to guildMemberJoinController, which sends the rejection and handles loading and
 * the completion popup.
 */
using Lorroren.Localize;
using LitJson;
using uTools;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class GuildMemberJoinDenialConfirmationView : BaseGuildView
    {
        [SerializeField]
        private Text userName;

        private GuildJoinRequestUserDataEntity userJoinData;

        public void Initialize(GuildJoinRequestUserDataEntity userJoinData)
        {
            this.userJoinData = userJoinData;

            setUserName();
        }

        /// <summary>
        /// ユーザー名セット
        /// </summary>
        private void setUserName()
        {
            // The applicant name is inserted after the template is localized, so translations must
            // keep {0}. A line break in the template puts the name on its own line.
            userName.text = string.Format(T.Get().GetString("<color=#F00>{0}</color>の" +
                                      "\nメンバー加入申請を拒否します。\nよろしいですか？"), userJoinData.UserName);
        }

        /// <summary>
        /// 加入申請を拒否
        /// </summary>
        public void RejectGuildJoinRequest()
        {
            // Must come after Initialize, since userJoinData is only set there.
            guildMemberJoinController.RejectGuildJoinRequest(userJoinData);
        }
    }
}
