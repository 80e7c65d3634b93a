/*
 * Reconnects a player to a battle already in progress. It fetches the user's and the battle's data
 * and preloads the battle masters and each unit's resources. It then drops any current Photon
 * connection, reconnects, joins the given lobby and finally hands the stage and room names to the
 * scene transition. Each wait is a coroutine loop polling a local counter or flag that a callback
 * from the loaders or from PhotonCallbacks changes. Disconnect, ConnectAndJoinLobby and JoinRoom
 * each assign their completion handler on the shared photonCallbacks component before starting the
 * network call, over whatever handler an earlier call left there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ralvizo;
using UnityEngine;

namespace Ralvizo
{
	public class BattleEntryReconnectLogic : BasePhotonManager<BattleEntryReconnectLogic> {
		/// <summary>
		/// Added and cleared in Awake so no handlers remain from earlier use; every network method
		/// here routes its completion through it.
		/// </summary>
		private PhotonCallbacks photonCallbacks;

		protected override void Awake ()
		{
			photonCallbacks = gameObject.AddComponent<PhotonCallbacks> ();
			photonCallbacks.Clear();

		}

		public void TransitToGameScene(string lobbyName, string roomName, string stageName)
		{
			StartCoroutine(transitToGameScene(lobbyName, roomName, stageName));
		}

		/// <summary>
		/// The steps run strictly in order, since each wait depends on data or a connection set up
		/// by the step before it.
		/// </summary>
		private IEnumerator transitToGameScene(string lobbyName, string roomName, string stageName)
		{
			ValbeTec.StaticUnityLoggerT<Debug>.Log("BattleEntryReconnectLogic transitToGameScene");
			yield return StartCoroutine(BattleEntryLogic.GetUserDataOwn(this));
			yield return StartCoroutine(PreBattleLogic.GetBattleDataEntity (this));

			// Starts at 1 because exactly one master preload is started; its callback brings the
			// count to 0 and ends the wait below.
			int preLoadCount = 1;

			Action preLoadCountChecker = () => {
				preLoadCount--;
			};

			ValbeTec.StaticUnityLoggerT<Debug>.Log("GetBattleDataEntity");

			StartCoroutine(BattleEntryLogic.PreLoadBattleMst(this, preLoadCountChecker));

			while(preLoadCount>0)yield return null;

			// One count per unit record; e.g. 3 units give 3, and each PreLoadUnitResource
			// callback subtracts 1 until the loop sees 0. An empty list gives 0 and skips the
			// wait.
			preLoadCount = BattleDataEntity.BattleUserUnitDataList.Count;

			Action preLoadCountChecker2 = () => {
				preLoadCount--;
			};

			foreach(var record in BattleDataEntity.BattleUserUnitDataList)
			{
				// Pairs the unit record with its master entry by unitMstId and takes the first
				// match.
				var record2 = BattleDataEntity.UnitMstList.Where (x => x.unitMstId == record.unitMstId).FirstOrDefault ();
				StartCoroutine(BattleEntryLogic.PreLoadUnitResource(this, record2.unitMstId, record2.unitUniqueId, record2.image, preLoadCountChecker2));
			}

			while(preLoadCount>0)yield return null;

			bool isDoneTransition = false;

			gameObject.AddComponent<BattleEntryReconnectLogic>();

			// Reuses an existing PrivateMatchLogic with its callbacks cleared, otherwise adds one
			// to this object.
			if(FindObjectOfType (typeof(PrivateMatchLogic)))
			{
				RalvizoSingletonMonoBehaviour<PrivateMatchLogic>.Instance.PhotonCallbacks.Clear();
			}else
			{
				gameObject.AddComponent<PrivateMatchLogic>();
			}

			// When already offline there is no disconnect event to wait for, so the flag is set at
			// once.
			if(PhotonNetwork.connected)
			{
                RalvizoSingletonMonoBehaviour<BattleEntryReconnectLogic>.Instance.Disconnect(()=>{
					isDoneTransition = true;
				});
			}else
			{
				isDoneTransition = true;
			}

			while(!isDoneTransition)yield return null;

			ValbeTec.StaticUnityLoggerT<Debug>.Log("Disconnect.");
			// Reset so the next loop waits for the lobby join instead of passing straight through.
			isDoneTransition = false;

			RalvizoSingletonMonoBehaviour<BattleEntryReconnectLogic>.Instance.ConnectAndJoinLobby(lobbyName, ()=>{
				isDoneTransition = true;
			});


			while(!isDoneTransition)yield return null;

			ValbeTec.StaticUnityLoggerT<Debug>.Log("ConnectAndJoinLobby.");

			BattleEntryLogic.TransitBattleSceneAsReconnection(stageName, roomName);
		}

		/// <summary>
		/// The handler is stored before Disconnect() so it is already in place when the disconnect
		/// event arrives.
		/// </summary>
		public void Disconnect(Action callback)
		{
			photonCallbacks.onDisconnectedFromPhoton = callback;

			Disconnect();
		}

		/// <summary>
		/// The lobby join happens inside the connected-to-master handler, so both handlers are set
		/// before Connect; the caller's callback fires only once the lobby is joined.
		/// </summary>
		public void ConnectAndJoinLobby(string lobbyName, Action callback){
			photonCallbacks.onConnectedToMaster = () => {
				PhotonPlayerContext playerContext = new PhotonPlayerContext(PhotonNetwork.player);
				// Tags the local Photon player with the user's id and name before any lobby join.
				playerContext.SetMatchingData(BattleDataEntity.UserId, BattleDataEntity.UserName);

				// A null or empty lobby name joins the default lobby; any other name joins a named
				// lobby of type Default.
				if(!string.IsNullOrEmpty(lobbyName))
				{
					ValbeTec.StaticUnityLoggerT<Debug>.Log("ConnectAndJoinLobby A: "+lobbyName);

					PhotonNetwork.JoinLobby(new TypedLobby(lobbyName, LobbyType.Default));
				}else
				{
					ValbeTec.StaticUnityLoggerT<Debug>.Log("ConnectAndJoinLobby B: "+lobbyName);

					PhotonNetwork.JoinLobby();
				}

				
			};

			photonCallbacks.onJoinedLobby = callback;

			Connect();
		}

		public void JoinRoom(string roomName, Action callback){
			photonCallbacks.onJoinedRoom = callback;
			// A failed join is only logged, so the onJoinedRoom callback never fires in that case.
			photonCallbacks.onPhotonJoinRoomFailed = (obj) => {
				ValbeTec.StaticUnityLoggerT<Debug>.LogError("onPhotonJoinRoomFailed");
			};

			PhotonNetwork.JoinRoom (roomName);
		}
	}
}
