using Lorroren.Localize;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// Confirmation popup for joining an open team; the entity set by Initialize is what JoinGuild
    /// sends.
    /// </summary>
    public class GuildSearchJoinConfirmationPopupView : BaseGuildView
    {
        [SerializeField]
        private UnityEngine.UI.Text guildName;

        private GuildDataEntity guildData;

        public void Initialize(GuildDataEntity guildData)
        {
            this.guildData = guildData;
            setGuildName();
        }

        /// <summary>
        /// ギルド名をセットする
        /// </summary>
        private void setGuildName()
        {
            // The team name is inserted after the localization lookup, so only the sentence
            // template is the lookup key.
            guildName.text = string.Format(T.Get().GetString("<color=#F00>{0}</color>に参加します。\nよろしいですか？"), guildData.GuildName);
        }

        /// <summary>
        /// ギルドに参加
        /// </summary>
        public void JoinGuild()
        {
            guildSearchController.JoinGuild(guildData);
        }
    }
}
