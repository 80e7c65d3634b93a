/*
 * Exposes each Photon callback that this PunBehaviour overrides as a public delegate field, so
 * code that is not itself a behaviour can react to connection, lobby, room, player and property
 * events. Every override checks its own field for null and, if it is set, invokes it with the
 * callback's arguments unchanged; with no handler, the event is simply dropped. The fields are
 * plain public delegates, so assigning with = replaces any earlier handler, while += adds another.
 * Clear resets all of them at once, letting an owner detach every handler in one step.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// MonoBehaviourで継承しないクラスでフックするためのクラス。
    /// </summary>
    public sealed class PhotonCallbacks : Photon.PunBehaviour
    {
        /// <summary>
        /// サーバに接続完了した際に呼ばれるcallback
        /// </summary>
        public Action onConnectedToPhoton;

        /// <summary>
        /// ルームからクライアント1名が退室した際に呼ばれるcallback
        /// </summary>
        public Action onLeftRoom;

        /// <summary>
        /// クライアントのマスタークライアントが変更された場合に呼ばれるcallback
        /// </summary>
        public Action<PhotonPlayer> onMasterClientSwitched;

        /// <summary>
        /// ルーム作成に失敗した際に呼ばれるcallback
        /// </summary>
        public Action<object[]> onPhotonCreateRoomFailed;

        /// <summary>
        /// ルームの参加に失敗した際に呼ばれるcallback
        /// </summary>
        public Action<object[]> onPhotonJoinRoomFailed;

        /// <summary>
        /// ルーム作成完了した際に呼ばれるcallback
        /// </summary>
        public Action onCreatedRoom;

        /// <summary>
        /// ロビー参加完了した際に呼ばれるcallback
        /// </summary>
        public Action onJoinedLobby;

        /// <summary>
        /// ロビー退出完了した際に呼ばれるcallback
        /// </summary>
        public Action onLeftLobby;

        /// <summary>
        /// サーバに接続失敗した際に呼ばれるcallback
        /// </summary>
        public Action<DisconnectCause> onFailedToConnectToPhoton;

        /// <summary>
        /// サーバから切断した際に呼ばれるcallback
        /// </summary>
        public Action onDisconnectedFromPhoton;

        /// <summary>
        /// サーバへの接続が失敗した際に呼ばれるcallback
        /// </summary>
        public Action<DisconnectCause> onConnectionFail;

        /// <summary>
        /// サーバのPhoton.PhotonNetwork.Instantiate()の呼び出しが受信した際に呼ばれるcallback
        /// </summary>
        public Action<PhotonMessageInfo> onPhotonInstantiate;

        /// <summary>
        /// ルームリスト更新時に呼ばれるcallback
        /// </summary>
        public Action onReceivedRoomListUpdate;

        /// <summary>
        /// ルーム参加完了時に呼ばれるcallback
        /// </summary>
        public Action onJoinedRoom;

        /// <summary>
        /// サーバから他のプレイヤーの Master Client への参加が認識された場合に呼ばれる
        /// </summary>
        public Action<PhotonPlayer> onPhotonPlayerConnected;

        /// <summary>
        /// サーバから他のプレイヤーの Master Client から切断したことが認識された場合に呼ばれる
        /// </summary>
        public Action<PhotonPlayer> onPhotonPlayerDisconnected;

        /// <summary>
        /// ランダムルーム入室に失敗した場合に呼ばれる
        /// </summary>
        public Action<object[]> onPhotonRandomJoinFailed;

        /// <summary>
        /// このクライアントがサーバに接続された際に呼ばれる
        /// </summary>
        public Action onConnectedToMaster;

        /// <summary>
        /// (あんまりわからないです)
        /// </summary>
        public Action onPhotonMaxCccuReached;

        /// <summary>
        /// ルームのcustom roomPropertiesが指定のサーバで変更した場合に呼ばれる
        /// </summary>
        public Action<ExitGames.Client.Photon.Hashtable> onPhotonCustomRoomPropertiesChanged;

        /// <summary>
        /// プレイヤーのcustom playerPropertiesが指定のサーバで変更した場合に呼ばれる
        /// </summary>
        public Action<object[]> onPhotonPlayerPropertiesChanged;

        /// <summary>
        /// フレンドリストが更新された際に呼ばれる。
        /// </summary>
        public Action onUpdatedFriendList;

        /// <summary>
        /// 認証に失敗した際に呼ばれる。フレンドマッチングに失敗した時に呼ばれるのではない。
        /// </summary>
        public Action<string> onCustomAuthenticationFailed;

        /// <summary>
        /// Web-Service RPC のレスポンスの値を受け取った際に呼ばれる。
        /// </summary>
        public Action<ExitGames.Client.Photon.OperationResponse> onWebRpcResponse;

        /// <summary>
        ///  (あんまりわからないです)
        /// </summary>
        public Action<object[]> onOwnershipRequest;

        /// <summary>
        /// ロビー情報なるものが更新された場合に呼ばれる。
        /// </summary>
        public Action onLobbyStatisticsUpdate;

        /// <summary>
        /// callback購読を解除するメソッド
        /// </summary>
        public void Clear()
        {
            // Nulls every one of the 26 delegate fields, so afterwards each override below returns
            // without doing anything. Any delegate field added to the class must also be added
            // here, or its handler survives Clear and keeps receiving callbacks.
            onConnectedToPhoton = null;
            onLeftRoom = null;
            onMasterClientSwitched = null;
            onPhotonCreateRoomFailed = null;
            onPhotonJoinRoomFailed = null;
            onCreatedRoom = null;
            onJoinedLobby = null;
            onLeftLobby = null;
            onFailedToConnectToPhoton = null;
            onDisconnectedFromPhoton = null;
            onConnectionFail = null;
            onPhotonInstantiate = null;
            onReceivedRoomListUpdate = null;
            onJoinedRoom = null;
            onPhotonPlayerConnected = null;
            onPhotonPlayerDisconnected = null;
            onPhotonRandomJoinFailed = null;
            onConnectedToMaster = null;
            onPhotonMaxCccuReached = null;
            onPhotonCustomRoomPropertiesChanged = null;
            onPhotonPlayerPropertiesChanged = null;
            onUpdatedFriendList = null;
            onCustomAuthenticationFailed = null;
            onWebRpcResponse = null;
            onOwnershipRequest = null;
            onLobbyStatisticsUpdate = null;
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnConnectedToPhoton()
        {
            // The null check is needed because invoking an unset delegate throws
            // NullReferenceException; every override below uses the same guard.
            if (onConnectedToPhoton != null)
            {
                // If several handlers were combined with +=, they run in the order they were
                // added, and an exception from one stops the rest and propagates out of this
                // callback.
                onConnectedToPhoton();
            }
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnLeftRoom()
        {
            if (onLeftRoom != null)
            {
                // Carries no data; any room or player state a handler needs must be read
                // elsewhere.
                onLeftRoom();
            }
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnMasterClientSwitched(PhotonPlayer newMasterClient)
        {
            if (onMasterClientSwitched != null)
            {
                // Passes on the PhotonPlayer that arrives as the new master client, without
                // checking it.
                onMasterClientSwitched(newMasterClient);
            }
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnPhotonCreateRoomFailed(object[] codeAndMsg)
        {
            if (onPhotonCreateRoomFailed != null)
            {
                // The object array is forwarded as received; nothing here reads it or checks its
                // length, so handlers must index it themselves.
                onPhotonCreateRoomFailed(codeAndMsg);
            }
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
        {
            if (onPhotonJoinRoomFailed != null)
            {
                // Uses the same object-array shape and forwarding as the create-room failure
                // above, but through its own delegate field.
                onPhotonJoinRoomFailed(codeAndMsg);
            }
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnCreatedRoom()
        {
            if (onCreatedRoom != null)
            {
                // Fires through onCreatedRoom only; onJoinedRoom is a separate field and is not
                // invoked from here.
                onCreatedRoom();
            }
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnJoinedLobby()
        {
            if (onJoinedLobby != null)
            {
                // Lobby join and leave each have their own field, so a handler for one does not
                // run for the other.
                onJoinedLobby();
            }
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnLeftLobby()
        {
            if (onLeftLobby != null)
            {
                onLeftLobby();
            }
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnFailedToConnectToPhoton(DisconnectCause cause)
        {
            if (onFailedToConnectToPhoton != null)
            {
                // The DisconnectCause is forwarded unchanged; this delegate is separate from
                // onConnectionFail, so a handler attached to one does not see the other's causes.
                onFailedToConnectToPhoton(cause);
            }
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnDisconnectedFromPhoton()
        {
            if (onDisconnectedFromPhoton != null)
            {
                // No cause is passed here, unlike the two DisconnectCause callbacks.
                onDisconnectedFromPhoton();
            }
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnConnectionFail(DisconnectCause cause)
        {
            if (onConnectionFail != null)
            {
                onConnectionFail(cause);
            }
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnPhotonInstantiate(PhotonMessageInfo info)
        {
            if (onPhotonInstantiate != null)
            {
                // Forwards the PhotonMessageInfo exactly as received.
                onPhotonInstantiate(info);
            }
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnReceivedRoomListUpdate()
        {
            if (onReceivedRoomListUpdate != null)
            {
                // No room list is passed; handlers get only the signal that an update arrived.
                onReceivedRoomListUpdate();
            }
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnJoinedRoom()
        {
            if (onJoinedRoom != null)
            {
                // Same guard-then-invoke shape as every other override; the room itself is not
                // passed.
                onJoinedRoom();
            }
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
        {
            if (onPhotonPlayerConnected != null)
            {
                // The PhotonPlayer for the arriving client is forwarded as given.
                onPhotonPlayerConnected(newPlayer);
            }
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
        {
            if (onPhotonPlayerDisconnected != null)
            {
                // Receives the departing PhotonPlayer and passes it on without looking at it.
                onPhotonPlayerDisconnected(otherPlayer);
            }
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
        {
            if (onPhotonRandomJoinFailed != null)
            {
                // A third callback using the object-array form, forwarded without being read, like
                // the create and join failures.
                onPhotonRandomJoinFailed(codeAndMsg);
            }
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnConnectedToMaster()
        {
            if (onConnectedToMaster != null)
            {
                // Separate from onConnectedToPhoton, which has its own override near the top;
                // subscribing to one does not hook the other.
                onConnectedToMaster();
            }
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnPhotonMaxCccuReached()
        {
            if (onPhotonMaxCccuReached != null)
            {
                // Like the other no-argument callbacks, it only signals; nothing is passed to the
                // handler.
                onPhotonMaxCccuReached();
            }
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable propertiesThatChanged)
        {
            if (onPhotonCustomRoomPropertiesChanged != null)
            {
                // The same Hashtable instance is passed on, not a copy, so a handler that changes
                // it changes the object this callback received.
                onPhotonCustomRoomPropertiesChanged(propertiesThatChanged);
            }
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
        {
            if (onPhotonPlayerPropertiesChanged != null)
            {
                // The array is handed on whole; this class does not split it into player and
                // properties.
                onPhotonPlayerPropertiesChanged(playerAndUpdatedProps);
            }
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnUpdatedFriendList()
        {
            if (onUpdatedFriendList != null)
            {
                // No friend data is passed with the signal.
                onUpdatedFriendList();
            }
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnCustomAuthenticationFailed(string debugMessage)
        {
            if (onCustomAuthenticationFailed != null)
            {
                // The string argument is forwarded to the handler as received.
                onCustomAuthenticationFailed(debugMessage);
            }
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnWebRpcResponse(ExitGames.Client.Photon.OperationResponse response)
        {
            if (onWebRpcResponse != null)
            {
                // The OperationResponse object is passed on unchanged, with no check of its
                // contents here.
                onWebRpcResponse(response);
            }
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnOwnershipRequest(object[] viewAndPlayer)
        {
            if (onOwnershipRequest != null)
            {
                // The array is forwarded whole, like the other object-array callbacks.
                onOwnershipRequest(viewAndPlayer);
            }
        }

        /// <summary>
        /// (sealed)
        /// </summary>
        public sealed override void OnLobbyStatisticsUpdate()
        {
            if (onLobbyStatisticsUpdate != null)
            {
                // The last of the guarded forwards; Clear resets this field along with the others.
                onLobbyStatisticsUpdate();
            }
        }
    }
}
