/*
 * Shows the number of players in the battle and whether this client is the Photon master. The text
 * is set once by Initialize and changes only when RefreshView is called again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// デバッグ用バトルパラメータービュー (参加プレイヤー数と自分の権限).
    /// </summary>
    public class DebugBattleParameterView : MonoBehaviour
    {
        public Text ParameterText;

        public void Initialize()
        {
            RefreshView();
        }

        public void RefreshView()
        {
            ParameterText.text = string.Format("players:{0} master:{1}", PlayerController.Instance.AllPlayerList.Count, PhotonNetwork.isMasterClient);
        }
    }
}
