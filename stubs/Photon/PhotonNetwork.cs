// Stand-in for PUN classic's PhotonNetwork (1.6x era). No game network server is rebuilt: the local
// player is alone on this machine. Offline mode answers at once, as PUN does; otherwise connect,
// lobby and room operations succeed locally and their callbacks arrive on a later frame through
// PhotonHandler, held back while isMessageQueueRunning is false. A room exists only while the local
// player is in it (as master client), so creating a room succeeds and joining a named or random
// room finds none. Callbacks go by name to every MonoBehaviour in the scene, as SendMessage would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using UnityEngine;

/// <summary>
/// Adds nothing to PhotonPeer and never connects, whereas PUN's NetworkingPeer holds the client's
/// operations, state and callbacks.
/// </summary>
public class NetworkingPeer : PhotonPeer
{
}

public class PhotonHandler : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Runs only the answers PhotonNetwork queued locally, whereas PUN's handler also dispatches
    /// server traffic and sends outgoing commands each frame.
    /// </summary>
    void Update()
    {
        PhotonNetwork.DispatchIncoming();
    }
}

public static class PhotonNetwork
{
    static readonly Queue<Action> incoming = new Queue<Action>();
    static readonly List<GameObject> instantiated = new List<GameObject>();
    static readonly PhotonPlayer localPlayer = new PhotonPlayer(-1);
    static readonly NetworkingPeer peer = new NetworkingPeer();
    static ServerSettings serverSettings;
    static PhotonHandler handler;
    static PeerState state = PeerState.PeerCreated;
    static bool offline;
    static Room currentRoom;
    static int lastSceneViewId, lastViewId;

    public static bool isMessageQueueRunning = true;
    public static bool autoCleanUpPlayerObjects = true;
    public static int sendRate = 20;
    public static int sendRateOnSerialize = 10;
    public static float precisionForVectorSynchronization = 0.000099f;

    public static TypedLobby lobby { get; private set; } = TypedLobby.Default;
    public static NetworkingPeer networkingPeer { get { return peer; } }
    public static ServerSettings PhotonServerSettings { get { return serverSettings ?? (serverSettings = new ServerSettings()); } }
    public static PeerState connectionStateDetailed { get { return state; } }
    public static bool connected { get { return offline || state == PeerState.ConnectedToMaster || state == PeerState.JoinedLobby || state == PeerState.Joined; } }
    public static bool insideLobby { get { return state == PeerState.JoinedLobby; } }
    public static bool inRoom { get { return currentRoom != null; } }
    public static Room room { get { return currentRoom; } }
    public static PhotonPlayer player { get { return localPlayer; } }
    public static PhotonPlayer[] playerList { get { return currentRoom == null ? new PhotonPlayer[0] : currentRoom.players.ToArray(); } }
    public static bool isMasterClient { get { return offline || (currentRoom != null && currentRoom.masterClientId == localPlayer.ID); } }
    public static double time { get { return offline ? Time.time : (uint)peer.ServerTimeInMilliSeconds / 1000.0; } }
    public static int ResentReliableCommands { get { return peer.ResentReliableCommands; } }
    /// <summary>
    /// Returns a new empty list on each read, whereas PUN fills it from the lobby statistics the
    /// server sends.
    /// </summary>
    public static List<TypedLobbyInfo> LobbyStatistics { get { return new List<TypedLobbyInfo>(); } }

    public static bool offlineMode
    {
        get { return offline; }
        set
        {
            if (value == offline) return;
            if (value && connected)
            {
                UnityEngine.Debug.LogError("Can't start OFFLINE mode while connected!");
                return;
            }
            incoming.Clear();
            if (currentRoom != null) LeftRoomCleanup();
            offline = value;
            localPlayer.ID = value ? 1 : -1;
            state = value ? PeerState.ConnectedToMaster : PeerState.PeerCreated;
            SendMonoMessage(value ? "OnConnectedToMaster" : "OnDisconnectedFromPhoton");
        }
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (offline || state != PeerState.PeerCreated)
        {
            UnityEngine.Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while disconnected. Current state: " + state);
            return false;
        }
        state = PeerState.ConnectingToMasterserver;
        Respond(() => { state = PeerState.ConnectedToMaster; SendMonoMessage("OnConnectedToPhoton"); SendMonoMessage("OnConnectedToMaster"); });
        return true;
    }

    public static void Disconnect()
    {
        var wasOffline = offline;
        offline = false;
        incoming.Clear();
        state = PeerState.Disconnecting;
        Action done = () =>
        {
            if (currentRoom != null) LeftRoomCleanup();
            localPlayer.ID = -1;
            state = PeerState.PeerCreated;
            SendMonoMessage("OnDisconnectedFromPhoton");
        };
        if (wasOffline) done(); else Respond(done);
    }

    public static bool JoinLobby()
    {
        return JoinLobby(null);
    }

    public static bool JoinLobby(TypedLobby typedLobby)
    {
        if (offline || state != PeerState.ConnectedToMaster)
        {
            UnityEngine.Debug.LogError("JoinLobby() failed: a lobby is joined online, on the master server, outside a room. Current state: " + state);
            return false;
        }
        lobby = typedLobby ?? TypedLobby.Default;
        Respond(() => { state = PeerState.JoinedLobby; SendMonoMessage("OnJoinedLobby"); SendMonoMessage("OnReceivedRoomListUpdate"); });
        return true;
    }

    public static bool LeaveLobby()
    {
        if (state != PeerState.JoinedLobby) return false;
        Respond(() => { state = PeerState.ConnectedToMaster; SendMonoMessage("OnLeftLobby"); });
        return true;
    }

    // Rooms are listed only to clients in a lobby, and no room outlives the local player's stay.
    public static RoomInfo[] GetRoomList()
    {
        return new RoomInfo[0];
    }

    /// <summary>
    /// typedLobby is ignored, as it is in JoinOrCreateRoom, whereas PUN creates the room in that
    /// lobby.
    /// </summary>
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return RequestRoom("CreateRoom", roomName, roomOptions, null, 0, null);
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return RequestRoom("JoinOrCreateRoom", roomName, roomOptions, null, 0, null);
    }

    public static bool JoinRoom(string roomName)
    {
        return RequestRoom("JoinRoom", roomName, null, "OnPhotonJoinRoomFailed", ErrorCode.GameDoesNotExist, "Game does not exist");
    }

    /// <summary>
    /// All the filter arguments are ignored. Online this reports no match, and offline it enters a
    /// room named "offline room".
    /// </summary>
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType, TypedLobby typedLobby, string sqlLobbyFilter, string[] expectedUsers = null)
    {
        return RequestRoom("JoinRandomRoom", "offline room", null, "OnPhotonRandomJoinFailed", ErrorCode.NoRandomMatchFound, "No match found");
    }

    // Offline, every room request enters a new room, as PUN's offline mode does.
    static bool RequestRoom(string operation, string roomName, RoomOptions options, string failCallback, int failCode, string failMessage)
    {
        if (currentRoom != null || (!offline && state != PeerState.ConnectedToMaster && state != PeerState.JoinedLobby))
        {
            UnityEngine.Debug.LogError(operation + "() failed: the client is in a room or not ready on the master server. Current state: " + state);
            return false;
        }
        if (offline || failCallback == null)
        {
            Respond(() => EnterRoom(roomName, options ?? new RoomOptions()));
        }
        else
        {
            Respond(() => SendMonoMessage(failCallback, (object)new object[] { (short)failCode, failMessage }));
        }
        return true;
    }

    static void EnterRoom(string roomName, RoomOptions options)
    {
        currentRoom = new Room(string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName, options);
        localPlayer.ID = 1;
        currentRoom.players.Add(localPlayer);
        currentRoom.masterClientId = localPlayer.ID;
        state = PeerState.Joined;
        SendMonoMessage("OnCreatedRoom");
        SendMonoMessage("OnJoinedRoom");
    }

    public static bool LeaveRoom()
    {
        if (currentRoom == null)
        {
            UnityEngine.Debug.LogWarning("PhotonNetwork.LeaveRoom() called while not in a room.");
            return false;
        }
        Respond(() =>
        {
            LeftRoomCleanup();
            state = PeerState.ConnectedToMaster;
            SendMonoMessage("OnLeftRoom");
            if (!offline) SendMonoMessage("OnConnectedToMaster");
        });
        return true;
    }

    static void LeftRoomCleanup()
    {
        if (autoCleanUpPlayerObjects) DestroyInstantiated();
        currentRoom = null;
        localPlayer.ID = offline ? 1 : -1;
    }

    public static bool SetMasterClient(PhotonPlayer masterClientPlayer)
    {
        if (currentRoom == null || !isMasterClient || !currentRoom.players.Contains(masterClientPlayer)) return false;
        if (currentRoom.masterClientId != masterClientPlayer.ID)
        {
            currentRoom.masterClientId = masterClientPlayer.ID;
            Deliver("OnMasterClientSwitched", masterClientPlayer);
        }
        return true;
    }

    // The local player is alone in its room: there is no other connection to close.
    public static bool CloseConnection(PhotonPlayer kickPlayer)
    {
        UnityEngine.Debug.LogError("CloseConnection: " + kickPlayer + " is not another player in this room.");
        return false;
    }

    /// <summary>
    /// Loads the level asynchronously, so it is not yet in place when the call returns, whereas
    /// PUN's LoadLevel loads it at once.
    /// </summary>
    public static void LoadLevel(string levelName)
    {
        Application.LoadLevelAsync(levelName);
    }

    /// <summary>
    /// Counts up from the local ID times 1000, so player 1 gets 1001, 1002 and so on, and online
    /// outside a room (ID -1) it gives -999, -998. Unlike PUN's allocator, it doesn't check for ids
    /// in use or the 999-per-player limit.
    /// </summary>
    public static int AllocateViewID()
    {
        return localPlayer.ID * 1000 + ++lastViewId;
    }

    /// <summary>
    /// group and data are not used, so no instantiation data reaches the views, and the object is
    /// neither sent nor cached for other players as PUN does.
    /// </summary>
    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        if (currentRoom == null || !isMasterClient)
        {
            UnityEngine.Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Only the master client in a room can do this.");
            return null;
        }
        var prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
        if (prefab == null || prefab.GetComponent<PhotonView>() == null)
        {
            UnityEngine.Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". It must be in a Resources folder and have a PhotonView.");
            return null;
        }
        var go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
        foreach (var view in go.GetComponentsInChildren<PhotonView>(true))
        {
            // Scene view ids count up from 1 across the session, with no check for ids already
            // registered.
            view.viewID = ++lastSceneViewId;
        }
        instantiated.Add(go);
        var info = new PhotonMessageInfo(localPlayer, time, go.GetComponent<PhotonView>());
        foreach (var mb in go.GetComponents<UnityEngine.MonoBehaviour>())
        {
            Invoke(mb, "OnPhotonInstantiate", new object[] { info }, false, null);
        }
        return go;
    }

    public static void DestroyAll()
    {
        if (!isMasterClient)
        {
            UnityEngine.Debug.LogError("Couldn't call DestroyAll() as only the master client is allowed to call this.");
            return;
        }
        DestroyInstantiated();
    }

    static void DestroyInstantiated()
    {
        foreach (var go in instantiated)
        {
            if (go != null) UnityEngine.Object.Destroy(go);
        }
        instantiated.Clear();
    }

    // Sent RPCs run here at once; the other targets of a room are players this machine doesn't have.
    internal static void RPC(PhotonView view, string methodName, PhotonTargets target, object[] parameters)
    {
        if (currentRoom == null)
        {
            UnityEngine.Debug.LogWarning("RPC \"" + methodName + "\" dropped: RPCs can only be sent in a room.");
            return;
        }
        // Buffered targets are not stored, and ViaServer targets run at once like All. PUN keeps
        // buffered calls for later joiners and returns ViaServer calls from the server.
        if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered || (target == PhotonTargets.MasterClient && !isMasterClient)) return;
        var info = new PhotonMessageInfo(localPlayer, time, view);
        var found = false;
        foreach (var mb in view.GetComponents<UnityEngine.MonoBehaviour>())
        {
            found |= mb != null && Invoke(mb, methodName, parameters ?? new object[0], true, info);
        }
        if (!found)
        {
            UnityEngine.Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + methodName + "\" marked with the [PunRPC] property that takes these arguments.");
        }
    }

    internal static bool Merge(Hashtable target, Hashtable changes, Hashtable expectedValues)
    {
        if (expectedValues != null)
        {
            foreach (var pair in expectedValues)
            {
                if (!Equals(target[pair.Key], pair.Value)) return false;
            }
        }
        foreach (var pair in changes)
        {
            if (pair.Value == null) target.Remove(pair.Key); else target[pair.Key] = pair.Value;
        }
        return true;
    }

    internal static void Deliver(string methodName, params object[] args)
    {
        Respond(() => SendMonoMessage(methodName, args));
    }

    static void Respond(Action action)
    {
        if (offline)
        {
            action();
            return;
        }
        incoming.Enqueue(action);
        if (handler == null)
        {
            var go = new GameObject("PhotonMono");
            UnityEngine.Object.DontDestroyOnLoad(go);
            handler = go.AddComponent<PhotonHandler>();
        }
    }

    // Runs what had arrived before this frame; answers to calls made meanwhile wait for the next one.
    internal static void DispatchIncoming()
    {
        for (int n = incoming.Count; n > 0 && isMessageQueueRunning && incoming.Count > 0; n--)
        {
            incoming.Dequeue()();
        }
    }

    static void SendMonoMessage(string methodName, params object[] args)
    {
        foreach (var mb in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
        {
            if (mb != null) Invoke(mb, methodName, args, false, null);
        }
    }

    // Calls the first method of that name whose parameters take the arguments (a trailing
    // PhotonMessageInfo and optional parameters may be left out); a returned IEnumerator runs as a
    // coroutine. An exception in the method is logged, as Unity does for messages.
    static bool Invoke(UnityEngine.MonoBehaviour mb, string methodName, object[] args, bool rpcOnly, object info)
    {
        for (var t = mb.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
        {
            foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name != methodName || (rpcOnly && !m.IsDefined(typeof(PunRPCAttribute), true))) continue;
                var call = Fit(m.GetParameters(), args, info);
                if (call == null) continue;
                try
                {
                    var result = m.Invoke(mb, call) as IEnumerator;
                    if (result != null) mb.StartCoroutine(result);
                }
                catch (TargetInvocationException e)
                {
                    UnityEngine.Debug.LogException(e.InnerException);
                }
                return true;
            }
        }
        return false;
    }

    static object[] Fit(ParameterInfo[] ps, object[] args, object info)
    {
        var call = new object[ps.Length];
        int used = 0;
        for (int i = 0; i < ps.Length; i++)
        {
            var type = ps[i].ParameterType;
            if (used < args.Length)
            {
                var a = args[used++];
                if (a == null ? type.IsValueType && Nullable.GetUnderlyingType(type) == null : !type.IsInstanceOfType(a)) return null;
                call[i] = a;
            }
            else if (info != null && i == ps.Length - 1 && type == typeof(PhotonMessageInfo)) call[i] = info;
            else if (ps[i].HasDefaultValue) call[i] = ps[i].DefaultValue;
            else return null;
        }
        return used == args.Length ? call : null;
    }
}
