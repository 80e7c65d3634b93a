/*
 * One player entry in the network debug list. Initialize with stats shows the user name, records
 * the Text's starting color and refreshes. RefreshView tints the name red while that Photon player
 * is the master client. A click forwards the stats to the owning DebugBattleNetworkView.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using System.Linq;
using UnityEngine.UI;

namespace Ralvizo {
    public class DebugBattleNetworkPlayerButtonView : MonoBehaviour {

        public DebugBattleNetworkView view;

        public Text Text;

        Vector4 defaultColor;

        [SerializeField]
        BadPacketStats stats;

        // Use this for initialization
        public void Initialize () {
            // Saved so that RefreshView can restore this color once the player is no longer
            // master.
            defaultColor = Text.color;

            RefreshView ();
        }

        public void Initialize (BadPacketStats stats)
        {
            this.stats = stats;

            Text.text = stats.UserName;

            Initialize ();
        }

        public void RefreshView ()
        {
            if (stats == null) {
                return;
            }

            Text.color = defaultColor;

            // Matches the Photon player by ID; if that player is not in playerList, the color
            // stays at the default.
            PhotonPlayer p = PhotonNetwork.playerList.Where ((p1) => {
                return p1.ID == stats.PhotonPlayerId;
            }).FirstOrDefault ();

            if (p == null) {
                return;
            }

            if (p.isMasterClient) {
                // The red tint keeps the Text's current alpha.
                Text.color = new Vector4 (Color.red.r, Color.red.g, Color.red.b, Text.color.a);
            }
        }

        public void OnClick ()
        {
            // Stats with a UserId of 0 or below are ignored.
            if (stats.UserId <= 0) {
                return;
            }

            this.view.OnClickPlayerButton (stats);
        }
    }
}
