// Stand-in for PUN classic's PhotonView, RPC targets, message info, stream and the global
// Extensions class. View ids are registered here; RPCs run through PhotonNetwork.RPC.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
    static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
    int id;

    internal int ownerId;

    public int viewID
    {
        get { return id; }
        set
        {
            PhotonView registered;
            if (id != 0 && views.TryGetValue(id, out registered) && registered == this) views.Remove(id);
            id = value;
            ownerId = value / 1000;
            if (value != 0) views[value] = this;
        }
    }

    public bool isSceneView { get { return id / 1000 == 0; } }

    // The local player owns its views, and as master client also those whose owner is not here.
    public bool isMine { get { return ownerId == PhotonNetwork.player.ID || PhotonNetwork.isMasterClient; } }

    public static PhotonView Find(int viewID)
    {
        PhotonView view;
        return views.TryGetValue(viewID, out view) && view != null ? view : null;
    }

    /// <summary>
    /// Takes ownership at once, sending no request and raising no OnOwnershipRequest. PUN asks the
    /// current owner and changes the owner only as the view's ownership option allows.
    /// </summary>
    public void RequestOwnership()
    {
        ownerId = PhotonNetwork.player.ID;
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonNetwork.RPC(this, methodName, target, parameters);
    }

    void OnDestroy()
    {
        viewID = 0;
    }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPCAttribute : Attribute
{
}

public enum PhotonTargets
{
    All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer
}

public struct PhotonMessageInfo
{
    readonly PhotonPlayer senderPlayer;
    readonly double time;
    readonly PhotonView view;

    public PhotonMessageInfo(PhotonPlayer player, double timestamp, PhotonView view)
    {
        senderPlayer = player;
        time = timestamp;
        this.view = view;
    }

    public PhotonPlayer sender { get { return senderPlayer; } }
    public double timestamp { get { return time; } }
    public PhotonView photonView { get { return view; } }
}

public class PhotonStream
{
    readonly bool write;
    readonly Queue<object> data;

    public PhotonStream(bool write, object[] incomingData)
    {
        this.write = write;
        data = new Queue<object>(incomingData ?? new object[0]);
    }

    public bool isWriting { get { return write; } }

    public void SendNext(object obj)
    {
        // Throws when used in the wrong direction, whereas PUN only logs an error and returns,
        // with null from ReceiveNext.
        if (!write) throw new InvalidOperationException("Error: you cannot write/send to a stream that is being read.");
        data.Enqueue(obj);
    }

    public object ReceiveNext()
    {
        if (write) throw new InvalidOperationException("Error: you cannot read this stream that you are writing!");
        return data.Dequeue();
    }
}

public static class Extensions
{
    public static bool AlmostEquals(this Vector2 target, Vector2 second, float sqrMagnitudePrecision)
    {
        return (target - second).sqrMagnitude < sqrMagnitudePrecision;
    }

    public static bool Contains(this int[] target, int nr)
    {
        return target != null && Array.IndexOf(target, nr) >= 0;
    }

    public static PhotonView GetPhotonView(this GameObject go)
    {
        return go.GetComponent<PhotonView>();
    }
}
