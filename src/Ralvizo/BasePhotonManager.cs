/*
 * Wraps PhotonNetwork calls for a battle. It picks the server on Awake, connects online or
 * offline, leaves the lobby or room, reads the room and player lists, and decides when a room may
 * start. T is the concrete singleton type, and subclasses can override getLobby and
 * getRoomOptions. Most methods first check connection, lobby, room or master-client state, so they
 * do nothing when the call would not apply. ConnectOfflineMode and the two WaitUntilLastOne
 * coroutines need to run through StartCoroutine on this component.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Ralvizo;
using Lorroren.Http;

namespace Ralvizo
{
	/// <summary>
	/// PhotonServer通信の管理クラス
	/// バトル毎に生成される
	/// </summary>
	public abstract class BasePhotonManager<T> : RalvizoSingletonMonoBehaviour<T>
		where T : UnityEngine.MonoBehaviour
	{
		protected BasePhotonManager()
		{
		}

		/// <summary>
		/// Does not call base.Awake. It sets the server here so that any later Connect reads the
		/// chosen settings through ConnectUsingSettings.
		/// </summary>
		protected override void Awake()
		{
			setPhotonServerSettings();
		}

		/// <summary>
		/// PhotonServerの接続先を決定する
		/// </summary>
		private void setPhotonServerSettings()
		{
			// Debug menu settings win when enabled; otherwise the build constant
			// USE_MY_PHOTON_SERVER chooses between a self-hosted server and the cloud.
			if (!DebugPhotonServerController.IsEnabled) {
				setBasicPhotonServerSettings(BattleCommonConst.USE_MY_PHOTON_SERVER);
			} else {
				setDebugPhotonServerSettings(DebugPhotonServerController.Type, DebugPhotonServerController.ServerAddress);
			}
		}

		/// <summary>
		/// プロダクト出荷版 PhotonServerの接続先
		/// </summary>
		/// <param name="userMyServer"></param>
		private void setBasicPhotonServerSettings(bool userMyServer)
		{
			string serverAddress = "photon-master.example";
			// The port is read from the existing Photon settings; only the address and app id are
			// replaced.
			int serverPort = PhotonNetwork.PhotonServerSettings.ServerPort;
			string appId = "PHOTON_APP_ID";

			UnityEngine.Debug.LogFormat("基本 PhotonServer接続先設定: {0} {1}", serverAddress, appId);

			if (userMyServer) {
				PhotonNetwork.PhotonServerSettings.UseMyServer(serverAddress, serverPort, appId);
			} else {
				PhotonNetwork.PhotonServerSettings.UseCloud(appId);
			}
		}

		/// <summary>
		/// デバッグメニュー用 PhotonServerの接続先
		/// </summary>
		/// <param name="type"></param>
		/// <param name="serverAddress"></param>
		private void setDebugPhotonServerSettings(DebugPhotonServerButtonView.PhotonServerType type, string serverAddress)
		{
			int serverPort = PhotonNetwork.PhotonServerSettings.ServerPort;
			string appId = "PHOTON_APP_ID";

			UnityEngine.Debug.LogFormat("デバッグ用 PhotonServer接続先設定: {0} {1}", serverAddress, appId);

			// Any type other than MyServer falls to the cloud branch, so the serverAddress
			// argument is then ignored.
			switch(type) {
			case DebugPhotonServerButtonView.PhotonServerType.MyServer:
				PhotonNetwork.PhotonServerSettings.UseMyServer(serverAddress, serverPort, appId);
				break;
			default:
				PhotonNetwork.PhotonServerSettings.UseCloud(appId);
				break;
			}
		}


		public string GetLobbyNamePrefix()
		{
			return (GlobalDefine.IsReviewMode) ? "Review" : "Prod";
		}

		/// <summary>
		/// Photonサーバー接続(非同期)
		/// </summary>
		public void Connect()
		{
			if (!PhotonNetwork.connected) {
				// Skipped when already connected, so repeated calls do not reconnect; the string
				// is passed as the game version.
				PhotonNetwork.ConnectUsingSettings("0.1");

				//PUNでゲーム終了時にインスタンスを削除する処理を無効にする
				PhotonNetwork.autoCleanUpPlayerObjects = false;
			}
		}

		/// <summary>
		/// PhotonServer offlinemode接続
		/// </summary>
		public void ConnectOfflineMode()
		{
			// When already connected online, offline mode is set once the connection has closed.
			if (PhotonNetwork.connected && !PhotonNetwork.offlineMode) {
				PhotonNetwork.Disconnect();
				// The coroutine polls each frame, and the return skips the direct assignment
				// below, which would otherwise run while still online.
				StartCoroutine(setOfflineModeAfterDisconnect());
				return;
			}
			PhotonNetwork.offlineMode = true;
		}

		private IEnumerator setOfflineModeAfterDisconnect()
		{
			// Waits one frame at a time, with no limit, until PhotonNetwork reports disconnected.
			while (PhotonNetwork.connected) {
				yield return null;
			}
			PhotonNetwork.offlineMode = true;
		}
		

		/// <summary>
		/// Photonロビー退出(非同期)
		/// </summary>
		public void LeaveLobby()
		{
			if (PhotonNetwork.insideLobby) {
				PhotonNetwork.LeaveLobby();
			}
		}

		/// <summary>
		/// Photonルーム退出(非同期)
		/// </summary>
		public void LeaveRoom()
		{
			if (PhotonNetwork.inRoom) {
				PhotonNetwork.LeaveRoom();
			}
		}


		/// <summary>
		/// Photonサーバー切断(非同期)
		/// </summary>
		public void Disconnect()
		{
			if (PhotonNetwork.connected) {
				PhotonNetwork.Disconnect();
			}
		}

		/// <summary>
		/// 指定したPhotonルームで募集(Open)中かを取得
		/// </summary>
		/// <param name="roomName"></param>
		/// <returns>募集中かどうか</returns>
		public bool CheckRoomOpen(string roomName)
		{
			// The first name match wins, and both a closed room and an unlisted name return false.
			RoomInfo[] rooms = PhotonNetwork.GetRoomList();
			foreach (var room in rooms) {
				if (room.name == roomName) {
					return room.open;
				}
			}
			return false;
		}

		/// <summary>
		/// Photonルームが存在するかを取得
		/// </summary>
		public bool ExistsRoom(string roomName)
		{
			RoomInfo[] rooms = PhotonNetwork.GetRoomList();
			foreach (var room in rooms) {
				if (room.name == roomName) {
					return true;
				}
			}
			return false;
		} 

		/// <summary>
		/// IDからPhotonPlayerインスタンスを取得する
		/// </summary>
		/// <param name="userId">参加者ID</param>
		public PhotonPlayer GetPlayerById(int userId)
		{
			foreach (var player in PhotonNetwork.playerList) {
				// Every listed player must carry a UserId custom property holding an integer
				// string; a missing or non-numeric value throws instead of being skipped.
				int id = int.Parse(player.customProperties ["UserId"].ToString());
				if (id == userId) {
					return player;
				}
			}
			return null;
		}

		/// <summary>
		/// Photonルームの参加人数を取得
		/// </summary>
		public int GetPlayerCount(string roomName)
		{
			RoomInfo[] rooms = PhotonNetwork.GetRoomList();
			foreach (var room in rooms) {
				// An unlisted room returns 0, which cannot be told apart from a listed room with
				// no players.
				if (room.name.Equals(roomName)) {
					return room.playerCount;
				}
			}
			return 0;
		}

		/// <summary>
		/// Photonサーバーに接続済みでロビーに入場できるかを取得 
		/// </summary>
		public bool CanJoinRoom()
		{
			if (PhotonNetwork.insideLobby) {
				return true;
			}
			return false;
		}


		/// <summary>
		/// ルームリスト表示状態の取得
		/// </summary>
		/// <returns></returns>
		public bool getVisible() {
			// The short-circuit keeps PhotonNetwork.room from being read when not in a room.
			return PhotonNetwork.inRoom && PhotonNetwork.room.visible;
		}
		
		/// <summary>
		/// ルームリスト表示状態の設定
		/// </summary>
		/// <param name="visible"></param>
		public void setVisible(bool visible) {
			// Only the master client may change visibility; calls from other clients are silently
			// ignored, as in setOpen.
			if (PhotonNetwork.isMasterClient) {
				PhotonNetwork.room.visible = visible;
			}
		}
		
		/// <summary>
		/// ルーム開閉状態の設定
		/// </summary>
		/// <param name="open"></param>
		public void setOpen(bool open) {
			if (PhotonNetwork.isMasterClient) {
				PhotonNetwork.room.open = open;
			}
		}

		/// <summary>
		/// グループ参加のルーム開始条件を満たしているかを取得 
		/// </summary>
		public bool ReadyToGroupMatching()
		{
			if (!PhotonNetwork.inRoom) {
				return false;
			}
			// Unlike ReadyToBattle, any member of the room can get true here, not only the master.
			if (PhotonNetwork.room.playerCount >= BattleCommonConst.MINIMUM_PARTY_PLAYERS) {		// マスタークライアントはルーム作成直後に参加者数＋１となる
				return true;
			}
			return false;
		} 

		/// <summary>
		/// ルーム対戦のルーム開始条件を満たしているかを取得
		/// </summary>
		public bool ReadyToBattle()
		{
			// Example: with maxPlayers 4 and 4 players in the room, the master gets true and every
			// other client gets false.
			if (!PhotonNetwork.inRoom || !PhotonNetwork.isMasterClient) {
				return false;
			}
			
			if (PhotonNetwork.room.playerCount >= PhotonNetwork.room.maxPlayers) {		// マスタークライアントはルーム作成直後に参加者数＋１となる
				return true;
			}
			return false;
		}

		/// <summary>
		/// パーティ戦のルーム開始条件を満たしているかを取得
		/// </summary>
		public bool ReadyToPartyBattle()
		{
			if (!PhotonNetwork.inRoom || !PhotonNetwork.isMasterClient) {
				return false;
			}
			
			// With a margin of 0 this gives the same result as ReadyToBattle; a positive margin
			// would let the room start that many players short.
			int playerMargen = 0;
			if (PhotonNetwork.room.playerCount + playerMargen >= PhotonNetwork.room.maxPlayers) {		// マスタークライアントはルーム作成直後に参加者数＋１となる
				return true;
			}
			return false;
		}

		/// <summary>
		/// Room接続時に呼ばれ、Lobby,RoomOptions 設定する
		/// </summary>
		/// <returns></returns>
		protected virtual TypedLobby getLobby()
		{
			// The base returns the default lobby; a subclass overrides this to use a typed lobby.
			return TypedLobby.Default;
		}
		
		/// <summary>
		/// RoomOptions設定
		/// </summary>
		/// <returns></returns>
		protected virtual RoomOptions getRoomOptions()
		{
			var roomOptions = new RoomOptions();
			return roomOptions;
		}

		/// <summary>
		/// 最後の一人になるまでルームに残ったあと退出
		/// パーティ戦などのマスタークライアント部屋放置対策用
		/// </summary>
		/// <returns></returns>
		public IEnumerator WaitUntilLastOneAndLeaveRoom()
		{
			int i = 0;
			// Polls every 0.1 s for at most 20 waits, about 2 seconds. If others are still
			// present, the coroutine ends without leaving. PhotonNetwork.room is read directly, so
			// start this only while in a room.
			while (PhotonNetwork.room.playerCount > 1) {
				i++;
				if (i > 20) {
					yield break;
				}
				yield return new WaitForSeconds(0.1f);
			}
			PhotonNetwork.LeaveRoom();
		}

		/// <summary>
		/// 最後の一人になるまでルームに残ったのち切断
		/// </summary>
		/// <returns></returns>
		public IEnumerator WaitUntilLastOneAndDisconnect()
		{
			int i = 0;
			// Same 20-poll limit and in-room precondition as WaitUntilLastOneAndLeaveRoom, but it
			// disconnects instead of leaving.
			while (PhotonNetwork.room.playerCount > 1) {
				i++;
				if (i > 20) {
					yield break;
				}
				yield return new WaitForSeconds(0.1f);
			}
			PhotonNetwork.Disconnect();
		}

		/// <summary>
		/// メンバーから指定したプレイヤーに交替する
		/// </summary>
		/// <param name="player"></param>
		public virtual void SwitchMaster(PhotonPlayer player) {
			if(!PhotonNetwork.isMasterClient){
				return;
			}

			var currentPlayerContext = new PhotonPlayerContext(PhotonNetwork.player);
			var player2Context = new PhotonPlayerContext(player);

			ValbeTec.StaticUnityLoggerT<Debug>.LogWarningFormat("PhotonPlayerContext.InternetReachability:{0}, Rtt:{1}",player2Context.InternetReachability,player2Context.RTT);

			// All three conditions must hold. Example: baseRtt 200, master RTT 300, target on
			// carrier data with RTT 150 hands over the master role; the same target on a local
			// network keeps the current master.
			if(currentPlayerContext.RTT > MatchingDataEntity.baseRtt
				&& player2Context.InternetReachability == NetworkReachability.ReachableViaCarrierDataNetwork
				&& player2Context.RTT < currentPlayerContext.RTT) {
				PhotonNetwork.SetMasterClient(player);
			}
		}

		public bool isDirtyPlayer(){
			// 不正チェック対象ならtrue
			bool isDirtyPlayer = false;
			
			// 不正プレイヤーBAN中のフラグ取得処理
			UserDataAccess a_dba = new UserDataAccess();
			// A null record means no user data, and it counts as not flagged; only banType
			// IllegalUser returns true.
			UserDataRecord nowPlayerUDR = a_dba.GetUserData();
			
			// 不正プレイヤーならtrue
			if(nowPlayerUDR != null && nowPlayerUDR.banType == (int)UserBanType.IllegalUser){
				isDirtyPlayer = true;
			}
			
			return isDirtyPlayer;
			
		}
	}
}
