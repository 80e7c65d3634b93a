/*
 * A player-selection button for a debug player view. Initialized with an IDebugBattlePlayerView
 * and optionally a PlayerModel, it labels itself with the player's name, adds a star when that
 * player is Photon's master client, and on click passes the player to the view. Without a player,
 * RefreshView and OnClick do nothing.
 */
using System.Linq;
using Ralvizo;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
        /// <summary>
        /// Debug用プレイヤーボタンView.
        /// </summary>
        public class DebugBattlePlayerButtonView : MonoBehaviour {

                public Text Text;               //!< テキストエリア.

                private IDebugBattlePlayerView playerView;
                private PlayerModel player;

                private string defaultText;

                /// <summary>
                /// 初期化します.
                /// </summary>
                /// <param name="playerView">プレイヤービュー.</param>
                public void Initialize(IDebugBattlePlayerView playerView) {
                        this.playerView = playerView;
                        // When reached through the two-argument overload, Text already holds the
                        // player's name, so defaultText becomes that name and each refresh
                        // restarts from it.
                        defaultText = Text.text;

                        RefreshView();
                }

                /// <summary>
                /// 初期化します.
                /// </summary>
                /// <param name="playerView">プレイヤービュー.</param>
                /// <param name="player">プレイヤーModel.</param>
                public void Initialize(IDebugBattlePlayerView playerView, PlayerModel player) {
                        this.player = player;
                        Text.text = player.UserName;

                        Initialize(playerView);
                }

                /// <summary>
                /// 表示を更新します.
                /// </summary>
                public void RefreshView() {

                        if (player == null) {
                                return;
                        }

                        // Resetting to defaultText first keeps the star from stacking up on
                        // repeated refreshes.
                        Text.text = defaultText;

                        // マスター判定.
                        PhotonPlayer pp = PhotonNetwork.playerList.Where(p => p.ID == player.PhotonPlayerId).FirstOrDefault();
                        // A player not found in PhotonNetwork.playerList keeps the plain name with
                        // no star.
                        if (pp == null) {
                                return;
                        }

                        // マスター.
                        if (pp.isMasterClient) {
                                Text.text = "★" + Text.text;
                        }
                }

                /// <summary>
                /// OnClick.
                /// </summary>
                public void OnClick() {

                        if (player == null) {
                                return;
                        }

                        // Only the stored PlayerModel is handed over; what is shown for it is
                        // decided by the player view.
                        playerView.SetPlayer(player);
                }
        }

}
