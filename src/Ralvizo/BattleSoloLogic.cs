/*
 * Opens a Photon room for a solo battle, named with the user id plus "Solo", using the base
 * class's room options and lobby.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using UnityEngine.SceneManagement;

namespace Ralvizo
{
    public class BattleSoloLogic : BasePhotonManager<BattleSoloLogic>
    {
        public void CreateRoom()
        {
            PhotonNetwork.CreateRoom(AppUtilty.UserId + "Solo", getRoomOptions(), getLobby());
        }
    }
}
