/*
 * Debug panel that, once started, refreshes the Photon connection state and room details every
 * tenth of a second. Inside a room it shows the master or sub role with the user id, player count
 * against the maximum, visibility as O or X, matching status, and one ID and RTT line per player
 * that has both properties. Outside a room it shows placeholders.
 */
using Lorroren.Common;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class RoomStatusView : MonoBehaviour
    {
        // GUI Text
        public Text masterOrSub;
        public Text photonStatus;
        public Text roomName;
        public Text playerCount;
        public Text playerID;
        public Text roomVisible;

        // get matching status
        public Text matchingStatus;

        public void OnClickStart()
        {
            // Unity cannot start a coroutine on an inactive GameObject, so the loop starts only
            // while this object is active.
            if (gameObject.GetActive())
            {
                StartCoroutine(UpdateStatus());
            }
        }

        private System.Collections.IEnumerator UpdateStatus()
        {
            StringBuilder userList = new StringBuilder();
            int rtt = 0;
            int id = 0;
            while (true)
            {
                photonStatus.text = PhotonNetwork.connectionStateDetailed.ToString();
                if (PhotonNetwork.inRoom)
                {
                    masterOrSub.text = string.Format("{0}({1})", !PhotonNetwork.isMasterClient ? "SUB" : "MASTER", AppUtilty.UserId);
                    roomName.text = PhotonNetwork.room.name;
                    // For example, "3 / 6" for three players in a six-player room.
                    playerCount.text = string.Format("{0} / {1}", PhotonNetwork.room.playerCount, PhotonNetwork.room.maxPlayers);
                    roomVisible.text = !PhotonNetwork.room.visible ? "X" : "O";
                    matchingStatus.text = PhotonRoomContext.Status.ToString();

                    foreach (PhotonPlayer player in PhotonNetwork.playerList)
                    {
                        // Players missing either property are left out. The casts below need both
                        // values stored as int.
                        if ((player.customProperties[PhotonPlayerContext.IndexPlayer.RTT.ToString()] != null) &&
                            (player.customProperties[PhotonPlayerContext.IndexPlayer.UserId.ToString()] != null))
                        {
                            rtt = (int)player.customProperties[PhotonPlayerContext.IndexPlayer.RTT.ToString()];
                            id = (int)player.customProperties[PhotonPlayerContext.IndexPlayer.UserId.ToString()];;
                            userList.AppendFormat("ID:{0}  RTT:{1}\n", id, rtt);
                        }
                    }
                    playerID.text = userList.ToString();
                    // Emptying the builder after each pass lets the next pass start with fresh
                    // text.
                    userList.Remove(0, userList.Length);
                }
                else
                {
                    masterOrSub.text = "N/A";
                    roomName.text = "N/A";
                    // The out-of-room count shows a fixed maximum of 6.
                    playerCount.text = "0 / 6";
                    playerID.text = "N/A";
                    roomVisible.text = "X";
                    matchingStatus.text = "N/A";
                }
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
}
