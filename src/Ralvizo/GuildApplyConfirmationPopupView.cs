/*
 * Shows a popup asking the player to confirm a join application to one guild. Initialize stores
 * the guild and fills the prompt text with its name. SendGuildJoinRequest passes that same guild
 * to guildSearchController, a field this class gets from BaseGuildView, so Initialize must run
 * first.
 */
using Lorroren.Localize;
using LitJson;
using uTools;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class GuildApplyConfirmationPopupView : BaseGuildView
    {
        [SerializeField]
        private Text guildName;

        private GuildDataEntity guildData;

        public void Initialize(GuildDataEntity guildData)
        {
            this.guildData = guildData;

            setGuildName();
        }

        /// <summary>
        /// ギルド名セット
        /// </summary>
        private void setGuildName()
        {
            // The whole Japanese sentence, including the red rich-text tag, is the localization
            // key. The guild name is filled in after lookup, so every translation must keep the
            // {0} placeholder.
            guildName.text = string.Format(T.Get().GetString("<color=#F00>{0}</color>へ" +
                                      "加入申請します。\nよろしいですか？"), guildData.GuildName);
        }

        /// <summary>
        /// ギルド加入申請を送る
        /// </summary>
        public void SendGuildJoinRequest()
        {
            guildSearchController.SendGuildJoinRequest(guildData);
        }
    }
}
