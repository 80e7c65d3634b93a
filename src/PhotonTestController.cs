/*
 * Test controller that connects with the stored settings and joins a fixed battle test room once
 * the lobby is joined. If joining fails, it creates that room with up to six players and a
 * lobby-visible "SelectStageID" property. It draws the detailed connection state as a bold label,
 * disconnects on application pause and reconnects on resume, and logs connection failures. The
 * back button clears disConErrorFlag before disconnecting, so that deliberate disconnect is not
 * logged as an error.
 */
using UnityEngine;

public class PhotonTestController : MonoBehaviour
{
    GUIStyle style;

    /// <summary>
    /// Stays true until the back button is pressed; while true, OnDisconnectedFromPhoton logs an
    /// error.
    /// </summary>
    bool disConErrorFlag = true;

    public void Start()
    {
        // Skips connecting when a connection already exists, for example after returning from
        // another scene.
        if ( ! PhotonNetwork.connected)
        {
            PhotonNetwork.ConnectUsingSettings("0.1");
        }

        style = new GUIStyle();
        style.fontSize = 30;
    }

    public void OnJoinedLobby()
    {
        // Tries the room only in the JoinedLobby or PeerCreated states.
        if (PhotonNetwork.connectionStateDetailed != PeerState.JoinedLobby
            && PhotonNetwork.connectionStateDetailed != PeerState.PeerCreated)
        {
            return;
        }

        PhotonNetwork.JoinRoom("マルチバトルテストルーム");
    }

    void OnPhotonJoinRoomFailed()
    {
        Debug.LogWarning("BattleRoomSelectListManager OnPhotonJoinRoomFailed ");

        // Whichever client fails to join the room creates it under the same name, so later clients
        // can join it.
        RoomOptions roomOptions = new RoomOptions {isVisible = true, isOpen = true, maxPlayers = 6 };
        roomOptions.customRoomProperties = new ExitGames.Client.Photon.Hashtable();
        roomOptions.customRoomProperties.Add("SelectStageID", 0);
        // Lists SelectStageID in the lobby's room listings, not only inside the room.
        roomOptions.customRoomPropertiesForLobby = new string[] { "SelectStageID" };

        PhotonNetwork.CreateRoom("マルチバトルテストルーム", roomOptions, TypedLobby.Default);
    }

    public void OnPhotonCreateGameFailed()
    {
        Debug.LogWarning("NetworkManagerJoinedLobby OnPhotonCreateGameFailed");
    }

    public void OnPhotonCreateRoomFailed()
    {
        Debug.LogWarning("NetworkManagerJoinedLobby OnPhotonCreateRoomFailed");
    }

    public void OnReceivedRoomListUpdate()
    {
    }

    public void OnPhotonRandomJoinFailed()
    {
        Debug.LogWarning("NetworkManagerJoinedLobby OnPhotonRandomJoinFailed");
    }

    public void OnJoinedRoom()
    {
        Debug.Log("NetworkManagerJoinedLobby OnJoinedRoom room.name = " + PhotonNetwork.room.name);
    }



    /// <summary>
    ///  スリープに入ったら　切断　スリープが解除されたら 　再接続
    /// </summary>
    /// <param name="pauseStatus"></param>
    void OnApplicationPause(bool pauseStatus)
    {
        // Uses the same version string as Start. disConErrorFlag is not cleared here, so this
        // disconnect reaches the OnDisconnectedFromPhoton error log.
        if (pauseStatus)
        {
            PhotonNetwork.Disconnect();
        }
        else
        {
            PhotonNetwork.ConnectUsingSettings("0.1");
        }
    }

    void OnGUI()
    {
        Rect r = new Rect(10, 10, 400, 300);

        // fontSize 30 was set in Start; the bold style is reapplied every GUI pass.
        style.fontStyle = FontStyle.Bold;

        GUI.Label(r, PhotonNetwork.connectionStateDetailed.ToString(), style);
    }

    public void clickBackNameInputButton()
    {
        // Cleared before Disconnect so the resulting OnDisconnectedFromPhoton does not log an
        // error.
        this.disConErrorFlag = false;

        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.LeaveRoom();
        }

        // Leaves the room if in one, disconnects, then loads the name input scene.
        PhotonNetwork.Disconnect();
        PhotonNetwork.LoadLevel("BattleNameInputScene");
    }

    void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        string text = cause.ToString();
        Debug.LogError("NetworkManagerJoinedLobby OnFailedToConnectToPhoton cause = " + text);
    }

    private void OnConnectionFail(DisconnectCause cause)
    {
        string text = cause.ToString();
        Debug.LogError("NetworkManagerJoinedLobby OnConnectionFail cause = " + text);
    }

    private void OnDisconnectedFromPhoton()
    {
        if (this.disConErrorFlag)
        {
            Debug.LogError("NetworkManagerJoinedLobby OnDisconnectedFromPhoton");
        }
    }
}
