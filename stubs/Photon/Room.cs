// Stand-in for PUN classic's players, rooms, lobbies, codes and server settings. Rooms live on this
// machine only (see PhotonNetwork.cs).
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public class PhotonPlayer
{
    readonly Hashtable properties = new Hashtable();

    public int ID { get; internal set; }

    public Hashtable customProperties { get { return properties; } }

    public bool isMasterClient { get { return PhotonNetwork.room != null && PhotonNetwork.room.masterClientId == ID; } }

    internal PhotonPlayer(int id)
    {
        ID = id;
    }

    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        if (propertiesToSet == null || !PhotonNetwork.Merge(properties, propertiesToSet, expectedValues)) return;
        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.Deliver("OnPhotonPlayerPropertiesChanged", new object[] { new object[] { this, propertiesToSet } });
        }
    }

    public override string ToString()
    {
        return string.Format("#{0:00}", ID);
    }
}

public class RoomInfo
{
    protected readonly Hashtable properties = new Hashtable();
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();

    public string name { get; internal set; }
    public int playerCount { get { return players.Count; } }
    public bool open { get; set; }
    public bool visible { get; set; }
    public Hashtable customProperties { get { return properties; } }
}

public class Room : RoomInfo
{
    internal int masterClientId;

    public int maxPlayers { get; set; }

    internal Room(string roomName, RoomOptions options)
    {
        name = roomName;
        open = options.isOpen;
        visible = options.isVisible;
        maxPlayers = options.maxPlayers;
        if (options.customRoomProperties != null) PhotonNetwork.Merge(properties, options.customRoomProperties, null);
    }

    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        if (propertiesToSet == null || !PhotonNetwork.Merge(properties, propertiesToSet, expectedValues)) return;
        PhotonNetwork.Deliver("OnPhotonCustomRoomPropertiesChanged", new object[] { propertiesToSet });
    }
}

public class RoomOptions
{
    public bool isOpen = true;
    public bool isVisible = true;
    public byte maxPlayers;
    public Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby;
}

public class TypedLobby
{
    public string Name;
    public LobbyType Type;

    public static readonly TypedLobby Default = new TypedLobby();

    public TypedLobby()
    {
        Name = "";
        Type = LobbyType.Default;
    }

    public TypedLobby(string name, LobbyType type)
    {
        Name = name;
        Type = type;
    }
}

public class TypedLobbyInfo : TypedLobby
{
    public int PlayerCount;
    public int RoomCount;
}

public enum DisconnectCause
{
    ExceptionOnConnect = 1023,
    DisconnectByServerTimeout = 1041,
    DisconnectByServer = 1043,
    InternalReceiveException = 1039,
    MaxCcuReached = 32757
}

public class ErrorCode
{
    public const int InternalServerError = -1;
    public const int ServerFull = 32762;
    public const int UserBlocked = 32761;
    public const int NoRandomMatchFound = 32760;
    public const int GameDoesNotExist = 32758;
    public const int MaxCcuReached = 32757;
    public const int GameFull = 32765;
    public const int GameClosed = 32764;
    public const int GameIdAlreadyExists = 32766;
}

/// <summary>
/// Has only six states, in an order unlike PUN's longer PeerState, so their integer values don't
/// match PUN's.
/// </summary>
public enum PeerState
{
    PeerCreated,
    ConnectingToMasterserver,
    ConnectedToMaster,
    JoinedLobby,
    Joined,
    Disconnecting
}

public class ServerSettings : ScriptableObject
{
    public enum HostingOption { NotSet, PhotonCloud, SelfHosted }

    public HostingOption HostType = HostingOption.NotSet;
    public string ServerAddress = "";
    public int ServerPort = 5055;
    public string AppID = "";

    public void UseCloud(string cloudAppid)
    {
        HostType = HostingOption.PhotonCloud;
        AppID = cloudAppid;
    }

    public void UseMyServer(string serverAddress, int serverPort, string application)
    {
        HostType = HostingOption.SelfHosted;
        ServerAddress = serverAddress;
        ServerPort = serverPort;
        AppID = application;
    }
}
