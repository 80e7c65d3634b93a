/*
 * Shows a popup asking the player to confirm withdrawing a pending join application. Initialize
 * takes the guild from the model's requested-guild entry and writes its name into a localized
 * prompt. CancelGuildJoinRequest sends that guild to guildSearchController, a field this class
 * gets from BaseGuildView.
 */
using Lorroren.Localize;
using LitJson;
using uTools;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class GuildApplyReleasedConfirmationPopupView : BaseGuildView
    {
        [SerializeField]
        private Text guildName;

        private GuildDataEntity guildData;

        public void Initialize(GuildModel guildModel)
        {
            // The guild comes from RequestedGuildData rather than being passed in, so the model
            // must already hold the application being withdrawn when this runs.
            this.guildData = guildModel.RequestedGuildData;

            setGuildName();
        }

        /// <summary>
        /// ギルド名セット
        /// </summary>
        private void setGuildName()
        {
            guildName.text = string.Format(T.Get().GetString("<color=#F00>{0}</color>への" +
                                      "加入申請を取り消します。\nよろしいですか？"), guildData.GuildName);
        }

        /// <summary>
        /// ギルド加入申請を取り消す
        /// </summary>
        public void CancelGuildJoinRequest()
        {
            // Uses the guild captured in Initialize, so calling this before Initialize passes
            // null.
            guildSearchController.CancelGuildJoinRequest(guildData);
        }
    }
}
