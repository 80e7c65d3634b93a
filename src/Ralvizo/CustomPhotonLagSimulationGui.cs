/*
 * Draws a debug label at (10, 80), just below the label of CustomPhotonStatsGui, showing whether
 * Photon network simulation is on and the incoming loss percentage. It draws only while Visible is
 * set, and Peer reads PhotonNetwork.networkingPeer afresh on each access.
 */
using ExitGames.Client.Photon;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// Photon の回線シミュレーションを操作するデバッグ表示. DebugBattleNetworkView が Peer の設定を切り替える.
    /// </summary>
    public class CustomPhotonLagSimulationGui : MonoBehaviour
    {
        public bool Visible;

        public PhotonPeer Peer
        {
            get { return PhotonNetwork.networkingPeer; }
        }

        void OnGUI()
        {
            if (!Visible)
            {
                return;
            }
            GUI.Label(new Rect(10, 80, 300, 60), string.Format("simulation: {0} in loss: {1}%", Peer.IsSimulationEnabled, Peer.NetworkSimulationSettings.IncomingLossPercentage));
        }
    }
}
