/*
 * Displays the player's guild name and leaves the label untouched when the response has no guild.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class PlayerGuildInfoView : BasePlayerInfoView
    {
        [SerializeField] private Text guildName;    // 所属ギルド名

        public void SetUI(GuildDataRecord guildData)
        {
            // With no guild data the label keeps its scene text.
            if (guildData == null)
                return;

            guildName.text = guildData.guildName;
        }
    }
}
