/*
 * While statsWindowOn is set, draws the Photon peer's round-trip time and its variance as a label
 * at (10, 10), reading the peer afresh on every OnGUI call.
 */
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// Photon の通信状況 (往復時間と揺らぎ) を画面に出すデバッグ表示.
    /// </summary>
    public class CustomPhotonStatsGui : MonoBehaviour
    {
        public bool statsWindowOn;

        void OnGUI()
        {
            if (!statsWindowOn)
            {
                return;
            }
            var peer = PhotonNetwork.networkingPeer;
            GUI.Label(new Rect(10, 10, 300, 60), string.Format("rtt: {0} var: {1}", peer.RoundTripTime, peer.RoundTripTimeVariance));
        }
    }
}
