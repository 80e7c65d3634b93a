/*
 * Photon connection helper for private matches. Awake adds a PhotonCallbacks component and wires
 * the connected-to-master callback, which joins the default lobby. JoinRoom and LeaveRoom store
 * the caller's action in the matching callback slot before calling Photon, so each new call
 * replaces the previous action. Rooms are created open, visible and capped at MAX_PLAYERS. The
 * static scene transition has the master destroy networked objects, pauses message handling, then
 * switches page.
 */
using System;
using Ralvizo;
using ValbeTec;
using SQLite4Unity3d;
using UnityEngine;
using Lorroren.Common;

namespace Ralvizo {
	public class PrivateMatchLogic: BasePhotonManager<PrivateMatchLogic> {

		private PhotonCallbacks photonCallbacks;
		public PhotonCallbacks PhotonCallbacks {
			get { return photonCallbacks; }
		}
        
		protected override void Awake()
		{
			photonCallbacks = gameObject.AddComponent<PhotonCallbacks>();
			RegistCallback();
		}

		private void RegistCallback()
		{
			photonCallbacks.Clear();
			photonCallbacks.onConnectedToMaster = CbOnConnectedToMaster;
		}

		private void CbOnConnectedToMaster()
		{
			ValbeTec.StaticUnityLoggerT<Debug>.Log("CbOnConnectedToMaster");
			PhotonNetwork.JoinLobby(getLobby());
		}


		// methods.

		protected override TypedLobby getLobby()
		{
			return TypedLobby.Default;
		}

		protected override RoomOptions getRoomOptions()
		{
			var roomOptions = new RoomOptions();
			roomOptions.isOpen = true;
			roomOptions.isVisible = true;
			// This is cast to byte, so the player limit must fit in 0 to 255.
			roomOptions.maxPlayers = (byte)BattleCommonConst.MAX_PLAYERS;
			return roomOptions;
		}

		public void JoinRoom(string roomName, Action callback)
		{
			// The callback is set before the join call so it is already in place when Photon
			// reports the join.
			photonCallbacks.onJoinedRoom = callback;
			PhotonNetwork.JoinOrCreateRoom (roomName, getRoomOptions (), getLobby());
		}

		public void LeaveRoom(Action callback)
		{
			photonCallbacks.onLeftRoom = callback;
			PhotonNetwork.LeaveRoom ();
		}

		public static void TransitionBattleSceneAsNewGame (string sceneName)
		{
			if (PhotonNetwork.isMasterClient) {
				// Photon lets only the master client destroy all networked objects in the room.
				PhotonNetwork.DestroyAll ();
            }
			// Messages arriving during the page switch are held instead of dispatched;
			// PreBattleUnitSelectController.Show turns handling back on.
			PhotonNetwork.isMessageQueueRunning = false;
            Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage (sceneName, BattleMain.TOP_PAGE, null, LoadingWindow.LoadEffectType.FullScreenLoading);
		}

	}
}
