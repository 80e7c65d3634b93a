/*
 * Shows one player's id, name, team and this client's master flag. Initialize binds the local
 * player and draws it; SetPlayer only stores a player, so RefreshView must follow it. The static
 * helpers list the types of enabled item and trap states, space-separated, and give an empty
 * string when none are enabled.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// デバッグ用プレイヤー情報ビュー.
    /// </summary>
    public class DebugBattlePlayerView : MonoBehaviour, IDebugBattlePlayerView
    {
        public Text PlayerText;

        private PlayerModel player;

        public void Initialize()
        {
            SetPlayer(PlayerController.Instance.MyPlayer);
            RefreshView();
        }

        public void SetPlayer(PlayerModel player)
        {
            this.player = player;
        }

        public void RefreshView()
        {
            PlayerText.text = string.Format("[{0}] {1} team:{2} master:{3}", player.UserId, player.UserName, player.TeamId, PhotonNetwork.isMasterClient);
        }

        /// <summary>有効なアイテム効果を並べる.</summary>
        public static string GetPlayerItemText(StateByItemModel state)
        {
            return string.Join(" ", state.StateList.Where(s => s.enable).Select(s => s.itemType.ToString()).ToArray());
        }

        /// <summary>有効な状態異常を並べる.</summary>
        public static string GetPlayerStatusText(StateByTrapModel state)
        {
            return string.Join(" ", state.StateList.Where(s => s.enable).Select(s => s.trapType.ToString()).ToArray());
        }
    }
}
