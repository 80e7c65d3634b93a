/*
 * Polls Photon every tenth of a second and writes the players of the current room into a UI text
 * as "id:name" pairs separated by commas. Outside a room it writes "N/A". Start launches the
 * endless coroutine, which reuses one StringBuilder across passes.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class PlayerListView : MonoBehaviour
    {
        // GUI Text
        public Text playerList;

        void Start()
        {
            StartCoroutine(UpdateStatus());
        }

        private System.Collections.IEnumerator UpdateStatus()
        {
            StringBuilder _playerList = new StringBuilder();
            int playerId = 0;
            string playerName = string.Empty;

            while (true)
            {
                if (PhotonNetwork.inRoom)
                {
                    int i = 0;
                    for (i = 0; i < PhotonNetwork.playerList.Length; i++)
                    {
                        PhotonPlayer player = PhotonNetwork.playerList[i];
                        // Players whose custom properties lack UserId or UserName are skipped. The
                        // casts below need those values to be stored as int and string.
                        if ((player.customProperties["UserId"] != null) && (player.customProperties["UserName"] != null))
                        {
                            playerId = (int)player.customProperties["UserId"];
                            playerName = (string)player.customProperties["UserName"];
                            _playerList.AppendFormat("{0}:{1}", playerId, playerName);
                            // The separator is decided by list index: with three players it goes
                            // after entries 0 and 1 but not after 2.
                            if (i != PhotonNetwork.playerList.Length - 1)
                            {
                                _playerList.Append(",");
                            }
                        }
                    }
                    playerList.text = _playerList.ToString();
                }
                else
                {
                    playerList.text = "N/A";
                }
                // Clearing the builder here, after both branches, keeps each pass from appending
                // onto the previous pass's text.
                _playerList.Remove(0, _playerList.Length);
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
}
